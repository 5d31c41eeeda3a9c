/*
 * Builds a grid of clickable symbol tiles for a search task. CreateElemente loads every image
 * version from a CsFileContainer and picks one at random as the sought symbol. It fills the given
 * control collection with tiles showing either that symbol or a random variant, and returns a
 * separate tile of the sought symbol. Each tile remembers whether it is the original and reacts
 * only to its first click: it plays a sound and either hides itself or shows an error background.
 * MarkIfOk paints the OK background on original tiles.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using GallaRen.Controls;
using GallaRen.SpeechAndSound;

namespace LorroMex
{
	/// <summary>
	/// Summary description for CsSymbolElement.
	/// </summary>
	public class CsSymbolElement : UserControl, IsMusterElement
	{
		#region Attribute

		private OwnerDrawnPictureBox pictureBox;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private static Random rnd = new Random();
		private static Bitmap BackImageOk = new Bitmap(typeof(CsSymbolElement), "Symbolhintergrund OK.png");
		private static Bitmap BackImageError = new Bitmap(typeof(CsSymbolElement), "Symbolhintergrund Fehler.png");
		private static Bitmap BackImageStandard = new Bitmap(typeof(CsSymbolElement), "Symbolhintergrund.png");


		#endregion
 
		#region Constructor

		/// <summary>
		/// Erzeugt die angegebene Anzahl von Symbol-Elementen, von denen
		/// mindestens eines das gesuchte Symbol und die übrigen Varianten davon zeigen
		/// </summary>
		public static CsSymbolElement CreateElemente(Control.ControlCollection Controls, int Anzahl, int ProzentFehler, CsFileContainer Files)
		{
			int RndTesten = rnd.Next (Files.Versions.Count);
			Image TestImage = null;
			TextBox CreateBitmap = new TextBox();
			ArrayList AlternativeImages = new ArrayList ();
			ArrayList normalen = new ArrayList ();
			for (int i = 0; i < Files.Versions.Count; i ++)
			{
				string Filename = (string )Files.Versions [i];
				if (i == RndTesten)
				{
					TestImage = CsBitmapHelper.ReadCompatibleBitmapFromFile(CreateBitmap, Filename);
				}
				else
				{
					AlternativeImages.Add (CsBitmapHelper.ReadCompatibleBitmapFromFile(CreateBitmap, Filename));
				}
			}
			// With a single version file, every image goes to TestImage and no variants are left
			// to mix in.
			if (AlternativeImages.Count == 0)
			{
				throw new Exception ("Von dem Symbol\n" + (string )Files.Versions[0] + "\ngibt es keine Varianten!");
			}
			int Testanzahl = 0;
			for (int i = 0; i < Anzahl; i ++)
			{
				// The draw is 0..99, so ProzentFehler 20 makes a tile a variant in 21 of 100
				// cases.
				if (rnd.Next(100) <= ProzentFehler) // Toleranzfehler?
				{
					// The last tile is forced to be the original when none has been placed yet, so
					// at least one target exists; e.g. with three tiles all drawn as variants,
					// tiles 0 and 1 become variants and tile 2 becomes the original.
					if (i < Anzahl - 1 || Testanzahl > 0)
					{
						normalen.Add (new CsSymbolElement ((Image)AlternativeImages [rnd.Next(AlternativeImages.Count)], false));
						continue;
					}
				}
				normalen.Add (new CsSymbolElement (TestImage, true));
				Testanzahl ++;
			}
			Controls.AddRange ((Control[])normalen.ToArray (typeof(Control)));
			// The returned tile is a new instance and is not added to Controls.
			return new CsSymbolElement (TestImage, true);
		}

		public static Size GetElemSize()
		{
			// A throwaway tile with no image gives the designer size of a tile and is then
			// disposed.
			CsSymbolElement tst = new CsSymbolElement (null, false);
			Size Result = tst.Size ;
			tst.Dispose ();
			return Result;
		}



		public CsSymbolElement(Image Symbol, bool Original)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.Opaque, true);
			pictureBox.Image = Symbol;
			IsClicked = false;
			isClickOk = Original;
		}

		#endregion

		#region Implementierung der IsMusterElement-Schnittstelle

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

		private bool isClickOk;
		public bool IsClickOk
		{
			get
			{
				return isClickOk;
			}
		}

		public void MarkIfOk()
		{
			// Clicked originals are already hidden, so on screen this highlights only the
			// originals not yet found.
			if (IsClickOk)
			{
				pictureBox.BackgroundImage = BackImageOk;
			}
		}

		#endregion

		#region Clean Up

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
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CsSymbolElement));
			this.pictureBox = new OwnerDrawnPictureBox();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			this.pictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox.BackgroundImage")));
			this.pictureBox.Location = new System.Drawing.Point(0, 0);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(75, 73);
			this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			this.pictureBox.Click += new System.EventHandler(this.pictureBox_Click);
			// 
			// CsSymbolElement
			// 
			this.BackColor = Color.White;
			this.Controls.Add(this.pictureBox);
			this.Name = "CsSymbolElement";
			this.Size = new System.Drawing.Size(75, 73);
			this.ResumeLayout(false);
		}
		#endregion

		private void ClickTest()
		{
			// Only the first click counts, because IsClicked is set below; a clicked non-original
			// is what the collection counts as an error.
			if (IsClicked)
				return;
			if (isClickOk)
			{
				Visible = false;
				CsCommonSound.PlayImmediate(EsSounds.Ok);
			}
			else
			{
				CsCommonSound.PlayImmediate(EsSounds.Error);
				pictureBox.BackgroundImage = BackImageError;
			}
			IsClicked = true;
		}

		private void pictureBox_Click(object sender, System.EventArgs e)
		{
			ClickTest();
		}

	}

	internal class OwnerDrawnPictureBox : PictureBox
	{
		public OwnerDrawnPictureBox()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
		}
	}

}
