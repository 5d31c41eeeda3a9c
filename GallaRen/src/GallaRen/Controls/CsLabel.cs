using System.ComponentModel;
using System.Windows.Forms;

namespace GallaRen.Controls
{
    /// <summary>
    /// Label, das bei Transparenz optional die darunterliegenden Controls im Hintergrund zeichnet
    /// </summary>
    public class CsLabel : Label
    {
        /// <summary>
        /// When set, the label paints the controls it covers into its own background.
        /// </summary>
        private bool transparencyOverOtherControls = false;
        private System.ComponentModel.IContainer components = null;
        #region Public Properties
        /// <summary>
        /// Liegt das Control über anderen Controls die jetzt nicht zur Ausgabe gelangen würden?
        /// </summary>

        [Description("Transparent und liegt über anderen Controls? In OnPaintBackground() alle anderen Controls zeichnen.")]
        [DefaultValue(false)]
        public bool TransparencyOverOtherControls
        {
            get { return transparencyOverOtherControls; }
            set
            {
                transparencyOverOtherControls = value;
                // Invalidate makes the change show at once.
                Invalidate();
            }
        }

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Konstruktor
        /// </summary>
        public CsLabel()
        {
            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();

            // Double buffering keeps the layered background drawing from flickering.
            DoubleBuffered = true;
        }

        /// <summary>
        /// CsLabel Konstruktor
        /// </summary>
        /// <param name="container">Container</param>
        public CsLabel(IContainer container)
        {
            // Adding the label to the container means it is disposed together with it.
            container.Add(this);

            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();

            DoubleBuffered = true;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Hintergrund zeichnen, wird von Windows aufgerufen.
        /// </summary>
        /// <param name="e">Argumente</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The base background comes first, so the covered controls are drawn on top of it.
            base.OnPaintBackground(e);

            if (TransparencyOverOtherControls)
            {
                CsPaintOverlappingControlsInBackground.Run(this, e);
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">Dispose?</param>
        protected override void Dispose(bool disposing)
        {
            // The components are released only on an explicit Dispose, never from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated Code

        /// <summary>
        /// Required-Methode für den Designer.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
