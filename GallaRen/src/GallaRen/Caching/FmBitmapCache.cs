using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GallaRen.Controls;

namespace GallaRen.Caching
{
    /// <summary>
    /// Bitmap cache keyed by lower-cased file path and, with CreateAlias, also by file name without
    /// extension.
    /// </summary>
    public class FmBitmapCache : FmCache<Bitmap, string>
    {
        public bool CreateAlias
        {
            get;
            set;
        }

        public FmBitmapCache()
        {
        }

        public Bitmap GetCachedBitmap(string path)
        {
            return GetCachedBitmap(path, null);
        }

        public Bitmap GetCachedBitmap(string path, Control control)
        {
            // Lower-casing makes lookups case-insensitive. Direct GetValue calls must pass
            // lower-case keys too.
            path = path.ToLower();

            // A hit returns the cached bitmap as is, even if it was converted for another control
            // or for none.
            Bitmap bmp = GetValue(path);
            if (bmp == null)
            {
                if (!File.Exists(path))
                {
                    throw new Exception(string.Format("Bilddatei {0} existiert nicht!", path));
                }

                bmp = new Bitmap(path);
                
                // wenn möglich gleich in die Pixel-Repräsentation des Controls konvertieren,
                // damit die Anzeige nicht bei jedem Zeichnvorgang konvertiert werden muss.
                if (control != null)
                {
                    bmp = CsBitmapHelper.CreateCompatibleBitmap(control, bmp, false, false, true);
                }
                
                // "c:\bilder\apfel.png" is stored there and, with CreateAlias, also as "apfel";
                // both keys hold the same Bitmap instance.
                SafeBitmap(path, null, bmp);

            }
            return bmp;
        }

        public Bitmap GetRandomBitmap()
        {
            return GetRandomValue();
        }

        /// <summary>
        /// Fügt die Bitmap in den Cache ein.
        /// </summary>
        /// <param name="path">Der Name des Bilds (meist Dateiname ohne Endung).</param>
        /// <param name="alias">Eine alternative zusätzliche Adresse für die Bitmap.</param>
        /// <param name="bmp">Das zu speichernde Bild.</param>
        private void SafeBitmap(string path, string alias, Bitmap bmp)
        {
            if (alias == null && this.CreateAlias)
            {
                alias = Path.GetFileNameWithoutExtension(path);
            }

            SetValue(path, bmp);

            if (alias != null)
            {
                SetValue(alias, bmp);
            }

        }

        public void PrefetchBitmaps(string directory, string pattern)
        {
            PrefetchBitmaps(directory, pattern, null);
        }

        public void PrefetchBitmaps(string directory, string pattern, Control control)
        {
            if (!Directory.Exists(directory))
            {
                throw new Exception(string.Format("'{0}' existiert nicht.", directory));
            }

            // Searches the top directory only; pattern follows Directory.GetFiles wildcard rules.
            string[] files = Directory.GetFiles(directory, pattern);

            foreach (string file in files)
            {
                GetCachedBitmap(file, control);
            }

        }
    }
}
