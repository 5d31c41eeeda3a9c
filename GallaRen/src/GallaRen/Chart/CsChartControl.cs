/*
 * Wraps a ZedGraph chart in a user control with a toolbar for saving, copying, printing and
 * undoing zoom, and adds helpers that put pie slices, line curves and bars onto its single
 * GraphPane. The constructor builds the child controls and then runs Init, which applies the
 * virtual Setup methods in a fixed order. Reset clears the curves, restores the zoom and reruns
 * Init, so a subclass's overridden Setup steps are reapplied each time. Axis and pie-label font
 * sizes come from AllAxisFontSize. Every resize recomputes the axes and repaints through Redraw.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using ZedGraph;
using GallaRen.Export;

namespace GallaRen.Chart
{
    public class CsChartControl : UserControl
    {
        /// <summary>
        /// Default 14. The Setup axis methods and CreatePieChart read it when they run, so a change
        /// only affects later Init calls and newly created slices.
        /// </summary>
        private float allAxisFontSize = 14f;
        /// <summary>
        /// When null or empty, the export button calls SaveAs without arguments; otherwise this
        /// name is passed as the default file name.
        /// </summary>
        private string standardSafeFileName;
        private ZedGraphControl chartControl;

        #region Eigenschaften

        public bool ShowToolbar
        {
            set { toolStrip.Visible = value; }
            get { return toolStrip.Visible; }
        }

        public string StandardSafeFileName
        {
            get { return standardSafeFileName; }
            set { standardSafeFileName = value; }
        }

        public ZedGraphControl ChartControl
        {
            get { return chartControl; }
        }

        /// <summary>
        /// Fetched from the control on every access, so all properties and helpers act on whatever
        /// pane the control holds at that moment.
        /// </summary>
        public GraphPane Pane
        {
            get { return chartControl.GraphPane; }
        }

        public Color XAxisFontColor
        {
            set { Pane.XAxis.Scale.FontSpec.FontColor = value; }
            get { return Pane.XAxis.Scale.FontSpec.FontColor; }
        }

        public string XAxisTitle
        {
            set
            {
                Pane.XAxis.Title.Text = value;
                // The title is shown only when it has text, so setting null or an empty string
                // hides it; the Y and Y2 titles follow the same rule.
                Pane.XAxis.Title.IsVisible = (value != null && value != String.Empty);
            }
            get { return Pane.XAxis.Title.Text; }
        }

        public Color YAxisFontColor
        {
            set { Pane.YAxis.Scale.FontSpec.FontColor = value; }
            get { return Pane.YAxis.Scale.FontSpec.FontColor; }
        }

        public string YAxisTitle
        {
            set
            {
                Pane.YAxis.Title.Text = value;
                Pane.YAxis.Title.IsVisible = (value != null && value != String.Empty);
            }
            get { return Pane.YAxis.Title.Text; }
        }

        public Color Y2AxisFontColor
        {
            set { Pane.Y2Axis.Scale.FontSpec.FontColor = value; }
            get { return Pane.Y2Axis.Scale.FontSpec.FontColor; }
        }

        public string Y2AxisTitle
        {
            set
            {
                Pane.Y2Axis.Title.Text = value;
                Pane.Y2Axis.Title.IsVisible = (value != null && value != String.Empty);
            }
            get { return Pane.Y2Axis.Title.Text; }
        }

        public float AllAxisFontSize
        {
            get { return allAxisFontSize; }
            set { allAxisFontSize = value; }
        }

        public bool IsPrintButtonVisible 
        {
            set { buttonPrint.Visible = value; }
            get { return buttonPrint.Visible; }
        }

        #endregion

        #region Konstruktor + Dispose

        public CsChartControl()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// The designer container is disposed only on explicit disposal (disposing true); the base
        /// class then disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Copies the new background onto the toolbar so the strip matches the rest of the control.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            toolStrip.BackColor = BackColor;
        }

        #endregion

        #region Event Methods

        private void ButtonPrint_Click(object sender, EventArgs e)
        {
            chartControl.DoPrint();
        }

        private void ButtonClipboard_Click(object sender, EventArgs e)
        {
            chartControl.Copy(false);
        }

        private void ButtonExport_Click(object sender, EventArgs e)
        {
            // Null and empty are treated alike, so both open the save dialog without a preset
            // name.
            if(standardSafeFileName == null || standardSafeFileName == String.Empty)
                chartControl.SaveAs();
            else
                chartControl.SaveAs(standardSafeFileName);
        }

        /// <summary>
        /// The base handler runs first so layout is updated, then Redraw refits the axes to the new
        /// size.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Redraw();
        }

        private void ButtonUnZoom_Click(object sender, EventArgs e)
        {
            ResetZoom();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Leaves an empty chart with the standard look: curves are removed, the zoom is undone and
        /// every Init step is reapplied. Reset does not repaint by itself; call Redraw afterwards.
        /// </summary>
        public void Reset()
        {
            Pane.CurveList.Clear();
            ResetZoom();
            Init();
        }

        /// <summary>
        /// AxisChange recomputes the scale ranges from the current curves before Invalidate
        /// schedules the repaint, so call this after adding data to make the axes fit the new
        /// values.
        /// </summary>
        public void Redraw()
        {
            chartControl.AxisChange();
            chartControl.Invalidate();
        }

        /// <summary>
        /// Order matters: SetupLegend copies Pane.Fill.Color before SetupPaneView sets it to white.
        /// On the first call the legend therefore takes the pane's earlier fill colour, and on
        /// later calls through Reset it takes white. SetupY2Axis is not in this sequence.
        /// </summary>
        public void Init()
        {
            SetupChartView();
            SetupYAxis();
            SetupXAxis();
            SetupLegend();
            SetupPaneView();
            SetupScrollig();
        }

        /// <summary>
        /// Adds one slice per entry of values and takes label i, plus tooltip i when tooltips is
        /// not null, from the parallel arrays, so those arrays need at least values.Length entries.
        /// Colours cycle through the 20-colour palette by index; for example, the slice at i = 20
        /// reuses the colour at index 0. Every slice gets the same displacement, and values are
        /// shown with two decimal digits.
        /// </summary>
        public void CreatePieChart(string[] labels, double[] values, string[] tooltips, double displacement, bool showLabel)
        {
            for (int i = 0; i < values.Length; i++)
            {
                PieItem pieSection = Pane.AddPieSlice(values[i], CsChartFillColor.GetColor(i), displacement, labels[i]);
                if (tooltips != null) pieSection.Tag = tooltips[i];
                // Replaces the solid colour passed to AddPieSlice with the palette's gradient for
                // the same index.
                pieSection.Fill = CsChartFillColor.GetFill(i);
                pieSection.LabelDetail.IsVisible = showLabel;
                pieSection.LabelDetail.FontSpec.Size = AllAxisFontSize;
                pieSection.LabelDetail.FontSpec.Border.IsVisible = false;
                pieSection.ValueDecimalDigits = 2;
            }
        }

        /// <summary>
        /// Adds a curve with no x array and attaches per-point tooltips through AddTooltips. The
        /// colour is used for the line and for the symbol fill.
        /// </summary>
        public LineItem CreateLineChart(double[] values, string[] tooltips, Color color, string title)
        {
            LineItem curve = Pane.AddCurve(title, null, values, color);
            curve.AddTooltips(tooltips);
            // This flag belongs to the pane, so calling this method changes pen scaling for every
            // curve on it.
            Pane.IsPenWidthScaled = true;
            curve.Line.Width = 2.5f;
            curve.Line.IsAntiAlias = true;
            curve.Symbol.IsAntiAlias = true;
            curve.Symbol.Fill = new Fill(color);
            curve.Symbol.Border.IsVisible = false;
            curve.Symbol.Size = 5;
            // Markers are hidden on dense curves: 46 values give a plain line, while 45 values
            // still show markers.
            if (values.Length > 45)
            {
                curve.Symbol.IsVisible = false;
            }

            return curve;
        }

        /// <summary>
        /// The black passed to AddBar is replaced at once by the given fill, and the border is
        /// hidden, so only the fill colours the bar.
        /// </summary>
        public BarItem CreateBarChart(double[] values, string[] tooltips, Fill fill, string title)
        {
            BarItem curve = Pane.AddBar(title, null, values, Color.Black);
            curve.Bar.Fill = fill;
            curve.Bar.Border.IsVisible = false;
            curve.AddTooltips(tooltips);

            return curve;
        }

        /// <summary>
        /// Returns the pane to automatic scaling and then zooms out of every stored zoom state.
        /// Both the unzoom button and Reset use it.
        /// </summary>
        public void ResetZoom()
        {
            chartControl.RestoreScale(Pane);
            chartControl.ZoomOutAll(Pane);
        }

        #endregion

        #region Designerfelder / Methods

        /// <summary>
        /// Not called by Init; callers that plot on the second Y axis must invoke it themselves.
        /// The scale starts at 0 and keeps a 1% grace above the data, so data spanning 0 to 200
        /// gets about 2 units of headroom. Inside, opposite and minor outside tics are turned off.
        /// </summary>
        public virtual void SetupY2Axis()
        {
            Pane.Y2Axis.IsVisible = true;
            Pane.Y2Axis.MinorTic.IsInside = false;
            Pane.Y2Axis.MajorTic.IsInside = false;
            Pane.Y2Axis.MinorTic.IsOutside = false;
            Pane.Y2Axis.MajorTic.IsOpposite = false;
            Pane.Y2Axis.MinorTic.IsOpposite = false;
            Pane.Y2Axis.Scale.FontSpec.Size = AllAxisFontSize;
            Pane.Y2Axis.Scale.Min = 0;
            Pane.Y2Axis.Scale.MaxGrace = 0.01;
        }

        /// <summary>
        /// MaxGrace 0 adds no headroom above the largest value. Major grid lines are drawn across
        /// the chart from this axis.
        /// </summary>
        public virtual void SetupYAxis()
        {
            Pane.YAxis.IsVisible = true;
            Pane.YAxis.Scale.FontSpec.Size = AllAxisFontSize;
            Pane.YAxis.MinorTic.IsInside = false;
            Pane.YAxis.MinorTic.IsOpposite = false;
            Pane.YAxis.MinorTic.IsOutside = false;
            Pane.YAxis.MajorTic.IsOpposite = false;
            Pane.YAxis.MajorTic.IsInside = false;
            Pane.YAxis.MajorGrid.IsVisible = true;
            Pane.YAxis.Scale.MaxGrace = 0;
        }

        /// <summary>
        /// Unlike the Y axes, no grace or grid is set here, so the X axis keeps ZedGraph's defaults
        /// for those.
        /// </summary>
        public virtual void SetupXAxis()
        {
            Pane.XAxis.Scale.FontSpec.Size = AllAxisFontSize;
            Pane.XAxis.IsVisible = true;
            Pane.XAxis.MinorTic.IsInside = false;
            Pane.XAxis.MinorTic.IsOutside = false;
            Pane.XAxis.MinorTic.IsOpposite = false;
            Pane.XAxis.MajorTic.IsInside = false;
            Pane.XAxis.MajorTic.IsOpposite = false;
        }

        public virtual void SetupLegend()
        {
            Pane.Legend.Position = LegendPos.TopFlushLeft;
            Pane.Legend.Fill.Color = Pane.Fill.Color;
            Pane.Legend.Border.IsVisible = false;
        }

        /// <summary>
        /// Turns on the control's point-value display on hover. A MinClusterGap of 0.15 sets the
        /// spacing between the clustered bar groups chosen in SetupPaneView.
        /// </summary>
        public virtual void SetupChartView()
        {
            Pane.Chart.Fill.Type = FillType.Solid;
            Pane.Chart.Fill.Color = Color.White;
            chartControl.IsShowPointValues = true;
            Pane.BarSettings.MinClusterGap = 0.15F;
        }

        public virtual void SetupPaneView()
        {
            Pane.Fill.Color = Color.White;
            Pane.BarSettings.Type = BarType.Cluster;
            chartControl.MasterPane.IsAntiAlias = true;
        }

        /// <summary>
        /// Empty hook that Init runs last, so a subclass can add its own setup after all the
        /// defaults are in place.
        /// </summary>
        public virtual void SetupScrollig()
        {
        }

        /// <summary>
        /// Empty hook reached through buttonCsvExport_Click; a subclass decides what is written.
        /// </summary>
        protected virtual void CsvExport()
        {
        }

        #endregion

        #region Windows-Designer

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelChart;
        private System.Windows.Forms.ToolStripButton buttonPrint;
        private System.Windows.Forms.ToolStripButton buttonClipboard;
        private System.Windows.Forms.ToolStripButton buttonExport;
        private System.Windows.Forms.ToolStripButton ButtonUnZoom;
        private System.Windows.Forms.ToolStrip toolStrip;
        
        /// <summary>
        /// The toolbar is added to Controls after the panel, so its top docking is laid out first
        /// and the docked-fill panel takes the remaining area. AutoScaleMode None keeps the
        /// designer sizes fixed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CsChartControl));
            this.chartControl = new ZedGraph.ZedGraphControl();
            this.panelChart = new System.Windows.Forms.Panel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.buttonExport = new System.Windows.Forms.ToolStripButton();
            this.buttonClipboard = new System.Windows.Forms.ToolStripButton();
            this.buttonPrint = new System.Windows.Forms.ToolStripButton();
            this.ButtonUnZoom = new System.Windows.Forms.ToolStripButton();
            this.panelChart.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // chartControl
            // 
            this.chartControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartControl.Location = new System.Drawing.Point(0, 0);
            this.chartControl.Name = "chartControl";
            this.chartControl.ScrollGrace = 0;
            this.chartControl.ScrollMaxX = 0;
            this.chartControl.ScrollMaxY = 0;
            this.chartControl.ScrollMaxY2 = 0;
            this.chartControl.ScrollMinX = 0;
            this.chartControl.ScrollMinY = 0;
            this.chartControl.ScrollMinY2 = 0;
            this.chartControl.Size = new System.Drawing.Size(518, 498);
            this.chartControl.TabIndex = 0;
            // 
            // panelChart
            // 
            this.panelChart.Controls.Add(this.chartControl);
            this.panelChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelChart.Location = new System.Drawing.Point(0, 25);
            this.panelChart.Name = "panelChart";
            this.panelChart.Size = new System.Drawing.Size(518, 498);
            this.panelChart.TabIndex = 2;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonExport,
            this.buttonClipboard,
            this.buttonPrint,
            this.ButtonUnZoom});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.Size = new System.Drawing.Size(518, 25);
            this.toolStrip.TabIndex = 3;
            this.toolStrip.Text = "toolStrip";
            // 
            // buttonExport
            // 
            this.buttonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonExport.Image = ((System.Drawing.Image)(resources.GetObject("buttonExport.Image")));
            this.buttonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(23, 22);
            this.buttonExport.Text = "Speichern";
            this.buttonExport.ToolTipText = "Grafik speichern";
            this.buttonExport.Click += new System.EventHandler(this.ButtonExport_Click);
            // 
            // buttonClipboard
            // 
            this.buttonClipboard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonClipboard.Image = ((System.Drawing.Image)(resources.GetObject("buttonClipboard.Image")));
            this.buttonClipboard.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonClipboard.Name = "buttonClipboard";
            this.buttonClipboard.Size = new System.Drawing.Size(23, 22);
            this.buttonClipboard.Text = "Zwischenablage";
            this.buttonClipboard.ToolTipText = "Grafik in die Zwischenablage kopieren";
            this.buttonClipboard.Click += new System.EventHandler(this.ButtonClipboard_Click);
            // 
            // buttonPrint
            // 
            this.buttonPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonPrint.Image = ((System.Drawing.Image)(resources.GetObject("buttonPrint.Image")));
            this.buttonPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.Size = new System.Drawing.Size(23, 22);
            this.buttonPrint.Text = "Drucken";
            this.buttonPrint.Click += new System.EventHandler(this.ButtonPrint_Click);
            // 
            // ButtonUnZoom
            // 
            this.ButtonUnZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ButtonUnZoom.Image = ((System.Drawing.Image)(resources.GetObject("ButtonUnZoom.Image")));
            this.ButtonUnZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ButtonUnZoom.Name = "ButtonUnZoom";
            this.ButtonUnZoom.Size = new System.Drawing.Size(23, 22);
            this.ButtonUnZoom.Text = "toolStripButton1";
            this.ButtonUnZoom.ToolTipText = "Zurück auf Standardgröße";
            this.ButtonUnZoom.Click += new System.EventHandler(this.ButtonUnZoom_Click);
            // 
            // CsChartControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelChart);
            this.Controls.Add(this.toolStrip);
            this.Name = "CsChartControl";
            this.Size = new System.Drawing.Size(518, 523);
            this.panelChart.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Forwards to the overridable CsvExport hook.
        /// </summary>
        private void buttonCsvExport_Click(object sender, EventArgs e)
        {
            CsvExport();
        }
    }
}
