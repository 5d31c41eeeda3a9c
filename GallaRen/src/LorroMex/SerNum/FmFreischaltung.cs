using System.Windows.Forms;
using Register;

namespace LorroMex.SerNum
{
    public static class FmFreischaltung
    {
        /// <summary>
        /// Aktivierung mit einer Seriennummer: der Eingabedialog prüft sie offline und online und
        /// speichert sie in der Lizenz.
        /// </summary>
        public static void StartAktivierung()
        {
            using (SerialNumberInputForm form = new SerialNumberInputForm(LicenseWrapper.License))
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Öffnet die Freischaltung mit Code (FreischaltungForm) bei Strg+Alt+F.
        /// </summary>
        /// <returns>true, wenn die Freischaltung geöffnet wurde</returns>
        public static bool RunWhenKeyPressed(KeyEventArgs e)
        {
            if (CheckKey(e))
            {
                using (FreischaltungForm form = new FreischaltungForm())
                {
                    form.ShowDialog();
                }
                return true;
            }
            return false;
        }

        static bool CheckKey(KeyEventArgs e)
        {
            // Ctrl+Alt+F, wie Ctrl+Alt+B für den Blockierungsschutz (FmChangeAppKillerConfig)
            return e.Control && e.Alt && (e.KeyCode == Keys.F);
        }
    }
}
