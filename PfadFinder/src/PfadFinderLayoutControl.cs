namespace DordeNo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using GallaRen.Controls;

    /// <summary>
    /// ein Layout für die Buchstabenübung.
    /// </summary>
    public class PfadFinderLayoutControl : CsPanelLayoutManager
    {
        /// <summary>
        /// der Delegat für das TastSolved Event, wird ausgelöst, wenn die Aufgabe gelöst ist.
        /// </summary>
        public delegate void TaskSolvedEventHandler();

        /// <summary>
        /// Timer, der falsch geklickte Felder wieder zurücksetzt
        /// </summary>
        private System.Windows.Forms.Timer timerFehlerAbschalten;

        /// <summary>
        /// Container für die Komponenten
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// wird ausgelöst, wenn die Aufgabe gelöst ist.
        /// </summary>
        public event PfadFinderLayoutControl.TaskSolvedEventHandler TaskSolved;

        /// <summary>
        /// Gesucht: Pfad, Gegeben: Umgebungsmatrix, Zufällig oder Level
        /// </summary>
        public ArrayList DefaultPath { get; set; }

        /// <summary>
        /// der Pfad, der vom Spiel eingeben wurde.
        /// </summary>
        public ArrayList InputPath = new ArrayList();



        /// <summary>
        /// Zwischenspeicher, die Schritte in Inputpath, die noch auszuführen sind.
        /// </summary>
        private readonly ArrayList TestPath = new System.Collections.ArrayList();

        /// <summary>
        /// der aktuelle Anzeigemodus der Pfade.
        /// </summary>
        private DisplayMode pathMode = DisplayMode.Differences;


        /// <IDName>NumErrors</IDName>
        /// <ShortDescription>Anzahl der falschen Klicks in der aktuellen Aufgabe</ShortDescription>
        public int NumErrors { get; set; }

        /// <IDName>PathMode</IDName>
        /// <ShortDescription>mögliche DIsplaymodi festlegen</ShortDescription>
        public DisplayMode PathMode
        {
            get
            {
                return this.pathMode;
            }
            set
            {
                // Any mode other than InputPath, including Differences, marks the fields of
                // DefaultPath; only the drawn lines differ per mode in OnPaint.
                this.pathMode = value;
                if (value == DisplayMode.InputPath)
                {
                    // Every field is first reset to Standard by ShowPath, so earlier error or
                    // start/end markings are lost on each mode change.
                    this.ShowPath(this.InputPath, FieldShowState.KorrektGeklickt);
                }
                else
                {
                    this.ShowPath(this.DefaultPath, FieldShowState.Vorgegeben);
                }

                // Field images change through ShowState, but the path lines are drawn by this
                // panel's OnPaint and need a repaint of their own.
                this.Invalidate();
            }
        }


        /// <IDName>DefaultPathColor</IDName>
        /// <ShortDescription>Farbe, mit der der vorgegebene Pfad gezeichnet wird</ShortDescription>
        public Color DefaultPathColor { get; set; } = Color.Navy;

        /// <IDName>InputPathColor</IDName>
        /// <ShortDescription>Farbe, mit der der eingegebene Pfad gezeichnet wird</ShortDescription>
        public Color InputPathColor { get; set; } = Color.Green;

        /// <IDName>PfadFinderLayoutControl(IContainer container)</IDName>
        /// <ShortDescription>Konstruktor mit Container für den Designer</ShortDescription>
        public PfadFinderLayoutControl(IContainer container)
        {
            // Registering with the designer container lets the container dispose this control
            // together with its components.
            container.Add(this);

            this.InitializeComponent();
            this.Init();
        }

        /// <IDName>PfadFinderLayoutControl()</IDName>
        /// <ShortDescription>Konstruktor ohne Parameter</ShortDescription>
        public PfadFinderLayoutControl()
        {
            this.InitializeComponent();
            this.Init();
        }

        /// <summary>
        /// Initialisation
        /// </summary>
        private void Init()
        {
            // All three styles together with UpdateStyles make the panel paint itself
            // double-buffered, which keeps the path lines from flickering on repeated
            // invalidation.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            this.UpdateStyles();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerFehlerAbschalten = new System.Windows.Forms.Timer(this.components);
            this.timerFehlerAbschalten.Interval = 1000;
            this.timerFehlerAbschalten.Tick += new System.EventHandler(this.TimerFehlerAbschalten_Tick);
        }

        /// <summary>
        /// die Verbindung Knoten, von denen aus alle anderen erreicht werden
        /// </summary>
        public NodesMatrix Matrix { get; set; }

        /// <summary>
        /// der Maustestklickt auf ein Element, prüfe, ob das der richtige Buchstabe ist
        /// </summary>
        private void FieldElemClick(object sender, EventArgs e)
        {
            SimpleField Field = (SimpleField)sender;
            // A field's child index is its node number; this only holds while the fields stay in
            // the order NewTask added them.
            int idx = this.Controls.GetChildIndex(Field);

            // Once the path is complete, further clicks are ignored, so TaskSolved is raised only
            // once per task and errors stop counting.
            if (this.TestPath.Count == 0)
            {
                return;
            }

            GallaRen.SpeechAndSound.EsSounds snd;

            // Prüfe, ob richtig geklickt
            if (idx == (int)this.TestPath[0])
            {
                // richtig geklickt
                Field.ShowState = FieldShowState.KorrektGeklickt;
                snd = GallaRen.SpeechAndSound.EsSounds.Ok;
                // The node is moved from TestPath to InputPath, so InputPath always holds the
                // solved prefix of DefaultPath in order.
                this.InputPath.Add(this.TestPath[0]);

                // Schritt löschen, wird bereits angezeigt
                this.TestPath.RemoveAt(0);
            }
            else
            {
                // Stopping before starting restarts the one-second interval, so the last wrong
                // click is shown for the full second.
                this.timerFehlerAbschalten.Stop();
                this.NumErrors++;
                Field.ShowState = FieldShowState.FalschGeklickt;
                this.timerFehlerAbschalten.Start();

                snd = GallaRen.SpeechAndSound.EsSounds.Error;
            }

            this.Invalidate();
            // Update forces the repaint before the sound plays, so the new field state is visible
            // while the sound runs.
            this.Update();
            GallaRen.SpeechAndSound.CsCommonSound.PlayImmediate(snd);

            // Checked after the sound and repaint, so the final correct click is shown and heard
            // before TaskSolved handlers run.
            if (this.TestPath.Count == 0)
            {
                // fertig
                if (this.TaskSolved != null)
                {
                    this.TaskSolved();
                }
            }
        }

        /// <summary>
        /// neue Aufgabe vorbereiten
        /// </summary>
        /// <param name="NumCols">Spaltenzahl</param>
        /// <param name="NumRows">Zeilenzahl</param>
        /// <param name="PathLength">Pfadlänge</param>
        public void NewTask(int NumCols, int NumRows, int PathLength)
        {
            // Handlers come off the old fields before Clear removes them, so no click reaches this
            // panel from a field of the previous task.
            this.DisconnectFromControls();
            this.Visible = false;
            // DoEvents lets the hidden panel process pending messages before the fields are
            // swapped, so the rebuild is not seen half-done.
            Application.DoEvents();
            this.Clear();

            this.NumColumns = NumCols;
            this.NumRows = NumRows;

            this.NumErrors = 0;

            this.InputPath.Clear();
            this.TestPath.Clear();

            int numFields = NumRows * NumCols;
            // Size is computed from the current panel size, so it must be known before NewTask; a
            // panel with zero width or height yields fields of size zero.
            int Size = SimpleField.ComputeSize(this, NumCols, NumRows);
            for (int i = 0; i < numFields; i++)
            {
                SimpleField Field = new SimpleField(Size);
                // Fields are added in row-major order to match the node numbers NodesMatrix uses,
                // as index equals node number.
                this.Controls.Add(Field);
            }

            this.Matrix = new NodesMatrix(NumCols, NumRows);

            this.DefaultPath = this.Matrix.GetRandomPath(PathLength);
            // TestPath is a copy, so consuming it on clicks leaves DefaultPath intact for display
            // and drawing.
            this.TestPath.AddRange(this.DefaultPath);
            this.ConnectToControls();

            // Set before UpdateLayout and showing, so the new task opens with the learning view of
            // the path with start and end marked.
            this.PathMode = DisplayMode.DefaultPath;
            this.UpdateLayout();
            this.Visible = true;
        }

        /// <summary>
        /// sichere Methode die Inputbox zu manipulieren
        /// </summary>
        /// <param name="NodeNum">Knotennummer</param>
        /// <param name="State">wie sieht das Feld aus</param>
        public void AddFieldToInputPath(int NodeNum, FieldShowState State)
        {
            // NodeNum must be a valid child index; the field is not removed from TestPath, so
            // adding it here does not advance the click check.
            SimpleField Field = (SimpleField)this.Controls[NodeNum];
            this.InputPath.Add(NodeNum);
            Field.ShowState = State;
            this.Invalidate();
        }

        /// <summary>
        /// von den Controls EventHandler holen
        /// </summary>
        public void ConnectToControls()
        {
            foreach (var item in this.Controls)
            {
                Control Child = (Control)item;

                // Calling this twice without a disconnect attaches the handler twice and each
                // click would be checked twice.
                Child.Click += new EventHandler(this.FieldElemClick);
            }
        }

        /// <summary>
        /// keine Events mehr
        /// </summary>
        public void DisconnectFromControls()
        {
            foreach (var item in this.Controls)
            {
                Control Child = (Control)item;

                // Removing a newly created delegate works because delegates compare equal by
                // target and method.
                Child.Click -= new EventHandler(this.FieldElemClick);
            }
        }

        /// <summary>
        /// zeige den Pfad im Spielfeld markiert an
        /// </summary>
        /// <param name="Pfad">der anzuzeigende Pfad</param>
        /// <param name="ShowState">wie die Felder angezeigt werden sollen</param>
        public void ShowPath(ArrayList Pfad, FieldShowState ShowState)
        {
            foreach (var item in this.Controls)
            {
                SimpleField f = (SimpleField)item;

                f.ShowState = FieldShowState.Standard;
            }

            // A null path only resets all fields to Standard, as DefaultPath is null before the
            // first NewTask.
            if (Pfad != null)
            {
                foreach (int Idx in Pfad)
                {
                    SimpleField f = (SimpleField)this.Controls[Idx];
                    f.ShowState = ShowState;
                }
            }

            // Start and end markings need at least two nodes; a one-node path stays plain
            // Vorgegeben. The end is set last, so a path ending on its start shows the end
            // marking.
            if (Pfad != null && Pfad.Count >= 2 && ShowState == FieldShowState.Vorgegeben)
            {
                SimpleField f = (SimpleField)this.Controls[(int)Pfad[0]];
                f.ShowState = FieldShowState.VorgegebenStart;
                f = (SimpleField)this.Controls[(int)Pfad[Pfad.Count - 1]];
                f.ShowState = FieldShowState.VorgegebenZiel;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (this.pathMode == DisplayMode.DefaultPath)
            {
                this.DrawPath(e.Graphics, this.DefaultPath, this.DefaultPathColor);
            }
            else if (this.pathMode == DisplayMode.InputPath)
            {
                this.DrawPath(e.Graphics, this.InputPath, this.InputPathColor);
            }
            else
            {
                // In Differences mode the input line is drawn over the default line, so only not
                // yet solved parts of the default path stay in its colour.
                this.DrawPath(e.Graphics, this.DefaultPath, this.DefaultPathColor);
                this.DrawPath(e.Graphics, this.InputPath, this.InputPathColor);
            }
        }

        /// <summary>
        /// zeichne jeweils einen der beiden Pfade
        /// </summary>
        /// <param name="gr">das Zeichetool des Constrols</param>
        /// <param name="Path">der zu zeichnende Pfad</param> 
        /// <param name="LineColor">die Farbe, mit der gezeichnet wird</param>
        private void DrawPath(Graphics gr, ArrayList Path, Color LineColor)
        {
            // With fewer than two nodes no line is drawn; the return also keeps Controls[0] from
            // being read while there are no fields.
            if (Path == null || Path.Count == 0)
            {
                return;
            }

            // Linienbreite aus der Feldgrösse bestimmen
            float LineWidth = this.Controls[0].Width * 0.2f;
            Brush b = new SolidBrush(LineColor);
            Pen p = new System.Drawing.Pen(b, LineWidth);

            for (int i = 1; i < Path.Count && Path.Count > 0; i++)
            {
                this.DrawLine(gr, b, p, (int)Path[i], (int)Path[i - 1]);
            }

            // Brush and pen are made for each paint and disposed here to free their GDI handles.
            b.Dispose();
            p.Dispose();
        }

        private void DrawLine(Graphics gr, Brush b, Pen p, int NodeFrom, int NodeTo)
        {
            gr.DrawLine(p, ((SimpleField)this.Controls[NodeFrom]).GetCenter(), ((SimpleField)this.Controls[NodeTo]).GetCenter());
        }


        /// <summary>
        /// rote Fehleranzeige abschalten
        /// </summary>
        private void TimerFehlerAbschalten_Tick(object sender, EventArgs e)
        {
            // The timer runs once per wrong click and is stopped at the first tick.
            this.timerFehlerAbschalten.Stop();
            foreach (SimpleField Field in this.Controls)
            {
                if (Field.ShowState == FieldShowState.FalschGeklickt)
                {
                    // A field shown as wrong that is already on the solved path goes back to the
                    // correct state instead of Standard.
                    if (this.IsValidNode(Field))
                    {
                        Field.ShowState = FieldShowState.KorrektGeklickt;
                    }
                    else
                    {
                        Field.ShowState = FieldShowState.Standard;
                    }
                }
            }
        }

        /// <summary>
        /// Ist der als falsch angezeigte Knote tatsächlich ein Pfadknoten
        /// </summary>
        /// <param name="Field">das Feld</param>
        private bool IsValidNode(SimpleField Field)
        {
            int idx = this.Controls.GetChildIndex(Field);

            foreach (var item in this.InputPath)
            {
                int val = (int)item;
                if (val == idx)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
