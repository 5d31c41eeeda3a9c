using ZedGraph;

namespace GallaRen.Chart
{
    public static class CurveItemExtensions
    {
        /// <summary>
        /// Hängt jedem Punkt seinen Tooltip-Text an (wie die Tortenstücke in CreatePieChart); tips darf null sein.
        /// </summary>
        public static void AddTooltips(this CurveItem curve, string[] tips)
        {
            if (tips == null)
                return;
            for (int i = 0; i < curve.Points.Count && i < tips.Length; i++)
            {
                curve.Points[i].Tag = tips[i];
            }
        }
    }
}
