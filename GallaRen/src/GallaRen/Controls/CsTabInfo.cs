/*
 * Shows a picture of the Tab key in a modal dialog, then speaks the "TAB" entry from a speech
 * collection. The collection is loaded once from the national controls folder and kept in a static
 * field. The static Running flag makes any call that arrives while one is in progress return at
 * once.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GallaRen.SpeechAndSound;
using LorroMex.Helper;



namespace GallaRen.Controls
{
	/// <summary>
	/// Summary description for CsTabInfo.
	/// </summary>
	public class CsTabInfo
	{
		private static CsSpeechCollection SpeechCol;
		static bool Running;
		public static void Show()
		{
			if (Running)
				return;

			Running = true;

			if (SpeechCol == null)
			{
				SpeechCol = CsSpeechCollection.FromFile(Path.Combine(FmGamePath.NationalControls,"TAB-Taste\\SpeechCol.sclx"));
				if (SpeechCol == null)
				{
					FmLogging.Write("Kann SpeechCollection für TAB-Info nicht einlesen!");
					return;
				}

			}

			CsImageDlg ImageDlg = new CsImageDlg(Form.ActiveForm);
		
			ImageDlg.ImageFile = Path.Combine(FmGamePath.InternationalControls,"Keyboard - TAB-Taste.png");
			ImageDlg.ShowDialog();
			ImageDlg.Dispose();

			SpeechCol.PlayImmediate("TAB");

			DateTime MaxTime = DateTime.Now;

			// Waits about six seconds while still handling window messages, sleeping 200 ms
			// between rounds.
			while ((DateTime.Now -MaxTime).TotalSeconds < 6)
			{
				Application.DoEvents();
				Thread.Sleep(200);
			}
			ImageDlg.Close();
			Running = false;
		}
	}
}
