/*
 * Holds the proxy settings and keeps one shared instance, which is loaded from an XML file in the
 * application data folder the first time Data is read. Load falls back to a default instance when
 * the file is missing or cannot be deserialized, so Data never returns null. The UseProxy,
 * UseUserAuthentication and Port getters normalise the stored values, and Save writes the instance
 * back to the same file.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using GallaRen.Controls;
using LorroMex.Helper;

namespace TalraDor
{
    [Serializable]
    public class CsProxyConfig
    {
        private static CsProxyConfig data;
        public string Address { get; set; } = string.Empty;
        private int port = 80;
        public string User { get; set; } = string.Empty;
        public string Pwd { get; set; } = string.Empty;
        private bool useProxy;
        private bool useUserAuthentication;

        [XmlIgnore]
        public static CsProxyConfig Data
        {
            get
            {
                if (data == null)
                {
                    Load();
                }
                return data;
            }
        }

        public bool UseProxy
        {
            // A set flag with a null or empty address still reads as false, so
            // GetProxyFromProxyConfig never builds a proxy without an address.
            get { return useProxy && Address != null && Address.Length > 0; }
            set { useProxy = value; }
        }

        public bool UseUserAuthentication
        {
            get { return useUserAuthentication && User != null && User.Length > 0; }
            set { useUserAuthentication = value; }
        }

        public int Port
        {
            // A stored 0 is read as 80 and written back to the field.
            get { if (port == 0) { port = 80; } return port; }
            set { port = value; }
        }

        #region Construction and Destruction

        public static void Load()
        {
            if (File.Exists(GetPath()))
            {
                data = (CsProxyConfig)FmXmlSerializer.Deserialize(GetPath(), typeof(CsProxyConfig));
                if (data == null)
                {
                    FmLogging.Write("Kann Propxy-Einstellungen nicht laden! --> Initialisierung");
                }
            }
            if (data == null)
            {
                data = new CsProxyConfig();
            }
        }

        private static string GetPath()
        {
            return Path.Combine(FmGamePath.ApplicationData, "ProxySettings.xml");
        }

        public CsProxyConfig()
        {
        }

        #endregion

        public void Save()
        {
            // Save returns without writing when the target file cannot be prepared.
            if (!FileIOGui.PrepareForFileWrite(GetPath(), "Die Programmeinstellungen konnten nicht gepeichert werden."))
            {
                return;
            }
            FmXmlSerializer.Serialize(GetPath(), this);
        }
    }
}
