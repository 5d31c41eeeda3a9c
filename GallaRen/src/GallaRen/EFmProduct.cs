using System;

namespace GallaRen
{
    /// <summary>
    /// Produktcodes der Seriennummer: 2 = LorroMex 2, 3/4 = LorroMex 3 Home/Pro, 5/6 = LorroMex 4 Home/Pro.
    /// Das Kürzel eines Codes muss AppConfig.AppKuerzel des Produkts entsprechen.
    /// </summary>
    public static class EFmProduct
    {
        private static readonly Random rnd = new Random();
        /// <summary>
        /// This must hold exactly the codes the switch statements know, so that GetRandom never
        /// yields a code whose short string is empty.
        /// </summary>
        private static readonly int[] products = { 2, 3, 4, 5, 6 };

        //------------------------------------ GetShortString
        public static string GetShortString(int product)
        {
            switch (product)
            {
                case 2: return "FM2";
                case 3:
                case 4: return "FM3";
                case 5:
                case 6: return "FM4";
                // Unknown codes give an empty short string, so GetShortStringWithHomeProFlag also
                // returns empty for them.
                default: return string.Empty;
            }
        }

        //------------------------------------ GetLongString
        public static string GetLongString(int product)
        {
            switch (product)
            {
                case 2: return "LorroMex 2";
                case 3: return "LorroMex 3 Home";
                case 4: return "LorroMex 3 Pro";
                case 5: return "LorroMex 4 Home";
                case 6: return "LorroMex 4 Pro";
                default: return string.Format("Unbekanntes Produkt ({0})", product);
            }
        }

        //------------------------------------ GetShortStringWithHomeProFlag
        public static string GetShortStringWithHomeProFlag(int product)
        {
            // Code 2 is neither Home nor Pro and keeps the bare short string. Example: 2 gives
            // "FM2", 4 gives "FM3 PRO", 5 gives "FM4 HOME".
            string s = GetShortString(product);
            if (IsHomeVersion(product))
            {
                return s + " HOME";
            }
            if (IsProVersion(product))
            {
                return s + " PRO";
            }
            return s;
        }

        //------------------------------------ IsProVersion
        public static bool IsProVersion(int product)
        {
            return product == 4 || product == 6;
        }

        //------------------------------------ IsHomeVersion
        public static bool IsHomeVersion(int product)
        {
            return product == 3 || product == 5;
        }

        //------------------------------------ GetRandom
        public static int GetRandom()
        {
            // Next(5) returns 0 to 4, an index into products, so the result is 2 to 6, each with
            // equal chance.
            return products[rnd.Next(products.Length)];
        }
    }
}
