/*
 * Holds one level's settings as a single value range. The base class always gets 1 and 1 for the
 * counts that LevelParameter passes as successes before rising and failures before falling.
 */
using GallaRen.Data;

namespace DordeNo
{
    public class LevelParameterWerte: CsLevelParameter
    {
    	public LevelParameterWerte(string levelDescription, bool defaultLevel,		
            int wertebereich) : 
            base(levelDescription, defaultLevel, 1, 1)
        {
            Wertebereich = wertebereich;
        }

        private int wertebereich;
        public int Wertebereich
        {
        	get
        	{
        		return wertebereich;
        	}
        	set
        	{
        		wertebereich = value;
        	}
        }        
    }
}
