/*
 * Shows the current user's results for one exercise as a line chart. The constructor fills both
 * combo boxes, and selecting the first mode raises comboBoxMode_SelectedIndexChanged, which calls
 * ShowStatistic. ShowStatistic reads the stored results and picks either single results or
 * aggregated development values. It drops entries after untilDate and hands values, tooltips and
 * x-axis labels to the chart. Later changes of exercise or mode rebuild the chart the same way.
 */
namespace GallaRen.Controls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using GallaRen.Chart;
	using GallaRen.Data;
	using AxisType = ZedGraph.AxisType;

	/// <summary>
	/// Statistik des aktuellen Anwenders zu einer Übung: Entwicklung (täglich, wöchentlich,
	/// monatlich) oder Einzelergebnisse bis zum angegebenen Datum als Liniengrafik.
	/// </summary>
	public class CsStatisticDlg : CsPopupDlg
	{
		private System.ComponentModel.IContainer components;
		private Label labelGame;
		private ComboBox comboBoxGame;
		private Label labelMode;
		private ComboBox comboBoxMode;
		private Label labelDescription;
		private CsChartControl chart;
		private CsStdButton buttonClose;

		/// <summary>
		/// Ergebnisse nach diesem Zeitpunkt werden nicht gezeigt.
		/// </summary>
		private readonly DateTime untilDate;

		/// <param name="gameId">Übung, deren Statistik gezeigt wird</param>
		/// <param name="untilDate">letzter Zeitpunkt der gezeigten Ergebnisse</param>
		/// <param name="gameSelectable">darf der Anwender eine andere Übung wählen?</param>
		public CsStatisticDlg(EsGames gameId, DateTime untilDate, bool gameSelectable)
		{
			this.InitializeComponent();
			this.untilDate = untilDate;
			this.HeaderText = "Statistik: " + CsApplicationData.Data.GetUser(CsUser.CurrentUserId);

			this.comboBoxGame.DisplayMember = "Name";
			foreach (CsGameProperties game in CsGameProperties.Games)
				this.comboBoxGame.Items.Add(game);
			CsGameProperties selected = CsGameProperties.Find(gameId);
			if (selected != null)
				this.comboBoxGame.SelectedItem = selected;
			// With gameSelectable false the exercise stays fixed. GameId is set from the argument
			// even when Find returned null and no item got selected.
			this.comboBoxGame.Enabled = gameSelectable;
			this.GameId = gameId;

			this.comboBoxMode.Items.AddRange(new object[] {
				CsStatisticMode.ModeDevelopmentDaily,
				CsStatisticMode.ModeDevelopmentWeekly,
				CsStatisticMode.ModeDevelopmentMonthly,
				CsStatisticMode.ModeSingleResult });
			// Das Setzen des Modus zeichnet die Grafik.
			this.comboBoxMode.SelectedItem = CsStatisticMode.ModeDevelopmentDaily;
		}

		/// <summary>
		/// Die gezeigte Übung
		/// </summary>
		public EsGames GameId { get; private set; }

		/// <summary>
		/// Grafik neu aufbauen: Werte, Tooltips und Achsenbeschriftung aus den Spielergebnissen
		/// des aktuellen Anwenders.
		/// </summary>
		private void ShowStatistic()
		{
			object mode = this.comboBoxMode.SelectedItem;
			// No mode is selected yet while the constructor fills the game list, so a call raised
			// then ends here.
			if (mode == null)
				return;
			this.labelDescription.Text = CsStatisticMode.GetDescription(mode, this.GameId);
			this.chart.Reset();
			this.chart.Pane.Title.Text = CsGameProperties.Get_GameTitle(this.GameId);
			this.chart.XAxisTitle = "Datum";
			this.chart.YAxisTitle = "Ergebnis";

			CsPlayDataCollectionBase results = CsApplicationData.GetGamePlayResults(this.GameId);
			if (results != null)
			{
				EsResultCollectMode collectMode = CsStatisticMode.GetResultCollectMode(mode);
				CsPlayDataCollectionBase data;
				// Single-result mode plots each stored result of the user. Development modes
				// aggregate from a fixed start date, grouped by the mode's collect mode, and take
				// maxima for exercises flagged ComputeMaxValue and middle values otherwise.
				if (!CsStatisticMode.IsModeDevelopment(mode))
					data = results.GetUserDataCollection(CsUser.CurrentUserId);
				else if (CsGameProperties.Get_ComputeMaxValue(this.GameId))
					data = results.GetMaxValues(CsUser.CurrentUserId, new DateTime(1980, 1, 1), collectMode);
				else
					data = results.GetMiddleValues(CsUser.CurrentUserId, new DateTime(1980, 1, 1), collectMode);

				CsPlayDataCollectionBase shown = new CsPlayDataCollectionBase();
				// The date limit is inclusive: with untilDate at 12:00, a result at 12:00 is kept
				// and one at 12:01 is dropped.
				foreach (CsPlayDataBase entry in data)
					if (entry.Date <= this.untilDate)
						shown.Add(entry);

				this.chart.CreateLineChart(CsStatistikValues.GetValues(shown),
					CsStatistikValues.GetValueTooltips(shown, CsStatisticMode.IsModeDevelopment(mode)),
					Color.Navy, CsGameProperties.Get_GameTitle(this.GameId));
				// A text axis spaces points evenly and labels them from GetXAxisLabels, so uneven
				// gaps between dates do not show.
				this.chart.Pane.XAxis.Type = AxisType.Text;
				this.chart.Pane.XAxis.Scale.TextLabels = CsStatistikValues.GetXAxisLabels(shown, collectMode);
			}
			// Without results, the reset chart is redrawn with titles only.
			this.chart.Redraw();
		}

		private void comboBoxGame_SelectedIndexChanged(object sender, EventArgs e)
		{
			CsGameProperties game = this.comboBoxGame.SelectedItem as CsGameProperties;
			// Null selections and reselecting the current exercise are ignored, so the chart is
			// rebuilt only on a real change.
			if (game == null || game.GameId == this.GameId)
				return;
			this.GameId = game.GameId;
			this.ShowStatistic();
		}

		private void comboBoxMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.ShowStatistic();
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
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
			this.labelGame = new Label();
			this.comboBoxGame = new ComboBox();
			this.labelMode = new Label();
			this.comboBoxMode = new ComboBox();
			this.labelDescription = new Label();
			this.chart = new CsChartControl();
			this.buttonClose = new CsStdButton(this.components);
			this.SuspendLayout();
			// 
			// labelGame
			// 
			this.labelGame.BackColor = Color.Transparent;
			this.labelGame.Location = new Point(16, 60);
			this.labelGame.Name = "labelGame";
			this.labelGame.Size = new Size(80, 24);
			this.labelGame.Text = "Übung:";
			// 
			// comboBoxGame
			// 
			this.comboBoxGame.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxGame.Location = new Point(100, 57);
			this.comboBoxGame.Name = "comboBoxGame";
			this.comboBoxGame.Size = new Size(260, 28);
			this.comboBoxGame.TabIndex = 0;
			this.comboBoxGame.SelectedIndexChanged += new EventHandler(this.comboBoxGame_SelectedIndexChanged);
			// 
			// labelMode
			// 
			this.labelMode.BackColor = Color.Transparent;
			this.labelMode.Location = new Point(372, 60);
			this.labelMode.Name = "labelMode";
			this.labelMode.Size = new Size(116, 24);
			this.labelMode.Text = "Auswertung:";
			// 
			// comboBoxMode
			// 
			this.comboBoxMode.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxMode.Location = new Point(492, 57);
			this.comboBoxMode.Name = "comboBoxMode";
			this.comboBoxMode.Size = new Size(292, 28);
			this.comboBoxMode.TabIndex = 1;
			this.comboBoxMode.SelectedIndexChanged += new EventHandler(this.comboBoxMode_SelectedIndexChanged);
			// 
			// labelDescription
			// 
			this.labelDescription.BackColor = Color.Transparent;
			this.labelDescription.ForeColor = Color.Navy;
			this.labelDescription.Location = new Point(16, 92);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new Size(768, 24);
			// 
			// chart
			// 
			this.chart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.chart.Location = new Point(16, 120);
			this.chart.Name = "chart";
			this.chart.Size = new Size(768, 420);
			this.chart.TabIndex = 2;
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonClose.BackColor = Color.Transparent;
			this.buttonClose.DialogResult = DialogResult.OK;
			this.buttonClose.Location = new Point(648, 548);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(136, 40);
			this.buttonClose.TabIndex = 3;
			this.buttonClose.Text = "Schließen";
			this.buttonClose.UseVisualStyleBackColor = false;
			this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
			// 
			// CsStatisticDlg
			// 
			this.AcceptButton = this.buttonClose;
			this.CancelButton = this.buttonClose;
			this.CancelOnTimeLimit = false;
			this.ClientSize = new Size(800, 600);
			this.Controls.Add(this.labelGame);
			this.Controls.Add(this.comboBoxGame);
			this.Controls.Add(this.labelMode);
			this.Controls.Add(this.comboBoxMode);
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.chart);
			this.Controls.Add(this.buttonClose);
			this.CreateSpeechCollectionAndExplanation = false;
			this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			this.Name = "CsStatisticDlg";
			this.ResumeLayout(false);
		}
		#endregion InitializeComponent
	}
}
