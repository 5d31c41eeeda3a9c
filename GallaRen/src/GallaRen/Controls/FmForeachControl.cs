/*
 * Walks a control tree depth first and calls a delegate on the controls it finds. RunOnSpecific
 * calls it on each item of type T, usually an interface, and RunOnAll calls it on every Control.
 * Both can start from one control, which is included itself, or from a collection. They recurse
 * into each Controls collection and visit a parent before its children. A null delegate walks the
 * tree without doing anything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GallaRen.Controls
{
    public class FmForeachControl
    {
        #region methods


        /// <summary>
        /// <![CDATA[
        /// FmForeachControl.RunOnSpecific<IFmControlScalingInParent>(this, c => c.ControlScalingInParent.ScaleFactor = 1f);
        /// ]]>
        /// </summary>
        public static void RunOnSpecific<T>(System.Windows.Forms.Control control, System.Action<T> process)
        {
            if (control is T)
            {
                // Casting through object lets the unconstrained T be cast from a Control.
                T t = (T)(object)control;
                if (process != null)
                    process(t);
            }
            // Children are visited whether or not the parent matched T.
            FmForeachControl.RunOnSpecific(control.Controls, process);
        }

        /// <summary>
        /// <![CDATA[
        /// FmForeachControl.RunOnSpecific<IFmControlScalingInParent>(this, c => c.ControlScalingInParent.ScaleFactor = 1f);
        /// ]]>
        /// </summary>
        public static void RunOnSpecific<T>(System.Collections.IEnumerable controls, System.Action<T> process)
        {
            // Items that are not Controls are still tested against T, but they are not recursed
            // into.
            foreach (object c in controls)
            {
                if (c is T)
                {
                    T t = (T)(object)c;
                    if (process != null)
                        process(t);
                }
                Control ctrl = c as Control;
                if (ctrl != null)
                    RunOnSpecific(ctrl.Controls, process);
            }

        }


		/// <summary>
		/// change all controls<para>
		/// <![CDATA[
		/// FmForeachControl.RunOnAll(this, c => c.Width = 5);
		/// ]]>
		/// </para></summary>
        public static void RunOnAll(System.Windows.Forms.Control control, Action<System.Windows.Forms.Control> process)
        {
            if (process != null)
                process(control);
            FmForeachControl.RunOnAll(control.Controls, process);
        }

        /// <summary>
		/// FmForeachControl.RunOnAll(this, c => c.Width = 5);
		/// </summary>
        public static void RunOnAll(System.Collections.IEnumerable controls, Action<System.Windows.Forms.Control> process)
        {
            // Items that are not Controls are ignored completely, unlike in RunOnSpecific.
            foreach (object c in controls)
            {
                Control ctrl = c as Control;
                if (ctrl != null)
                {
                    if (process != null)
                        process(ctrl);
                    FmForeachControl.RunOnAll(ctrl.Controls, process);
                }
            }
        }
        #endregion
    }
}
