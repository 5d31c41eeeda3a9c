/*
 * Shows a small modal dialog that asks for a special-update key and returns it through the static
 * GetVersionKey, which is the only way to create the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalraDor.Update
{
	/// <summary>
	/// Fragt den Schlüssel für ein Spezialupdate ab (Button "Spezialupdate suchen" der Update-Prüfung).
	/// </summary>
	public class VersionKeyInputGui : Form
	{
		private Label labelKey;
		private TextBox textBoxKey;
		private Button buttonOk;
		private Button buttonCancel;

		private VersionKeyInputGui()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Liefert den eingegebenen Schlüssel, oder null, wenn die Eingabe abgebrochen wurde.
		/// </summary>
		public static string GetVersionKey()
		{
			using (VersionKeyInputGui form = new VersionKeyInputGui())
			{
				// OK is reached by the OK button or Enter; Cancel, Escape or closing the window
				// give another result and so null.
				if (form.ShowDialog() == DialogResult.OK)
				{
					// Returned untrimmed and possibly empty.
					return form.textBoxKey.Text;
				}
				return null;
			}
		}

		private void InitializeComponent()
		{
			labelKey = new Label();
			textBoxKey = new TextBox();
			buttonOk = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			labelKey.Location = new Point(12, 12);
			labelKey.Name = "labelKey";
			labelKey.Size = new Size(330, 20);
			labelKey.TabIndex = 0;
			labelKey.Text = "Bitte geben Sie den Schlüssel für das Spezialupdate ein:";
			textBoxKey.Location = new Point(12, 36);
			textBoxKey.Name = "textBoxKey";
			textBoxKey.Size = new Size(330, 20);
			textBoxKey.TabIndex = 1;
			buttonOk.DialogResult = DialogResult.OK;
			buttonOk.Location = new Point(156, 70);
			buttonOk.Name = "buttonOk";
			buttonOk.Size = new Size(88, 28);
			buttonOk.TabIndex = 2;
			buttonOk.Text = "&OK";
			buttonOk.UseVisualStyleBackColor = true;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(254, 70);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(88, 28);
			buttonCancel.TabIndex = 3;
			buttonCancel.Text = "&Abbrechen";
			buttonCancel.UseVisualStyleBackColor = true;
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
			ClientSize = new Size(354, 110);
			Controls.Add(labelKey);
			Controls.Add(textBoxKey);
			Controls.Add(buttonOk);
			Controls.Add(buttonCancel);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			Name = "VersionKeyInputGui";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Spezialupdate suchen";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
