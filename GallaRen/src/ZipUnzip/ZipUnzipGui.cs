/*
 * Extracts every entry of a zip archive below a target directory, overwriting existing files.
 * Entries whose name ends in a slash or backslash only create a directory, and for files the
 * parent directories are created first.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace ZipUnzip
{
    /// <summary>
    /// Entpackt ein Zip-Archiv; wirft bei Fehlern
    /// </summary>
    public class ZipUnzipGui
    {
        public void Unzip(string zipFile, string destDir)
        {
            using (ZipArchive archive = ZipFile.OpenRead(zipFile))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    // The combined path is made absolute before use, so relative parts of the
                    // entry name are resolved here.
                    string destPath = Path.GetFullPath(Path.Combine(destDir, entry.FullName));
                    if (entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\"))
                    {
                        Directory.CreateDirectory(destPath);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(destPath));
                    // The true argument overwrites a file that already exists.
                    entry.ExtractToFile(destPath, true);
                }
            }
        }
    }
}
