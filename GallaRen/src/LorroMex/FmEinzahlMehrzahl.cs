/*
 * Returns the singular form for a count of exactly 1 and the plural otherwise; 0 and negative
 * counts get the plural. The two-argument overload builds the plural by appending "n".
 */
namespace LorroMex
{
	public class FmEinzahlMehrzahl
	{
		public static string Get(int anzahl, string einzahl, string mehrzahl)
		{
			if (anzahl == 1)
				return einzahl;
			else
                return mehrzahl;
        }

        /// <summary>
        /// Example: (2, "Minute") gives "Minuten", and (1, "Minute") gives "Minute".
        /// </summary>
        public static string Get(int anzahl, string einzahl)
        {
            if (anzahl == 1)
                return einzahl;
            else
                return einzahl + "n";
        }
    }
}
