using System;
using System.IO;
using System.Text;
using System.Net.NetworkInformation;
using System.Management;
using LorroMex.Helper;

namespace GallaRen.Security
{
    /// <summary>
    /// Festlegen der Computer-ID, die sich aus verschiedenen Hardware-Iformationen zusammensetzt. 
    /// Verändert sich ein Teil der Hardware, wird dies erkannt.
    /// Die Computer-ID muss bei verschiedenen Läufen der Applikation unveränderlich sein. 
    /// </summary>
    public class CsComputerId
    {
        private const string notFoundId = "dnu3oft2on";
        private const int idLenght = 10;
        
        private static string id;       // Computer-ID
        private static string biosId;
        private static string cpuId;
        private static string diskId;
        private static string boardId;
        private static string videoId;
        private static string osSerialId;
        private static string macId;

        /// <summary>
        /// Hardware-kontrollierte Computer-ID
        /// </summary>
        public static string ID
        {
            get
            {
                if (id == null)
                {
                    // Fehlerintolerant
                    // Eine gültige Seriennummer MUSS erstellt werden
                    try
                    {
                        // Only BIOS, CPU, disk, board and video go into the ID; OsSerialId and
                        // MacId do not, so changes to them leave the ID unchanged. Each part is at
                        // most 10 characters, so the input is at most 50, which is reduced to 10
                        // again.
                        id = CsPassword.Encode(BiosId + CpuId + DiskId + BoardId + VideoId, idLenght);
                    }
                    catch (Exception)
                    {
                        id = CsPassword.Encode(notFoundId, idLenght);
                    }
                }
                // Cached for the process lifetime, so hardware changes during a run are only seen
                // after a restart.
                return id;
            }
        }

        public static string BiosId
        {
            get
            {
                if (biosId == null)
                    biosId = Encode(Identifier("Win32_BIOS", false, "Manufacturer", "SMBIOSBIOSVersion", "IdentificationCode", "SerialNumber", "ReleaseDate", "Version"));
                return biosId;
            }
        }

        public static string CpuId
        {
            get
            {
                if (cpuId == null)
                    cpuId = Encode(Identifier("Win32_Processor", true, "UniqueId", "ProcessorId", "Name", "Manufacturer"));
                return cpuId;
            }
        }

        public static string DiskId
        {
            get
            {
                if (diskId == null)
                    diskId = Encode(Identifier("Win32_DiskDrive", false, "Model", "Manufacturer", "Signature", "TotalHeads"));
                return diskId;
            }
        }

        public static string BoardId
        {
            get
            {
                if (boardId == null)
                    boardId = Encode(Identifier("Win32_BaseBoard", false, "Model", "Manufacturer", "Name", "SerialNumber"));
                return boardId; 
            }
        }

        public static string VideoId
        {
            get
            {
                if (videoId == null)
                    videoId = Encode(Identifier("Win32_VideoController", false, "Name"));
                return videoId;
            }
        }

        public static string OsSerialId
        {
            get
            {
                if (osSerialId == null)
                    osSerialId = Encode(Identifier("Win32_OperatingSystem", false, "SerialNumber"));
                return osSerialId;
            }
        }

        public static string MacId
        {
            get
            {
                if (macId == null)
                    macId = Encode(GetMacId());
                return macId;
            }
        }


        /// <summary>
        /// Speichern der Computer-ID für die Erkennung bei nächstem Aufruf.
        /// </summary>
        public static string SaveChangedId()
        {
            string savedId = Read();

            if (savedId != ID)
            {
                // Runs both when the ID changed and when nothing was stored yet; Save swallows
                // errors, so a failed write shows up as a change again on the next run.
                Save();
                // Returns the previous ID only on a real change; null means unchanged or first
                // run.
                if (savedId != null)
                    return savedId;
            }
            return null;
        }

        /// <summary>
        /// Ermitteln der ersten MAC-Adresse aus den Netzwerk-Interface-Objekten mit dem Prinzip
        ///  1.    Eine MAC-Adresse MUSS gefunden werden
        ///  2.    Mindestanforderung MAC-Adresslänge (12 Zeichen)
        ///  3.    Ein Tunnel-Interface scheidet aus
        ///  4.    Das Interface darf sich nicht im Zustand DOWN befinden    
        /// </summary>
        private static string GetMacId()
        {
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                // A 6-byte address prints as 12 hex digits without separators, which is what the
                // length check requires.
                string mac = ni.GetPhysicalAddress().ToString();
                if (string.IsNullOrEmpty(mac) || mac.Length < 12)
                    continue;
                if (ni.NetworkInterfaceType == NetworkInterfaceType.Tunnel)
                    continue;
                // Only Down is excluded; Unknown, Dormant and similar states are still accepted.
                if (ni.OperationalStatus == OperationalStatus.Down)
                    continue;
                
                // liefere erste korrektes Ergebnis
                return mac;
            }
            // No matching interface gives an empty string, and Encode keeps that empty.
            return string.Empty;
        }

        private static string Encode(string value)
        {
            return CsPassword.Encode(value, idLenght);
        }

        /// <summary>
        /// Wrapper zum holen von WMI Properties
        /// </summary>
        private static string GetProperty(ManagementObjectCollection moc, string wmiProperty)
        {
            string result = string.Empty;

            // Only the first instance that can be read counts: the loop leaves after it even when
            // its value is null. An instance that throws is skipped.
            foreach (ManagementObject mo in moc)
            {
                if (result != string.Empty)
                    continue;
                try
                {
                    object oPropVal = mo[wmiProperty];
                    if (oPropVal != null)
                        result = oPropVal.ToString();
                    break;
                }
                catch
                {
                }
            }

            return result;
        }

        /// <summary>
        /// WMI Helper
        /// Da der 1. Wert leider nicht immer erfolgreich ermittelt wird (wegen Berechtigungsproblemen),
        /// gibt es die Möglichkeit mehrere WMI Paramter (z.b separat von CPU, VIDEO , BIOS etc.) an den Haupt-
        /// Schlüssel anzuhängen.
        /// </summary>
        private static string Identifier(string wmiClass, bool stopIfFoundOne, params string[] wmiProperties)
        {
            string result = "";
            using (ManagementClass mc = new ManagementClass(wmiClass))
            {
                ManagementObjectCollection moc = mc.GetInstances();
                //Can be multiple wmiPropeties, the result is cumulative
                foreach (String wmiProperty in wmiProperties)
                {
                    // Values are joined without separators in the given order, so reordering the
                    // properties changes every stored ID.
                    result += GetProperty(moc, wmiProperty);
                    if (stopIfFoundOne && result != string.Empty) break;
                }
                //workaround against missing wmi entries
                // Problem, dass einige Struktureinträge fehlen
                if (result == string.Empty) result = wmiClass;
                return result;
            }
        }

        /// <summary>
        /// Schreiben der Computer-ID in eine Datei
        /// </summary>
        private static void Save()
        {
            try
            {
                FileIO.CreateDirectory(Path.GetDirectoryName(FmInstPath.HwIdPath));
                
                // Must use the same encoding as Read, or the stored ID no longer compares equal.
                using (StreamWriter sw = new StreamWriter(FmInstPath.HwIdPath, false, Encoding.Default))
                {
                    sw.Write(ID);
                    sw.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lesen einer Computer-ID aus einer Datei
        /// </summary>
        private static string Read()
        {
            string buff = null;

            if (!File.Exists(FmInstPath.HwIdPath))
                return null;

            try
            {
                using (StreamReader sr = new StreamReader(FmInstPath.HwIdPath, Encoding.Default))
                {
                    // Only the first line counts. An empty file gives null and is treated like a
                    // first run.
                    buff = sr.ReadLine();
                    if (!string.IsNullOrEmpty(buff))
                        buff = buff.Trim();
                    sr.Close();
                }
            }
            catch (Exception)
            {
            }
            return buff;            
        }
    }
}
