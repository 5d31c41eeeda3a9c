/*
 * Toggles the KillHangingApplication config flag when Ctrl+Alt+B is pressed. It shows a dialog
 * saying the change applies after a restart, passes the same text to WriteLine and saves the
 * config. RunWhenKeyPressed is meant to be called from a key handler, and its result tells the
 * caller whether the toggle ran.
 */
using System;
using System.Windows.Forms;
using GallaRen.Controls;
using LorroMex.Helper;

namespace GallaRen.Data
{
    [Serializable]
    public class FmChangeAppKillerConfig
    {
        /// <summary>
        /// toggles hanging app killer and creates a message
        /// </summary>
        /// <returns>true, if hanging app killer was toggled</returns>
        public static bool RunWhenKeyPressed(KeyEventArgs e)
        {
            if (CheckKey(e))
            {
                ToggleHangingAppKillerConfig();
                return true;
            }
            return false;
        }

        static bool CheckKey(KeyEventArgs e)
        {
            // All three conditions must hold. Shift is not checked, so Ctrl+Alt+Shift+B also
            // matches.
            return e.Control && e.Alt && (e.KeyCode == Keys.B);
        }

        static void ToggleHangingAppKillerConfig()
        {
            // The flag is flipped before the message is chosen, so the text reports the new state.
            CsApplicationConfig.Data.KillHangingApplication = !CsApplicationConfig.Data.KillHangingApplication;
            string msg;
            if (CsApplicationConfig.Data.KillHangingApplication)
            {
                msg = "Der Blockierungsschutz wurde eingeschaltet";
            }
            else
            {
                msg = "Der Blockierungsschutz wurde ausgeschaltet";
            }
            
            CsMessageDlg.Show("Blockierungsschutz", msg + "\r\n\r\nDie Änderung wird nach einem LorroMex Neustart wirksam");

            msg.WriteLine();
            CsApplicationConfig.Data.Save();
        }
    }
}
