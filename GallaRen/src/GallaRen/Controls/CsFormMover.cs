using System.Windows.Forms;
using System.Drawing;

namespace GallaRen.Controls
{
    /// <summary>
    /// Lets the user drag a form by pressing the left button on the form or on any registered
    /// control.
    /// </summary>
    public class CsFormMover
    {
        private Form form;
        /// <summary>
        /// Starts true, but MouseMove also requires the left button, so no drag happens before a
        /// press.
        /// </summary>
        private bool clickedFlag = true;
        private Point savedMouseClickPoint;

        public CsFormMover(Form form)
        {
            this.form = form;
            // The form itself is always a drag handle.
            AddMovingControl(form);
        }

        public CsFormMover(Form form, Control ctrl)
            : this(form)
        {
            AddMovingControl(ctrl);
        }

        /// <summary>
        /// Handlers are never removed; registering the same control twice attaches them twice.
        /// </summary>
        public void AddMovingControl(Control ctrl)
        {
            ctrl.MouseDown += MoveForm_MouseDown;
            ctrl.MouseMove += MoveForm__MouseMove;
            ctrl.MouseUp += MoveForm__MouseUp;
        }

        private void MoveForm_MouseDown(object sender, MouseEventArgs e)
        {
            // Stored as the form location minus the screen press point, so adding it to the screen
            // mouse position gives the new form location. Example: a press at (10,5) from the form
            // corner with the mouse at screen (300,200) puts the form at (290,195).
            var pressScreen = ((Control)sender).PointToScreen(e.Location);
            savedMouseClickPoint = new Point(form.Location.X - pressScreen.X, form.Location.Y - pressScreen.Y);
            clickedFlag = true;
        }

        void MoveForm__MouseMove(object sender, MouseEventArgs e)
        {
            if (clickedFlag && e.Button == MouseButtons.Left)
            {
                // Uses the screen position rather than e.Location, so the result does not depend
                // on which control raised the event.
                var loc = System.Windows.Forms.Control.MousePosition;
                loc.Offset(savedMouseClickPoint.X, savedMouseClickPoint.Y);
                form.Location = loc;
            }
        }

        void MoveForm__MouseUp(object sender, MouseEventArgs e)
        {
            clickedFlag = false;
        }
    }
}
