using System.Drawing;
using System.Windows.Forms;
using System;

namespace GallaRen.Controls
{
    /// <summary>
    /// Draw into Graphics, then Render copies the whole buffer to the control in one step.
    /// </summary>
    public class FmBufferedGraphics : IDisposable
    {
        private BufferedGraphics bufferedGraphics;
        private Graphics controlGraphics;

        private Control control;
        private EventHandler resizeHandler;

        public Graphics Graphics => bufferedGraphics?.Graphics;
        private bool disposed = false;

        public FmBufferedGraphics(Control control)
        {
            this.control = control;
            // One control Graphics is created here and used for the whole lifetime of this object.
            controlGraphics = control.CreateGraphics();

            Init();
            // Every resize reallocates the buffer to the new client size and loses its contents,
            // so redraw before the next Render. This handler stays attached to the control until Dispose.
            resizeHandler = (o, e) => Init();
            control.Resize += resizeHandler;
        }

        /// <summary>
        /// Zeichnen starten.
        /// </summary>
        public void Render()
        {
            bufferedGraphics.Render(controlGraphics);
        }

        private void Init()
        {
            bufferedGraphics?.Dispose();
            bufferedGraphics = BufferedGraphicsManager.Current.Allocate(controlGraphics, control.ClientRectangle);
        }

        /// <inheritdoc/>
        ~FmBufferedGraphics()
        {
            Dispose( false );
        }

        protected virtual void Dispose( bool disposing )
        {
            // The finalizer only sets the flag; the graphics objects are released only through
            // Dispose().
            if( !disposed )
            {
                if( disposing )
                {
                    control.Resize -= resizeHandler;
                    bufferedGraphics?.Dispose();
                    controlGraphics?.Dispose();

                    // Null erst zuletz, weil es wird auch in Methoden dispose verwendet
                    control = null;
                    bufferedGraphics = null;
                    controlGraphics = null;
                }
            }
            disposed = true;
        }

        /// <summary>
        /// Dispose() always calls Dispose(true), so that both managed and unmanaged resources are disposed.
        /// </summary>
        /// <remarks>DO NOT Override this method! Override Dispose( Boolean disposing ) instead.</remarks>
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }
    }
}
