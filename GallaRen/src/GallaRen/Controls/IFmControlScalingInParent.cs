/*
 * Exposes a control's FmControlScalingInParent instance through one read-only property.
 */
namespace GallaRen.Controls
{
    internal interface IFmControlScalingInParent
    {
        FmControlScalingInParent ControlScalingInParent { get; }
    }
}
