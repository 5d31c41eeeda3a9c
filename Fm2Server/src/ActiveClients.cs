/*
 * Keeps the server's list of connected client instances and removes the ones that no longer answer
 * an alive check. Every read and write of the list locks on the list itself. Because C# locks are
 * re-entrant, Register can call FindFromAppId while it already holds that lock. Alive checks go
 * over the network and can be slow. The background sweep therefore works on a snapshot taken under
 * the lock and re-takes the lock only for each Delete. RemoveIfNotActive and
 * RemoveFirstFoundInactiveClient instead hold the lock for the whole check.
 */
using GallaRen.Remoting;
using LorroMex.Helper;
using System;
using System.Collections.Generic;
using System.Threading;

namespace LorroMex.FmServer
{
    class ActiveClients
    {
        /// <summary>
        /// Each entry is unique by AppInstanceId, because Register skips ids that are already
        /// present; ClientService takes its count of concurrent connections from this list.
        /// </summary>
        private List<ClientData> clientList = new List<ClientData>();

        /// <summary>
        /// Set when a background sweep starts and cleared by the sweep thread when it ends, so that
        /// a second request while a sweep is running returns at once.
        /// </summary>
        private bool isCleaningRunning = false;

        public int NumActiveClients
        {
            get
            {
                return clientList.Count;
            }
        }

        /// <summary>
        /// Any exception from the remoting call, such as an unreachable machine, counts as not
        /// alive; it is logged only when logErrors is true.
        /// </summary>
        public static bool IsClientAlive(ClientData client, bool logErrors = false) // bleibt sehr lange hängen, wenn der Client nicht erreichbar ist
        {
            try
            {
                bool alive = FmRemoting.CheckAlive(client.ClientAliveCheck, 5000);
                return alive;
            }
            catch (Exception ex)
            {
                if (logErrors)
                {
                    FmLogging.WriteLine("IsClientAlive(): " + ex.Message);
                }
                return false;
            }
        }

        /// <summary>
        /// The duplicate check and the Add share one lock, so two callers with the same
        /// AppInstanceId cannot both add an entry.
        /// </summary>
        public void Register(ClientData client)
        {
            lock (clientList)
            {
                if (FindFromAppId(client.AppInstanceId) == null)
                {
                    clientList.Add(client);
                }
            }
        }

        /// <summary>
        /// The alive check runs while the list lock is held, so every other list operation waits
        /// for it; this method returns true only when it removed the client.
        /// </summary>
        public bool RemoveIfNotActive(ClientData client)
        {
            lock (clientList)
            {
                bool isAlive = IsClientAlive(client);
                if (!isAlive)
                {
                    clientList.Remove(client);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Scans from the end, so it removes the most recently added dead client and stops there;
        /// at most one entry goes per call.
        /// </summary>
        public bool RemoveFirstFoundInactiveClient()
        {
            lock (clientList)
            {
                for(int i = clientList.Count - 1; i >= 0; i--)
                {
                    ClientData client = clientList[i];
                    if (!IsClientAlive(client))
                    {
                        clientList.RemoveAt(i);
                        return true;
                    }
                }
                return false;
            }
        }

        public void RemoveInactiveClientsInBackground()
        {
            RemoveInactiveClientsInBackground(null);
        }


        public delegate void ClientDeleteHandler(ClientData deletedClient);


        /// <summary>
        /// The handler is called before the client is deleted, so it still sees the entry's data;
        /// passing null just skips notification.
        /// </summary>
        public void RemoveInactiveClientsInBackground(ClientDeleteHandler deleteHandler)
        {
            if (isCleaningRunning)
            {
                return;
            }

            // The copy lets the slow alive checks run without holding the list lock, so Register
            // and the Find calls are not blocked during a sweep.
            List<ClientData> clientListCopy = null;
            isCleaningRunning = true;

            lock (clientList)
            {
                clientListCopy = new List<ClientData>(clientList);
            }

            // Physikalisch im Background starten, da sonst die MessageBox viel zu spät erscheint
            Thread thread = new Thread(delegate()
            {
                // A client that disconnects during the sweep may still be checked from the
                // snapshot; Delete on a missing id does nothing, so this is harmless.
                foreach (ClientData client in clientListCopy)
                {
                    bool isAlive = IsClientAlive(client);
                    if (!isAlive)
                    {
                        if(deleteHandler != null)
                        {
                            deleteHandler(client);
                        }
                        // Deletes by AppInstanceId rather than by reference, so the entry is
                        // removed even if it is no longer the same object as the snapshot's.
                        Delete(client.AppInstanceId);
                    }
                }
                isCleaningRunning = false;
            });
            // As a background thread it does not keep the process running when the application
            // exits.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// The loop runs backwards so that RemoveAt does not shift entries that are still to be
        /// visited; it removes every entry with a matching id.
        /// </summary>
        public void Delete(string appId)
        {
            lock (clientList)
            {
                for (int i = clientList.Count - 1; i >= 0; i--)
                {
                    if (clientList[i].AppInstanceId == appId)
                    {
                        clientList.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// True as soon as any registered instance reports this ComputerId; RemoveMachineLicense
        /// uses this to refuse to free a license that is still in use.
        /// </summary>
        public bool IsClientRunningOnMachine(string computerId)
        {
            lock (clientList)
            {
                for (int i = clientList.Count - 1; i >= 0; i--)
                {
                    if (clientList[i].ComputerId == computerId)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public ClientData FindFromAppId(string appId) // null wenn nicht gefunden
        {
            lock (clientList)
            {
                foreach (ClientData client in clientList)
                {
                    if (client.AppInstanceId == appId)
                    {
                        return client;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the first match; string equality means a null userId matches clients whose
        /// CurrentUserId is null, which is why ClientService checks the id with IsValidUser first.
        /// </summary>
        public ClientData FindFromUserId(string userId) // null wenn nicht gefunden
        {
            lock (clientList)
            {
                foreach (ClientData client in clientList)
                {
                    if (client.CurrentUserId == userId)
                    {
                        return client;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Identity is AppInstanceId only; the other fields of data are ignored.
        /// </summary>
        public bool Exists(ClientData data)
        {
            ClientData m = FindFromAppId(data.AppInstanceId);
            return m != null;
        }
    }
}
