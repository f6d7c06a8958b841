using System;
using System.Collections.Generic;
using C1.Android.Core;

namespace C1.Android.Chart
{
    /// <summary>
    /// A label of the automatic data-label layout, as the repulsion forces (ForceDirectedAlgorithm.cs) move it:
    /// its centre (x, y), its velocity (vx, vy) and its half width and height (rx, ry). Written from its callers.
    /// </summary>
    internal class Node
    {
        public double x, y, vx, vy, rx, ry;
    }

    /// <summary>
    /// Places the chart's automatic data labels (ChartLabelPosition.Auto): each label starts centred on its data
    /// point, and the rectangle-collision force pushes overlapping labels apart over a cooling run of steps;
    /// the labels stay inside the plot area. Labels past maxLabels are hidden (their Rect is null), and each
    /// label's connecting line runs from its data point to the label's centre. Written from its caller
    /// (ChartRenderer.ArrangeLabelsAuto) over the forces that the part holds.
    /// </summary>
    internal class ForceHelper
    {
        const double AlphaMin = 0.001, VelocityDecay = 0.6;
        const int Steps = 300;

        public void Arrange(IRenderEngine engine, List<Lbl> lbls, _Rect plotRect, int maxLabels)
        {
            var nodes = new List<Node>();
            var shown = new List<Lbl>();
            for (int i = 0; i < lbls.Count; i++)
            {
                var lbl = lbls[i];
                if (lbl.Rect == null)
                    continue;
                if (maxLabels >= 0 && shown.Count >= maxLabels)
                {
                    lbl.Rect = null;
                    continue;
                }
                var r = lbl.Rect.Value;
                nodes.Add(new Node { x = lbl.Point0.X, y = lbl.Point0.Y, rx = 0.5 * r.Width, ry = 0.5 * r.Height });
                shown.Add(lbl);
            }

            IForce collide = new CollideRect();
            collide.initialize(nodes);
            double alpha = 1, alphaDecay = 1 - Math.Pow(AlphaMin, 1.0 / Steps);
            for (int step = 0; step < Steps && alpha >= AlphaMin; step++)
            {
                alpha += -alpha * alphaDecay;
                collide.force(alpha);
                foreach (var n in nodes)
                {
                    n.vx *= VelocityDecay;
                    n.vy *= VelocityDecay;
                    n.x = Clamp(n.x + n.vx, plotRect.Left + n.rx, plotRect.Right - n.rx);
                    n.y = Clamp(n.y + n.vy, plotRect.Top + n.ry, plotRect.Bottom - n.ry);
                }
            }

            for (int i = 0; i < shown.Count; i++)
            {
                var n = nodes[i];
                shown[i].Rect = new _Rect(n.x - n.rx, n.y - n.ry, 2 * n.rx, 2 * n.ry);
                shown[i].Point1 = new _Point(n.x, n.y);
            }
        }

        static double Clamp(double v, double min, double max)
        {
            return max < min ? v : Math.Max(min, Math.Min(max, v));
        }
    }
}
