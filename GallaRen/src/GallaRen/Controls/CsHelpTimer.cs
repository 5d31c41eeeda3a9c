using System.Windows.Forms;
using GallaRen.Data;

namespace GallaRen.Controls
{
    /// <summary>
    /// Timer that only starts if automatic help is switched on.
    /// </summary>
    public class CsHelpTimer : Timer
    {
        public CsHelpTimer()
            : base()
        {
        }

        public CsHelpTimer(System.ComponentModel.IContainer container)
            : base(container)
        {
        }


        /// <summary>
        /// Startet den Timer, wenn Automatic Help an ist.
        /// </summary>
        new public void Start()
        {
            // This check applies only when Start is called through a CsHelpTimer reference.
            // Enabled = true, or Start called through a Timer reference, bypasses it.
            if (CsApplicationConfig.Data != null && CsApplicationConfig.Data.AutomaticHelp)
            {
                base.Start();
            }
            else
            {
                // Stopping here also halts a timer that is already running once help is switched
                // off.
                Stop();
            }
        }
    }
}
