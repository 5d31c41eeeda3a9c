namespace GallaRen.Controls
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Rahmenloses Fenster, das ein Bild in seiner Originalgröße zeigt. Der Aufrufer legt die
	/// Position fest.
	/// </summary>
	public class CsImageDlg : Form
	{
		private string imageFile;

		/// <summary>
		/// Bilddatei; das Fenster nimmt die Größe des Bildes an.
		/// </summary>
		public string ImageFile
		{
			get { return this.imageFile; }
			set
			{
				this.imageFile = value;
				Image old = this.BackgroundImage;
				this.BackgroundImage = new Bitmap(value);
				if (old != null)
					old.Dispose();
				this.ClientSize = this.BackgroundImage.Size;
			}
		}

		public CsImageDlg(Form parent)
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.Manual;
			this.ShowInTaskbar = false;
			this.ControlBox = false;
			this.BackgroundImageLayout = ImageLayout.None;
			if (parent != null)
			{
				this.Owner = parent;
				this.TopMost = parent.TopMost;
			}
			// Ein Klick schließt das Bild.
			this.Click += delegate { this.Close(); };
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.BackgroundImage != null)
			{
				this.BackgroundImage.Dispose();
				this.BackgroundImage = null;
			}
			base.Dispose(disposing);
		}
	}
}
