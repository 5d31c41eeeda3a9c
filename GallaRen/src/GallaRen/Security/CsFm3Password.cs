using System;
using GallaRen.Data;

namespace GallaRen.Security
{
    /// <summary>
    /// Kapselt den Zugriff auf ein generierten Passwort unter Berücksichtigung des
    /// installierten LorroMex Pakets
    /// </summary>
    public class CsFm3Password
    {
        /// <summary>
        /// Definition der Anzahl der gültigen Tage eines Superuser Passwortes.
        /// </summary>
        public const int NumValidDays = 4;

        /// <summary>
        /// Passwortstring, mit der der Superuser-Passworstring gebildet wird
        /// </summary>
        private const string SuperuserPwdText = "Fm3SuperuserPwd";

        /// <summary>
        /// Länge des Superuser Passwortes
        /// </summary>
        public const int SuperuserPwdLen = 8;

        /// <summary>
        /// Prüft, ob das Passwort korrekt ist.
        /// </summary>
        public static bool IsPasswordCorrect(string pwd, EsPasswordTypes allowedPasswords)
        {
            pwd = pwd.ToLower();
            if (IsSet(EsPasswordTypes.Master, allowedPasswords) && pwd == CsApplicationConfig.Data.Password.ToLower())
                return true;

            if (IsSet(EsPasswordTypes.Superuser, allowedPasswords) && CheckSuperuserPassword(pwd))
                return true;
            return false;
        }

        
        /// <summary>
        /// Erstellen des (aktuellen) Passwortes
        /// </summary>
        public static string CreateSuperuserPassword(string computerId)
        {
            return CsPassword.Encode(DateTime.Now, computerId, SuperuserPwdText, SuperuserPwdLen);
        }


        /// <summary>
        /// Erstellen des (aktuellen) Passwortes
        /// </summary>
        public static string CreateSuperuserPassword()
        {
            return CreateSuperuserPassword(CsComputerId.ID);
        }

        /// <summary>
        /// Prüft, ob das Passwort ein gültiges Superuser-Passwort ist
        /// </summary>
        public static bool CheckSuperuserPassword(string pwd)
        {
            return CsPassword.CheckEncodedString(pwd, CsComputerId.ID, SuperuserPwdText, SuperuserPwdLen, NumValidDays);
        }

        /// <summary>
        /// Prüft, ob ein bestimmtes Passwort-Flag gesetzt ist.
        /// </summary>
        public static bool IsSet(EsPasswordTypes pwdType, EsPasswordTypes value)
        {
            return ((pwdType & value) == pwdType);
        }
    }
}
