/*
 * Identifies the games; the implicit values follow declaration order, so inserting a member
 * renumbers every member after it.
 */
using System;

namespace GallaRen.Data
{
    /// <summary>
    /// Enum zur Kennzeichnung der Spiele
    /// </summary>
    public enum EsGames
    {
        /// <summary>
        /// None is 0, the default of an unset EsGames field.
        /// </summary>
        none,

        Ballonlandung,
        Einkaufsliste,
        FastClick,
        Ballonjagd,
        Zitate,
        Wortanfang,
        Tonspiel,
        Kopfrechnen,
        Zahlenkette,
        GesichterMerken,
        Wortpaare,
        SymboleSuchen,
        WuerfelZaehlen,
        PfadFinder
    }
}
