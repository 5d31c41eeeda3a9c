using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GallaRen.Controls
{
    public class CsPanelLayoutManager : Panel
    {
        private Container components;

        [Description("Anzahl Spalten")]
        [Category("Spezial")]
        public int NumColumns { get; set; } = 2;

        [Description("Horizontaler Abstand zwischen den Controls")]
        [Category("Spezial")]
        public int XGap { get; set; } = 10;

        [Description("Vertikaler Abstand zwischen den Controls")]
        [Category("Spezial")]
        public int YGap { get; set; } = 10;

        [Description("Modus für das Layout")]
        [Category("Spezial")]
        public PanelLayoutMode LayoutMode { get; set; } = PanelLayoutMode.Floating;

        public CsPanelLayoutManager(IContainer container)
        {
            container.Add(this);

            this.InitializeComponent();
            Init();
        }

        public CsPanelLayoutManager()
        {
            this.InitializeComponent();
            Init();
        }

        private void Init()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            UpdateStyles();
            this.DoubleBuffered = true;
        }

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
            this.components = new Container();
        }

        [Description("Anzahl Zeilen")]
        [Category("Spezial")]
        public int NumRows { get; set; }

        [Description("Horizontaler Abstand zum äußeren Rand des Controls")]
        [Category("Spezial")]
        public int XBorderWidth { get; set; }

        [Description("Vertikaler Abstand zum äußeren Rand des Controls")]
        [Category("Spezial")]
        public int YBorderWidth { get; set; }

        public int MaxControlHeight
        {
            get
            {
                int maxHeight = 0;
                foreach (Control c in this.Controls)
                {
                    if (c.Height > maxHeight) maxHeight = c.Height;
                }
                return maxHeight;
            }
        }

        public int MaxControlWidth
        {
            get
            {
                int maxWidth = 0;
                foreach (Control c in this.Controls)
                {
                    if (c.Width > maxWidth) maxWidth = c.Width;
                }
                return maxWidth;
            }
        }

        private void SetLayoutProperties(PanelLayoutMode LayoutMode, int numControls)
        {
            if (numControls == 0) return;

            int spaceWidth = this.ClientSize.Width - XBorderWidth * 2;
            int spaceHeight = this.ClientSize.Height - YBorderWidth * 2;

            int controlWidth = MaxControlWidth;
            int controlHeight = MaxControlHeight;

            yGapComputed = YGap;
            xGapComputed = XGap;
            yBorderWidthComputed = YBorderWidth;
            xBorderWidthComputed = XBorderWidth;

            numColumnsComputed = NumColumns;
            numRowsComputed = NumRows;

            switch (LayoutMode)
            {
                case PanelLayoutMode.Fixed:
                    if (NumRows == 0 && NumColumns == 0)
                    {
                        this.LayoutMode = PanelLayoutMode.FloatingFill;
                        SetLayoutProperties(this.LayoutMode, numControls);
                    }
                    if (numColumnsComputed == 0) numColumnsComputed = (int)Math.Ceiling((double)numControls / (double)numRowsComputed);
                    numRowsComputed = (int)Math.Ceiling((double)numControls / (double)numColumnsComputed);
                    break;
                case PanelLayoutMode.FixedCenter:
                    if (NumRows == 0 && NumColumns == 0)
                    {
                        this.LayoutMode = PanelLayoutMode.FloatingFill;
                        SetLayoutProperties(this.LayoutMode, numControls);
                    }
                    if (numColumnsComputed == 0) numColumnsComputed = (int)Math.Ceiling((double)numControls / (double)numRowsComputed);
                    numRowsComputed = (int)Math.Ceiling((double)numControls / (double)numColumnsComputed);
                    xBorderWidthComputed = (this.ClientSize.Width - (numColumnsComputed * controlWidth + (numColumnsComputed - 1) * xGapComputed)) / 2;
                    yBorderWidthComputed = (this.ClientSize.Height - (numRowsComputed * controlHeight + (numRowsComputed - 1) * yGapComputed)) / 2;
                    break;
                case PanelLayoutMode.Floating:
                    {
                        numColumnsComputed = Math.Max(1, spaceWidth / (controlWidth + XGap));
                        numRowsComputed = (int)Math.Ceiling((double)numControls / (double)numColumnsComputed);
                        xBorderWidthComputed = (this.ClientSize.Width - (numColumnsComputed * controlWidth + (numColumnsComputed - 1) * xGapComputed)) / 2;
                        yBorderWidthComputed = (this.ClientSize.Height - (numRowsComputed * controlHeight + (numRowsComputed - 1) * yGapComputed)) / 2;
                    }
                    break;
                case PanelLayoutMode.FloatingFill:
                    {
                        numColumnsComputed = Math.Max(1, spaceWidth / (controlWidth + XGap));
                        numRowsComputed = (int)Math.Ceiling((double)numControls / (double)numColumnsComputed);
                        if (numColumnsComputed < 2)
                        {
                            xGapComputed = 0;
                        }
                        else
                        {
                            xGapComputed = (spaceWidth - numColumnsComputed * controlWidth) / (numColumnsComputed - 1);
                        }
                        if (numRowsComputed < 2)
                        {
                            yGapComputed = 0;
                        }
                        else
                        {
                            yGapComputed = (spaceHeight - numRowsComputed * controlHeight) / (numRowsComputed - 1);
                        }
                    }
                    break;
                case PanelLayoutMode.Fill:
                    {
                        if (NumRows == 0 && NumColumns == 0)
                        {
                            this.LayoutMode = PanelLayoutMode.FloatingFill;
                            SetLayoutProperties(this.LayoutMode, numControls);
                        }
                        if (numColumnsComputed == 0) numColumnsComputed = (int)Math.Ceiling((double)numControls / (double)numRowsComputed);
                        numRowsComputed = (int)Math.Ceiling((double)numControls / (double)numColumnsComputed);

                        if (numColumnsComputed < 2)
                        {
                            xGapComputed = 0;
                        }
                        else
                        {
                            xGapComputed = (spaceWidth - numColumnsComputed * controlWidth) / (numColumnsComputed - 1);
                        }
                        if (numRowsComputed < 2)
                        {
                            yGapComputed = 0;
                        }
                        else
                        {
                            yGapComputed = (spaceHeight - numRowsComputed * controlHeight) / (numRowsComputed - 1);
                        }
                    }
                    break;
            }

        }

        public Size GetMaxNumControls(Size size)
        {
            int spaceWidth = this.ClientSize.Width - XBorderWidth * 2;
            int spaceHeight = this.ClientSize.Height - YBorderWidth * 2;

            int controlWidth = size.Width;
            int controlHeight = size.Height;

            int maxcols = spaceWidth / (controlWidth + XGap);
            int maxrows = spaceHeight / (controlHeight + YGap);
            return new Size(maxcols, maxrows);
        }

        public Size ComputeRowColumns(Size ElementSize, int OrderedCols, int OrderedRows)
        {
            Size MaxNumControls = GetMaxNumControls(ElementSize);
            int maxcols = MaxNumControls.Width;
            int maxrows = MaxNumControls.Height;

            if (maxcols >= OrderedCols && maxrows >= OrderedRows) return new Size(OrderedCols, OrderedRows);

            if (OrderedCols * OrderedRows >= maxcols * maxrows) return MaxNumControls;

            int curDiff = maxcols * maxrows;
            Size curSize = new Size(maxcols, maxrows);
            while (maxrows > 0 && maxcols > 0)
            {
                maxcols--;
                int diff = Math.Abs(maxcols * maxrows - OrderedCols * OrderedRows);
                if (diff <= curDiff)
                {
                    curDiff = diff;
                    curSize = new Size(maxcols, maxrows);
                }
                else
                {
                    break;
                }

                maxrows--;
                diff = Math.Abs(maxcols * maxrows - OrderedCols * OrderedRows);
                            if (diff <= curDiff)
                            {
                                curDiff = diff;
                                curSize = new Size(maxcols, maxrows);
                            }
                            else
                            {
                                break;
                            }
            }
            return curSize;
        }

        public void Clear()
        {
            try
            {
                for (int i = Controls.Count - 1; i >= 0; i--)
                {
                    Control c = Controls[i];
                    c.Dispose();
                }
            }
            catch(Exception e1)
            {
                LorroMex.Helper.FmExceptionHandling.LogException(e1, "Kann die enthaltenen Controls nicht freigeben (Dispose())");
            }
            Controls.Clear();
        }

        public void UpdateLayout()
        {
            UpdateLayout(this.Controls);
        }

        public void UpdateLayout(Control.ControlCollection controls)
        {
            List<Control> items = new List<Control>();
            foreach (Control c in controls)
            {
                items.Add(c);
            }

            UpdateLayout(items);
        }

        public void UpdateLayout(List<Control> items)
        {
            bool wasVisible = Visible;
            if (wasVisible) Visible = false;

            SetLayoutProperties(LayoutMode, items.Count);

            SuspendLayout();

            for (int i = 0; i < items.Count; i++)
            {
                Control c = items[i];

                int row = i / numColumnsComputed;
                int col = i % numColumnsComputed;

                int left = xBorderWidthComputed + MaxControlWidth * col + xGapComputed * col;
                int top = yBorderWidthComputed + MaxControlHeight * row + yGapComputed * row;

                c.Top = top;
                c.Left = left;
            }

            ResumeLayout(true);

            if (wasVisible) Visible = true;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateLayout();
        }


        int numRowsComputed;
        int numColumnsComputed;
        int xBorderWidthComputed;
        int yBorderWidthComputed;
        int xGapComputed;
        int yGapComputed;
    }
}
