using System.Runtime.Remoting;

namespace GallaRen.Remoting
{
    /// <summary>
    /// Remote objects implement this so a client can probe the connection with a cheap call.
    /// </summary>
    public interface IFmRemotingAliveCheck
    {
        /// <summary>
        /// Methode, um festzustellen, ob Remoting-Objekt noch aktiv ist,
        /// oder ob die Verbindung verloren gegangen ist!
        /// </summary>
        void AliveCheck();
    }

}
