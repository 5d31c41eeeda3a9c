/*
 * Provides tiles for a letter-comparison task. Each tile shows a random uppercase string and,
 * below it, a copy in which one letter is swapped for a similar-looking one when an error is
 * requested. Whether a tile is a correct target is decided by comparing the two texts, not by the
 * requested flag. The static CreateElemente builds a batch and can add it to a control collection.
 * Clicks on the tile or its panel go to ClickTest, which hides a matching tile or highlights the
 * difference, once. AdjustSize keeps the panel and the tile fitted to the text boxes whenever a
 * size changes.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using GallaRen.SpeechAndSound;


namespace LorroMex
{
	public class CsTextvergleichElement : UserControl, IsMusterElement
	{
		private GallaRen.Controls.CsTransparentRichTextBox richTextBoxVergleich;
		private GallaRen.Controls.CsTransparentRichTextBox richTextBoxOriginal;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.PictureBox pictureBoxOkImage;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Construct
		/// <summary>
		/// A single generator is shared by all tiles and by the static factory methods.
		/// </summary>
		static Random rnd = new Random ();

		/// <summary>
		/// Erzeugt die angegebene Anzahl von Textvergleich-Elementen, von denen
		/// ein bestimmter Prozentsatz einen abweichenden Buchstaben enthält
		/// </summary>
		public static List <Control> CreateElemente(int Länge, int Anzahl, int ProzentFehler)
		{
			bool Fehler = false;
			List<Control> Result = new List<Control>();

			for (int i = 0; i < Anzahl; i ++)
			{
				// The draw is 0..99, so ProzentFehler 10 requests an error in 11 of 100 tiles; the
				// flag is drawn again for each tile.
				if (rnd.Next(100) <= ProzentFehler) // Toleranzfehler?
				{
					Fehler = true;
				}
				else
				{
					Fehler = false;
				}
				CsTextvergleichElement NeuerStringVergleich = new CsTextvergleichElement (Länge, Fehler);
                NeuerStringVergleich.AdjustSize();
				Result.Add(NeuerStringVergleich);
			}
			return Result;
		}

		public static void CreateElemente(Control.ControlCollection Controls, int Länge, int Anzahl,
			int ProzentFehler)
		{
			List<Control> Elements = CreateElemente(Länge, Anzahl, ProzentFehler); 
			Controls.AddRange (Elements.ToArray());
		}

		public static Size GetElemSize()
		{
			// A five-letter sample tile without an error gives the size of one tile and is then
			// disposed.
			CsTextvergleichElement tst = new CsTextvergleichElement (5, false);
            tst.AdjustSize(); 
			Size Result = tst.Size ;
			tst.Dispose ();
			return Result;
		}


		public CsTextvergleichElement(int Länge, bool Fehler)
		{
			InitializeComponent();
            GallaRen.Controls.CsbFontScalingForDifferentDPI.ChangeControlFonts(this);

            // The tile starts at the size of the OK image; AdjustSize later refits its height to
            // the text boxes.
            this.Size = pictureBoxOkImage.Image.Size;
            richTextBoxVergleich.ForeColor = Color.Black;
            richTextBoxOriginal.ForeColor = Color.Black;

            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.UpdateStyles();
            // The original must be set first because the comparison string is derived from
            // richTextBoxOriginal.Text.
            SetText(richTextBoxOriginal, ErzeugeOriginalString(Länge));
            SetText(richTextBoxVergleich, ErzeugeVergleichString(richTextBoxOriginal.Text, Fehler));
            this.DoubleBuffered = true;
			IsClicked = false;
		}

        /// <summary>
        /// Selecting all text makes the alignment and color apply to the whole string rather than
        /// only at the caret.
        /// </summary>
        private void SetText(RichTextBox rb, string Text)
        {
            rb.Text = Text;
            rb.SelectAll();
            rb.SelectionAlignment = HorizontalAlignment.Center;
            rb.SelectionColor = rb.ForeColor;
            rb.Update();
        }

        /// <summary>
        /// Reapplies centering to the whole text after ShowResult has changed the boxes.
        /// </summary>
        private void CenterText(RichTextBox rb)
        {
            rb.SelectAll();
            rb.SelectionAlignment = HorizontalAlignment.Center;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CsTextvergleichElement));
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBoxOkImage = new System.Windows.Forms.PictureBox();
            this.richTextBoxVergleich = new GallaRen.Controls.CsTransparentRichTextBox();
            this.richTextBoxOriginal = new GallaRen.Controls.CsTransparentRichTextBox();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxOkImage)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.pictureBoxOkImage);
			this.panel1.Controls.Add(this.richTextBoxVergleich);
			this.panel1.Controls.Add(this.richTextBoxOriginal);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(128, 56);
			this.panel1.TabIndex = 3;
			this.panel1.Click += new System.EventHandler(this.panel1_Click);
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// pictureBoxOkImage
			// 
			this.pictureBoxOkImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBoxOkImage.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxOkImage.Image")));
			this.pictureBoxOkImage.Location = new System.Drawing.Point(0, 48);
			this.pictureBoxOkImage.Name = "pictureBoxOkImage";
			this.pictureBoxOkImage.Size = new System.Drawing.Size(126, 6);
			this.pictureBoxOkImage.TabIndex = 3;
			this.pictureBoxOkImage.TabStop = false;
			this.pictureBoxOkImage.Visible = false;
			// 
			// richTextBoxVergleich
			// 
			this.richTextBoxVergleich.AutoSize = true;
			this.richTextBoxVergleich.BackColor = System.Drawing.Color.PaleTurquoise;
			this.richTextBoxVergleich.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBoxVergleich.CorrectInputColor = System.Drawing.Color.Black;
			this.richTextBoxVergleich.Dock = System.Windows.Forms.DockStyle.Top;
			this.richTextBoxVergleich.Enabled = false;
			this.richTextBoxVergleich.Font = new System.Drawing.Font("Courier New", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.richTextBoxVergleich.ForeColor = System.Drawing.Color.Black;
			this.richTextBoxVergleich.Location = new System.Drawing.Point(0, 24);
			this.richTextBoxVergleich.Multiline = false;
			this.richTextBoxVergleich.Name = "richTextBoxVergleich";
			this.richTextBoxVergleich.Size = new System.Drawing.Size(126, 24);
			this.richTextBoxVergleich.TabIndex = 1;
			this.richTextBoxVergleich.Text = "ABERFUD";
			this.richTextBoxVergleich.WordWrap = false;
			this.richTextBoxVergleich.WrongInputColor = System.Drawing.Color.Red;
            this.richTextBoxVergleich.SizeChanged += new System.EventHandler(this.CsTextvergleichElement_SizeChanged);
			// 
			// richTextBoxOriginal
			// 
			this.richTextBoxOriginal.AutoSize = true;
			this.richTextBoxOriginal.BackColor = System.Drawing.Color.PaleTurquoise;
			this.richTextBoxOriginal.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBoxOriginal.CorrectInputColor = System.Drawing.Color.Black;
			this.richTextBoxOriginal.Dock = System.Windows.Forms.DockStyle.Top;
			this.richTextBoxOriginal.Enabled = false;
			this.richTextBoxOriginal.Font = new System.Drawing.Font("Courier New", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.richTextBoxOriginal.ForeColor = System.Drawing.Color.Black;
			this.richTextBoxOriginal.Location = new System.Drawing.Point(0, 0);
			this.richTextBoxOriginal.Multiline = false;
			this.richTextBoxOriginal.Name = "richTextBoxOriginal";
			this.richTextBoxOriginal.Size = new System.Drawing.Size(126, 24);
			this.richTextBoxOriginal.TabIndex = 2;
			this.richTextBoxOriginal.Text = "APEREUD";
			this.richTextBoxOriginal.WordWrap = false;
			this.richTextBoxOriginal.WrongInputColor = System.Drawing.Color.Red;
            this.richTextBoxOriginal.SizeChanged += new System.EventHandler(this.CsTextvergleichElement_SizeChanged);
			// 
			// CsTextvergleichElement
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.panel1);
			this.DoubleBuffered = true;
			this.Name = "CsTextvergleichElement";
			this.Size = new System.Drawing.Size(128, 56);
            this.SizeChanged += new System.EventHandler(this.CsTextvergleichElement_SizeChanged);
			this.Click += new System.EventHandler(this.CsTextvergleichElement_Click);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxOkImage)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		private string ErzeugeOriginalString(int Länge)
		{

			StringBuilder Result = new StringBuilder (Länge);
			for (int i = 0; i < Länge; i ++)
			{
				Result.Append (ErzeugeBuchstabe());
			}
			return Result.ToString();
		}

		private string ErzeugeVergleichString(string OriginalString, bool Fehler)
		{
			StringBuilder Result = new StringBuilder (OriginalString.Length);
			// One position is drawn even when no error is requested, but it is used only when
			// Fehler is set; e.g. "KATZE" with index 1 becomes "KHTZE" or "KNTZE".
			int Index = rnd.Next(OriginalString.Length);
			for (int i = 0; i < OriginalString.Length; i ++)
			{
				if (Fehler && i == Index)
			    {
					Result.Append (BesorgeÄhnlichenBuchstaben (OriginalString [i]));
				}
				else
				{
					Result.Append (OriginalString [i]);
				}
			}
			return Result.ToString();
		}

		private char ErzeugeBuchstabe()
		{
			int von = (int) 'A';
			int bis = (int) 'Z';
			// The upper bound of Next is exclusive, hence bis + 1 so that 'Z' can be drawn.
			return Convert.ToChar (rnd.Next (von, bis + 1));
		}

		private char BesorgeÄhnlichenBuchstaben(char Original)
		{
			string ÄhnlichenBuchstabenVariante = String.Empty;
			// No key's candidate list contains the key itself, so for A–Z the result always
			// differs from the input; characters without an entry are returned unchanged by the
			// default case.
			switch (Char.ToUpper (Original))
			{
				case 'A':
					ÄhnlichenBuchstabenVariante = "HN";
					break;
				case 'B':
					ÄhnlichenBuchstabenVariante = "DP";
					break;
				case 'C':
					ÄhnlichenBuchstabenVariante = "OD";
					break;
				case 'D':
					ÄhnlichenBuchstabenVariante = "COQ";
					break;
				case 'E':
					ÄhnlichenBuchstabenVariante = "FTL";
					break;
				case 'F':
					ÄhnlichenBuchstabenVariante = "TLE";
					break;
				case 'G':
					ÄhnlichenBuchstabenVariante = "OQ";
					break;
				case 'H':
					ÄhnlichenBuchstabenVariante = "A";
					break;
				case 'I':
					ÄhnlichenBuchstabenVariante = "LJ";
					break;
				case 'J':
					ÄhnlichenBuchstabenVariante = "I";
					break;
				case 'K':
					ÄhnlichenBuchstabenVariante = "RP";
					break;
				case 'L':
					ÄhnlichenBuchstabenVariante = "I";
					break;
				case 'M':
					ÄhnlichenBuchstabenVariante = "NWN";
					break;
				case 'N':
					ÄhnlichenBuchstabenVariante = "MA";
					break;
				case 'O':
					ÄhnlichenBuchstabenVariante = "QD";
					break;
				case 'P':
					ÄhnlichenBuchstabenVariante = "RB";
					break;
				case 'Q':
					ÄhnlichenBuchstabenVariante = "OD";
					break;
				case 'R':
					ÄhnlichenBuchstabenVariante = "PB";
					break;
				case 'S':
					ÄhnlichenBuchstabenVariante = "B";
					break;
				case 'T':
					ÄhnlichenBuchstabenVariante = "EF";
					break;
				case 'U':
					ÄhnlichenBuchstabenVariante = "OVY";
					break;
				case 'V':
					ÄhnlichenBuchstabenVariante = "UY";
					break;
				case 'W':
					ÄhnlichenBuchstabenVariante = "UV";
					break;
				case 'X':
					ÄhnlichenBuchstabenVariante = "K";
					break;
				case 'Y':
					ÄhnlichenBuchstabenVariante = "VUW";
					break;
				case 'Z':
					ÄhnlichenBuchstabenVariante = "RK";
					break;
				case 'Ä':
					ÄhnlichenBuchstabenVariante = "H";
					break;
				case 'Ö':
					ÄhnlichenBuchstabenVariante = "D";
					break;
				case 'Ü':
					ÄhnlichenBuchstabenVariante = "V";
					break;
				case '0':
					ÄhnlichenBuchstabenVariante = "98";
					break;
				case '1':
					ÄhnlichenBuchstabenVariante = "27";
					break;
				case '2':
					ÄhnlichenBuchstabenVariante = "56";
					break;
				case '3':
					ÄhnlichenBuchstabenVariante = "25";
					break;
				case '4':
					ÄhnlichenBuchstabenVariante = "57";
					break;
				case '5':
					ÄhnlichenBuchstabenVariante = "642";
					break;
				case '6':
					ÄhnlichenBuchstabenVariante = "95";
					break;
				case '7':
					ÄhnlichenBuchstabenVariante = "24";
					break;
				case '8':
					ÄhnlichenBuchstabenVariante = "296";
					break;
				case '9':
					ÄhnlichenBuchstabenVariante = "86";
					break;
				default:
					ÄhnlichenBuchstabenVariante = Original.ToString ();
					break;
			}
			// One character of the candidate list is picked at random; e.g. 'D' yields 'C', 'O' or
			// 'Q'.
			return ÄhnlichenBuchstabenVariante[rnd.Next(ÄhnlichenBuchstabenVariante.Length)];
		}

		#endregion

		#region IsMusterElement-Schnittstelle

		private bool isClicked;
		public bool IsClicked
		{
			get
			{
				return isClicked;
			}
			set
			{
				isClicked = value;
			}
		}

		public bool IsClickOk
		{
			get
			{
				// Correctness comes from comparing the two texts, not from the Fehler flag the
				// tile was built with.
				return richTextBoxOriginal.Text  == richTextBoxVergleich.Text ;
			}
		}

		public void MarkIfOk()
		{
			if (IsClickOk)
			{
				// The hidden OK image becomes the panel background to mark this tile.
				panel1.BackgroundImage = pictureBoxOkImage.Image;
			}
		}
		#endregion

		private void CsTextvergleichElement_Click(object sender, System.EventArgs e)
		{
			ClickTest();
		}

		private void ClickTest()
		{
			// Only the first click is evaluated; IsClicked is set at the end, so later clicks do
			// nothing.
			if (IsClicked)
				return;
			if (richTextBoxOriginal.Text  == richTextBoxVergleich.Text )
			{
				Visible = false;
				CsCommonSound.PlayImmediate(EsSounds.Ok);
			}
			else
			{
                CsCommonSound.PlayImmediate(EsSounds.Error);
                // On a mismatch, each box is passed its own text and the other box's text via
                // ShowResult, and both are then recentred.
                richTextBoxVergleich.ShowResult(richTextBoxVergleich.Text, richTextBoxOriginal.Text);
                richTextBoxOriginal.ShowResult(richTextBoxOriginal.Text, richTextBoxVergleich.Text);
                CenterText(richTextBoxVergleich);
                CenterText(richTextBoxOriginal);
  			}
			IsClicked = true;
		}

		private void CsTextvergleichElement_SizeChanged(object sender, System.EventArgs e)
		{
			AdjustSize();
		}

        public void AdjustSize()
        {
            // The panel is fitted to end at the bottom of richTextBoxVergleich, and the tile is
            // fitted to the panel's outer height, which includes its border; e.g. width 128 and a
            // box bottom of 48 give a panel client area of 128 by 48.
            Size Panelsize =  new Size(ClientSize.Width, richTextBoxVergleich.Bottom);
            Size ControlSize = new Size(this.ClientSize.Width, panel1.Height);
            // Sizes are assigned only when they differ, because each assignment raises
            // SizeChanged, which calls AdjustSize again; the checks end that loop.
            if (panel1.ClientSize.Width != Panelsize.Width || panel1.ClientSize.Height != Panelsize.Height)
                panel1.ClientSize = Panelsize;
            if (ClientSize.Height != ControlSize.Height || ClientSize.Width != ControlSize.Width)
                ClientSize = ControlSize;
        }

		private void panel1_Click(object sender, System.EventArgs e)
		{
			ClickTest();
		}

		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}
		

	}
}
