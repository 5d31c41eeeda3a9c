/*
 * Dialog that shows the highscores of one exercise and can print them. The constructor fills the
 * list view and the print report from the same entries in one pass, so screen and printout have
 * the same rows and ranks. When the configuration says so, only the current user's results are
 * shown. The report built there is drawn when the user prints.
 */
namespace GallaRen.Controls
{
	using System;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Windows.Forms;
	using GallaRen.Data;

	/// <summary>
	/// Bestenliste einer Übung, das beste Ergebnis zuerst; das neue Ergebnis ist hervorgehoben.
	/// </summary>
	public class CsHighscoreDlg : CsPopupDlg
	{
		private System.ComponentModel.IContainer components;
		private ListView listViewHighscore;
		private CsStdButton buttonPrint;
		private CsStdButton buttonOK;
		private readonly CsHighscoreReport report = new CsHighscoreReport();

		/// <param name="gameId">Übung</param>
		/// <param name="result">neues Ergebnis, das in der Liste hervorgehoben wird (darf null sein)</param>
		public CsHighscoreDlg(EsGames gameId, CsPlayDataBase result)
		{
			this.InitializeComponent();
			string title = CsGameProperties.Get_GameTitle(gameId);
			this.HeaderText = "Bestenliste " + title;

			// Nur die Ergebnisse des aktuellen Anwenders, wenn so eingestellt.
			string userId = CsApplicationConfig.Data.ShowHighscoreForCurrentUser ? CsUser.CurrentUserId : null;
			CsPlayDataCollectionBase results = CsApplicationData.GetGamePlayResults(gameId);
			// When GetGamePlayResults returns null, an empty collection is used, so the loop adds
			// no rows and the report has only its header and table end.
			CsPlayDataCollectionBase highscores = results != null ? results.GetHighscores(userId) : new CsPlayDataCollectionBase();

			this.report.AddHeader("Bestenliste " + title, new DateTime(1980, 1, 1));
			for (int i = 0; i < highscores.Count; i++)
			{
				CsPlayDataBase entry = (CsPlayDataBase)highscores[i];
				// The rank is the 1-based position in the order GetHighscores returns, so index 0
				// shows as "1".
				string nr = (i + 1).ToString();
				string datum = entry.Date.ToShortDateString();
				string anwender = CsApplicationData.Data.GetUser(entry.UserID);
				string ergebnis = entry.ToString();
				ListViewItem item = new ListViewItem(new string[] { nr, datum, anwender, ergebnis });
				// Reference comparison: only the very object passed as result is highlighted, and
				// a null result highlights nothing.
				if (entry == result)
				{
					item.BackColor = Color.Navy;
					item.ForeColor = Color.White;
				}
				this.listViewHighscore.Items.Add(item);
				// The report gets the same four strings as the list row.
				this.report.AddLine(nr, datum, anwender, ergebnis);
			}
			this.report.AddTableEnd();
		}

		private void buttonPrint_Click(object sender, EventArgs e)
		{
			StopAllTimer();
			using (PrintDocument doc = new PrintDocument())
			using (PrintDialog dlg = new PrintDialog())
			{
				doc.DocumentName = this.HeaderText;
				// Every page the document requests is drawn by the report built in the
				// constructor; printing starts only after the dialog is confirmed with OK.
				doc.PrintPage += delegate(object s, PrintPageEventArgs args) { this.report.Print(args); };
				dlg.Document = doc;
				if (dlg.ShowDialog(this) == DialogResult.OK)
					doc.Print();
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			StopAllTimer();
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
				this.components.Dispose();
			base.Dispose(disposing);
		}

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.listViewHighscore = new ListView();
			this.buttonPrint = new CsStdButton(this.components);
			this.buttonOK = new CsStdButton(this.components);
			this.SuspendLayout();
			// 
			// listViewHighscore
			// 
			this.listViewHighscore.Columns.Add("Nr", 50);
			this.listViewHighscore.Columns.Add("Datum", 120);
			this.listViewHighscore.Columns.Add("Anwender", 220);
			this.listViewHighscore.Columns.Add("Ergebnis", 260);
			this.listViewHighscore.FullRowSelect = true;
			this.listViewHighscore.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.listViewHighscore.Location = new Point(16, 64);
			this.listViewHighscore.MultiSelect = false;
			this.listViewHighscore.Name = "listViewHighscore";
			this.listViewHighscore.Size = new Size(668, 360);
			this.listViewHighscore.TabIndex = 0;
			this.listViewHighscore.View = View.Details;
			// 
			// buttonPrint
			// 
			this.buttonPrint.BackColor = Color.Transparent;
			this.buttonPrint.Location = new Point(396, 440);
			this.buttonPrint.Name = "buttonPrint";
			this.buttonPrint.Size = new Size(136, 40);
			this.buttonPrint.TabIndex = 2;
			this.buttonPrint.Text = "Drucken";
			this.buttonPrint.UseVisualStyleBackColor = false;
			this.buttonPrint.Click += new EventHandler(this.buttonPrint_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = Color.Transparent;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point(548, 440);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size(136, 40);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "&Ok";
			this.buttonOK.UseVisualStyleBackColor = false;
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			// 
			// CsHighscoreDlg
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonOK;
			this.ClientSize = new Size(700, 496);
			this.Controls.Add(this.listViewHighscore);
			this.Controls.Add(this.buttonPrint);
			this.Controls.Add(this.buttonOK);
			this.CreateSpeechCollectionAndExplanation = false;
			this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.Name = "CsHighscoreDlg";
			this.ResumeLayout(false);
		}
		#endregion InitializeComponent
	}
}
