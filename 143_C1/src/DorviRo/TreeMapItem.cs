/*
 * Holds one node of a treemap: its label, value, child nodes, colours and the rectangle assigned
 * to it by the layout. Rect derives the drawn rectangle from the stored one, inset by a gap that
 * depends on Depth and shaped differently for title nodes. ItemsRect gives title nodes the space
 * beside or below the title for their children. Draw paints the node between the treemap's
 * rendering callbacks.
 */
using System;
using System.Collections.Generic;

namespace DorviRo
{
    internal class TreeMapItem
    {
        bool _isTitle;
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
        /// Width of a horizontal title or height of a vertical one; the constructor sets it, 20 by
        /// default.
        /// </summary>
        private double _titleSize = 24.0;
        _Rect _rect;

        public TreeMapItem(ITreeMap treemap, double titleSize = 20)
        {
            Treemap = treemap;
            _titleSize = titleSize;
            // Colours are held as objects and passed to the engine's object overloads; the default
            // stroke is the boxed uint 0xFFFF0000.
            TitleStroke = Stroke = 0xFFFF0000u;
            // Min and Max start at opposite extremes so the first value compared replaces both.
            Max = double.MinValue;
            Min = double.MaxValue;
            Items = new List<TreeMapItem>();
        }

        public void Draw(IRenderEngine engine)
        {
            var rect = Rect;
            var left = rect.Left;
            var top = rect.Top;
            var width = rect.Width;
            var height = rect.Height;

            // Nodes with no visible area are skipped, along with their callbacks.
            if (width <= 0 || height <= 0)
                return;

            // set colors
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
            // The callbacks run just before and after the rect is drawn, with the same bounds,
            // depth and title flag.
            Treemap.OnNodeRendering(engine, Item, left, top, width, height, Depth, IsTitle);
            engine.DrawRect(left, top, width, height);
            Treemap.OnNodeRendered(engine, Item, left, top, width, height, Depth, IsTitle);
        }

        public _Rect ItemsRect
        {
            get
            {
                var myrect = Rect;
                var parentrect = _rect;
                // Must match the gap used by Rect, since the title rect is measured with it.
                var spaceWidth = Depth == 1 ? 2d : 0.5d;
                if (IsTitle)
                {
                    if (Type == TreeMapType.Horizontal)
                    {
                        // Example: stored rect 100x50 at (10,10), Depth 1, title 20 wide gives
                        // children a rect at x 33, y 12, 76 wide and 47 high.
                        return new _Rect(myrect.Left + myrect.Width + 1, myrect.Top, parentrect.Width - myrect.Width - spaceWidth * 2, myrect.Height + 1);
                    }
                    else
                    {
                        return new _Rect(myrect.Left, myrect.Top + myrect.Height + 1, myrect.Width + 1, parentrect.Height - myrect.Height - spaceWidth * 2);
                    }
                }
                // Nodes that are not titles have no child area and get an empty rect.
                return new _Rect(0, 0, 0, 0);
            }
        }

        public _Rect Rect
        {
            get
            {
                var rect = _rect;
                // Top-level nodes (Depth 1) get a 2 unit gap on each side; deeper ones get 0.5.
                var spaceWidth = Depth == 1 ? 2d : 0.5d;
                var width = rect.Width;
                var height = rect.Height;
                var left = rect.Left;
                var top = rect.Top;
                if (IsTitle)
                {
                    if (Type == TreeMapType.Horizontal)
                    {
                        width = rect.Width > _titleSize ? _titleSize : width;
                        // A title is never narrower than _titleSize, even when the stored rect is;
                        // e.g. a width of 15 still gives 20.
                        width = Math.Max(_titleSize, width - spaceWidth * 2);
                        // Sizes no larger than both gaps collapse to 0 instead of going negative.
                        height = height > spaceWidth * 2 ? height - spaceWidth * 2 : 0;
                    }
                    else
                    {
                        // title must be inside the bounds
                        height = rect.Height > _titleSize ? _titleSize : height;
                        height = Math.Max(_titleSize, height - spaceWidth * 2);
                        // prevent from overlapping
                        width = width > spaceWidth * 2 ? width - spaceWidth * 2 : 0;
                    }
                    // Only title rects are moved in by the gap; other nodes keep their left and
                    // top and only shrink, e.g. 100x50 at Depth 1 becomes 96x46.
                    left += spaceWidth;
                    top += spaceWidth;
                }
                else
                {
                    width = width > spaceWidth * 2 ? width - spaceWidth * 2 : 0;
                    height = height > spaceWidth * 2 ? height - spaceWidth * 2 : 0;
                }
                return new _Rect(left, top, width, height);
            }
            set
            {
                if (value != _rect)
                {
                    _rect = value;
                }
            }
        }

        public bool IsTitle
        {
            get
            {
                return _isTitle;
            }
            set
            {
                if (value != _isTitle)
                {
                    _isTitle = value;
                }
            }
        }
    }
}
