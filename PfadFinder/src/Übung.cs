namespace DordeNo
{
    using System;
    using LorroMex;
    using LorroMex.Helper;
    using GallaRen.Data;

    class Übung
    {
        /// <summary>
        /// Anzahl Zeilen
        /// </summary>
        public int NumRows;

        /// <summary>
        /// Anzahl Spalten
        /// </summary>
        public int NumCols;

        /// <summary>
        /// wie lang soll der vorgegebene Pfad sein
        /// </summary>
        public int PathLength;  // aus der Datenbank

        /// <summary>
        /// die aktuelle Stufe
        /// </summary>
        public int CurrentLevel;

        /// <summary>
        /// Der GUI Knoten
        /// </summary>
        private PfadFinderLayoutControl LayoutPanel;

        /// <summary>
        /// gib die die übliche Anzahl Punkte für das Feld und die Lernzeit
        /// </summary>
        /// <param name="Lernzeit">Gesamte Lernzeit dieser Übung</param>
        /// <returns>Anzahl aktuelle Punkte</returns>
        public int GetPoints(TimeSpan Lernzeit)
        {
          
            // A faster answer and a higher level raise the bonus, each error shrinks it; e.g.
            // length 8 in 40 s at level 3 with no errors gives 8/40*120/15/2 = 0.8. The level must
            // stay below 18, and zero learning time gives infinity.
            double LerntempoBonus = this.PathLength / Lernzeit.TotalSeconds * 120 / (18  - this.CurrentLevel ) / ((this.LayoutPanel.NumErrors + 1) * 2);

            // E.g. level 3, a 5x5 grid, length 8, bonus 0.8 and one error give 30 + 25 + 80 + 0 -
            // 40 = 95.
            int Points =   this.CurrentLevel * 10   +  this.NumCols * this.NumRows + this.PathLength * 10 + (int)LerntempoBonus - this.LayoutPanel.NumErrors * 40;

            // Errors can push the total below zero; the score never goes negative.
            if (Points < 0)
            {
                Points = 0;
            }

            // Scores above 5000 are only logged with their parts, not capped; the full score is
            // still returned.
            if (Points > 5000)
            {
                FmLogging.Write(
                    string.Format(
                        "Pfadfinder: Zu hohe Punktzahl" + "\n  Level = {4}" + "\n+ Felder = {0}" + "\n+ Pfadlänge = {1}" +
                        "\n+  Lerntempo = {2}" + "\n- Fehler = {3}", this.NumCols * this.NumRows, this.PathLength * 10,
                        LerntempoBonus, this.LayoutPanel.NumErrors * 40, this.CurrentLevel * 10)
                    + "\n" +
                    string.Format("\nLernzeit (s) = {0}, Pfadlänge = {1}, Anzahl Fehler = {2}\n", Lernzeit.TotalSeconds, this.PathLength, this.LayoutPanel.NumErrors));
            }

            return Points;
        }

        /// <summary>
        /// initialisation des Puzzles
        /// </summary>
        /// <param name="LayoutPanel">im Dialogfeld angezeigtes Panel</param>
        /// <param name="LevelData">aktuelle Schwierigkeitsstufe</param>
        public void NewTask(PfadFinderLayoutControl LayoutPanel, LevelParameter LevelData)
        {
            // The grid is always square; Feldgrösse gives both rows and columns.
            this.NumRows = LevelData.Feldgrösse;
            this.NumCols =  LevelData.Feldgrösse;
            this.PathLength = LevelData.Pfadlänge;

            this.LayoutPanel = LayoutPanel;
            this.CurrentLevel = LevelData.Level;

            this.LayoutPanel.NewTask(this.NumCols, this.NumRows, this.PathLength);
        }
    }
}
