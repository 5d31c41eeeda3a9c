namespace DordeNo
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using GallaRen.Controls;

    /// <summary>
    /// Zustand, das ein Feld annemen kann
    /// </summary>
    public enum FieldShowState
    {
        /// <summary>
        /// Standard
        /// </summary>
        Standard = 0,
        
        /// <summary>
        /// ist im vorgegebenen Pfad
        /// </summary>
        Vorgegeben = 1,
        
        /// <summary>
        /// 1. Feld vom Pfad
        /// </summary>
        VorgegebenStart = 2,
        
        /// <summary>
        /// letztes Feld vom Pfad
        /// </summary>
        VorgegebenZiel = 3,
        
        /// <summary>
        /// Spieler hat richtig geklickt
        /// </summary>
        KorrektGeklickt = 4,
        
        /// <summary>
        /// Spieler hat falsch geklickt
        /// </summary>
        FalschGeklickt = 5
    }

    /// <summary>
    /// GUI-Element, das die Felder darstellt, die man klicken muss.
    /// </summary>
    public class SimpleField : CsPictureBoxHQ
    {
        /// <summary>
        /// wie gross kann das Ding werden
        /// </summary>
        public const int MaxSize = 250;

        /// <summary>
        /// Image für Standard
        /// </summary>
        private static Image BitmapStandard;

        /// <summary>
        /// Image für Vorgegeben
        /// </summary>
        private static Image BitmapVorgegeben;

        /// <summary>
        /// Image für VorgegebenStart
        /// </summary>
        private static Image BitmapVorgegebenStart;

        /// <summary>
        /// Image für VorgegebenZiel
        /// </summary>
        private static Image BitmapVorgegebenZiel;

        /// <summary>
        /// Image für KorrektGeklickt
        /// </summary>
        private static Image BitmapKorrektGeklickt;

        /// <summary>
        /// Image für FalschGeklickt
        /// </summary>
        private static Image BitmapFalschGeklickt;
        
        /// <summary>
        /// der "Kopie"-Designer brauchts
        /// </summary>
        private System.ComponentModel.Container components;
        
        /// <summary>
        /// Zustand des Felds
        /// </summary>
        private FieldShowState showState;

        /// <summary>
        /// Zustand des Feldes
        /// </summary>
        public FieldShowState ShowState
        {
            get { return this.showState; }

            set
            {
                // The state is stored even if the image stays the same, so ShowState always
                // reports the last set state.
                this.showState = value;

                Image img = BitmapStandard;
                // Each state has its own shared image; an unknown value falls back to the Standard
                // image.
                switch (value)
                {
                    case FieldShowState.Standard: 
                        img = BitmapStandard;
                        break;
                    case FieldShowState.Vorgegeben: 
                        img = BitmapVorgegeben;
                        break;
                    case FieldShowState.VorgegebenStart: 
                        img = BitmapVorgegebenStart;
                        break;
                    case FieldShowState.VorgegebenZiel: 
                        img = BitmapVorgegebenZiel;
                        break;
                    case FieldShowState.KorrektGeklickt: 
                        img = BitmapKorrektGeklickt;
                        break;   
                    case FieldShowState.FalschGeklickt: 
                        img = BitmapFalschGeklickt;
                        break;   
                    default:
                        img = BitmapStandard;   
                        break;
                }

                // The images are static and shared by all fields, so reference comparison is
                // enough to skip a needless repaint.
                if (img != this.BackgroundImage)
                {
                    this.BackgroundImage = img;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// für den Designer
        /// </summary>
        /// <param name="container"></param>
        public SimpleField(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            this.InitializeComponent();
            // Setting the state assigns the Standard background image right away, so a new field
            // is never shown without an image.
            this.ShowState = FieldShowState.Standard;
        }
        
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="size">Knotengrösse</param>
        public SimpleField(int size)
        {
            this.InitializeComponent();
            // Fields are square; ComputeSize returns one edge length for width and height.
            this.Width = size;
            this.Height = size;
            this.ShowState = FieldShowState.Standard;
        }

        /// <summary>
        /// Konstruktor, lade die Graphiken für die verschiedenen Zustände
        /// </summary>
        static SimpleField()
        {
            // Runs once, before the first SimpleField is used; if an image file is missing,
            // Image.FromFile throws and the type cannot be initialised.
            String Path = FmGamePath.GetCurrentInternationalGameData(typeof(SimpleField));
            // Image.FromFile keeps the files locked for as long as the images live, which is the
            // whole run as they are static.
            BitmapStandard = Image.FromFile(System.IO.Path.Combine(Path, "Standard.png"));
            BitmapVorgegeben = Image.FromFile(System.IO.Path.Combine(Path, "Vorlage.png"));
            BitmapVorgegebenStart = Image.FromFile(System.IO.Path.Combine(Path, "VorlageStart.png"));
            BitmapVorgegebenZiel = Image.FromFile(System.IO.Path.Combine(Path, "VorlageZiel.png"));
            BitmapKorrektGeklickt = Image.FromFile(System.IO.Path.Combine(Path, "RichtigGeklickt.png"));
            BitmapFalschGeklickt = Image.FromFile(System.IO.Path.Combine(Path, "FalschGeklickt.png"));
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // SimpleField
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.Grow = true;
            this.Size = new System.Drawing.Size(110, 110);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Berechne aus der Grösse des übergebenen Parent und der Zahl der Spalten und der Zeilen die exakte Grösse der Felder.
        /// </summary>
        /// <param name="parent">Messbehälter für die Grösse der Felder.</param>
        /// <param name="numCols">wieviele Spalten sind im Feld</param>
        /// <param name="numRows">wieviele Zeilen sind im Feld</param>
        /// <returns>optimale Feldgrösse</returns>
        public static int ComputeSize(Control parent, int numCols, int numRows)
        {
            // One cell more than the count per axis leaves a margin; e.g. 600 pixels and 5 columns
            // give 100, capped at MaxSize 250.
            int W = Math.Min(parent.Width / (numCols + 1), MaxSize);
            int H = Math.Min(parent.Height / (numRows + 1), MaxSize);

            // The smaller of both axes keeps square fields inside the panel in both directions.
            return Math.Min(W, H);
        }

        /// <summary>
        /// Zentrum des Knotens holen
        /// </summary>
        public Point GetCenter()
        {
            return new Point(this.Left + this.Width / 2, this.Top + this.Height / 2);
        }
    }
}
