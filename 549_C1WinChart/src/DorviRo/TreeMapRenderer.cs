using System;
using System.Collections.Generic;
using System.Linq;

namespace DorviRo
{
    /// <summary>
    /// Lays out and draws a treemap: the tree of its data (HierarchicalUtils) shares the chart's area among the
    /// top-level items in proportion to their values (a leaf's value, a branch's the sum of its leaves), each branch
    /// down to MaxDepth levels (all levels when MaxDepth is 0 or less) showing a title with its children's tiles
    /// beside it, as TreeMapType says: squarified (rows that keep the tiles near square), horizontal or vertical
    /// strips. Top-level items take the palette's colours, their descendants the same. Hit testing finds the
    /// deepest tile under a point. Written from its callers (TreeMap).
    /// </summary>
    internal class TreeMapRenderer
    {
        private readonly ITreeMap _treemap;
        private List<TreeItem> _processedItems;
        private List<TreeItem> _currentItems;
        // the tiles of the last render, in drawing order (parents before children), with their nodes
        private readonly List<Tuple<TreeMapItem, TreeItem>> _tiles = new List<Tuple<TreeMapItem, TreeItem>>();

        public TreeMapRenderer(ITreeMap treemap)
        {
            _treemap = treemap;
        }

        /// <summary>The whole tree of the data.</summary>
        public List<TreeItem> ProcessedItems
        {
            get
            {
                if (_processedItems == null)
                    _processedItems = HierarchicalUtils.ParseDataToHierarchical(_treemap.Items, _treemap.Binding, _treemap.BindingName, _treemap.ChildItemsPath);
                return _processedItems;
            }
        }

        /// <summary>The items shown (after a drill down); null or none shows the whole tree (the top level).</summary>
        public List<TreeItem> CurrentItems
        {
            get { return _currentItems; }
            set { _currentItems = value; }
        }

        /// <summary>The tiles drawn by the last render.</summary>
        internal IEnumerable<TreeMapItem> Tiles
        {
            get { return _tiles.Select(t => t.Item1); }
        }

        public void Render(IRenderEngine engine, double width, double height)
        {
            _processedItems = null;
            _tiles.Clear();
            _treemap.OnRendering(engine, width, height);
            var m = _treemap.GetMargin();
            var rect = new _Rect(m.Left, m.Top, Math.Max(0, width - m.Left - m.Right), Math.Max(0, height - m.Top - m.Bottom));
            Layout(ShownItems, rect, 1, -1);
            foreach (var t in _tiles)
                t.Item1.Draw(engine);
            if (_treemap.SelectedItem != null)
            {
                var sel = _tiles.FirstOrDefault(t => t.Item1.Item == _treemap.SelectedItem);
                if (sel != null)
                {
                    var r = sel.Item1.Rect;
                    engine.SetFill(null);
                    engine.SetStroke(unchecked((int)0xFF000000));
                    engine.SetStrokeThickness(3);
                    engine.DrawRect(r.Left, r.Top, r.Width, r.Height);
                }
            }
            DrawLabels(engine);
            _treemap.OnRendered(engine, width, height);
        }

        private void Layout(List<TreeItem> items, _Rect rect, int depth, int colorIndex)
        {
            var list = items.Select((it, i) => new { Item = it, Value = GetTotal(it), Color = colorIndex < 0 ? i : colorIndex })
                .Where(p => p.Value > 0).OrderByDescending(p => p.Value).ToList();
            var rects = Split(list.Select(p => p.Value).ToList(), rect, _treemap.ChartType);
            int maxDepth = _treemap.MaxDepth;
            for (int i = 0; i < list.Count; i++)
            {
                var node = list[i].Item;
                var color = _treemap.GetColor(list[i].Color);
                bool branch = node.HasItems && (maxDepth <= 0 || depth < maxDepth);
                var tile = new TreeMapItem(_treemap)
                {
                    Label = node.Name,
                    Value = list[i].Value,
                    Depth = depth,
                    Type = _treemap.ChartType,
                    Item = node.OriginalItem ?? node.OriginalFlatItems,
                    IsTitle = branch,
                    Fill = color,
                    TitleFill = color,
                    Stroke = unchecked((int)0xFFFFFFFF),
                    TitleStroke = unchecked((int)0xFFFFFFFF),
                    Rect = rects[i],
                };
                _tiles.Add(Tuple.Create(tile, node));
                if (branch)
                {
                    var inner = tile.ItemsRect;
                    if (inner.Width > 0 && inner.Height > 0)
                        Layout(node.Items, inner, depth + 1, list[i].Color);
                }
            }
        }

        private static double GetTotal(TreeItem item)
        {
            return item.HasItems ? item.Items.Sum(i => GetTotal(i)) : Math.Max(0, item.Value);
        }

        /// <summary>Shares the rectangle among the values (largest first) in proportion to them.</summary>
        internal static List<_Rect> Split(List<double> values, _Rect rect, TreeMapType type)
        {
            var result = new List<_Rect>();
            double total = values.Sum();
            if (values.Count == 0 || total <= 0)
                return result;
            if (type != TreeMapType.Squarified)
            {
                // strips side by side (horizontal) or one above the other (vertical)
                double pos = type == TreeMapType.Horizontal ? rect.Left : rect.Top;
                foreach (var v in values)
                {
                    if (type == TreeMapType.Horizontal)
                    {
                        double w = rect.Width * v / total;
                        result.Add(new _Rect(pos, rect.Top, w, rect.Height));
                        pos += w;
                    }
                    else
                    {
                        double h = rect.Height * v / total;
                        result.Add(new _Rect(rect.Left, pos, rect.Width, h));
                        pos += h;
                    }
                }
                return result;
            }
            // squarified: fill a row along the shorter side while the worst aspect ratio improves, then lay the row
            // out and go on in what is left
            double scale = rect.Width * rect.Height / total;
            var areas = values.Select(v => v * scale).ToList();
            var free = rect;
            int start = 0;
            while (start < areas.Count)
            {
                double side = Math.Min(free.Width, free.Height);
                int end = start + 1;
                double worst = Worst(areas, start, end, side);
                while (end < areas.Count)
                {
                    double next = Worst(areas, start, end + 1, side);
                    if (next > worst)
                        break;
                    worst = next;
                    end++;
                }
                double rowArea = 0;
                for (int i = start; i < end; i++)
                    rowArea += areas[i];
                bool alongWidth = free.Width >= free.Height;
                // the row's thickness across the shorter side
                double thick = side > 0 ? rowArea / side : 0;
                double pos = alongWidth ? free.Top : free.Left;
                for (int i = start; i < end; i++)
                {
                    double len = thick > 0 ? areas[i] / thick : 0;
                    result.Add(alongWidth ? new _Rect(free.Left, pos, thick, len) : new _Rect(pos, free.Top, len, thick));
                    pos += len;
                }
                free = alongWidth
                    ? new _Rect(free.Left + thick, free.Top, Math.Max(0, free.Width - thick), free.Height)
                    : new _Rect(free.Left, free.Top + thick, free.Width, Math.Max(0, free.Height - thick));
                start = end;
            }
            return result;
        }

        // the worst aspect ratio of a row of areas laid along a side
        private static double Worst(List<double> areas, int start, int end, double side)
        {
            double sum = 0, max = double.MinValue, min = double.MaxValue;
            for (int i = start; i < end; i++)
            {
                sum += areas[i];
                max = Math.Max(max, areas[i]);
                min = Math.Min(min, areas[i]);
            }
            if (sum <= 0 || min <= 0)
                return double.MaxValue;
            double s2 = side * side, sum2 = sum * sum;
            return Math.Max(s2 * max / sum2, sum2 / (s2 * min));
        }

        private void DrawLabels(IRenderEngine engine)
        {
            var dl = _treemap.DataLabel;
            if (dl == null || dl.Position == LabelPosition.None)
                return;
            var style = dl.GetStyle(null);
            engine.SetFill(style.Stroke);
            engine.SetFont(style.Font);
            foreach (var t in _tiles)
            {
                var tile = t.Item1;
                var r = tile.Rect;
                string text = Format(dl.Content ?? "{name}", t.Item2, tile.Value);
                if (string.IsNullOrEmpty(text) || r.Width <= 0 || r.Height <= 0)
                    continue;
                var sz = engine.MeasureString(text);
                // a label that does not fit its tile is left out
                if (sz.Width > r.Width || sz.Height > r.Height)
                    continue;
                // titles show their label at the start, tiles in the centre
                var pt = tile.IsTitle ? new _Point(r.Left + 2, r.Top + 2)
                    : new _Point(r.Left + 0.5 * (r.Width - sz.Width), r.Top + 0.5 * (r.Height - sz.Height));
                if (!_treemap.OnLabelRendering(engine, ref text, tile.Item, pt))
                    continue;
                engine.DrawString(text, pt);
                _treemap.OnLabelRendered(engine, text, tile.Item, pt);
            }
        }

        private static string Format(string s, TreeItem node, double value)
        {
            return s.Replace("{name}", node.Name ?? "").Replace("{value}", value.ToString());
        }

        public HitTestInfo HitTest(_Point pt)
        {
            // the deepest tile under the point: children are drawn after their parents
            for (int i = _tiles.Count - 1; i >= 0; i--)
            {
                var r = _tiles[i].Item1.Rect;
                if (pt.X >= r.Left && pt.X <= r.Right && pt.Y >= r.Top && pt.Y <= r.Bottom)
                    return new HitTestInfo(_treemap, pt, ChartElement.PlotArea) { Item = _tiles[i].Item1.Item, Distance = 0, PointIndex = i };
            }
            return new HitTestInfo(_treemap, pt, ChartElement.None);
        }

        public string GetContent(HitTestInfo hti, string s)
        {
            var t = hti != null && hti.PointIndex >= 0 && hti.PointIndex < _tiles.Count ? _tiles[hti.PointIndex] : null;
            if (t == null || s == null)
                return null;
            return Format(s, t.Item2, t.Item1.Value);
        }

        public string[] GetLegendLabels()
        {
            return ShownItems.Select(i => i.Name).ToArray();
        }

        private List<TreeItem> ShownItems
        {
            get { return _currentItems != null && _currentItems.Count > 0 ? _currentItems : ProcessedItems; }
        }
    }
}
