/*
 * Shows a chosen user's daily exercise program for editing and writes it back only when confirmed.
 * The constructor stores the user and calls LoadUser, which copies the user's Tagesprogramm
 * settings onto the exercise entries and checkboxes. The Ok button calls SaveUser and then closes,
 * while Cancel closes without writing anything, so the user object is left unchanged. Ticking the
 * auto-create box disables the exercise group box, and the Help button plays a spoken walkthrough
 * that points at the controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GallaRen.Data;
using System.IO;
using GallaRen.Config;

namespace GallaRen.Controls {
    public class CsTagesprogrammDlg: CsPopupDlg {
        private GroupBox groupBoxÜbungen;
        private CheckBox checkBoxDisabledNotSelectedGames;
        private CsTagesProgrammEntry TagesProgrammEntry;
        private CsTagesProgrammEntry csTagesProgrammEntry1;
        private CsTagesProgrammEntry csTagesProgrammEntry2;
        private CsTagesProgrammEntry csTagesProgrammEntry3;
        private CsTagesProgrammEntry csTagesProgrammEntry4;
        private CsTagesProgrammEntry csTagesProgrammEntry5;
        private CsTagesProgrammEntry csTagesProgrammEntry6;
        private CsTagesProgrammEntry csTagesProgrammEntry7;
        private CsTagesProgrammEntry csTagesProgrammEntry8;
        private CsTagesProgrammEntry csTagesProgrammEntry9;
        private CsTagesProgrammEntry csTagesProgrammEntry10;
        private CsTagesProgrammEntry csTagesProgrammEntry11;
        private CsTagesProgrammEntry csTagesProgrammEntry12;
        private CsTagesProgrammEntry csTagesProgrammEntry13;
        private Label label1;
        private Label label2;
        private CsStdButton buttonOk;
        private CsStdButton buttonCancel;
        private Label labelAnwender;
        private ToolTip toolTip1;
        private CheckBox checkBoxAutomatischStarten;
        private CheckBox checkBoxAutoCreate;
        private CsStdButton buttonHelp;
      /// <summary>
      /// Backing field for User. It is set once in the constructor, and LoadUser and SaveUser both
      /// read it.
      /// </summary>
      private CsUser user;
		private System.ComponentModel.IContainer components = null;

      public CsTagesprogrammDlg(CsUser user) {
         //
         // Erforderlich für die Unterstützung des Windows Form-Designer
         //
         InitializeComponent();
         // User has to be set before LoadUser runs, because LoadUser reads User.Tagesprogramm.
         User = user;
         labelAnwender.Text = User.Name;
         LoadUser();
      }

      /// <summary>
      /// Die verwendeten Ressourcen bereinigen.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null) 
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CsTagesprogrammDlg));
         this.checkBoxAutoCreate = new System.Windows.Forms.CheckBox();
         this.groupBoxÜbungen = new System.Windows.Forms.GroupBox();
         this.label1 = new System.Windows.Forms.Label();
         this.csTagesProgrammEntry13 = new GallaRen.Config.CsTagesProgrammEntry();
         this.csTagesProgrammEntry12 = new GallaRen.Config.CsTagesProgrammEntry();
         this.csTagesProgrammEntry11 = new GallaRen.Config.CsTagesProgrammEntry();
         this.csTagesProgrammEntry10 = new GallaRen.Config.CsTagesProgrammEntry();
         this.csTagesProgrammEntry9 = new GallaRen.Config.CsTagesProgrammEntry();
         this.csTagesProgrammEntry8 = new GallaRen.Config.CsTagesProgrammEntry();
         this.csTagesProgrammEntry7 = new GallaRen.Config.CsTagesProgrammEntry();
         this.csTagesProgrammEntry6 = new GallaRen.Config.CsTagesProgrammEntry();
         this.csTagesProgrammEntry5 = new GallaRen.Config.CsTagesProgrammEntry();
         this.csTagesProgrammEntry4 = new GallaRen.Config.CsTagesProgrammEntry();
         this.csTagesProgrammEntry3 = new GallaRen.Config.CsTagesProgrammEntry();
         this.csTagesProgrammEntry2 = new GallaRen.Config.CsTagesProgrammEntry();
         this.csTagesProgrammEntry1 = new GallaRen.Config.CsTagesProgrammEntry();
         this.TagesProgrammEntry = new GallaRen.Config.CsTagesProgrammEntry();
         this.checkBoxDisabledNotSelectedGames = new System.Windows.Forms.CheckBox();
         this.label2 = new System.Windows.Forms.Label();
         this.labelAnwender = new System.Windows.Forms.Label();
         this.buttonOk = new CsStdButton(this.components);
         this.buttonCancel = new CsStdButton(this.components);
         this.checkBoxAutomatischStarten = new System.Windows.Forms.CheckBox();
         this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
         this.buttonHelp = new CsStdButton(this.components);
         this.groupBoxÜbungen.SuspendLayout();
         this.SuspendLayout();
         // 
         // checkBoxAutoCreate
         // 
         this.checkBoxAutoCreate.AutoSize = true;
         this.checkBoxAutoCreate.BackColor = System.Drawing.Color.Transparent;
         this.checkBoxAutoCreate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.checkBoxAutoCreate.Location = new System.Drawing.Point(8, 112);
         this.checkBoxAutoCreate.Name = "checkBoxAutoCreate";
         this.checkBoxAutoCreate.Size = new System.Drawing.Size(293, 20);
         this.checkBoxAutoCreate.TabIndex = 0;
         this.checkBoxAutoCreate.Text = "Tagesprogramm automatisch erstellen";
         this.toolTip1.SetToolTip(this.checkBoxAutoCreate, "Soll LorroMex das Tagesprogramm automatisch zusammenstellen?");
         this.checkBoxAutoCreate.UseVisualStyleBackColor = false;
         this.checkBoxAutoCreate.CheckedChanged += new System.EventHandler(this.checkBoxAutoCreate_CheckedChanged);
         // 
         // groupBoxÜbungen
         // 
         this.groupBoxÜbungen.BackColor = System.Drawing.Color.Transparent;
         this.groupBoxÜbungen.Controls.Add(this.label1);
         this.groupBoxÜbungen.Controls.Add(this.csTagesProgrammEntry13);
         this.groupBoxÜbungen.Controls.Add(this.csTagesProgrammEntry12);
         this.groupBoxÜbungen.Controls.Add(this.csTagesProgrammEntry11);
         this.groupBoxÜbungen.Controls.Add(this.csTagesProgrammEntry10);
         this.groupBoxÜbungen.Controls.Add(this.csTagesProgrammEntry9);
         this.groupBoxÜbungen.Controls.Add(this.csTagesProgrammEntry8);
         this.groupBoxÜbungen.Controls.Add(this.csTagesProgrammEntry7);
         this.groupBoxÜbungen.Controls.Add(this.csTagesProgrammEntry6);
         this.groupBoxÜbungen.Controls.Add(this.csTagesProgrammEntry5);
         this.groupBoxÜbungen.Controls.Add(this.csTagesProgrammEntry4);
         this.groupBoxÜbungen.Controls.Add(this.csTagesProgrammEntry3);
         this.groupBoxÜbungen.Controls.Add(this.csTagesProgrammEntry2);
         this.groupBoxÜbungen.Controls.Add(this.csTagesProgrammEntry1);
         this.groupBoxÜbungen.Controls.Add(this.TagesProgrammEntry);
         this.groupBoxÜbungen.Location = new System.Drawing.Point(8, 136);
         this.groupBoxÜbungen.Name = "groupBoxÜbungen";
         this.groupBoxÜbungen.Size = new System.Drawing.Size(528, 296);
         this.groupBoxÜbungen.TabIndex = 1;
         this.groupBoxÜbungen.TabStop = false;
         // 
         // label1
         // 
         this.label1.ForeColor = System.Drawing.Color.Navy;
         this.label1.Location = new System.Drawing.Point(8, 21);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(440, 23);
         this.label1.TabIndex = 20;
         this.label1.Text = "Welche Übungen sollen täglich trainiert werden?";
         // 
         // csTagesProgrammEntry13
         // 
         this.csTagesProgrammEntry13.BackColor = System.Drawing.Color.Transparent;
         this.csTagesProgrammEntry13.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.csTagesProgrammEntry13.GameId = GallaRen.Data.EsGames.PfadFinder;
         this.csTagesProgrammEntry13.Location = new System.Drawing.Point(16, 192);
         this.csTagesProgrammEntry13.Name = "csTagesProgrammEntry13";
         this.csTagesProgrammEntry13.Size = new System.Drawing.Size(248, 32);
         this.csTagesProgrammEntry13.TabIndex = 4;
         this.csTagesProgrammEntry13.Text = "Pfadfinder";
         this.csTagesProgrammEntry13.UseVisualStyleBackColor = false;
         // 
         // csTagesProgrammEntry12
         // 
         this.csTagesProgrammEntry12.BackColor = System.Drawing.Color.Transparent;
         this.csTagesProgrammEntry12.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.csTagesProgrammEntry12.GameId = GallaRen.Data.EsGames.WuerfelZaehlen;
         this.csTagesProgrammEntry12.Location = new System.Drawing.Point(16, 160);
         this.csTagesProgrammEntry12.Name = "csTagesProgrammEntry12";
         this.csTagesProgrammEntry12.Size = new System.Drawing.Size(248, 32);
         this.csTagesProgrammEntry12.TabIndex = 3;
         this.csTagesProgrammEntry12.Text = "Würfel zählen";
         this.csTagesProgrammEntry12.UseVisualStyleBackColor = false;
         // 
         // csTagesProgrammEntry11
         // 
         this.csTagesProgrammEntry11.BackColor = System.Drawing.Color.Transparent;
         this.csTagesProgrammEntry11.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.csTagesProgrammEntry11.GameId = GallaRen.Data.EsGames.SymboleSuchen;
         this.csTagesProgrammEntry11.Location = new System.Drawing.Point(16, 128);
         this.csTagesProgrammEntry11.Name = "csTagesProgrammEntry11";
         this.csTagesProgrammEntry11.Size = new System.Drawing.Size(248, 32);
         this.csTagesProgrammEntry11.TabIndex = 2;
         this.csTagesProgrammEntry11.Text = "Symbole suchen";
         this.csTagesProgrammEntry11.UseVisualStyleBackColor = false;
         // 
         // csTagesProgrammEntry10
         // 
         this.csTagesProgrammEntry10.BackColor = System.Drawing.Color.Transparent;
         this.csTagesProgrammEntry10.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.csTagesProgrammEntry10.GameId = GallaRen.Data.EsGames.Wortpaare;
         this.csTagesProgrammEntry10.Location = new System.Drawing.Point(16, 64);
         this.csTagesProgrammEntry10.Name = "csTagesProgrammEntry10";
         this.csTagesProgrammEntry10.Size = new System.Drawing.Size(248, 32);
         this.csTagesProgrammEntry10.TabIndex = 0;
         this.csTagesProgrammEntry10.Text = "Wortpaare suchen";
         this.csTagesProgrammEntry10.UseVisualStyleBackColor = false;
         // 
         // csTagesProgrammEntry9
         // 
         this.csTagesProgrammEntry9.BackColor = System.Drawing.Color.Transparent;
         this.csTagesProgrammEntry9.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.csTagesProgrammEntry9.GameId = GallaRen.Data.EsGames.GesichterMerken;
         this.csTagesProgrammEntry9.Location = new System.Drawing.Point(328, 256);
         this.csTagesProgrammEntry9.Name = "csTagesProgrammEntry9";
         this.csTagesProgrammEntry9.Size = new System.Drawing.Size(192, 32);
         this.csTagesProgrammEntry9.TabIndex = 13;
         this.csTagesProgrammEntry9.Text = "Gesichter merken";
         this.csTagesProgrammEntry9.UseVisualStyleBackColor = false;
         // 
         // csTagesProgrammEntry8
         // 
         this.csTagesProgrammEntry8.BackColor = System.Drawing.Color.Transparent;
         this.csTagesProgrammEntry8.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.csTagesProgrammEntry8.GameId = GallaRen.Data.EsGames.Zahlenkette;
         this.csTagesProgrammEntry8.Location = new System.Drawing.Point(328, 224);
         this.csTagesProgrammEntry8.Name = "csTagesProgrammEntry8";
         this.csTagesProgrammEntry8.Size = new System.Drawing.Size(192, 32);
         this.csTagesProgrammEntry8.TabIndex = 12;
         this.csTagesProgrammEntry8.Text = "Zahlenkette";
         this.csTagesProgrammEntry8.UseVisualStyleBackColor = false;
         // 
         // csTagesProgrammEntry7
         // 
         this.csTagesProgrammEntry7.BackColor = System.Drawing.Color.Transparent;
         this.csTagesProgrammEntry7.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.csTagesProgrammEntry7.GameId = GallaRen.Data.EsGames.Tonspiel;
         this.csTagesProgrammEntry7.Location = new System.Drawing.Point(328, 160);
         this.csTagesProgrammEntry7.Name = "csTagesProgrammEntry7";
         this.csTagesProgrammEntry7.Size = new System.Drawing.Size(192, 32);
         this.csTagesProgrammEntry7.TabIndex = 10;
         this.csTagesProgrammEntry7.Text = "Tonspiel";
         this.csTagesProgrammEntry7.UseVisualStyleBackColor = false;
         // 
         // csTagesProgrammEntry6
         // 
         this.csTagesProgrammEntry6.BackColor = System.Drawing.Color.Transparent;
         this.csTagesProgrammEntry6.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.csTagesProgrammEntry6.GameId = GallaRen.Data.EsGames.Kopfrechnen;
         this.csTagesProgrammEntry6.Location = new System.Drawing.Point(16, 96);
         this.csTagesProgrammEntry6.Name = "csTagesProgrammEntry6";
         this.csTagesProgrammEntry6.Size = new System.Drawing.Size(248, 32);
         this.csTagesProgrammEntry6.TabIndex = 1;
         this.csTagesProgrammEntry6.Text = "Kopfrechnen";
         this.csTagesProgrammEntry6.UseVisualStyleBackColor = false;
         // 
         // csTagesProgrammEntry5
         // 
         this.csTagesProgrammEntry5.BackColor = System.Drawing.Color.Transparent;
         this.csTagesProgrammEntry5.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.csTagesProgrammEntry5.GameId = GallaRen.Data.EsGames.Wortanfang;
         this.csTagesProgrammEntry5.Location = new System.Drawing.Point(16, 256);
         this.csTagesProgrammEntry5.Name = "csTagesProgrammEntry5";
         this.csTagesProgrammEntry5.Size = new System.Drawing.Size(248, 32);
         this.csTagesProgrammEntry5.TabIndex = 6;
         this.csTagesProgrammEntry5.Text = "Wortanfang suchen";
         this.csTagesProgrammEntry5.UseVisualStyleBackColor = false;
         // 
         // csTagesProgrammEntry4
         // 
         this.csTagesProgrammEntry4.BackColor = System.Drawing.Color.Transparent;
         this.csTagesProgrammEntry4.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.csTagesProgrammEntry4.GameId = GallaRen.Data.EsGames.Zitate;
         this.csTagesProgrammEntry4.Location = new System.Drawing.Point(16, 224);
         this.csTagesProgrammEntry4.Name = "csTagesProgrammEntry4";
         this.csTagesProgrammEntry4.Size = new System.Drawing.Size(248, 32);
         this.csTagesProgrammEntry4.TabIndex = 5;
         this.csTagesProgrammEntry4.Text = "Zitate";
         this.csTagesProgrammEntry4.UseVisualStyleBackColor = false;
         // 
         // csTagesProgrammEntry3
         // 
         this.csTagesProgrammEntry3.BackColor = System.Drawing.Color.Transparent;
         this.csTagesProgrammEntry3.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.csTagesProgrammEntry3.GameId = GallaRen.Data.EsGames.Ballonjagd;
         this.csTagesProgrammEntry3.Location = new System.Drawing.Point(328, 96);
         this.csTagesProgrammEntry3.Name = "csTagesProgrammEntry3";
         this.csTagesProgrammEntry3.Size = new System.Drawing.Size(192, 32);
         this.csTagesProgrammEntry3.TabIndex = 8;
         this.csTagesProgrammEntry3.Text = "Ballonjagd";
         this.csTagesProgrammEntry3.UseVisualStyleBackColor = false;
         // 
         // csTagesProgrammEntry2
         // 
         this.csTagesProgrammEntry2.BackColor = System.Drawing.Color.Transparent;
         this.csTagesProgrammEntry2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.csTagesProgrammEntry2.GameId = GallaRen.Data.EsGames.FastClick;
         this.csTagesProgrammEntry2.Location = new System.Drawing.Point(328, 64);
         this.csTagesProgrammEntry2.Name = "csTagesProgrammEntry2";
         this.csTagesProgrammEntry2.Size = new System.Drawing.Size(192, 32);
         this.csTagesProgrammEntry2.TabIndex = 7;
         this.csTagesProgrammEntry2.Text = "Der schnelle Klick";
         this.csTagesProgrammEntry2.UseVisualStyleBackColor = false;
         // 
         // csTagesProgrammEntry1
         // 
         this.csTagesProgrammEntry1.BackColor = System.Drawing.Color.Transparent;
         this.csTagesProgrammEntry1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.csTagesProgrammEntry1.GameId = GallaRen.Data.EsGames.Einkaufsliste;
         this.csTagesProgrammEntry1.Location = new System.Drawing.Point(328, 192);
         this.csTagesProgrammEntry1.Name = "csTagesProgrammEntry1";
         this.csTagesProgrammEntry1.Size = new System.Drawing.Size(192, 32);
         this.csTagesProgrammEntry1.TabIndex = 11;
         this.csTagesProgrammEntry1.Text = "Einkaufsliste";
         this.csTagesProgrammEntry1.UseVisualStyleBackColor = false;
         // 
         // TagesProgrammEntry
         // 
         this.TagesProgrammEntry.BackColor = System.Drawing.Color.Transparent;
         this.TagesProgrammEntry.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.TagesProgrammEntry.GameId = GallaRen.Data.EsGames.Ballonlandung;
         this.TagesProgrammEntry.Location = new System.Drawing.Point(328, 128);
         this.TagesProgrammEntry.Name = "TagesProgrammEntry";
         this.TagesProgrammEntry.Size = new System.Drawing.Size(192, 32);
         this.TagesProgrammEntry.TabIndex = 9;
         this.TagesProgrammEntry.Text = "Ballonlandung";
         this.TagesProgrammEntry.UseVisualStyleBackColor = false;
         // 
         // checkBoxDisabledNotSelectedGames
         // 
         this.checkBoxDisabledNotSelectedGames.AutoSize = true;
         this.checkBoxDisabledNotSelectedGames.BackColor = System.Drawing.Color.Transparent;
         this.checkBoxDisabledNotSelectedGames.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.checkBoxDisabledNotSelectedGames.Location = new System.Drawing.Point(229, 454);
         this.checkBoxDisabledNotSelectedGames.Name = "checkBoxDisabledNotSelectedGames";
         this.checkBoxDisabledNotSelectedGames.Size = new System.Drawing.Size(251, 20);
         this.checkBoxDisabledNotSelectedGames.TabIndex = 2;
         this.checkBoxDisabledNotSelectedGames.Text = "Nicht gewählte Übungen sperren";
         this.toolTip1.SetToolTip(this.checkBoxDisabledNotSelectedGames, "Übungen sperren, die nicht zum Tagesprogramm gehören");
         this.checkBoxDisabledNotSelectedGames.UseVisualStyleBackColor = false;
         // 
         // label2
         // 
         this.label2.AutoSize = true;
         this.label2.BackColor = System.Drawing.Color.Transparent;
         this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.label2.ForeColor = System.Drawing.Color.Black;
         this.label2.Location = new System.Drawing.Point(8, 56);
         this.label2.Name = "label2";
         this.label2.Size = new System.Drawing.Size(137, 24);
         this.label2.TabIndex = 21;
         this.label2.Text = "Für Anwender:";
         // 
         // labelAnwender
         // 
         this.labelAnwender.BackColor = System.Drawing.Color.Transparent;
         this.labelAnwender.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.labelAnwender.ForeColor = System.Drawing.Color.Navy;
         this.labelAnwender.Location = new System.Drawing.Point(144, 56);
         this.labelAnwender.Name = "labelAnwender";
         this.labelAnwender.Size = new System.Drawing.Size(384, 23);
         this.labelAnwender.TabIndex = 22;
         this.labelAnwender.Text = "Erika Beispiel";
         // 
         // buttonOk
         // 
         this.buttonOk.AllowKeyboadControl = true;
         this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.buttonOk.BackColor = System.Drawing.Color.Transparent;
         this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.buttonOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.buttonOk.Location = new System.Drawing.Point(400, 509);
         this.buttonOk.Name = "buttonOk";
         this.buttonOk.Size = new System.Drawing.Size(136, 40);
         this.buttonOk.TabIndex = 3;
         this.buttonOk.Text = "Ok";
         this.buttonOk.UseVisualStyleBackColor = false;
         this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
         // 
         // buttonCancel
         // 
         this.buttonCancel.AllowKeyboadControl = true;
         this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.buttonCancel.BackColor = System.Drawing.Color.Transparent;
         this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.buttonCancel.Location = new System.Drawing.Point(248, 509);
         this.buttonCancel.Name = "buttonCancel";
         this.buttonCancel.Size = new System.Drawing.Size(136, 40);
         this.buttonCancel.TabIndex = 4;
         this.buttonCancel.Text = "Abbrechen";
         this.buttonCancel.UseVisualStyleBackColor = false;
         this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
         // 
         // checkBoxAutomatischStarten
         // 
         this.checkBoxAutomatischStarten.AutoSize = true;
         this.checkBoxAutomatischStarten.BackColor = System.Drawing.Color.Transparent;
         this.checkBoxAutomatischStarten.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.checkBoxAutomatischStarten.Location = new System.Drawing.Point(8, 454);
         this.checkBoxAutomatischStarten.Name = "checkBoxAutomatischStarten";
         this.checkBoxAutomatischStarten.Size = new System.Drawing.Size(162, 20);
         this.checkBoxAutomatischStarten.TabIndex = 23;
         this.checkBoxAutomatischStarten.Text = "Automatisch starten";
         this.toolTip1.SetToolTip(this.checkBoxAutomatischStarten, "Tagesprogramm automatisch starten, wenn der Anwender ausgewählt wird");
         this.checkBoxAutomatischStarten.UseVisualStyleBackColor = false;
         // 
         // buttonHelp
         // 
         this.buttonHelp.AllowKeyboadControl = true;
         this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.buttonHelp.BackColor = System.Drawing.Color.Transparent;
         this.buttonHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.buttonHelp.Location = new System.Drawing.Point(16, 509);
         this.buttonHelp.Name = "buttonHelp";
         this.buttonHelp.Size = new System.Drawing.Size(136, 40);
         this.buttonHelp.TabIndex = 24;
         this.buttonHelp.Text = "Hilfe";
         this.buttonHelp.UseVisualStyleBackColor = false;
         this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
         // 
         // CsTagesprogrammDlg
         // 
         this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
         this.ClientSize = new System.Drawing.Size(546, 559);
         this.Controls.Add(this.buttonHelp);
         this.Controls.Add(this.checkBoxAutomatischStarten);
         this.Controls.Add(this.buttonCancel);
         this.Controls.Add(this.buttonOk);
         this.Controls.Add(this.labelAnwender);
         this.Controls.Add(this.groupBoxÜbungen);
         this.Controls.Add(this.checkBoxAutoCreate);
         this.Controls.Add(this.checkBoxDisabledNotSelectedGames);
         this.Controls.Add(this.label2);
         this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.HeaderText = "Tagesprogramm zusammenstellen";
         this.Name = "CsTagesprogrammDlg";
         this.Controls.SetChildIndex(this.label2, 0);
         this.Controls.SetChildIndex(this.checkBoxDisabledNotSelectedGames, 0);
         this.Controls.SetChildIndex(this.checkBoxAutoCreate, 0);
         this.Controls.SetChildIndex(this.groupBoxÜbungen, 0);
         this.Controls.SetChildIndex(this.labelAnwender, 0);
         this.Controls.SetChildIndex(this.buttonOk, 0);
         this.Controls.SetChildIndex(this.buttonCancel, 0);
         this.Controls.SetChildIndex(this.checkBoxAutomatischStarten, 0);
         this.Controls.SetChildIndex(this.buttonHelp, 0);
         this.groupBoxÜbungen.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();

      }
		#endregion

      /// <summary>
      /// Setting User after construction does not refresh the controls; LoadUser has to be called
      /// again for that.
      /// </summary>
      public CsUser User { get { return user; } set { user = value; } }

      public void LoadUser() {
         // Entries are found by scanning the group box's child controls, so only
         // CsTagesProgrammEntry controls placed inside that box are loaded or saved. Label1 and
         // any other control types are skipped by the as-cast.
         foreach (Control con in groupBoxÜbungen.Controls) {
            CsTagesProgrammEntry entry = con as CsTagesProgrammEntry;
            if (entry != null) {
               entry.Checked = User.Tagesprogramm.IsSelected(entry.GameId);
            }
         }
         checkBoxDisabledNotSelectedGames.Checked = User.Tagesprogramm.LockNonselectedGames;
         checkBoxAutoCreate.Checked = User.Tagesprogramm.AutomatischErstellen;
         checkBoxAutomatischStarten.Checked = User.Tagesprogramm.AutomatischStarten;
         // This is set directly because assigning the same Checked value does not raise
         // CheckedChanged. If the stored auto-create flag is false and the box is already
         // unchecked, the handler never runs.
         groupBoxÜbungen.Enabled = !User.Tagesprogramm.AutomatischErstellen;
      }

      public void SaveUser() {
         // Clearing first makes the saved selection match the ticked entries exactly, so games
         // unticked in the dialog are dropped. If no entry is ticked, the list ends up empty.
         User.Tagesprogramm.SelectedGames.Clear();
         foreach (Control con in groupBoxÜbungen.Controls) {
            CsTagesProgrammEntry entry = con as CsTagesProgrammEntry;
            if (entry != null) {
               if (entry.Checked) {
                  User.Tagesprogramm.SelectedGames.Add(entry.GameId);
               }
            }
         }
         User.Tagesprogramm.LockNonselectedGames = checkBoxDisabledNotSelectedGames.Checked;
         User.Tagesprogramm.AutomatischErstellen = checkBoxAutoCreate.Checked;
         User.Tagesprogramm.AutomatischStarten = checkBoxAutomatischStarten.Checked;
         // The creation date is stamped on every save, even when no setting changed.
         User.Tagesprogramm.CreationDate = DateTime.Now;
      }

      /// <summary>
      /// Returns the speech collection path for this dialog, built under the national controls
      /// folder.
      /// </summary>
      public override string GetSpeechCollectionPath() {
         return Path.Combine(FmGamePath.NationalControls, @"Tagesprogramm\Tagesprogramm.sclx");
      }

      private void buttonCancel_Click(object sender, EventArgs e) {
         Close();
      }

      private void buttonOk_Click(object sender, EventArgs e) {
         SaveUser();
         Close();
      }

      private void checkBoxAutoCreate_CheckedChanged(object sender, EventArgs e) {
         // While automatic creation is on, the individual exercise choices cannot be edited,
         // though their ticks are kept and still saved.
         groupBoxÜbungen.Enabled = !checkBoxAutoCreate.Checked;
      }

      private void buttonHelp_Click(object sender, EventArgs e) {
         ShowHelp();
      }

      private void ShowHelp() {
         // Help does nothing when no Explanation object is available.
         if (Explanation == null) return;

         // Clearing first stops a second press of Help from appending the same sequence again. The
         // entries then play in the order they are added, pairing each spoken section with a
         // pointer on the related control.
         Explanation.Clear();
         Explanation.AddSpeechEntry("Einführung");
         Explanation.AddSilence(500);

         Explanation.AddSpeechEntry("AutomatischeErstellung");
         Explanation.AddPointerOn(this.checkBoxAutoCreate, 2000);

         Explanation.AddSpeechEntry("CheckBoxAutoProgramm");
         Explanation.AddSilence(500);

         Explanation.AddPointerOn(this.groupBoxÜbungen, 2000);
         Explanation.AddSpeechEntry("EinzelneÜbungenAuswählen");
         Explanation.AddSilence(1500);

         Explanation.AddPointerOn(this.checkBoxAutomatischStarten, 2000);
         Explanation.AddSpeechEntry("AutoStart");
         Explanation.AddSilence(1500);

         Explanation.AddPointerOn(this.checkBoxDisabledNotSelectedGames, 2000);
         Explanation.AddSpeechEntry("Sperrung");
         Explanation.AddSilence(1500);

         Explanation.AddPointerOff(0);

         Explanation.Start();
      }
   }
}
