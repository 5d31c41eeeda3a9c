/*
 * Asks the user in a yes/no dialog whether to abort an exercise and warns that aborted exercises
 * are not recorded in the statistics. Each overload returns true only for a Yes answer. The
 * overloads differ only in the hint they give: the number of tasks, a plain notice, or the
 * remaining seconds.
 */
using System;
using System.Windows.Forms;
using GallaRen.Controls;

namespace LorroMex.Helper
{
    public class FmGameInterruptQuestion
    {
        public static bool Ask(int numTasks)
        {
            CsYesNoMessageDlg dlg = new CsYesNoMessageDlg("Übung abbrechen?",
                string.Format("Die Übung besteht aus {0} Aufgaben.\nAbgebrochene " +
                "Übungen werden nicht in der Statistik erfasst.\n\nTrotzdem abbrechen?", numTasks),
                true);

            if (dlg.ShowDialog() == DialogResult.Yes)
                return true;
            else
                return false;
        }

        public static bool Ask()
        {
            CsYesNoMessageDlg dlg = new CsYesNoMessageDlg("Übung abbrechen?",
                "Die Übung ist noch nicht abgeschlossen.\nAbgebrochene " +
                "Übungen werden nicht in der Statistik erfasst.\n\nTrotzdem abbrechen?",
                true);

            if (dlg.ShowDialog() == DialogResult.Yes)
                return true;
            else
                return false;
        }

        public static bool Ask(DateTime startTime, int duration)
        {
            // Remaining seconds are the duration minus the whole elapsed seconds, with the
            // fraction dropped. Started 12.7 s ago with duration 60, it shows 48.
            CsYesNoMessageDlg dlg = new CsYesNoMessageDlg("Übung abbrechen?",
                string.Format("Die Übung dauert noch \n" +
                "{0} Sekunden.\nAbgebrochene " +
                "Übungen werden nicht in der Statistik erfasst.\n\nTrotzdem abbrechen?",
                              duration - (int)(DateTime.Now - startTime).TotalSeconds),
                true);

            if (dlg.ShowDialog() == DialogResult.Yes)
                return true;
            else
                return false;
        }

    }
}
