/*
 * Builds the application's name and short codes from a version string and puts them in place of
 * placeholder tokens in text, controls, menu items and tooltips.
 */
namespace LorroMex {
  using System.Windows.Forms;

  public class AppConfig {
    public static string AppVersion = "2";
    public static string UniqueAppendix = "";
    public static int AppVersionOffset = -1;
    /// <summary>
    /// Static initializers run once in textual order, so this reads AppVersion as "2" and gives
    /// "LorroMex 2"; later changes to AppVersion do not update it.
    /// </summary>
    public static string AppName = "LorroMex " + AppVersion;
    public static string AppKuerzel = "FM" + AppVersion;
    public static string AppKuerzelLowerCase = "fm" + AppVersion;


    public static string ReplaceAppName(string text) {
      // Placeholders match case-sensitively, so "#AppName (#fm)" becomes "LorroMex 2 (fm2)".
      text = text.Replace("#AppName", AppName);
      text = text.Replace("#FM", AppKuerzel);
      text = text.Replace("#fm", AppKuerzelLowerCase);
      text = text.Replace("#v", AppVersion);
      return text;
    }

    public static void ReplaceAppName(Control control) {
      control.Text = ReplaceAppName(control.Text);
    }

    public static void ReplaceAppName(ToolStripMenuItem item) {
      item.Text = ReplaceAppName(item.Text);
    }

    public static void ReplaceAppName(ToolTip toolTip, Control control) {
      string ttext = toolTip.GetToolTip(control);
      if (ttext != null)
        toolTip.SetToolTip(control, ReplaceAppName(ttext));
    }
  }
}
