namespace LorroMex.FmServer
{
    /// <summary>
    /// States on the server
    /// </summary>
    public enum FmServerRetcode
    {
        /// <summary>
        /// All went fine
        /// </summary>
        Ok,

        /// <summary>
        /// User has been locked
        /// </summary>
        UserLocked,

        /// <summary>
        /// Could not connect the new license. May be because of inconsistency
        /// </summary>
        NewLicenseNotConnected,

        /// <summary>
        /// No available license to connect. License server 
        /// </summary>
        NoAvailableMachineLicense,

        /// <summary>
        /// Er hat keine freie Verbindung mehr bekommen.
        /// Way to many clients connected. Probably somebody forgot 
        /// to disconnect properly, so some connection remained open.
        /// </summary>
        ToManyConcurrentClients,

        /// <summary>
        /// Values are implicit from Ok = 0, so a default-initialised code reads as Ok. Reordering
        /// changes what client and server exchange.
        /// </summary>
        ServerNotAvailable,

        /// <summary>
        /// Client needs to RegisterUser() itself, because has gone 
        /// unknown in the FmServer machine.
        /// </summary>
        UnknownClient,
    }

    /// <summary>
    /// Calls a client application makes on the central server; an instance is identified by
    /// appInstanceId.
    /// </summary>
    public interface IFmServerClientService
    {
        /// <param name="forceLicense">Gibt an, ob eine Lizenz erforderlich ist. Das kann aus der 
        /// ini-Datei ausgelesen werden.</param>
        FmServerAnswer Connect(FmServerConnectParam clientData, bool forceLicense);

        /// <summary>
        /// Client is closed.
        /// </summary>
        void Disconnect(string appInstanceId);

        /// <summary>
        /// Erstellt sich neu auf dem Server, falls ein Anwenderwechsel vorliegt.
        /// </summary>
        FmServerAnswer RegisterUser(FmServerChangeUserParam userData);

        /// <summary>
        /// An UnknownClient answer means the client must call RegisterUser again before continuing.
        /// </summary>
        FmServerAnswer CheckConnection(string appInstanceId);

        /// <summary>
        /// A call used only to detect a lost remoting connection.
        /// </summary>
        void AliveCheck();

        /// <summary>
        /// Counterpart to RegisterUser, taking the same parameter type.
        /// </summary>
        void UnregisterUser(FmServerChangeUserParam userData);
    }

}
