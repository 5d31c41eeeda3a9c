using System;


namespace GallaRen.Data
{
    /// <summary>
    /// none is the zero value and therefore what an unset field holds.
    /// </summary>
    public enum EsResultCollectMode
    {
        none,
        Days,
        Weeks,
        Months,
    }

    /// <summary>
    /// Serializable with implicit values; reordering members changes the numbers that persisted
    /// data refers to.
    /// </summary>
    [Serializable]
    public enum EsTimeLimit
    {
        /// <summary>
        /// Zeitgrenze ignorieren
        /// </summary>
        None,

        /// <summary>
        /// Aktuelle Unit bis zum erreichen der Zeitgrenze durchspielen
        /// </summary>
        Unit,

        /// <summary>
        /// gesamte Anwendung bis zum erreichen der Zeitgrenze durchspielen
        /// </summary>
        Application
    }

    [Serializable]
    public enum EsTimeLimitCancelArea
    {
        /// <summary>
        /// Aktuelle Unit bis zum erreichen der Zeitgrenze
        /// </summary>
        Unit,

        /// <summary>
        /// gesamte Anwendung bis zum erreichen der Zeitgrenze
        /// </summary>
        Application
    }

    [Serializable]
    public enum EsTimeLimitCancelTolerance
    {
        /// <summary>
        /// Alles ohne Ausnahme mit dem Beenden verwerfen
        /// </summary>
        None,

        /// <summary>
        /// alle bis zum Wechsel in eine weitere Unit bearbeiteten Bestandteile werden berücksichtigt
        /// </summary>
        AfterActualUnit
    }
}
