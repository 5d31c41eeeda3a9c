/*
 * Keeps the issued machine licenses in memory and stores them with BinaryFormatter in one file.
 * Load must run first: it reads the file if it exists, logs a read error and starts empty, and
 * publishes the list through Instance. Every access locks the list, so server threads can share
 * it. InsertOrUpdateLicense checks the limit and saves right away; Delete changes memory only, so
 * a deletion reaches the file with the next Save.
 */
using LorroMex.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace LorroMex.FmServer
{
    /// <summary>
    /// Die vergebenen Arbeitsplatz-Lizenzen, gespeichert in MachineLicences.dat
    /// </summary>
    class ComputerLicenseList
    {
        /// <summary>
        /// Null until Load has run; the Instance getter returns it unchanged.
        /// </summary>
        private static ComputerLicenseList instance;

        /// <summary>
        /// Also the lock object for every read and write, so threads never see the list half
        /// changed.
        /// </summary>
        private readonly List<ComputerLicenseData> licenses = new List<ComputerLicenseData>();

        private readonly string filePath;

        public static ComputerLicenseList Instance
        {
            get
            {
                return instance;
            }
        }

        public int NumUsedLicences
        {
            get
            {
                lock (licenses)
                {
                    return licenses.Count;
                }
            }
        }

        private ComputerLicenseList(string filePath)
        {
            this.filePath = filePath;
        }

        /// <summary>
        /// Liest die Lizenzdatei ein (fehlt sie, ist noch keine Lizenz vergeben) und setzt Instance
        /// </summary>
        /// <param name="numAvailable">Anzahl der erworbenen Lizenzen</param>
        public static ComputerLicenseList Load(string path, int numAvailable)
        {
            ComputerLicenseList list = new ComputerLicenseList(path);
            if (File.Exists(path))
            {
                try
                {
                    using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // AddRange runs only after the whole file was deserialized, so a failed
                        // read leaves the list empty rather than partly filled.
                        list.licenses.AddRange((List<ComputerLicenseData>)new BinaryFormatter().Deserialize(stream));
                    }
                }
                catch (Exception ex)
                {
                    FmLogging.WriteLine("Arbeitsplatz-Lizenzen konnten nicht gelesen werden: {0}\n{1}", path, ex.Message);
                }
            }
            // Instance is set even after a read error, so the server then runs with no issued
            // licenses.
            instance = list;
            return list;
        }

        public List<ComputerLicenseData> GetAll()
        {
            lock (licenses)
            {
                // Returns a copy of the list, so callers can iterate while other threads change
                // it; the ComputerLicenseData objects themselves are shared.
                return new List<ComputerLicenseData>(licenses);
            }
        }

        /// <returns>null, wenn der Computer keine Lizenz hat</returns>
        public ComputerLicenseData Find(string computerId)
        {
            lock (licenses)
            {
                // Ids are compared with string ==, ordinal and case-sensitive.
                return licenses.Find(l => l.ComputerId == computerId);
            }
        }

        public bool LicenseAlreadyExists(string computerId)
        {
            // The lock is released when Find returns; InsertOrUpdateLicense does its own lookup
            // under the lock and does not rely on this check.
            return Find(computerId) != null;
        }

        public void Delete(string computerId)
        {
            lock (licenses)
            {
                // Removes every entry with this id; an unknown id changes nothing. The file is not
                // written here.
                licenses.RemoveAll(l => l.ComputerId == computerId);
            }
        }

        /// <summary>
        /// Aktualisiert die Lizenz des Computers oder vergibt eine neue und speichert die Liste
        /// </summary>
        /// <returns>false, wenn für einen neuen Computer bereits max Lizenzen vergeben sind</returns>
        public bool InsertOrUpdateLicense(ComputerLicenseData license, int max)
        {
            lock (licenses)
            {
                int index = licenses.FindIndex(l => l.ComputerId == license.ComputerId);
                // An existing computer is replaced even when the limit is reached; max applies
                // only to new ones. Example: max 5 with 5 entries: a renewal of one of them
                // returns true, a sixth computer returns false and nothing is saved.
                if (index >= 0)
                {
                    licenses[index] = license;
                }
                else
                {
                    if (licenses.Count >= max)
                    {
                        return false;
                    }
                    licenses.Add(license);
                }
                // Save is called with the lock held; Monitor locks are reentrant, so Save's own
                // lock on the same list does not block.
                Save();
                return true;
            }
        }

        public void Save()
        {
            lock (licenses)
            {
                try
                {
                    // Creates the folder if it is missing; FileMode.Create then replaces the whole
                    // file.
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                    {
                        new BinaryFormatter().Serialize(stream, licenses);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only logged; the list in memory stays changed and the caller is
                    // not told.
                    FmLogging.WriteLine("Arbeitsplatz-Lizenzen konnten nicht gespeichert werden: {0}\n{1}", filePath, ex.Message);
                }
            }
        }
    }
}
