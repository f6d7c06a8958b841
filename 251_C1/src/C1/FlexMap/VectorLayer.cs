/*
 * Layer holding an ordered list of vector items plus the settings its renderer reads: label
 * visibility, opacity, tracking and a minimum on-screen size. HitTest scans the items from last to
 * first, so when shapes overlap the later item, which Redraw also draws later, wins.
 */
using C1.Win.Interop;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.FlexMap
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class VectorLayer : MapLayer
    {
        private LabelVisibility labelVisibility = LabelVisibility.Hidden;

        private bool track = true;

        private double opacity = 1.0;

        /// <summary>
        /// Default 3; the renderer squares it and passes it to IsInRange as the minimum squared
        /// screen diagonal.
        /// </summary>
        private double minSize = 3.0;

        private IList<VectorItem> items = new List<VectorItem>();

        public VectorLayer(C1FlexMap map) : base(map)
        {
        }

        public bool Track
        {
            get { return track; }
            set { track = value; }
        }

        public double Opacity
        {
            get { return opacity; }
            set { opacity = value; }
        }

        public LabelVisibility LabelVisibility
        {
            get { return labelVisibility; }
            set { labelVisibility = value; }
        }

        public double MinSize
        {
            get { return minSize; }
            set { minSize = value; }
        }

        public IList<VectorItem> Items
        {
            get { return items; }
        }

        public override HitTestInfo HitTest(IMapDevice device, Point point)
        {
            // A layer with Track off, or one failing the same r.n zoom check that the map renderer
            // uses to hide layers, returns null before any item is tested; the point is then
            // checked against the limit area with r.g.
            if (!track || !r.n(this, ParentMap.Zoom))
            {
                return null;
            }

            if (ParentMap.HasLimits && !r.g(ParentMap, ParentMap.LimitArea, point))
            {
                return null;
            }

            // Only items that the last Redraw actually drew (IsDrawn) can be hit, so culled or
            // out-of-range items are never reported.
            foreach (VectorItem item in Enumerable.Reverse(items))
            {
                if (item.Visible && item.IsDrawn && item.Track && item.HitTest(device, point))
                {
                    return new HitTestInfo(this, item, point);
                }
            }

            return null;
        }
    }
}
