/*
 * Is the remoting endpoint that client applications call to connect, disconnect and select users.
 * It also enforces two limits taken from one licence count. One is concurrent connections, counted
 * from ActiveClients. The other is per-machine licences, kept in a ComputerLicenseList loaded by
 * Init. The Connect, RegisterUser, UnregisterUser, CheckConnection and RemoveMachineLicense paths
 * run under lockingObject, so checking a limit and registering cannot interleave; Disconnect does
 * not take that lock. Results go back as FmServerAnswer values, and success is signalled by
 * returning the shared ok instance, which callers compare by reference. Log lines and licence-list
 * changes reach the host through the ServerMessage and UpdateMachineLicences events.
 */
using GallaRen.Data;
using GallaRen.Remoting;
using LorroMex.Helper;
using System;
using System.Collections.Generic;

namespace LorroMex.FmServer
{
    [Serializable]
    class ClientService : MarshalByRefObject, IFmServerClientService
    {
        /// <summary>
        /// Set by the constructor, so it refers to the most recently created ClientService;
        /// LicenseService reaches the server state through it.
        /// </summary>
        private static ClientService instance;

        private ComputerLicenseList machineLicenses;

        private int numAvailableLicenses;

        public delegate void ServerMessageDelegate(MessageType type, string msg);

        public delegate void UpdateMachineLicencesDelegate(List<ComputerLicenseData> licenses);

        /// <summary>
        /// Handlers receive the already formatted text; a null or empty handler list simply drops
        /// the message.
        /// </summary>
        public event ServerMessageDelegate ServerMessage;

        /// <summary>
        /// The event is copied to a local first so that a handler removed on another thread between
        /// the null check and the call does not cause a null call.
        /// </summary>
        public virtual void OnServerMessage(MessageType type, string msgFormat, params object[] msgParameter)
        {
            ServerMessageDelegate serverMessageDelegate = ServerMessage;
            if (serverMessageDelegate != null)
            {
                serverMessageDelegate(type, string.Format(msgFormat, msgParameter));
            }
        }

        public event UpdateMachineLicencesDelegate UpdateMachineLicences;

        public enum MessageType
        {
            Info,
            Error,
            Hint,
            Debug
        }

        public virtual void OnUpdateMachineLicences(List<ComputerLicenseData> licenses)
        {
            UpdateMachineLicencesDelegate updateMachineLicencesDelegate = UpdateMachineLicences;
            if (updateMachineLicencesDelegate != null)
            {
                updateMachineLicencesDelegate(licenses);
            }
        }

        public static ClientService Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// The setter also updates the shared ok answer, so every success reply carries the current
        /// licence count.
        /// </summary>
        public int NumAvailableLicenses
        {
            get { return numAvailableLicenses; }
            set 
            { 
                numAvailableLicenses = value;
                ok.NumAvailableLicenses = value;
            }
        }

        /// <summary>
        /// Clamped at zero because the active list can exceed the licence count; for example, 5
        /// licences and 7 connected instances give 0, not -2.
        /// </summary>
        public int NumFreeClientConnections
        {
            get
            {
                int num = numAvailableLicenses - activeClients.NumActiveClients;
                if (num < 0)
                {
                    num = 0;
                }
                return num;
            }
        }

        public int NumConnectedClients
        {
            get
            {
                return activeClients.NumActiveClients;
            }
        }

        /// <summary>
        /// Same clamp as NumFreeClientConnections, but it counts machines that hold a licence
        /// rather than running instances; several instances on one machine use one machine licence.
        /// </summary>
        public int NumFreeMachineLicenses 
        {
            get 
            {
                int num = numAvailableLicenses - machineLicenses.NumUsedLicences;
                if (num < 0)
                {
                    num = 0;
                }
                return num;
            }
        }

        public int NumUsedMachineLicenses
        {
            get
            {
                return machineLicenses.NumUsedLicences;
            }
        }


        private readonly ActiveClients activeClients = new ActiveClients();

        private readonly SelectedUser selectedUser = new SelectedUser();

        /// <summary>
        /// Success replies return this single instance; the callers compare with != ok by
        /// reference, so a different FmServerAnswer with an Ok code would count as a failure.
        /// </summary>
        private readonly FmServerAnswer ok = new FmServerAnswer(FmServerRetcode.Ok, null);

        /// <summary>
        /// Public so that Server can expose it; it serialises the connect and user-selection paths
        /// against each other.
        /// </summary>
        public object lockingObject = new object();

        public ClientService()
        {
            instance = this;
        }

        /// <summary>
        /// Loads the stored machine licences and pushes the list to the UpdateMachineLicences
        /// handlers; it must run after the handlers are attached and before any Connect, which
        /// reads machineLicenses.
        /// </summary>
        public bool Init(string licenseFilePath, int numAvailableLicenses)
        {
            OnServerMessage(MessageType.Debug, "Verbrauchte Computerlizenzen ermitteln");
            
            machineLicenses = ComputerLicenseList.Load(licenseFilePath, numAvailableLicenses);
            OnUpdateMachineLicences(machineLicenses.GetAll());

            return machineLicenses != null;
        }

        /// <summary>
        /// Returning null gives the remoted object an unlimited lease, so it stays published for
        /// the life of the server.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Order matters: the date check can set ServerState to unavailable, which the next test
        /// then reports; reconnects of a known instance succeed before any limit is tested, so a
        /// known client is never refused for capacity.
        /// </summary>
        public FmServerAnswer Connect(FmServerConnectParam connectParam, bool forceLicense)
        {
            ServerLicenseCheck.CheckValidDate(false, ServerMessage);
            
            if (!ServerState.IsAvailable)
            {
                return new FmServerAnswer(FmServerRetcode.ServerNotAvailable, NumAvailableLicenses, NumFreeClientConnections, ServerState.ClientErrorMsg);
            }

            ClientData client = ClientData.CreateFrom(connectParam);
            lock (lockingObject)
            {
                if (activeClients.Exists(client))
                {
                    OnServerMessage(MessageType.Debug, "Reconnect: {0}", connectParam);
                    return ok;
                }

                if (NumFreeClientConnections == 0)
                {
                    // The sweep runs in the background and does not free a slot for this request;
                    // the rejection still goes out, and a later attempt can succeed once dead
                    // clients are removed.
                    RemoveInactiveClients();
                    OnServerMessage(MessageType.Hint, "Lizenzüberlauf: zu viele gleichzeitige Verbindungen, Verbindungsaufbau abgelehnt. {0}", connectParam);
                    return new FmServerAnswer(FmServerRetcode.ToManyConcurrentClients, NumAvailableLicenses, NumFreeClientConnections, "Alle {0} erworbenen Lizenzen sind bereits ausgeschöpft.\n\nBitte schließen Sie LorroMex zuerst an einem anderen Arbeitsplatz", NumAvailableLicenses);
                }

                // Only a licensed machine gets this far; any non-ok answer is returned unchanged,
                // so the client is not registered.
                FmServerAnswer licenseAnswer = HandleClientLicense(client, forceLicense);
                if (licenseAnswer != ok)
                {
                    return licenseAnswer;
                }

                activeClients.Register(client);
                OnServerMessage(MessageType.Info, "Connected: {0}", connectParam);
            }

            // Runs after the lock is released and only logs; an unreachable client stays
            // registered, and the alive-check exceptions are written to the log here.
            FmMultithreading.RunInBackground(delegate 
            { if (!ActiveClients.IsClientAlive(client, true)) 
                { 
                    OnServerMessage(MessageType.Error, "Verbindungsaufbau: Clientrechner {0} nicht erreichbar. Zugriff nicht erlaubt?", client.ComputerId); 
                } 
            }, null);

            return ok;
        }

        /// <summary>
        /// Works without lockingObject and does nothing to the list when the id is unknown; the
        /// machine licence stays assigned.
        /// </summary>
        public void Disconnect(string appInstanceId)
        {
            ClientData client = FindClient(appInstanceId, false);
            if (client != null)
            {
                OnServerMessage(MessageType.Info, "Disconnected: {0}", client);
            }
            else
            {
                OnServerMessage(MessageType.Debug, "Disconnect(): Client ist nicht mehr vorhanden: {0}", appInstanceId);
            }
            activeClients.Delete(appInstanceId);
        }

        /// <summary>
        /// Switching to the same user returns ok without any lock check; otherwise the new user
        /// must not be held by another live instance.
        /// </summary>
        public FmServerAnswer RegisterUser(FmServerChangeUserParam userData)
        {
            lock (lockingObject)
            {
                ClientData client = FindClient(userData.AppInstanceId, true);
                if (client == null)
                {
                    return new FmServerAnswer(FmServerRetcode.UnknownClient, "LorroMex ist nicht mehr am Server angemeldet.");
                }
                
                string currentUserId = client.CurrentUserId;
                string newUserId = userData.UserId;
                
                if (currentUserId == newUserId)
                {
                    OnServerMessage(MessageType.Debug, "RegisterUser() Gleicher User --> nichts tun: {0}", userData);
                    return ok;
                }
                
                // A dead instance holding the user is removed inside CheckUserLock, so the
                // selection can still succeed.
                FmServerAnswer checkLockAnswer = CheckUserLock(newUserId, userData.UserName);
                if (checkLockAnswer != ok)
                {
                    return checkLockAnswer;
                }

                if (IsValidUser(currentUserId))
                {
                    OnServerMessage(MessageType.Debug, "UnlockUser: {0}, {1}", currentUserId, client);
                }
                if (IsValidUser(newUserId))
                {
                    OnServerMessage(MessageType.Debug, "LockUser: {0}, {1}", newUserId, client);
                }

                // Setting the id is what locks the user, because CheckUserLock finds holders
                // through CurrentUserId.
                client.CurrentUserId = newUserId;
                return ok;
            }
        }

        public void UnregisterUser(FmServerChangeUserParam userData)
        {
            lock (lockingObject)
            {
                ClientData client = FindClient(userData.AppInstanceId, true);
                if (client == null)
                {
                    return;
                }
                if (IsValidUser(userData.UserId))
                {
                    OnServerMessage(MessageType.Debug, "UnlockUser: {0}, {1}", userData.UserId, client);
                }
                // Clears the selection whatever userData.UserId says, so the instance no longer
                // blocks any user.
                client.CurrentUserId = null;
            }
        }

        public FmServerAnswer CheckConnection(string appInstanceId)
        {
            lock (lockingObject)
            {
                ClientData client = FindClient(appInstanceId, true);
                if (client == null)
                {
                    return new FmServerAnswer(FmServerRetcode.UnknownClient, "LorroMex ist nicht mehr am Lizenzserver angemeldet");
                }

                return ok;
            }
        }

        /// <summary>
        /// Has an empty body; a successful remote call is itself the answer.
        /// </summary>
        public void AliveCheck()
        {
        }

        /// <summary>
        /// Hard freigeben: funktioniert nur, wenn die Lizenz nicht mehr verwendet werden sollte
        /// </summary>
        public bool RemoveMachineLicense(string computerId)
        {
            // Taken so that a Connect cannot add a client on this machine between the running
            // check and the delete.
            lock (lockingObject)
            {
                ComputerLicenseData lic = machineLicenses.Find(computerId);
                if (lic == null)
                {
                    return true; // schon freigegeben
                }

                // A machine with any registered instance keeps its licence; the caller gets false.
                bool freePossible = !activeClients.IsClientRunningOnMachine(computerId);
                if (freePossible)
                {
                    machineLicenses.Delete(computerId);
                    OnUpdateMachineLicences(machineLicenses.GetAll());
                    // The list is saved only on this path; the handlers are told about the change
                    // before the save.
                    machineLicenses.Save();
                }

                return freePossible;
            }
        }

        private ClientData FindClient(string appInstanceId, bool logError)
        {
            ClientData client = activeClients.FindFromAppId(appInstanceId);
            // Uses the non-short-circuit &, so both sides are always evaluated; the result is the
            // same as with &&.
            if (client == null & logError)
            {
                OnServerMessage(ClientService.MessageType.Error, "Zugriff von nicht registriertem Client: {0}", appInstanceId);
            }
            return client;
        }

        internal void RemoveInactiveClients()
        {
            activeClients.RemoveInactiveClientsInBackground(delegate(ClientData c) { OnServerMessage(MessageType.Debug, "Inaktiven Client entfernt: {0}", c); });
        }


        /// <summary>
        /// Ids that CsUser.IsRealUserId rejects are never locked, so any number of instances may
        /// hold them.
        /// </summary>
        private FmServerAnswer CheckUserLock(string userId, string userName)
        {
            if (!IsValidUser(userId))
            {
                return ok;
            }

            // The requesting instance cannot be the one found here, because RegisterUser returns
            // early when its current user equals the new one.
            ClientData blockingClient = activeClients.FindFromUserId(userId);
            if (blockingClient != null)
            {
                bool removed = activeClients.RemoveIfNotActive(blockingClient);
                if (!removed)
                {
                    OnServerMessage(ClientService.MessageType.Info, "Mehrfachauswahl: Anwender {0} blockiert von {1}", userId, blockingClient);
                    return new FmServerAnswer(FmServerRetcode.UserLocked, "Der Anwender '{0}' ist bereits auf einem anderen Arbeitsplatz ausgewählt (Computer: {1}, Windows Anwender: {2}).\n\nEin Anwender kann nicht gleichzeitig auf mehreren Arbeitsplätzen ausgewählt werden.\n\n", userName, blockingClient.ComputerId, blockingClient.WindowsUserName);
                }
                else
                {
                    OnServerMessage(ClientService.MessageType.Debug, "DeadClient Removed: {0}", blockingClient);
                }
            }

            return ok;
        }

        /// <summary>
        /// A machine that already holds a licence only gets its connection time refreshed; a new
        /// machine needs a free machine licence and forceLicense true.
        /// </summary>
        private FmServerAnswer HandleClientLicense(ClientData client, bool forceLicense)
        {
            if (machineLicenses.LicenseAlreadyExists(client.ComputerId))
            {
                machineLicenses.InsertOrUpdateLicense(CreateComputerLicenseData.CreateFrom(client), NumAvailableLicenses); // Date aktualisieren
                OnUpdateMachineLicences(machineLicenses.GetAll());
                return ok;
            }

            if (NumFreeMachineLicenses == 0)
            {
                OnServerMessage(MessageType.Hint, "Lizenzüberlauf: keine weitere Arbeitsplatzlizenz mehr frei, Verbindungsaufbau abgelehnt. {0}", client);
                return new FmServerAnswer(FmServerRetcode.NoAvailableMachineLicense, NumAvailableLicenses, NumFreeClientConnections, "Alle {0} erworbenen Lizenzen sind bereits ausgeschöpft.\n\nFür diesen Arbeitsplatz ist keine weitere LorroMex Lizenz verfügbar.\n\nBitte wenden Sie sich an Ihren Systemadministrator", NumAvailableLicenses);
            }

            // Returns the free count so the client can ask its user first; a later Connect with
            // forceLicense true goes on to the insert below.
            if (!forceLicense)
            {
                OnServerMessage(MessageType.Info, "Neuer Arbeitsplatz ohne Lizenz --> Nachfragen. {0}", client);
                return new FmServerAnswer(FmServerRetcode.NewLicenseNotConnected, NumAvailableLicenses, NumFreeMachineLicenses, "Dieser Arbeitsplatz wurde noch nicht mit einer LorroMex Lizenz verbunden.\n\n{0} von {1} LorroMex Lizenzen sind noch frei.\n\nMöchten Sie für diesen Arbeitsplatz eine LorroMex Lizenz in Anspruch nehmen?", NumFreeMachineLicenses, NumAvailableLicenses);
            }

            OnServerMessage(MessageType.Hint, "Neue Arbeitsplatz-Lizenz vergeben: {0}", client);

            // The insert can still fail, for example if the licences ran out since the free-count
            // check; the message covers both cases.
            if (!machineLicenses.InsertOrUpdateLicense(CreateComputerLicenseData.CreateFrom(client), NumAvailableLicenses))
            {
                OnServerMessage(MessageType.Error, "Lizenz konnte nicht vergeben werden. {0}", client);
                return new FmServerAnswer(FmServerRetcode.NoAvailableMachineLicense, NumAvailableLicenses, NumFreeClientConnections, "Die Lizenz konnte nicht vergeben werden.\n\nEntweder ist ein Fehler aufgetreten oder in der Zwischenzeit wurden alle {0} Lizenzen verbraucht.\n\nBitte wenden Sie sich an Ihren Systemadministrator", NumAvailableLicenses);
            }
            OnUpdateMachineLicences(machineLicenses.GetAll());
            return ok;
        }


        private static bool IsValidUser(string userId)
        {
            return GallaRen.Data.CsUser.IsRealUserId(userId);
        }

    
    }
}
