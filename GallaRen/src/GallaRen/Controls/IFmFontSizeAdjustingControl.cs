/*
 * Contract for controls whose font size can be read, set or adjusted.
 */
namespace GallaRen.Controls
{
    public interface IFmFontSizeAdjustingControl
    {
        float FontSize { get; }
        string Text { get; }
        void AdjustFontSize();
        void SetFontSize(float newSize);
    }
}
