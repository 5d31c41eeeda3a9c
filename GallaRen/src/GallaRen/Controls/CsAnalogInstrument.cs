using System;
using System.Drawing;
using System.Windows.Forms;

namespace GallaRen.Controls
{
    /// <summary>
    /// Illustriert eine Analoge Anzeige mit Skala und Zeiger
    /// </summary>
    /// <remarks>Der Zeigerdrehpunkt kann gegenüber dem Anzeigebild "verschoben" werden</remarks>
    public class CsAnalogInstrument : PictureBox
    {
        private System.ComponentModel.Container components = null;

        // private Eigenschaften

        private string backgroundImageFile = "";
        private string pointerImageFile = "";
        /// <summary>
        /// Angles are in degrees, as passed to Matrix.RotateAt when painting.
        /// </summary>
        private float minAngle;       	    // kleinster Winkel = 0
        private float maxAngle;         	// größter Winkel <> MinAngle
        private float minValue;         	// kleinster Wert für Ausgabe = 0
        private float maxValue;       	    // größter Wert für Ausgabe <> MinValue
        private float currentValue;      	// aktueller Ausgabewert
        /// <summary>
        /// Reset to false whenever a new scale image is set, so OnPaint rebuilds the Region from
        /// the new image.
        /// </summary>
        private bool Clipped;				// Region gesetzt?
        /// <summary>
        /// Degrees per value unit, recomputed by SetAnglePerValue whenever an angle or value bound
        /// changes.
        /// </summary>
        private float AnglePerValue;	    // Winkelschritt des Zeigers für den nächsten Ausgabewert
        private System.Drawing.Point pointerPos = new Point(0, 0)    /* {X=0,Y=0}  */;	// obere linke Ecke des Zeigerbildes
        /// <summary>
        /// Used as the centre for Matrix.RotateAt on the Graphics transform, so it is read in the
        /// control's client coordinates, the same space as PointerPos.
        /// </summary>
        private System.Drawing.Point rotationPoint = new Point(0, 0)   /* {X=0,Y=0}  */; // Rotationspunkt auf dem Zeiger
        private bool useClipping = true;	// Region festlegen?
        /// <summary>
        /// Rounded angle of the last CurrentValue; lets CurrentValue skip a repaint when the needle
        /// would not move.
        /// </summary>
        private float LastAngle;		    // letzter Zeigerstand
        private Bitmap backImage;      	    // Skalenbild
        private Bitmap pointerImage;		// Zeigerbild

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="container"></param>
        public CsAnalogInstrument(System.ComponentModel.IContainer container)
        {
            // UserPaint with double buffering keeps the scale and the rotated needle from
            // flickering while repainting.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);	// never dirty on the edges
            SetStyle(ControlStyles.DoubleBuffer, true);			// reduce flicker

            // Registers the control with the designer container so the container disposes it.
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Der Konstruktor
        /// </summary>
        public CsAnalogInstrument()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);	// never dirty on the edges!
            SetStyle(ControlStyles.DoubleBuffer, true);			// reduce flicker

            InitializeComponent();
        }
        // InitializeComponent
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #region propeties

        /// <summary>
        /// Dateiname der Hintergrundgarfik
        /// </summary>
        [System.ComponentModel.Description("Datei mit dem Hintergrundbild"), System.ComponentModel.Category("Einstellungen")]
        public string BackgroundImageFile
        {
            get { return backgroundImageFile; }
            set
            {
                // An empty or null name keeps the current file and image, so clearing the property
                // in the designer does not blank the gauge.
                if (value == null || value == "")
                {
                    // Do not change
                }
                else
                {
                    backgroundImageFile = value;
                    // Through BackImage, this also resizes the control to the image and forces the
                    // clip Region to be rebuilt.
                    BackImage = CsBitmapHelper.ReadCompatibleBitmapFromFile(this, value);
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Dateiname der Zeigerbildbild
        /// </summary>
        [System.ComponentModel.Description("Datei mit dem Zeigerbild"), System.ComponentModel.Category("Einstellungen")]
        public string PointerImageFile
        {
            get { return pointerImageFile; }
            set
            {
                if (value == null || value == "")
                {
                    // Do not change
                }
                else
                {
                    pointerImageFile = value;
                    // Unlike the scale image, the pointer image does not change the control size.
                    pointerImage = CsBitmapHelper.ReadCompatibleBitmapFromFile(this, value);
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Ausgabeposition des Bildes des Anzeigezeigers
        /// </summary>
        [System.ComponentModel.Description("Position für die Ausgabe des Zeigers"), System.ComponentModel.Category("Einstellungen")]
        public Point PointerPos
        {
            get { return pointerPos; }
            set
            {
                pointerPos = value;
                Invalidate();
            }
        }
        /// <summary>
        ///  Koordinaten des Drehpunktes im Zeigerbild
        /// </summary>
        [System.ComponentModel.Description("Drehpunkt für die Zeigerausgabe"), System.ComponentModel.Category("Einstellungen")]
        public Point RotationPoint
        {
            get { return rotationPoint; }
            set
            {
                rotationPoint = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Write-only. A non-null image sizes the control to match it. A null image clears the
        /// scale, and OnPaint then falls back to PictureBox painting.
        /// </summary>
        private Bitmap BackImage
            {
            set
            {
                backImage = value;
                    if (value == null)
                    {
                        // do not change
                    }
                    else
                    {
                        this.Width = backImage.Width;
                        this.Height = backImage.Height;
                        // The Region depends on the image pixels, so it must be recomputed for a
                        // new image on the next paint.
                        Clipped = false;
                    }
                }
            }

            /// <summary>
            /// Eigenschaft zum Rasten der Region am Bild
            /// </summary>
            [System.ComponentModel.Description("Region für das Objekt erzeugen"), System.ComponentModel.Category("Einstellungen")]
            public bool UseClipping
        {
            get
            {
                return useClipping;
            }
            set
            {
                // Setting this after the Region was built does not remove the existing Region.
                useClipping = value;
            }
        }

        /// <summary>
        ///  kleinster Winkel des Zeigers für die Ausgabe
        /// </summary>
        [System.ComponentModel.Description("der kleinste Ausgabewinkel"), System.ComponentModel.Category("Einstellungen")]
        public float MinAngle
        {
            get { return minAngle; }
            set
            {
                minAngle = value;
                // Every bound setter recomputes the step, so the bounds may be set in any order.
                SetAnglePerValue();
                Invalidate();
            }
        }

        /// <summary>
        ///  größter Winkel des Zeigers für die Ausgabe
        /// </summary>
        [System.ComponentModel.Description("der größte Ausgabewinkel"), System.ComponentModel.Category("Einstellungen")]
        public float MaxAngle
        {
            get { return maxAngle; }
            set
            {
                maxAngle = value;
                SetAnglePerValue();
                Invalidate();
            }
        }

        /// <summary>
        /// kleinster Wert für die Ausgabe
        /// </summary>
        [System.ComponentModel.Description("der kleinste Ausgabewert"), System.ComponentModel.Category("Einstellungen")]
        public float MinValue
        {
            get { return minValue; }
            set
            {
                minValue = value;
                SetAnglePerValue();     // Der Zeigerwinkel für den nächsten Wert muß neu berechnet werden
                Invalidate();
            }
        }

        /// <summary>
        ///  größter Wert für die Ausgabe
        /// </summary>
        [System.ComponentModel.Description("der größte Ausgabewert"), System.ComponentModel.Category("Einstellungen")]
        public float MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = value;
                SetAnglePerValue();     // Der Zeigerwinkel für den nächsten Wert muß neu berechnet werden
                Invalidate();
            }
        }

        /// <summary>
        /// der aktuelle Wert für die Ausgabe
        /// </summary>
        [System.ComponentModel.Description("der aktuelle Ausgabewert"), System.ComponentModel.Category("Einstellungen")]
        public float CurrentValue
        {
            get { return currentValue; }
            set
            {
                currentValue = value;
                // Compares rounded angles, so a value change that moves the needle by less than
                // half a degree causes no repaint.
                if (currentAngle != LastAngle)
                {
                    Invalidate();
                }

                // Stored after the comparison so the next set compares against the angle that was
                // actually drawn.
                LastAngle = currentAngle;
            } // end set CurrentValue
        }// end property CurrentValue
		
        /// <summary>
        /// Hidden from the designer because the angle is derived and read-only.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public float currentAngle
        {
            get
            {
                // Example: angles 0..270 and values 0..100 give a step of 2.7, so a value of 50
                // gives 135 degrees.
                float angle = this.AnglePerValue * (currentValue - minValue) + minAngle;
                // Die Ausgabe "klemmen" ...
                if (angle < minAngle)
                    angle = minAngle;
                // The clamp assumes minAngle <= maxAngle. With reversed bounds, every result ends
                // up at maxAngle.
                if (angle > maxAngle)
                    angle = maxAngle;
                // Rounded to whole degrees, so the needle moves in 1-degree steps and CurrentValue
                // repaints only on a real change.
                return (float)Math.Round(angle, 0);
            }
        }
		
        #endregion // properties

        #region methoden

        /// <summary>
        /// Berechnet den Winkelschritt des Zeigers für den Ausgabewert pro Ausgabe
        /// </summary>
        private void SetAnglePerValue()
        {
            // Equal value bounds would divide by zero, so the step becomes 0 and the needle stays
            // at minAngle.
            if (maxValue != minValue)
            {
                AnglePerValue = (maxAngle - minAngle) / (maxValue - minValue);
            }
            else
            {
                AnglePerValue = 0;
            }
        }// end method SetAnglePerValue

        /// <summary>
        /// Der "Endanschlag" soll bei einem anderen Wert liegen, der Zeigerwinkel stimmt noch 
        /// </summary>
        /// <param name="Angle">Wert, falls MinAngle und MaxAngle die Skalenwerte sind, die am Anzeigeobjekt sichtbar sind</param>
        /// <param name="Value">Zeigen Winkel Angle</param>
        public void SetValueAtAngle(float Angle, float Value)
        {
            // Berechnung von MaxValue
            maxValue = (Value - MinValue) * (maxAngle - minAngle) / (Angle - MinAngle) + MinValue;
            // maxValue is set on the field directly, bypassing the property setter and its
            // Invalidate, so the step is refreshed here. The needle redraws only on the next
            // repaint.
            SetAnglePerValue();
        }

        /// <summary>
        /// Zeichnen
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Without a scale image, nothing custom is drawn, not even the pointer.
            if (backImage == null)
            {
                base.OnPaint(pe);
            }
            else
            {
                // The Region is built lazily on the first paint after an image change, because it
                // needs the image pixels and the control handle.
                if (useClipping && (!Clipped))
                {
                    // Region erzeugen nach Inhalt des Bildes
                    this.Region = CsClippingRegion.Create(this, backImage, Color.Transparent, true);
                    Clipped = true;
                }

                // Zuunterst Skala einzeichnen ...
                pe.Graphics.DrawImage(backImage, 0, 0);

                // ... und dann den Zeiger ausdrucken
                if (pointerImage != null)
                {					// Drehmatrix aufbauen ...
                    System.Drawing.Drawing2D.Matrix m = null;
                    // At 0 degrees no matrix is created and the pointer is drawn untransformed.
                    if (currentAngle != 0)
                    {
                        m = new System.Drawing.Drawing2D.Matrix(1, 0, 0, 1, 0, 0);
                        // Append applies the rotation after the identity, turning the whole
                        // drawing surface about rotationPoint before the pointer is drawn.
                        m.RotateAt(currentAngle, this.rotationPoint, System.Drawing.Drawing2D.MatrixOrder.Append);
                        pe.Graphics.Transform = m;
                    }

                    pe.Graphics.DrawImage(pointerImage, PointerPos.X, PointerPos.Y);
                    // Resets the transform so any painting after this is not rotated. It must come
                    // before the matrix is disposed.
                    pe.Graphics.ResetTransform();
                    if (m != null)
                    {
                        m.Dispose();
                    }
                }
            }
        }	// OnPaint

        #endregion
    }
}
