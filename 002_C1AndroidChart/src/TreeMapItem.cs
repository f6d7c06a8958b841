// The tree map's node, which no Android file holds: written as the Xamarin.Forms chart (191) has it, for the
// Android tree map's renderer and utilities.
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Android.Core;

namespace C1.Android.Chart
{
	/// <summary>
	/// One node of a tree map. _rect is the cell allocated by the layout, and Rect returns that
	/// cell inset by the border.
	/// </summary>
	internal class TreeMapItem
    {
        public string Label { get; set; }
        public double Value { get; set; }
        public TreeMapItem Parent { get; set; }
        public List<TreeMapItem> Items { get; private set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public object TitleFill { get; set; }
        public object TitleStroke { get; set; }
        public object Fill { get; set; }
        public object Stroke { get; set; }
        public TreeMapType Type { get; set; }
        public ITreeMap Treemap { get; private set; }
        public int Depth { get; set; }
        public object Item { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeMapItem"/> class.
		/// </summary>
		/// <param name="treemap">The owning tree map.</param>
		/// <param name="titleSize">The size of the title area.</param>
		public TreeMapItem(ITreeMap treemap, double titleSize = 20)
        {
            Treemap = treemap;
            _titleSize = titleSize;
            TitleStroke = Stroke = (uint)0xFFFF0000;
            // These start inverted so that the first min or max comparison replaces them.
            Max = Double.MinValue;
            Min = Double.MaxValue;
            Items = new List<TreeMapItem>();
        }

        public void Draw(IRenderEngine engine)
        {
            var rect = this.Rect;
            var x0 = rect.Left;
            var y0 = rect.Top;
            var w = rect.Width;
            var h = rect.Height;
            // Cells of zero or negative size are skipped, along with their rendering callbacks.
            if (w <= 0 || h <= 0)
                return;
            engine.SetStrokeThickness(0);
            if (IsTitle)
            {
                engine.SetFill(TitleFill);
                engine.SetStroke(TitleStroke);
            }
            else
            {
                engine.SetFill(Fill);
                engine.SetStroke(Stroke);
            }
            // Runs after the fill and stroke are set and before the rectangle is drawn.
            // OnNodeRendered follows the draw.
            Treemap.OnNodeRendering(engine, Item, x0, y0, w, h, Depth, IsTitle);
            engine.DrawRect(x0, y0, w, h);
            Treemap.OnNodeRendered(engine, Item, x0, y0, w, h, Depth, IsTitle);
        }

        public _Rect ItemsRect
        {
            get
            {
                var r = Rect;
                var rb = _rect;
                // The border is 2 at depth 1 and 0.5 at deeper levels.
                var border = Depth == 1 ? 2 : 0.5;
                if (IsTitle)
                {
                    // For a title node, the children's area sits beside the title strip in a
                    // horizontal layout and below it otherwise. Nodes that are not titles return
                    // an empty rectangle.
                    return Type == TreeMapType.Horizontal
                        ? new _Rect(r.Left + r.Width + 1, r.Top, rb.Width - r.Width - border * 2, r.Height + 1)
                        : new _Rect(r.Left, r.Top + r.Height + 1, r.Width + 1, rb.Height - r.Height - border * 2);
                }
                return new _Rect(0, 0, 0, 0);
            }
        }

        public _Rect Rect
        {
            get
            {
                var r = _rect;
                // Example for a node that is not a title: at depth 1, a 100x50 cell becomes 96x46
                // at the unchanged origin.
                var borderWidth = Depth == 1 ? 2 : 0.5;
                var w = r.Width;
                var h = r.Height;
                var x0 = r.Left;
                var y0 = r.Top;
                if (IsTitle)
                {
                    if (Type == TreeMapType.Horizontal)
                    {
                        // These two steps always leave the strip exactly _titleSize thick. For
                        // example, size 20 and width 10 give 20.
                        w = r.Width > _titleSize ? _titleSize : w;
                        w = Math.Max(_titleSize, w - 2 * borderWidth);
                        h = h > borderWidth * 2 ? h - borderWidth * 2 : 0;
                    }
                    else
                    {
                        h = r.Height > _titleSize ? _titleSize : h;
                        h = Math.Max(_titleSize, h - 2 * borderWidth);
                        w = w > borderWidth * 2 ? w - borderWidth * 2 : 0;
                    }
                    x0 = x0 + borderWidth;
                    y0 = y0 + borderWidth;
                }
                else
                {
                    w = w > borderWidth * 2 ? w - borderWidth * 2 : 0;
                    h = h > borderWidth * 2 ? h - borderWidth * 2 : 0;
                }
                return new _Rect(x0, y0, w, h);
            }
            set
            {
                if (value != _rect)
                {
                    _rect = value;
                }
            }
        }

        private bool _isTitle;
        public bool IsTitle
        {
            get { return _isTitle; }
            set
            {
                if (value != _isTitle)
                {
                    _isTitle = value;
                }
            }
        }
        /// <summary>
        /// The constructor always overwrites this initial value.
        /// </summary>
        private double _titleSize = 24;
        private _Rect _rect;
    }
}
