using System;
using System.Drawing;

namespace GallaRen.Controls
{
    /// <summary>
    /// Sprite that draws Text at Position, with the point as the text's top-left. Null or empty
    /// text draws nothing.
    /// </summary>
    class CsTextSprite: CsSprite
    {
        /// <summary>
        /// Text, welcher angezeigt werden soll
        /// </summary>
        public string Text { get; set; }

        private Font textFont;
        /// <summary>
        /// Schriftart, standardmäßig Arial mit Größe 15
        /// </summary>
        public Font TextFont
        {
            get
            {
                // Created once on first read and reused afterwards.
                if (textFont == null)
                {
                    textFont = new Font("Arial", 15);
                }
                return textFont;
            }
            set
            {
                textFont = value;
            }
        }

        /// <summary>
        /// Farbe in dem der Text angezeigt werden sollen
        /// </summary>
        public Color TextColor { get; set; } = Color.White;

        public CsTextSprite(CsAnimationView animation)
            : base(animation)
        {
        }

        protected override void Paint(Graphics g)
        {
            if (Text==null || Text==String.Empty)
            {
                return;
            }
            SolidBrush DrawBrush = new SolidBrush(TextColor);
            g.DrawString(Text, TextFont, DrawBrush, Position);
            DrawBrush.Dispose();
        }
    }
}
