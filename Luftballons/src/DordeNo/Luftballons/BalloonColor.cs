/*
 * Lists six balloon colour values, numbered 0 to 5 in declaration order.
 */
namespace DordeNo.Luftballons
{
    public enum BalloonColor
    {
        orange,
        gelb,
        grün,
        blau,
        weiss,
        rot
    }
}
