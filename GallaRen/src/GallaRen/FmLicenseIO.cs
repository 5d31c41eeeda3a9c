/*
 * Loads the serialized license from the license file, validates it in two ways and publishes its
 * limits to FmLicenseGlobal. OpenLicense deserializes with a binder that admits only the
 * LorroMexLicense type and compares the stored hash with a freshly computed one. It then compares
 * that computed hash with an integer stored as a JPEG property of the start image.
 * SaveLicenseHashCodeToImage writes that property, so the image must be updated after the hashed
 * license fields change, or a later OpenLicense fails its image check. Both image methods resolve
 * the image through LicenseImageFile, which depends on the current directory.
 */
using System;
using System.IO;
using System.Drawing;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using GallaRen;
using LorroMex;
using LorroMex.Helper;
using GallaRen.Controls;

namespace GallaRen
{
    [Serializable]
    public class LorroMexLicenseIO
    {
        /// <summary>
        /// JPEG property id under which the license hash is stored in the start image; reading and
        /// writing must use the same id.
        /// </summary>
        private const int HashCodeId = 6762;

        public static string LicenseImageFile
        {
            // A copy of the image under its bare file name in the current directory takes
            // precedence over the installed path FmInstPath.ImageFile1.
            get
            {
                string licenseImageName = Path.GetFileName(FmInstPath.ImageFile1);
                if (File.Exists(licenseImageName))
                    return licenseImageName;
                return FmInstPath.ImageFile1;
            }
        }

        public static LorroMexLicense OpenLicense()
        {
            LorroMexLicense license = null;
            if (!File.Exists(FmInstPath.LicenseFile))
            {
                CsMessage.ShowMessageAndThrowExeption("Keine Lizenzdatei!");
            }
            try
            {
                // If the current directory's path does not contain "BIN" in any letter case, it is
                // switched to the application bin path. This also changes which file
                // LicenseImageFile picks later.
                if (Environment.CurrentDirectory.ToUpper().IndexOf("BIN") == -1)
                {
                    Environment.CurrentDirectory = FmInstPath.SystemAppBinPath;
                }

                BinaryFormatter formatter = new BinaryFormatter();
                // The binder rejects every type name other than LorroMexLicense, so a file naming
                // any other type fails during deserialization instead of producing an object of
                // that type.
                formatter.Binder = new LicenseFileBinder();

                // Der Zugriff auf die Lizenzdatei kann fehlschlagen, wenn z.B. Unternehmens-Antivirus
                // ein vorübergehendes Leserecht hat. Deshalb mehrfach versuchen, die Datei zu öffnen. 
                Stream stream = null;
                FileIO.RepeatOnIoException(() => stream = new FileStream(FmInstPath.LicenseFile, FileMode.Open, FileAccess.Read, FileShare.Read));
                
                // A null result and any failure while opening or deserializing all end in the same
                // catch block and the same generic message.
                license = (LorroMexLicense)(formatter.Deserialize(stream));
                stream.Close();
                if (license == null)
                {
                    throw new Exception("Ungültige Lizenz!");
                }
            }
            catch
            {
                CsMessage.ShowMessageAndThrowExeption("Lizenzfehler - LorroMex kann nicht gestartet werden.");
            }

            // SavedHashCode is the value stored in the file, while HashCode is recomputed from the
            // fields, so any field edited in the file makes the two differ.
            if (!license.IsSavedHashCodeCorrect)
            {
                CsMessage.ShowMessageAndThrowExeption("Ungültiger Lizenzkey");
            }
            // Second check: the recomputed hash must also match the value embedded in the start
            // image.
            if (!CheckLicenseHashCodeFromImage(license, true))
            {
                CsMessage.ShowMessageAndThrowExeption("(3) Die Installation ist defekt. LorroMex kann nicht gestartet werden.");
            }

            // The global label is reset first, so a full version leaves it empty. A demo gets
            // "DEMO" plus the start limit and the validity text, each appended with ", " as
            // separator.
            FmLicenseGlobal.Set(string.Empty);

            if (!license.IsFullVersion)
            {
                FmLicenseGlobal.Set("DEMO");
                if (license.HasLimitedAppStart)
                {
                    FmLicenseGlobal.Append(string.Format("{0} Aufrufe", license.LimitedApplicationStarts),", ");
                }
                if (license.HasTimeLimit)
                {
                    FmLicenseGlobal.Append(license.ValidDateString, ", ");
                }
            }
            FmLicenseGlobal.MaxAllowedUser = license.MaxAllowedUser;
            FmLicenseGlobal.IsVorführversion = license.IsVorführversion;

             return license;
        }

        /// <summary>
        /// Es wird geprüft, ob die Infomation im HashCode des Startimages dem HashCode des übergebenen Lizenzobjektes entspricht.
        /// </summary>
        public static bool CheckLicenseHashCodeFromImage(LorroMexLicense license, bool throwException)
        {
            // The image is opened only to read its property and is disposed on both the match and
            // the mismatch paths.
            System.Drawing.Image BackgroundImage;

            try
            {
                BackgroundImage = Image.FromFile(LicenseImageFile);
            }
            catch
            {
                FmLogging.Write("StartImage '" + LicenseImageFile + "' fehlt");
                if (throwException)
                {
                    // No start image, possibly playing with reg values causes this problem!
                    CsMessage.ShowMessageAndThrowExeption("(2) Die Installation ist unvollständig.  LorroMex wird beendet.");
                }
                return false;
            }

            // Compares against the recomputed HashCode, not the stored SavedHashCode, so a license
            // only passes once it is consistent in itself and with the image.
            int savedHashCode = CsBitmapHelper.GetJpegIntegerProperty(BackgroundImage, HashCodeId);
            if (savedHashCode != license.HashCode)
            {
                BackgroundImage.Dispose();
                return false;
             }

            BackgroundImage.Dispose();
            return true;
        }

        /// <summary>
        /// Der Hashcode der übergebenen Lizenz wird im StartImage gespeichert.
        /// </summary>
        public static bool SaveLicenseHashCodeToImage(LorroMexLicense license, bool throwException)
        {
            System.Drawing.Image BackgroundImage;
            try
            {
                BackgroundImage = Image.FromFile(LicenseImageFile);
            }
            catch
            {
                FmLogging.Write("StartImage '" + LicenseImageFile + "' fehlt");
                if (throwException)
                {
                    // No start image, possibly playing with reg values causes this problem!
                    CsMessage.ShowMessageAndThrowExeption("(2) Die Installation ist unvollständig.  LorroMex wird beendet.");
                }
                return false;
            }
            bool b = CsBitmapHelper.SetJpegIntegerProperty(BackgroundImage, HashCodeId, license.HashCode);
            if (b)
            {
                // SaveJpegImageAndReload takes the image by ref, so the instance disposed
                // afterwards is whatever that call leaves in BackgroundImage. If setting the
                // property failed, the save is skipped and false is returned.
                b = CsBitmapHelper.SaveJpegImageAndReload(ref BackgroundImage, LicenseImageFile, 100L);
            }
            BackgroundImage.Dispose();
            return b;
        }
    }
    /// <summary>
    /// Restricts BinaryFormatter to one type: the type name is compared case-insensitively with
    /// LorroMexLicense's full name, the assembly name is ignored, and any other name throws a
    /// SerializationException.
    /// </summary>
    internal sealed class LicenseFileBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type licenseType = typeof(LorroMexLicense);
            if (String.Equals(typeName, licenseType.FullName, StringComparison.OrdinalIgnoreCase))
            {
                return licenseType;
            }
            throw new SerializationException(String.Format("Unerwarteter Typ in der Lizenzdatei: {0}", typeName));
        }
    }
}
