/*
 * Lays out and draws a tree map. Each Render pass clips the header and footer, rebinds the
 * hierarchical data, reserves legend space, then sizes and draws every item and its label.
 * PerformBind parses the source into TreeItem nodes, totals leaf values upward, sorts each level
 * by descending value, and builds a parallel TreeMapItem tree plus a dictionary from data item to
 * TreeMapItem. RenderTreeMap gets rectangles from TreeMapUtils, draws items depth-first and
 * records hit areas. RenderLabels, HitTest and GetContent read those areas and the dictionary, so
 * they reflect the latest Render.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using C1.Android.Core;
using Android.Graphics;

namespace C1.Android.Chart
{
    internal class TreeMapRenderer : ChartRendererBase
    {

        /// <summary>
        /// Holds the full hierarchy from the last parse. BranchIndex searches it to find which
        /// top-level branch a drilled-down subset came from.
        /// </summary>
        private List<TreeItem> _processedDataCache = new List<TreeItem>();
        /// <summary>
        /// Nodes actually bound: either CurrentItems or the freshly parsed hierarchy. In the second
        /// case it is the same list instance as the cache.
        /// </summary>
        private List<TreeItem> _processedData = new List<TreeItem>();
        private ITreeMap _treeMap;
       
        private _Rect _plotRect;
        /// <summary>
        /// Deepest level reached by CalculateValueAndDepth, starting at 1 for the top level.
        /// </summary>
        private int _depth = 1;
        private List<TreeMapItem> _tmItems = new List<TreeMapItem>();
        private List<double> _values = new List<double>();
        private List<string> _labels = new List<string>();
        /// <summary>
        /// One hit area per drawn item, with descendants ahead of their ancestors. An index into
        /// this list is the point index stored in hit-test info.
        /// </summary>
        private List<IHitArea> _areas = new List<IHitArea>();
        /// <summary>
        /// Maps each node's data item, or its flat item list, to its TreeMapItem. Selection
        /// outlining and label content look items up here.
        /// </summary>
        private Dictionary<object, TreeMapItem> _dict = new Dictionary<object, TreeMapItem>();
        /// <summary>
        /// Total of all top-level values. The plot rectangle is shared out in proportion to it.
        /// </summary>
        private double _sum = 0;
        private int _itemIndex = 0;
        /// <summary>
        /// When non-null, RenderData lays out only this item. InitData clears it on every bind.
        /// </summary>
        private TreeMapItem _currentItem;
        /// <summary>
        /// Full control bounds, kept so DrawTitleAndLegend draws the header in the area it was
        /// clipped from.
        /// </summary>
        private _Rect plotterRect;
        /// <summary>
        /// Area left after the header was clipped, used again when drawing the footer.
        /// </summary>
        private _Rect clipHeaderRect;
    

        public TreeMapRenderer(ITreeMap treeMap)
            : base()
        {
            _chartBase = _treeMap = treeMap;
        }

        public override void Render(IChartBase chart, IRenderEngine engine, AnimationManager animationManager, double width, double height)
        {
            // A zero-sized area returns before binding, so neither the rendering nor the rendered
            // callback fires.
            if (width == 0 || height == 0) 
            {
                return;
            }
            

            _Rect rect = new _Rect(0, 0, width, height);
            plotterRect = new _Rect(rect.Left, rect.Top, rect.Width, rect.Height);

            // Header and footer space is removed in turn. The rect between the two steps is saved
            // so the footer title is later drawn against the same bounds it was measured in.
            rect = ClipHeaderAndFooterRect(engine, rect, _treeMap.Header, false); 
            clipHeaderRect = new _Rect(rect.Left, rect.Top, rect.Width, rect.Height);
            rect = ClipHeaderAndFooterRect(engine, rect, _treeMap.Footer, true); 

            // Binding runs on every render and must come before layout, which reads the rebuilt
            // item tree and _sum.
            PerformBind();
            
            IChartLegend legend = _treeMap.Legend;
            // Legend space is reserved only for an explicit position. None and Auto leave the
            // whole rect to the tree map.
            if (legend.Position != ChartPositionType.None && legend.Position != ChartPositionType.Auto)
            {
                rect = MeasureLegend(engine, legend, rect);
                legend.Render(engine, (ChartPositionType)legend.Position, _legendRect);
            }
           
            _treeMap.OnRendering(engine, width, height);
            RenderData(engine, rect);
            // Keeps HitTest limited to the area left after header, footer and legend.
            _plotRect = rect;
            
            
            _treeMap.OnRendered(engine, width, height);

        }

        internal void DrawTitleAndLegend(ITreeMap chart, IRenderEngine engine, double w, double h)
        {
            // Header and footer are drawn in the same bounds Render clipped them from.
            DrawTitle(engine, plotterRect, _treeMap.Header, false);
            DrawTitle(engine, clipHeaderRect, _treeMap.Footer, true);         
        }

        public string[] GetLegendLabels()
        {
           // Only top-level items are in _tmItems, so the labels follow their descending-value
           // order.
           return _tmItems.Select(item => { return item.Label; }).ToArray();
        }

        private void RenderData(IRenderEngine engine, _Rect rect)
        {
            _areas.Clear();
            _plotRect = rect;
         

            // With a current item, only that item is laid out and its own value is the total, so
            // it fills the whole rect. Otherwise all top-level items share _sum.
            List<TreeMapItem> rItems = _currentItem != null ? new List<TreeMapItem>(new[] { _currentItem }) : _tmItems;
            // A MaxDepth of N lays out N levels. A value below 1 lays out every level, as
            // CalculateItemRects shows.
            var depth = _treeMap.MaxDepth;

            var sum = _currentItem != null ? _currentItem.Value : _sum;

            RenderTreeMap(
                            engine, rect,
                            rItems, sum, depth);

            // Labels are drawn after all rectangles, using the hit areas RenderTreeMap just
            // collected.
            RenderLabels(engine); 

        }

        internal object GetItem(int i)
        {
            // The index addresses the top-level bound nodes, not hit-area order. Out-of-range
            // indexes give null.
            if (i >= 0 && i < _processedData.Count)
            {
                return _processedData[i].OriginalItem;
            }

            return null;
        }

        #region Initialization
        
        private void InitData()
        {            
            // Only per-bind results are reset here. _processedData and its cache are handled by
            // PerformBind, since either may be reused.
            _sum = 0;
            _tmItems.Clear();
            _currentItem = null;
            _values.Clear();
            _labels.Clear();
            _depth = 1;
            _dict.Clear();
        }

        private void PerformBind()
        {
            InitData();
            var items = _treeMap.Items;
            
            if (items != null)
            { 
                // A non-empty CurrentItems replaces parsing. The cache keeps the last full parse
                // so BranchIndex can still find the subset's branch.
                if (CurrentItems != null && CurrentItems.Any())
                {
                    _processedData = CurrentItems;
                }
                else
                {
                    _processedData.Clear();
                    _processedDataCache.Clear();

                    // After this assignment both fields refer to the same newly parsed list.
                    _processedDataCache = _processedData = HierarchicalUtils.ParseTreeDataToHierarchical(items, _treeMap.Binding, _treeMap.BindingName, _treeMap.ChildItemsPath);
                }

               
            }

            if (_processedData != null && _processedData.Count > 0)
            {
                // Totals must exist before sorting, because sorting compares Value, which this
                // step assigns to branch nodes.
                _sum = CalculateValueAndDepth(_processedData, 1);
                SortData(_processedData);
                
                // Summing filled _values in a different order. It is rebuilt below alongside
                // _labels in final sorted order.
                _values.Clear();

                GetTMItemsAndLabelsAndValues(_processedData, _tmItems, 1, null);
                // Top-level colors depend on each item's position, so they are assigned after
                // sorting.
                CalculateColorForItems(_tmItems);
            }

           
        }

        /// <summary>
        /// Sorts children before their parents' list, each level in descending Value. For example,
        /// 3, 7, 5 becomes 7, 5, 3. List.Sort is not stable, so equal values may swap.
        /// </summary>
        private void SortData(List<TreeItem> list)
        {
            list.ForEach(d =>
            {
                if (d.HasItems)
                {
                    SortData(d.Items);
                }
            });

            list.Sort((a, b) => b.Value > a.Value ? 1 : b.Value < a.Value ? -1 : 0);
        }

        /// <summary>
        /// Mirrors the sorted TreeItem tree as TreeMapItems. Children are built and added before
        /// their parent is added to its own list, so _labels and _values list descendants ahead of
        /// ancestors.
        /// </summary>
        private void GetTMItemsAndLabelsAndValues(List<TreeItem> items, List<TreeMapItem> treemapItems, int depth, TreeMapItem parentItem)
        {
            if (items != null && items.Count > 0) { 
                items.ForEach(d =>
                {
                    var item = new TreeMapItem(_treeMap, _treeMap.DataLabel.Border ? (24) : (20));
                    item.Parent = parentItem;
                    item.Depth = depth;
                    // Nodes with no original item fall back to their own list of flat items, so the
                    // dictionary and hit areas get a key of their own (the key drill-down looks for).
                    item.Item = d.OriginalItem != null ? d.OriginalItem : d.OriginalFlatItems;
                    if (item.Item != null) 
                    {
                        _dict[item.Item] = item;
                    }

                    if (d.HasItems)
                    {
                        GetTMItemsAndLabelsAndValues(d.Items, item.Items, depth + 1, item);
                    }

                    // Unnamed nodes are labeled with their value: a leaf of 12.5 gets "12.5",
                    // formatted per the current culture.
                    string label = !String.IsNullOrEmpty(d.Name) ? label = d.Name : label = d.Value.ToString();
                    item.Label = label;
                    item.Value = d.Value;
                    if (parentItem != null)
                    {
                        // Max and Min track only the direct children's extremes. Their starting
                        // values come from TreeMapItem.
                        if (d.Value > parentItem.Max) parentItem.Max = d.Value;
                        if (d.Value < parentItem.Min) parentItem.Min = d.Value;
                    }

                    treemapItems.Add(item);
                    _labels.Add(label);
                    _values.Add(d.Value);
                });
            }
        }

        /// <summary>
        /// Sums recursively, children first. A branch's Value becomes its children's total, and a
        /// leaf's comes from its "Value" property made non-negative. For example, leaves 3 and -2
        /// give the branch 3 + 2 = 5.
        /// </summary>
        private double CalculateValueAndDepth(List<TreeItem> items, int depth)
        {
            double sum = 0;
            if (_depth < depth)
            {
                _depth = depth;
            }

            items.ForEach (v =>
            {
                double val = 0;
                
                if (v.HasItems)
                {                  
                    val = CalculateValueAndDepth(v.Items, depth + 1);
                    v.Value = val;
                    _values.Add(val);
                }
                else
                {
                    val = GetBindData(v, _values, "Value");
                    v.Value = val;
                }
                
                sum += val;
            });

            return sum;
        }

        private double GetBindData(object item, List<double> values, string binding)
        {
            object value = null;
            double bindVal = 0;
            
            if (!String.IsNullOrEmpty(binding))
            {
                value = DataUtils.GetValue(item, binding);
            }
            
            if (value != null)
            {
                bindVal = DataUtils.ToDouble(value);
            }

            // A missing binding, a null value, NaN and infinity all become 0. Negatives become
            // positive, so -4 gives 4.
            if (Double.IsNaN(bindVal) || Double.IsInfinity(bindVal))
            {
                bindVal = 0;
            }     
            bindVal = Math.Abs(bindVal);
            values.Add(bindVal);


            return bindVal;
        }

        protected object AddTransparency(object fill)
        {          
            // Only Int32 fills go through SetOpacity with 0.7. Any other fill, including null, is
            // returned unchanged.
            if (fill is Int32)
            {
                fill = RenderUtils.SetOpacity(fill, 0.7);
            }

            return fill;
        }


        /// <summary>
        /// Top-level items take a palette color by index, and descendants inherit their top-level
        /// ancestor's color. Title and stroke use that color, while the body fill uses the version
        /// returned by AddTransparency.
        /// </summary>
        private void CalculateColorForItems(List<TreeMapItem> items, object color = null)
        {
            items.ForEach(
                item => {
                    // During drill-down, BranchIndex replaces each item's own index. Every
                    // top-level item of the subset then gets the color of the branch it came from.
                    var index = (BranchIndex >= 0) ? BranchIndex : items.IndexOf(item);
                    var itemColor = color != null ? color : null;

                    if (item.Depth == 1)
                    {
                        itemColor = _treeMap.GetColor(index);
                    }

                    var fill = itemColor != null ? itemColor : null;
                    var titleFill = AddTransparency(fill);

                    item.TitleFill = (fill);
                    item.TitleStroke = (fill);
                    item.Fill = (titleFill);
                    item.Stroke = (fill);


                    if (item.Items.Count > 0)
                    {                      
                        CalculateColorForItems(item.Items, itemColor);
                    }
                });
        }
        #endregion Initialization

        #region Render
        private void RenderTreeMap(IRenderEngine engine, _Rect rect, List<TreeMapItem> items, double sum, int maxDepth)
        {
            // A zero total (every value 0 or missing) draws nothing and leaves no hit areas, since
            // RenderData already cleared them.
            if (sum > 0)
            {
                _itemIndex = 0;
                // Rects are reset over the whole tree but computed only for the given items.
                // Drawing walks the whole tree, so items outside a current-item subset keep zeroed
                // rectangles.
                ResetItemRects(_tmItems);
                CalculateItemRects(rect, items, sum, 1, maxDepth);     
                RenderHierarchicalTreeMapItems(engine, rect, _tmItems, sum, 1, maxDepth);              
            }
        }

        /// <summary>
        /// Clears rects and title flags, so items the depth limit skips keep empty rectangles
        /// instead of ones from an earlier pass.
        /// </summary>
        private void ResetItemRects(List<TreeMapItem> items)
        {
            items.ForEach(item => {             
                item.Rect = new _Rect(0, 0, 0, 0);
                item.IsTitle = false;
                item.Type = (TreeMapType)_treeMap.ChartType;
                if (item.Items.Count > 0)
                {
                    ResetItemRects(item.Items);
                }
            });
        }

        private void CalculateItemRects(_Rect rect, List<TreeMapItem> items, double sum, int depth, int maxDepth)
        {
            // Any type other than these three assigns no rectangles at this level.
            switch (_treeMap.ChartType)
            {
                case TreeMapType.Horizontal:
                    TreeMapUtils.Horizontal(items, rect, sum);
                    break;
                case TreeMapType.Vertical:
                    TreeMapUtils.Vertical(items, rect, sum);
                    break;
                case TreeMapType.Squarified:
                    TreeMapUtils.Squarified(items, rect, sum);
                    break;
            }
       
            items.ForEach(item => {

                // Recursion continues while depth differs from maxDepth. With maxDepth 2, depth 1
                // recurses and depth 2 stops. With maxDepth 0 or less, depth never matches, so
                // every level is laid out. ItemsRect is read after Rect was set above and IsTitle
                // here.
                if (item.Items.Count > 0 && depth != maxDepth)
                {
                    if (depth <= maxDepth || maxDepth < 1) {
                        item.IsTitle = true;
                        CalculateItemRects(item.ItemsRect, item.Items, item.Value, depth + 1, maxDepth);
                    }
                }
            });
        }

        /// <summary>
        /// Draws each item and then its children over it. Each item's hit area is added after its
        /// descendants' areas, so HitTest, which takes the first containing area, finds the deepest
        /// item under a point.
        /// </summary>
        private void RenderHierarchicalTreeMapItems(IRenderEngine engine, _Rect rect, List<TreeMapItem> items, double sum, int depth, int maxDepth)
        {
            var total = items.Count;
            var type = _treeMap.ChartType;

            if (total == 0)
            {
                return;
            }
            for (int i = 0; i < total; i++)
            {
                TreeMapItem item = items[i];

                double val = Math.Abs(item.Value);
                _Rect itemRect = item.Rect;

                item.Draw(engine);
             
                // The area is built from the rect captured before recursing, and every item gets
                // one, zero-sized rectangles included.
                RectArea ar = new RectArea(itemRect);
                if (item.Items.Count > 0)
                {
                    RenderHierarchicalTreeMapItems(engine, item.ItemsRect, item.Items, val, depth + 1, maxDepth);
                }

                ar.Tag = item.Item;
                _areas.Add(ar);
                _itemIndex++;
            }
            TreeMapItem treeMapItem;
            // The outline is drawn only when point selection is on and the selected item was bound
            // within the depth limit. The check ends every call, nested ones included, so the
            // top-level call draws last, over all items.
            if (_treeMap.SelectionMode == ChartSelectionModeType.Point && _treeMap.SelectedItem != null && _dict.TryGetValue(_treeMap.SelectedItem, out treeMapItem) && treeMapItem != null && (maxDepth < 1 || treeMapItem.Depth <= maxDepth))
            {
                var style = ((IStyleProvider)_treeMap).GetStyle("Selected");
                if (style != null)
                {
                    engine.SetFill(style.Fill);
                    engine.SetStroke(style.Stroke);
                    engine.SetStrokeThickness(style.StrokeThickness);
                    engine.SetStrokePattern(style.StrokePattern);
                    // A title item is outlined twice, once around its whole rect and once around
                    // its children's area, each inset by 1 on every side.
                    if (treeMapItem.IsTitle)
                    {
                        var r = treeMapItem.Rect;
                        engine.DrawRect(r.Left + 1f, r.Top + 1f, r.Width - 2f, r.Height - 2f);
                        r = treeMapItem.ItemsRect;
                        engine.DrawRect(r.Left + 1f, r.Top + 1f, r.Width - 2f, r.Height - 2f);
                    }
                    else
                    {
                        var r = treeMapItem.Rect;
                        engine.DrawRect(r.Left + 1f, r.Top + 1f, r.Width - 2f, r.Height - 2f);
                    }
                }
            } 
        }


        private void RenderLabels(IRenderEngine engine)
        {
            IChartDataLabel dl = _treeMap.DataLabel;
            ChartLabelPosition position = (ChartLabelPosition)dl.Position;
            int offset;
            bool connectingLine;
            _Style style;
            _Style borderStyle;
            int padding;

            // None suppresses all labels.
            if (position == ChartLabelPosition.None)
            {
                return;
            }

            connectingLine = dl.ConnectingLine;
            offset = dl.Offset;
            if (connectingLine && offset == 0)
            {
                offset = 8;
            }

            style = ((IStyleProvider)dl).GetStyle(null);
            engine.SetFill(style.Stroke);
            engine.SetStrokeThickness(style.StrokeThickness);
            engine.SetStroke(style.Stroke);
            engine.SetFont(style.Font as C1Font);

            // Border style is looked up only when labels have borders. A null borderStyle means no
            // box behind the text and no inset.
            borderStyle = dl.Border ? ((IStyleProvider)dl).GetStyle("Border") : null;
            position = ChartLabelPosition.Center;

            // Areas run descendants first, so an ancestor's label is drawn after, and over, its
            // descendants' labels.
            for (int i = _areas.Count, j = 0; j < i; j++)
            {
                RectArea ar = _areas[j] as RectArea;
                if (ar != null)
                {
                    _Rect r = ar.Rect;
                    _Point center = new _Point(r.Left + r.Width / 2.0, r.Top + r.Height / 2.0);
                    // The hit info carries this area's index and item, so GetContent fills "name"
                    // and "value" from the item under this rectangle.
                    ChartHitTestInfo hti = new ChartHitTestInfo(_treeMap, center, ChartElementType.None);

                    hti.SetData(null, j);
                    hti.Item = ar.Tag;

                    string content = GetContent(hti, dl.Content);
                    // Empty text or a zero-sized rectangle gets no label. OnLabelRendering may
                    // rewrite the text or return false to skip the label.
                    if (!String.IsNullOrEmpty(content) && r.Width > 0d && r.Height > 0d)
                    {
                        if (_treeMap.OnLabelRendering(engine, ref content, hti.Item, center))
                        {
                            padding = 2;
                            // With a border, the rectangle shrinks by the padding on every side,
                            // clamped at zero. A 40x20 rect at (0,0) becomes 36x16 at (2,2).
                            if (borderStyle != null)
                            {
                                r.Left += padding;
                                r.Top += padding;
                                r.Width -= 2 * padding;
                                r.Height -= 2 * padding;
                                r.Width = Math.Max(0.0, r.Width);
                                r.Height = Math.Max(0.0, r.Height);
                            }

                            C1Size sz = engine.MeasureString(content);
                            _Rect r1 = r;
                            // Text starts at the rectangle's top-left and moves only along axes
                            // where it fits. Centering 40-wide text in a 100-wide rect gives Left
                            // + 0.5*(100-40) = Left + 30. Text larger than the rect stays at its
                            // corner.
                            switch (dl.Position)
                            {
                                case ChartLabelPosition.Center:
                                    if (sz.Width < r.Width)
                                    {
                                        r1.Left = r.Left + 0.5 * (r.Width - sz.Width);
                                    }
                                    if (sz.Height < r.Height)
                                    {
                                        r1.Top = r.Top + 0.5 * (r.Height - sz.Height);
                                    }
                                    break;
                                case ChartLabelPosition.Left:
                                    if (sz.Height < r.Height)
                                    {
                                        r1.Top = r.Top + 0.5 * (r.Height - sz.Height);
                                    }
                                    break;
                                case ChartLabelPosition.Right:
                                    if (sz.Width < r.Width)
                                    {
                                        r1.Left = r.Left + (r.Width - sz.Width);
                                    }
                                    if (sz.Height < r.Height)
                                    {
                                        r1.Top = r.Top + 0.5 * (r.Height - sz.Height);
                                    }
                                    break;
                                case ChartLabelPosition.Top:
                                    if (sz.Width < r.Width)
                                    {
                                        r1.Left = r.Left + 0.5 * (r.Width - sz.Width);
                                    }
                                    break;
                                case ChartLabelPosition.Bottom:
                                    if (sz.Width < r.Width)
                                    {
                                        r1.Left = r.Left + 0.5 * (r.Width - sz.Width);
                                    }
                                    if (sz.Height < r.Height)
                                    {
                                        r1.Top = r.Top + (r.Height - sz.Height);
                                    }
                                    break;
                            }

                            if (borderStyle != null)
                            {
                                C1Size sz2 = engine.MeasureString(content);
                                engine.SetFill(borderStyle.Fill);
                                engine.SetStroke(borderStyle.Stroke);
                                engine.SetStrokeThickness(borderStyle.StrokeThickness);
                                // The box wraps the placed text with the padding on every side.
                                engine.DrawRect(r1.Left - padding, r1.Top - padding, sz.Width + 2 * padding, sz.Height + 2 * padding);
                            }

                            if (style != null)
                            {
                                // Restores text colors, which the border box fill replaced.
                                engine.SetFill(style.Stroke);
                                engine.SetStrokeThickness(style.StrokeThickness);
                                engine.SetStroke(style.Stroke);
                            }

                            engine.DrawString(content, new C1Point(r1.Left, r1.Top));
                            _treeMap.OnLabelRendered(engine, content, hti.Item, center);
                        }
                    }
                }
            }

        }
        #endregion Render

        #region Hit Testing

        /// <summary>
        /// Header and footer take priority over the plot area. Inside the plot area, the first area
        /// containing the point wins. Otherwise the nearest area by Distance is used, ignoring NaN
        /// distances.
        /// </summary>
        internal ChartHitTestInfo HitTest(_Point pt)
        {
            int i, n = _areas.Count;
            IHitArea area;
            _Point pt1;
            double d, minD = Double.NaN;
            IHitArea minArea = null;
            ChartHitTestInfo hti = new ChartHitTestInfo(_treeMap, pt, ChartElementType.None);

            if (_headerRect.Contains(pt.X, pt.Y))
            {
                hti.ChartElement = ChartElementType.Header;
            }
            else if (_footerRect.Contains(pt.X, pt.Y))
            {
                hti.ChartElement = ChartElementType.Footer;
            }
            else
            if (_plotRect.Contains(pt.X, pt.Y))
            {
                for (i = 0; i < n; i++)
                {
                    pt1 = pt;
                    area = _areas[i];
                    if (area.Contains(pt1))
                    {
                        hti.SetData(null, i);
                        hti.Distance = 0.0;
                        hti.Item = area.Tag;
                        break;
                    }
                    else
                    {
                        d = area.Distance(pt1);

                        if (!double.IsNaN(d))
                        {
                            if (double.IsNaN(minD) || d < minD)
                            {
                                minD = d;
                                minArea = area;
                            }
                        }
                    }
                }

                // A direct hit sets Distance to 0, which skips the nearest-area fallback.
                if (hti.Distance != 0 && minArea != null)
                {
                    hti.SetData(null, _areas.IndexOf(minArea));
                    hti.Distance = minD;
                    hti.Item = minArea.Tag;

                }
                // Any point inside the plot area reports ChartArea even when no item is found.
                // Points outside all three rects keep None.
                hti.ChartElement = ChartElementType.ChartArea;
            }
            return hti;
        }
        #endregion Hit Testing

        #region Util
        public string GetContent(ChartHitTestInfo hti, string template)
        {

            // With no item, the template is returned unchanged. Otherwise the item must be a key
            // in _dict from the latest bind, or the indexer throws.
            if (hti.Item == null) { return template; }
            TreeMapItem tmItem = _dict[hti.Item];
            Keywords keys = new Keywords(hti);
            keys["name"] = tmItem.Label;
            keys["value"] = tmItem.Value;
            string s = keys.Replace(template);

            return s;

        }
        #endregion Util

        internal List<TreeItem> ProcessedItems { get { return _processedData; } }

        /// <summary>
        /// Drill-down subset. When non-empty, PerformBind binds it instead of parsing Items.
        /// </summary>
        internal List<TreeItem> CurrentItems { get; set; }

        /// <summary>
        /// Index of the first current item's root ancestor in the cached full hierarchy. It is -1
        /// when there are no current items or that root is not in the cache.
        /// </summary>
        internal int BranchIndex
        {
            get
            {
                if (CurrentItems != null && CurrentItems.Any())
                {
                    var parentItem = GetParentItem(CurrentItems.FirstOrDefault());
                    return _processedDataCache.IndexOf(parentItem);
                }

                return -1;
            }
        }

        /// <summary>
        /// Follows ParentItem links recursively up to the node that has none.
        /// </summary>
        private TreeItem GetParentItem(TreeItem item)
        {
            if (item.ParentItem != null)
            {
                return GetParentItem(item.ParentItem);
            }

            return item;
        }
    }

}
