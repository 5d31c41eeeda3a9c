using System.Windows.Forms;
using System.ComponentModel;

namespace GallaRen.Controls
{
    /// <summary>
    /// Description for CsPanel.
    /// </summary>
    public class CsPanel : Panel
    {
        #region Konstruktoren
        /// <summary>
        /// Konstruktor
        /// </summary>
        public CsPanel()
            : base()
        {
            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();

            // Double buffering reduces flicker while the panel and its children repaint.
            DoubleBuffered = true;
        }

        /// <summary>
        /// CsPanel-Konstruktor
        /// </summary>
        /// <param name="container">Container</param>
        public CsPanel(IContainer container)
            : base()
        {
            // Adding the panel to the container means it is disposed together with it.
            container.Add(this);

            // Dieser Aufruf ist für den Windows Form-Designer erforderlich.
            InitializeComponent();

            DoubleBuffered = true;
        }
        #endregion

        #region private System.ComponentModel.Container components = null
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        #region protected override void Dispose( bool disposing )
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit Dispose, because finalizers must not
            // touch other managed objects.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
