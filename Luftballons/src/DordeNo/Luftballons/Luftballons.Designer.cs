namespace DordeNo.Luftballons {
    partial class Luftballons {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        #region Component Designer generated code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.buttonCancel = new GallaRen.Controls.CsStdButton(this.components);
            this.buttonHelp = new GallaRen.Controls.CsStdButton(this.components);
            this.World = new DordeNo.Luftballons.BalloonWorld();
            this.labelHinweis = new System.Windows.Forms.Label();
            this.buttonStart = new GallaRen.Controls.CsStdButton(this.components);
            this.Stoppuhr = new GallaRen.Controls.CsCountdownImage();
            this.Punkte = new GallaRen.Controls.CsCounterImage();
            this.panelErgebnis = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.labelPunkteEnte = new System.Windows.Forms.Label();
            this.labelTrefferEnte = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.labelPunkteFalsch = new System.Windows.Forms.Label();
            this.labelPunkteKorrekt = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelAnzahlAnzahlBallons = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.labelFalschGeplatzt = new System.Windows.Forms.Label();
            this.labelKorrektGeplatzt = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelPunkte = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.World)).BeginInit();
            this.panelErgebnis.SuspendLayout();
            this.SuspendLayout();
            // 
            // Header
            // 
            this.Header.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Header.LabelText = "Ballonjagd";
            this.Header.Size = new System.Drawing.Size(792, 47);
            // 
            // Footer
            // 
            this.Footer.Location = new System.Drawing.Point(0, 526);
            this.Footer.Size = new System.Drawing.Size(792, 47);
            // 
            // LevelSelection
            // 
            this.LevelSelection.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.LevelSelection.Location = new System.Drawing.Point(321, 13);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.BackColor = System.Drawing.Color.Transparent;
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.Location = new System.Drawing.Point(631, 474);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(155, 43);
            this.buttonCancel.TabIndex = 37;
            this.buttonCancel.Text = "Beenden";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonHelp.BackColor = System.Drawing.Color.Transparent;
            this.buttonHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonHelp.Location = new System.Drawing.Point(12, 474);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(155, 43);
            this.buttonHelp.TabIndex = 52;
            this.buttonHelp.Text = "Hilfe";
            this.buttonHelp.UseVisualStyleBackColor = false;
            this.buttonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
            // 
            // World
            // 
            this.World.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.World.AnzahlBallons = 0;
            this.World.AnzahlEnten = 0;
            this.World.AnzahlFalschAbgeschossenBallons = 0;
            this.World.AnzahlKorrektAbgeschossenBallons = 0;
            this.World.Location = new System.Drawing.Point(0, 47);
            this.World.MinusPunkte = 0;
            this.World.Name = "World";
            this.World.PlusPunkte = 0;
            this.World.Points = 0;
            this.World.PunkteEnten = 0;
            this.World.RequestRendering = true;
            this.World.Size = new System.Drawing.Size(792, 379);
            this.World.TabIndex = 53;
            this.World.TabStop = false;
            // 
            // labelHinweis
            // 
            this.labelHinweis.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom));
            this.labelHinweis.BackColor = System.Drawing.Color.Transparent;
            this.labelHinweis.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHinweis.Location = new System.Drawing.Point(165, 426);
            this.labelHinweis.Name = "labelHinweis";
            this.labelHinweis.Size = new System.Drawing.Size(462, 40);
            this.labelHinweis.TabIndex = 54;
            this.labelHinweis.Text = "Keine weißen Ballons!";
            this.labelHinweis.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // buttonStart
            // 
            this.buttonStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStart.BackColor = System.Drawing.Color.Transparent;
            this.buttonStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonStart.Location = new System.Drawing.Point(472, 474);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(155, 43);
            this.buttonStart.TabIndex = 55;
            this.buttonStart.Text = "Start";
            this.buttonStart.UseVisualStyleBackColor = false;
            this.buttonStart.Click += new System.EventHandler(this.ButtonStart_Click);
            // 
            // Stoppuhr
            // 
            this.Stoppuhr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Stoppuhr.BackgroundImageFile = null;
            this.Stoppuhr.Clip = false;
            this.Stoppuhr.HourPosition = new System.Drawing.Point(0, 0);
            this.Stoppuhr.Location = new System.Drawing.Point(5, 533);
            this.Stoppuhr.MaxTime = System.TimeSpan.Parse("00:01:30");
            this.Stoppuhr.MinutePosition = new System.Drawing.Point(58, 6);
            this.Stoppuhr.Name = "Stoppuhr";
            this.Stoppuhr.NumberImageFile = null;
            this.Stoppuhr.SecondPosition = new System.Drawing.Point(95, 6);
            this.Stoppuhr.ShowHours = false;
            this.Stoppuhr.Size = new System.Drawing.Size(146, 33);
            this.Stoppuhr.TabIndex = 60;
            // 
            // Punkte
            // 
            this.Punkte.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Punkte.BackgroundImageFile = null;
            this.Punkte.Clip = false;
            this.Punkte.CounterValue = 0;
            this.Punkte.Location = new System.Drawing.Point(150, 533);
            this.Punkte.Name = "Punkte";
            this.Punkte.NumberImageFile = null;
            this.Punkte.NumChars = 5;
            this.Punkte.Position = new System.Drawing.Point(78, 6);
            this.Punkte.Size = new System.Drawing.Size(159, 33);
            this.Punkte.TabIndex = 61;
            // 
            // panelErgebnis
            // 
            this.panelErgebnis.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.panelErgebnis.BackColor = System.Drawing.Color.White;
            this.panelErgebnis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelErgebnis.Controls.Add(this.panel1);
            this.panelErgebnis.Controls.Add(this.label5);
            this.panelErgebnis.Controls.Add(this.labelPunkteEnte);
            this.panelErgebnis.Controls.Add(this.labelTrefferEnte);
            this.panelErgebnis.Controls.Add(this.label2);
            this.panelErgebnis.Controls.Add(this.label6);
            this.panelErgebnis.Controls.Add(this.labelPunkteFalsch);
            this.panelErgebnis.Controls.Add(this.labelPunkteKorrekt);
            this.panelErgebnis.Controls.Add(this.label1);
            this.panelErgebnis.Controls.Add(this.labelAnzahlAnzahlBallons);
            this.panelErgebnis.Controls.Add(this.label7);
            this.panelErgebnis.Controls.Add(this.label8);
            this.panelErgebnis.Controls.Add(this.labelFalschGeplatzt);
            this.panelErgebnis.Controls.Add(this.labelKorrektGeplatzt);
            this.panelErgebnis.Controls.Add(this.panel2);
            this.panelErgebnis.Controls.Add(this.labelPunkte);
            this.panelErgebnis.Controls.Add(this.label4);
            this.panelErgebnis.Controls.Add(this.label3);
            this.panelErgebnis.Location = new System.Drawing.Point(129, 106);
            this.panelErgebnis.Name = "panelErgebnis";
            this.panelErgebnis.Size = new System.Drawing.Size(534, 252);
            this.panelErgebnis.TabIndex = 112;
            this.panelErgebnis.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(336, 48);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(168, 2);
            this.panel1.TabIndex = 19;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(312, 18);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(80, 31);
            this.label5.TabIndex = 18;
            this.label5.Text = "Anzahl";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelPunkteEnte
            // 
            this.labelPunkteEnte.ForeColor = System.Drawing.Color.Firebrick;
            this.labelPunkteEnte.Location = new System.Drawing.Point(416, 161);
            this.labelPunkteEnte.Name = "labelPunkteEnte";
            this.labelPunkteEnte.Size = new System.Drawing.Size(88, 31);
            this.labelPunkteEnte.TabIndex = 17;
            this.labelPunkteEnte.Text = "= -1243";
            this.labelPunkteEnte.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelTrefferEnte
            // 
            this.labelTrefferEnte.ForeColor = System.Drawing.Color.Navy;
            this.labelTrefferEnte.Location = new System.Drawing.Point(336, 161);
            this.labelTrefferEnte.Name = "labelTrefferEnte";
            this.labelTrefferEnte.Size = new System.Drawing.Size(56, 31);
            this.labelTrefferEnte.TabIndex = 16;
            this.labelTrefferEnte.Text = "0";
            this.labelTrefferEnte.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(27, 168);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(248, 24);
            this.label2.TabIndex = 15;
            this.label2.Text = "Ente getroffen";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(328, 216);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(72, 31);
            this.label6.TabIndex = 14;
            this.label6.Text = "Summe";
            // 
            // labelPunkteFalsch
            // 
            this.labelPunkteFalsch.ForeColor = System.Drawing.Color.Firebrick;
            this.labelPunkteFalsch.Location = new System.Drawing.Point(416, 128);
            this.labelPunkteFalsch.Name = "labelPunkteFalsch";
            this.labelPunkteFalsch.Size = new System.Drawing.Size(88, 31);
            this.labelPunkteFalsch.TabIndex = 13;
            this.labelPunkteFalsch.Text = "= -1243";
            this.labelPunkteFalsch.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelPunkteKorrekt
            // 
            this.labelPunkteKorrekt.ForeColor = System.Drawing.Color.Navy;
            this.labelPunkteKorrekt.Location = new System.Drawing.Point(416, 91);
            this.labelPunkteKorrekt.Name = "labelPunkteKorrekt";
            this.labelPunkteKorrekt.Size = new System.Drawing.Size(88, 31);
            this.labelPunkteKorrekt.TabIndex = 12;
            this.labelPunkteKorrekt.Text = "= 1324";
            this.labelPunkteKorrekt.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(424, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 31);
            this.label1.TabIndex = 11;
            this.label1.Text = "Punkte";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelAnzahlAnzahlBallons
            // 
            this.labelAnzahlAnzahlBallons.ForeColor = System.Drawing.Color.Navy;
            this.labelAnzahlAnzahlBallons.Location = new System.Drawing.Point(336, 54);
            this.labelAnzahlAnzahlBallons.Name = "labelAnzahlAnzahlBallons";
            this.labelAnzahlAnzahlBallons.Size = new System.Drawing.Size(56, 31);
            this.labelAnzahlAnzahlBallons.TabIndex = 10;
            this.labelAnzahlAnzahlBallons.Text = "10";
            this.labelAnzahlAnzahlBallons.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(27, 54);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(289, 31);
            this.label7.TabIndex = 9;
            this.label7.Text = "Anzahl Ballons:";
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.Navy;
            this.label8.Location = new System.Drawing.Point(8, 8);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(152, 31);
            this.label8.TabIndex = 8;
            this.label8.Text = "Ergebnis";
            // 
            // labelFalschGeplatzt
            // 
            this.labelFalschGeplatzt.ForeColor = System.Drawing.Color.Navy;
            this.labelFalschGeplatzt.Location = new System.Drawing.Point(336, 128);
            this.labelFalschGeplatzt.Name = "labelFalschGeplatzt";
            this.labelFalschGeplatzt.Size = new System.Drawing.Size(56, 31);
            this.labelFalschGeplatzt.TabIndex = 6;
            this.labelFalschGeplatzt.Text = "0";
            this.labelFalschGeplatzt.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelKorrektGeplatzt
            // 
            this.labelKorrektGeplatzt.ForeColor = System.Drawing.Color.Navy;
            this.labelKorrektGeplatzt.Location = new System.Drawing.Point(336, 91);
            this.labelKorrektGeplatzt.Name = "labelKorrektGeplatzt";
            this.labelKorrektGeplatzt.Size = new System.Drawing.Size(56, 31);
            this.labelKorrektGeplatzt.TabIndex = 5;
            this.labelKorrektGeplatzt.Text = "10";
            this.labelKorrektGeplatzt.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Location = new System.Drawing.Point(24, 200);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(488, 2);
            this.panel2.TabIndex = 4;
            // 
            // labelPunkte
            // 
            this.labelPunkte.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPunkte.ForeColor = System.Drawing.Color.Navy;
            this.labelPunkte.Location = new System.Drawing.Point(416, 216);
            this.labelPunkte.Name = "labelPunkte";
            this.labelPunkte.Size = new System.Drawing.Size(88, 31);
            this.labelPunkte.TabIndex = 3;
            this.labelPunkte.Text = "= 1243";
            this.labelPunkte.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(72, 128);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(248, 31);
            this.label4.TabIndex = 1;
            this.label4.Text = "davon unerlaubt getroffen:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(72, 91);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(240, 31);
            this.label3.TabIndex = 0;
            this.label3.Text = "davon korrekt getroffen:";
            // 
            // Luftballons
            // 
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.Add(this.panelErgebnis);
            this.Controls.Add(this.Punkte);
            this.Controls.Add(this.Stoppuhr);
            this.Controls.Add(this.World);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.labelHinweis);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.DoubleBuffered = false;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Luftballons";
            this.ShowHighscoreButton = true;
            this.ShowLevelSelection = true;
            this.ShowStatisticButton = true;
            this.Text = "Ballonjagd";
            this.Closed += new System.EventHandler(this.Luftballons_Closed);
            this.Load += new System.EventHandler(this.Luftballons_Load);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.buttonHelp, 0);
            this.Controls.SetChildIndex(this.labelHinweis, 0);
            this.Controls.SetChildIndex(this.buttonStart, 0);
            this.Controls.SetChildIndex(this.Header, 0);
            this.Controls.SetChildIndex(this.Footer, 0);
            this.Controls.SetChildIndex(this.World, 0);
            this.Controls.SetChildIndex(this.LevelSelection, 0);
            this.Controls.SetChildIndex(this.Stoppuhr, 0);
            this.Controls.SetChildIndex(this.Punkte, 0);
            this.Controls.SetChildIndex(this.panelErgebnis, 0);
            ((System.ComponentModel.ISupportInitialize)(this.World)).EndInit();
            this.panelErgebnis.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        private GallaRen.Controls.CsStdButton buttonCancel;
        private GallaRen.Controls.CsStdButton buttonStart;
        private GallaRen.Controls.CsStdButton buttonHelp;
        private GallaRen.Controls.CsCountdownImage Stoppuhr;
        public GallaRen.Controls.CsCounterImage Punkte;
        public System.Windows.Forms.Label labelHinweis;
    }
}
