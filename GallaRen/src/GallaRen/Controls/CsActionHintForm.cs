namespace GallaRen.Controls
{
	using System;
	using System.Drawing;
	using System.Threading;
	using System.Windows.Forms;

	/// <summary>
	/// Führt eine länger dauernde Aktion aus und zeigt dabei einen Hinweis an.
	/// </summary>
	public class CsActionHintForm : Form
	{
		private Label labelMessage;

		/// <summary>
		/// Führt action in einem eigenen Thread aus und kehrt erst nach deren Ende zurück. Dauert sie
		/// länger als delayMs, erscheint ein Hinweisfenster mit message, das mindestens minShowMs
		/// sichtbar bleibt. topMost legt das Fenster über alle anderen. Eine Ausnahme der Aktion wird
		/// an den Aufrufer weitergegeben.
		/// </summary>
		public static void Run(int delayMs, int minShowMs, bool topMost, string message, Action action)
		{
			Exception actionException = null;
			Thread thread = new Thread(() =>
			{
				try
				{
					action();
				}
				catch (Exception ex)
				{
					actionException = ex;
				}
			});
			thread.IsBackground = true;
			thread.Name = "CsActionHintForm";
			thread.Start();

			DateTime start = DateTime.Now;
			CsActionHintForm hint = null;
			DateTime shownAt = DateTime.MinValue;
			// Während die Aktion läuft, werden die Fensternachrichten weiter verarbeitet.
			while (!thread.Join(20))
			{
				if (hint == null && (DateTime.Now - start).TotalMilliseconds >= delayMs)
				{
					hint = new CsActionHintForm(message);
					hint.TopMost = topMost;
					hint.Show();
					shownAt = DateTime.Now;
				}
				Application.DoEvents();
			}
			if (hint != null)
			{
				while ((DateTime.Now - shownAt).TotalMilliseconds < minShowMs)
				{
					Application.DoEvents();
					Thread.Sleep(20);
				}
				hint.Close();
				hint.Dispose();
			}
			if (actionException != null)
				throw actionException;
		}

		private CsActionHintForm(string message)
		{
			this.labelMessage = new Label();
			this.labelMessage.Dock = DockStyle.Fill;
			this.labelMessage.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.labelMessage.Text = message;
			this.labelMessage.TextAlign = ContentAlignment.MiddleCenter;
			this.Controls.Add(this.labelMessage);

			this.BackColor = Color.White;
			this.ClientSize = new Size(360, 90);
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
		}
	}
}
