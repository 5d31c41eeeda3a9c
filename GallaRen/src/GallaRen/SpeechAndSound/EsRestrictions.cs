/*
 * Restriction patterns grouped by name prefix: named days, Jahreszeit_, Monat_, Wochentag_,
 * Tageszeit_, play counts and play times. Values are implicit from 0, so member order sets each
 * number.
 */
namespace GallaRen.SpeechAndSound
{
    /// <summary>
    /// Zulässige Muster für die Einschränkungen
    /// </summary>
    public enum EsRestrictions
    {
        /// <summary>
        /// None is 0, the value of an unset field.
        /// </summary>
        None,

        /// <summary>
        /// Tage_ members each name one particular day.
        /// </summary>
        Tage_Aschermittwoch,
        Tage_Weihnachten,
        Tage_ErsterAdvent,
        Tage_ZweiterAdvent,
        Tage_DritterAdvent,
        Tage_VierterAdvent,
        Tage_Sylvester,
        Tage_Karfreitag,
        Tage_Ostersonntag,
        Tage_Ostermontag,
        Tage_Pfingstsonntag,
        Tage_Pfingstmontag,
        Tage_Fruehlingsanfang,
        Tage_Sommeranfang,
        Tage_Herbstanfang,
        Tage_Winteranfang,
        Tage_Nikolaus,
        Jahreszeit_Jahresanfang,
        Jahreszeit_Frühling,
        Jahreszeit_Sommer,
        Jahreszeit_Herbst,
        Jahreszeit_Winter,
        /// <summary>
        /// Twelve members, Januar through Dezember, in calendar order.
        /// </summary>
        Monat_Januar,
        Monat_Februar,
        Monat_Maerz,
        Monat_April,
        Monat_Mai,
        Monat_Juni,
        Monat_Juli,
        Monat_August,
        Monat_September,
        Monat_Oktober,
        Monat_November,
        Monat_Dezember,
        /// <summary>
        /// Seven members, Montag through Sonntag.
        /// </summary>
        Wochentag_Montag,
        Wochentag_Dienstag,
        Wochentag_Mittwoch,
        Wochentag_Donnerstag,
        Wochentag_Freitag,
        Wochentag_Samstag,
        Wochentag_Sonntag,
        /// <summary>
        /// Seven time-of-day slots in order from FrueherMorgen to Nacht.
        /// </summary>
        Tageszeit_FrueherMorgen,
        Tageszeit_Morgen,
        Tageszeit_Vormittag,
        Tageszeit_HighNoon,
        Tageszeit_Nachmittag,
        Tageszeit_Abend,
        Tageszeit_Nacht,

        /// <summary>
        /// Play-count ranges; the bounds exist only in the names, and nothing here checks them.
        /// </summary>
        NumPlayed_1,
        NumPlayed_2To5,
        NumPlayed_6To10,
        NumPlayed_10To20,
        NumPlayed_20To50,
        NumPlayed_MoreThan50,

        /// <summary>
        /// Play-time ranges; as with the counts, the numbers are only part of the names.
        /// </summary>
        PlayTime_LessThan10,
        PlayTime_10To20,
        PlayTime_20To30,
        PlayTime_30To45,
        PlayTime_MoreThan45,
        PlayTime_MoreThan60,
        PlayTime_MoreThan90,
        PlayTime_MoreThan120
    }
}
