/*
 * Holds the server connection settings (host, port and user-data directory) and reads or writes
 * them as XML at FmInstPath.ServerConfigFile. The two service URIs are static, so they belong to
 * the type rather than to each saved instance. Load returns null both when the file is missing and
 * when it cannot be deserialized. It logs either case and, if asked, shows a dialog saying the
 * program must end. Ending the program is left to the caller.
 */
using System;
using LorroMex.Helper;
using System.IO;
using GallaRen.Controls;

namespace GallaRen.Data
{
    [Serializable]
    public class FmServerConfig
    {
        public static readonly string ClientServiceUri = "FMClientService" + LorroMex.AppConfig.UniqueAppendix;
        public static readonly string LicenseServiceUri = "FMLicenseService" + LorroMex.AppConfig.UniqueAppendix;

        //LorroMex Server
        public string Hostname { get; set; } = "localhost";
        public int PortNumber { get; set; } = 6764;
        public string UserDataDir { get; set; } = string.Empty;


        /// <summary>
        /// Returns silently when PrepareForFileWrite fails; that call receives the error text. The
        /// serializer's result is not checked, so Save gives no success signal.
        /// </summary>
        public void Save()
        {
            if (!FileIOGui.PrepareForFileWrite(FmInstPath.ServerConfigFile, "Die Server-Einstellungen konnten nicht gepeichert werden."))
            {
                //kein Server-Ordner vorhanden
                return;
            }
            FmXmlSerializer.Serialize(FmInstPath.ServerConfigFile, this);
        }

        public static FmServerConfig Load(bool showError)
        {
            if (File.Exists(FmInstPath.ServerConfigFile))
            {
                // A null result here means the file exists but could not be read as this type.
                FmServerConfig result = (FmServerConfig)FmXmlSerializer.Deserialize(FmInstPath.ServerConfigFile, typeof(FmServerConfig));
                if (result != null)
                {
                    return result;
                }
                else
                {
                    "Kann ServerConfig nicht laden: {0}".Write(FmInstPath.ServerConfigFile);
                    if (showError)
                    {
                        string details = string.Format("Der Pfad der Server-Konfigurationsdatei lautet\n\n{0}", FmInstPath.ServerConfigFile);
                        CsMessageDlg.Show("Kann Server-Konfiguration nicht einlesen.", "Beim Einlesen der LorroMex-Serverkonfiguration ist ein Fehler aufgetreten\n\nDas Programm muss beendet werden", details);
                    }
                }
            }
            else
            {
                "ServerConfig nicht gefunden: {0}".Write(FmInstPath.ServerConfigFile);
                if (showError)
                {
                    string details = string.Format("Der Pfad der Server-Konfigurationsdatei lautet\n\n{0}", FmInstPath.ServerConfigFile);
                    CsMessageDlg.Show("Server-Konfiguration nicht gefunden.", "Die für den Zugriff auf den LorroMex-Server benötigte Konfigurationsdatei wurde nicht gefunden.\n\nDas Programm muss beendet werden", details);
                }
            }
            return null;
        }
    }
}
