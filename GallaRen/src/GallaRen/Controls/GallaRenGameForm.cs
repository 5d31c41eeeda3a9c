using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GallaRen.Data;
using GallaRen.SpeechAndSound;
using LorroMex.Helper;

namespace GallaRen.Controls
{
	/// <summary>
	/// Basisformular aller Spiele: Titelzeile, Fußzeile mit Anwender, Highscore- und Statistik-Button,
	/// Levelauswahl, Ergebnisse und Spielzeiten des aktuellen Anwenders.
	/// </summary>
	public class GallaRenGameForm : GallaRenForm
	{
		#region Felder
		private readonly EsGames gameId;
		private GallaRenFormHeader header;
		private Panel footer;
		private CsLevelSelection levelSelection;
		private CsStdButton buttonHighscore;
		private CsStdButton buttonStatistik;
		private Label labelUser;
		private Control backgroundImageControl;
		private bool showHighscoreButton;
		private bool showStatisticButton;
		private bool showLevelSelection;

		/// <summary>
		/// Solange true, kann der Anwender nicht über die Fußzeile gewechselt werden (z.B. während eine Übung läuft).
		/// </summary>
		protected bool lockUserChanging;

		/// <summary>
		/// Anwender, für den die Anwenderdaten angelegt und der Level initialisiert wurden.
		/// </summary>
		private string userId;

		/// <summary>
		/// Beginn der laufenden Spielzeit; MinValue, wenn keine Spielzeit läuft.
		/// </summary>
		private DateTime playStartTime = DateTime.MinValue;

		/// <summary>
		/// Der Anwender, der zuletzt das jeweilige Spiel in diesem Programmlauf gespielt hat.
		/// </summary>
		private static readonly Dictionary<EsGames, string> lastUserOfGame = new Dictionary<EsGames, string>();
		#endregion

		#region Konstruktor
		public GallaRenGameForm(EsGames game)
		{
			gameId = game;
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.header = new GallaRenFormHeader();
			this.footer = new Panel();
			this.levelSelection = new CsLevelSelection();
			this.buttonHighscore = new CsStdButton();
			this.buttonStatistik = new CsStdButton();
			this.labelUser = new Label();
			this.footer.SuspendLayout();
			this.SuspendLayout();
			// 
			// header
			// 
			this.header.Dock = DockStyle.Top;
			this.header.Name = "Header";
			this.header.Size = new Size(792, 48);
			this.header.TabStop = false;
			// 
			// labelUser
			// 
			this.labelUser.BackColor = Color.Transparent;
			this.labelUser.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
			this.labelUser.Location = new Point(10, 12);
			this.labelUser.Name = "labelUser";
			this.labelUser.Size = new Size(300, 24);
			this.labelUser.TextAlign = ContentAlignment.MiddleLeft;
			this.labelUser.Click += new EventHandler(this.labelUser_Click);
			// 
			// buttonStatistik
			// 
			this.buttonStatistik.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonStatistik.Location = new Point(532, 8);
			this.buttonStatistik.Name = "buttonStatistik";
			this.buttonStatistik.Size = new Size(120, 32);
			this.buttonStatistik.Text = "Statistik";
			this.buttonStatistik.Visible = false;
			this.buttonStatistik.Click += new EventHandler(this.buttonStatistik_Click);
			// 
			// buttonHighscore
			// 
			this.buttonHighscore.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonHighscore.Location = new Point(662, 8);
			this.buttonHighscore.Name = "buttonHighscore";
			this.buttonHighscore.Size = new Size(120, 32);
			this.buttonHighscore.Text = "Highscore";
			this.buttonHighscore.Visible = false;
			this.buttonHighscore.Click += new EventHandler(this.buttonHighscore_Click);
			// 
			// footer
			// 
			this.footer.Controls.Add(this.labelUser);
			this.footer.Controls.Add(this.buttonStatistik);
			this.footer.Controls.Add(this.buttonHighscore);
			this.footer.Dock = DockStyle.Bottom;
			this.footer.Name = "Footer";
			this.footer.Size = new Size(792, 48);
			// 
			// levelSelection
			// 
			this.levelSelection.BackColor = Color.Transparent;
			this.levelSelection.Location = new Point(321, 13);
			this.levelSelection.Name = "LevelSelection";
			this.levelSelection.Visible = false;
			// 
			// GallaRenGameForm
			// 
			this.ClientSize = new Size(792, 573);
			this.Controls.Add(this.levelSelection);
			this.Controls.Add(this.footer);
			this.Controls.Add(this.header);
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.footer.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Eigenschaften
		/// <summary>
		/// Titelzeile des Spiels
		/// </summary>
		public GallaRenFormHeader Header
		{
			get { return header; }
		}

		/// <summary>
		/// Fußzeile mit Anwender, Statistik- und Highscore-Button
		/// </summary>
		public Control Footer
		{
			get { return footer; }
		}

		public CsLevelSelection LevelSelection
		{
			get { return levelSelection; }
		}

		/// <summary>
		/// Das Control mit dem Hintergrundbild des Spiels; es liegt hinter allen anderen Controls.
		/// </summary>
		public Control BackgroundImageControl
		{
			get { return backgroundImageControl; }
			set { backgroundImageControl = value; }
		}

		public bool ShowHighscoreButton
		{
			get { return showHighscoreButton; }
			set { showHighscoreButton = value; }
		}

		public bool ShowStatisticButton
		{
			get { return showStatisticButton; }
			set { showStatisticButton = value; }
		}

		public bool ShowLevelSelection
		{
			get { return showLevelSelection; }
			set
			{
				showLevelSelection = value;
				levelSelection.Visible = value;
			}
		}

		/// <summary>
		/// Verzeichnis der internationalen Daten des Spiels (Bilder, Töne)
		/// </summary>
		public string InternationalGameData
		{
			get { return FmGamePath.GetCurrentInternationalGameData(GetType()); }
		}
		#endregion

		#region Überschreibbare Methoden
		/// <summary>
		/// Wird beim Laden und nach einem Anwenderwechsel mit dem letzten Ergebnis des Anwenders aufgerufen.
		/// </summary>
		/// <param name="result">Ergebnis zur Berechnung des Einstiegslevels, oder null</param>
		/// <param name="SuccessPercent">Erfolgsquote in Prozent</param>
		/// <param name="UserChanged">true, wenn zuletzt ein anderer Anwender dieses Spiel gespielt hat</param>
		public virtual void InitGameLevel(CsPlayDataBase result, int SuccessPercent, bool UserChanged)
		{
		}

		/// <summary>
		/// Spiel auf den Ausgangszustand zurücksetzen
		/// </summary>
		/// <param name="StopTimer">Wenn <i>true</i> werden alle Timer angehalten</param>
		public virtual void Reset(bool StopTimer)
		{
			if (StopTimer)
				StopAllTimer();
		}

		/// <summary>
		/// Wird für den aktuellen Anwender vor dem Spielen und nach jedem Anwenderwechsel aufgerufen;
		/// das Anwenderverzeichnis existiert dann bereits.
		/// </summary>
		public virtual void OnCreateUserData(string UserID)
		{
		}

		/// <summary>
		/// Die Sprachsammlung des Spiels liegt in seinem nationalen Datenverzeichnis.
		/// </summary>
		public override string GetSpeechCollectionPath()
		{
			return Path.Combine(FmGamePath.GetCurrentNationalGameData(GetType()),
				FmGamePath.GetCallingAssemblyName(GetType()) + CsSpeechCollection.FileExt);
		}
		#endregion

		#region Spielablauf
		/// <summary>
		/// Zu Beginn jeder Übung aufrufen: beendet die gesprochene Hilfe und startet die Spielzeit.
		/// </summary>
		public void OnStartPlaying()
		{
			if (Explanation != null)
				Explanation.Stop();

			StorePlayTime();
			playStartTime = DateTime.Now;
		}

		/// <summary>
		/// Speichert das Ergebnis einer Übung bei den Spieldaten des Anwenders (und ggf. in der Highscore).
		/// </summary>
		public void SavePlayResult(CsPlayDataBase result)
		{
			StorePlayTime();
			CsHighscore.InsertEntry(result, gameId);
			CsApplicationDataIO.Save();
		}

		/// <summary>
		/// Trägt die Zeit seit OnStartPlaying als Spielzeit des Anwenders ein.
		/// </summary>
		private void StorePlayTime()
		{
			if (playStartTime == DateTime.MinValue)
				return;

			CsPlayTime playTime = new CsPlayTime(userId);
			playTime.Date = playStartTime;
			playTime.Duration = DateTime.Now - playStartTime;
			playStartTime = DateTime.MinValue;

			CsPlayTimeCollection playTimes = CsApplicationData.GetGamePlayTimes(gameId);
			if (playTimes != null)
				playTimes.Add(playTime);
		}

		/// <summary>
		/// Legt die Anwenderdaten an und initialisiert den Level für den aktuellen Anwender.
		/// </summary>
		private void InitUser()
		{
			userId = CsUser.CurrentUserId;
			FmGamePath.CreateUserDirectory(userId);
			OnCreateUserData(userId);

			string lastUser;
			bool userChanged = !lastUserOfGame.TryGetValue(gameId, out lastUser) || lastUser != userId;
			lastUserOfGame[gameId] = userId;

			int successPercent;
			CsPlayDataBase result = CsHighscore.GetValueForLevelComputing(gameId, userId, out successPercent);
			InitGameLevel(result, successPercent, userChanged);

			UpdateFooter();
		}

		private void UpdateFooter()
		{
			buttonHighscore.Visible = showHighscoreButton && CsApplicationConfig.Data.ShowHighscoreButton;
			buttonStatistik.Visible = showStatisticButton && CsApplicationConfig.Data.ShowStatisticButton;
			if (CsApplicationData.IsApplicationDataLoaded && CsUser.CurrentUser != null)
				labelUser.Text = CsUser.CurrentUser.Name;
		}
		#endregion

		#region Events
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (backgroundImageControl != null)
				backgroundImageControl.SendToBack();

			InitUser();
		}

		protected override void OnClosed(EventArgs e)
		{
			// Eine abgebrochene Übung zählt bis hier zur Spielzeit.
			if (playStartTime != DateTime.MinValue)
			{
				StorePlayTime();
				CsApplicationDataIO.Save();
			}
			base.OnClosed(e);
		}

		/// <summary>
		/// Anwenderwechsel über die Fußzeile
		/// </summary>
		private void labelUser_Click(object sender, EventArgs e)
		{
			if (lockUserChanging)
				return;

			StopAllTimer();
			StorePlayTime();
			CsApplicationDataIO.Save();

			CsUserDlg.SelectUser();

			if (CsUser.CurrentUserId != userId)
			{
				Reset(true);
				InitUser();
			}
			UpdateFooter();
		}

		private void buttonHighscore_Click(object sender, EventArgs e)
		{
			if (CsApplicationConfig.Data.PwdHighscoreDlgProtection && !CsPwdDlg.Ask(CsApplicationConfig.Data.Password))
				return;

			StopAllTimer();
			CsHighscoreDlg dlg = new CsHighscoreDlg(gameId, null);
			dlg.ShowDialog();
			dlg.Dispose();
		}

		private void buttonStatistik_Click(object sender, EventArgs e)
		{
			if (CsApplicationConfig.Data.PwdStatisticDlgProtection && !CsPwdDlg.Ask(CsApplicationConfig.Data.Password))
				return;

			StopAllTimer();
			CsStatisticDlg dlg = new CsStatisticDlg(gameId, DateTime.Now, true);
			dlg.ShowDialog();
			dlg.Dispose();
		}
		#endregion
	}
}
