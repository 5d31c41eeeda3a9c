namespace GallaRen.Controls
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Titelzeile der Dialoge: 48 Pixel hoch, oben angedockt, mit dem Titelbild
	/// (FmGamePath.BaseFormHeaderImage) als Hintergrund und dem Titel als Label.
	/// </summary>
	public class GallaRenFormHeader : Panel
	{
		private Label label;

		/// <summary>
		/// Titeltext
		/// </summary>
		public string LabelText
		{
			get { return this.label.Text; }
			set { this.label.Text = value; }
		}

		/// <summary>
		/// Das Label mit dem Titel (z.B. zum Verschieben des Formulars).
		/// </summary>
		public Control Label
		{
			get { return this.label; }
		}

		public GallaRenFormHeader()
		{
			this.label = new Label();
			this.label.BackColor = Color.Transparent;
			this.label.Dock = DockStyle.Fill;
			this.label.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.label.ForeColor = Color.White;
			this.label.Padding = new Padding(10, 0, 0, 0);
			this.label.TextAlign = ContentAlignment.MiddleLeft;
			this.Controls.Add(this.label);

			this.BackColor = Color.SteelBlue;
			this.BackgroundImageLayout = ImageLayout.Stretch;
			this.Dock = DockStyle.Top;
			this.Height = 48;

			if (!CsDesignMode.IsActive)
			{
				// Fehlt das Bild, bleibt die Hintergrundfarbe.
				try
				{
					this.BackgroundImage = CsBitmapHelper.ReadCompatibleBitmapFromFile(this, FmGamePath.BaseFormHeaderImage);
				}
				catch
				{ }
			}
		}
	}
}
