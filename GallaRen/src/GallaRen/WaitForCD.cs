using System.Windows.Forms;

namespace GallaRen
{
    //============================================================= WaitForCD
    // Fordert die CD an, bis die Datei auf einem CD-Laufwerk liegt.
    public class WaitForCD
    {
        //============================================  IsInserted
        // false, wenn der Anwender die Aufforderung abbricht
        public static bool IsInserted(string prompt, string relFile)
        {
            while (!CdRom.FileIsOnCd(relFile))
            {
                if (MessageBox.Show(prompt, "CD einlegen", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.Cancel)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
