namespace GallaRen
{
    /// <summary>
    /// Installationstyp der Seriennummer: 1 = Einzelplatz, 2 = Client/Server; 0 ist nicht festgelegt.
    /// </summary>
    public static class EFmInstallationType
    {
        //------------------------------------ GetString
        public static string GetString(int installationType)
        {
            // Unlike IsValid, every value gets a text here. Values outside 0 to 2 show their
            // number, so they stay recognisable in messages.
            switch (installationType)
            {
                case 0: return "ohne Installationstyp";
                case 1: return "Einzelplatz";
                case 2: return "Client/Server";
                default: return string.Format("Unbekannter Installationstyp ({0})", installationType);
            }
        }

        //------------------------------------ IsValid
        public static bool IsValid(int installationType)
        {
            // 0 counts as valid, although it names no installation type.
            return installationType >= 0 && installationType <= 2;
        }
    }
}
