/*
 * Keeps a control scaled and centered inside its parent by a factor, and reapplies that whenever
 * the parent's size changes. The constructor subscribes to the parent's SizeChanged once. If the
 * control has no parent yet, each later ScaleInParent call tries again. The static helpers walk a
 * control tree and act on each control implementing IFmControlScalingInParent, through the object
 * its ControlScalingInParent property returns.
 */
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using LorroMex.Helper;

namespace GallaRen.Controls
{
    public class FmControlScalingInParent
    {
        float scaleFactor = 1f;
        Control controlToScale;

        /// <summary>
        /// Prevents subscribing twice; it is never reset, so only the first parent found is
        /// watched.
        /// </summary>
        bool ishookedToParentResizeEvent = false;

        public static void SetScaleFactor(System.Collections.IEnumerable controls, float scaleFactor)
        {
            FmForeachControl.RunOnSpecific<IFmControlScalingInParent>(controls, c => c.ControlScalingInParent.ScaleFactor = scaleFactor);
        }
        public static void SetScaleFactor(Control control, float scaleFactor)
        {
            FmForeachControl.RunOnSpecific<IFmControlScalingInParent>(control, c => c.ControlScalingInParent.ScaleFactor = scaleFactor);
        }
        public static void ScaleInParent(System.Collections.IEnumerable controls)
        {
            FmForeachControl.RunOnSpecific<IFmControlScalingInParent>(controls, c => c.ControlScalingInParent.ScaleInParent());
        }
        public static void ScaleInParent(Control control)
        {
            FmForeachControl.RunOnSpecific<IFmControlScalingInParent>(control, c => c.ControlScalingInParent.ScaleInParent());
        }

        public float ScaleFactor
        {
            get { return scaleFactor; }
            set
            {
                // An equal value returns early, so assigning the same factor causes no relayout.
                if (value == scaleFactor)
                    return;
                scaleFactor = value;
                // A changed factor takes effect at once.
                this.ScaleInParent();
            }

        }
        public bool IsActive { get; set; }

        public FmControlScalingInParent(Control controlToScale, bool isActive = true)
        {
            this.controlToScale = controlToScale;
            this.IsActive = isActive;
            // Succeeds here only if controlToScale already has a parent.
            this.HookToParent();
        }

        /// <summary>
        /// chaged size and location
        /// </summary>
        public void ScaleInParent()
        {
            // Retrying the hook here lets a control that was added to a parent after construction
            // start following the parent's resizes.
            this.HookToParent();
            // When IsActive is false the hook is still made, but no scaling is done.
            if (IsActive)
                controlToScale.ScaleAndCenterInParent(scaleFactor);
        }
        /// <summary>
        /// nur eine parent ebene
        /// </summary>
        public void HookToParent()
        {
            if (ishookedToParentResizeEvent)
                return;

            // Only the direct parent is watched; resizing a grandparent triggers nothing unless it
            // also resizes this parent.
            Control ctrl = controlToScale.Parent;
            if (ctrl == null)
                return;
            ctrl.SizeChanged += new EventHandler(Parent_SizeChanged);
            ishookedToParentResizeEvent = true;
        }
        void Parent_SizeChanged(object sender, System.EventArgs e)
        {
            this.ScaleInParent();
        }

    }
}
