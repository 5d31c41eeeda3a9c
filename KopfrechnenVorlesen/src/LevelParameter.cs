/*
 * Holds one level's settings for timed rounds: the success and failure counts for moving up or
 * down go to the base class, and this class adds a task count and a time span, both stored without
 * checks.
 */
using System;
using GallaRen.Data;

namespace DordeNo
{
    public class LevelParameter : CsLevelParameter
    {
        public LevelParameter(string levelDescription, bool defaultLevel, int AnzahlErfolgeBevorAufstieg,
                              int AnzahlMisserfolgeBevorAbstieg, int AnzahlAufgaben, TimeSpan Zeit)
            : base(levelDescription, defaultLevel, AnzahlErfolgeBevorAufstieg, AnzahlMisserfolgeBevorAbstieg)
        {
            this.Zeit = Zeit;
            this.AnzahlAufgaben = AnzahlAufgaben;
        }

		private int anzahlAufgaben;
        public int AnzahlAufgaben
		{
			get
			{
				return anzahlAufgaben;
			}
			set
			{
				anzahlAufgaben = value;
			}
		}

        private TimeSpan zeit;
        public TimeSpan Zeit
		{
			get
			{
				return zeit;
			}
			set
			{
				zeit = value;
			}
		}
		
    }
}
