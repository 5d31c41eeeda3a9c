using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using LorroMex.Helper;

namespace GallaRen.Remoting
{
    /// <summary>
    /// .NET-Remoting über TCP zwischen LorroMex-Server, Lizenzverwaltung und LorroMex-Clients
    /// </summary>
    public static class FmRemoting
    {
        private static readonly object lockObject = new object();

        /// <summary>
        /// Kanal des Clients, über den der Server zurückrufen kann (null: noch nicht angelegt)
        /// </summary>
        private static TcpChannel clientChannel;

        /// <summary>
        /// Richtet den TCP-Kanal des Servers auf dem Port ein. Volle Typfilterung, da die Clients
        /// ein Rückruf-Objekt als Referenz übergeben. Löst eine Exception aus, wenn der Port belegt ist.
        /// </summary>
        public static void SetupServerChannel(int port)
        {
            IDictionary properties = new Hashtable();
            properties["name"] = "FmServerChannel" + port;
            properties["port"] = port;
            ChannelServices.RegisterChannel(new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), CreateServerSinkProvider()), false);
        }

        /// <summary>
        /// Stellt das Objekt unter der Uri auf dem mit SetupServerChannel eingerichteten Port bereit
        /// </summary>
        public static void PublishObjectOverTCP(MarshalByRefObject obj, string uri, int port)
        {
            RemotingServices.Marshal(obj, uri);
        }

        /// <summary>
        /// Nimmt ein bereitgestelltes Objekt wieder zurück; nicht bereitgestellte Objekte werden ignoriert
        /// </summary>
        public static void UnpublishObject(MarshalByRefObject obj, int port)
        {
            RemotingServices.Disconnect(obj);
        }

        /// <summary>
        /// Liefert den Proxy des auf host:port unter der Uri bereitgestellten Objekts. Richtet dazu
        /// einmalig einen Kanal ein, über den der Server Rückruf-Objekte dieses Programms aufrufen kann.
        /// </summary>
        public static object GetRemoteObjectOverTCP(Type type, string uri, string host, int port)
        {
            lock (lockObject)
            {
                if (clientChannel == null)
                {
                    IDictionary properties = new Hashtable();
                    properties["name"] = "FmClientChannel";
                    properties["port"] = 0; // freien Port wählen
                    properties["useIpAddress"] = false; // der Server ruft über den Rechnernamen zurück
                    clientChannel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), CreateServerSinkProvider());
                    ChannelServices.RegisterChannel(clientChannel, false);
                }
            }
            return Activator.GetObject(type, string.Format("tcp://{0}:{1}/{2}", host, port, uri));
        }

        /// <summary>
        /// Ruft AliveCheck() des entfernten Objekts auf
        /// </summary>
        /// <returns>false bei Zeitüberschreitung oder Fehler</returns>
        public static bool CheckAlive(IFmRemotingAliveCheck remoteObject, int timeoutMs)
        {
            if (remoteObject == null)
            {
                return false;
            }
            return FmMultithreading.RunWithTimeout(() => remoteObject.AliveCheck(), timeoutMs);
        }

        private static BinaryServerFormatterSinkProvider CreateServerSinkProvider()
        {
            BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
            provider.TypeFilterLevel = TypeFilterLevel.Full;
            return provider;
        }
    }
}
