/*
 * Renders hierarchical data as concentric rings, one ring per depth level.
 * PrepareHierarchicalItems must run first. It parses the source into a tree, numbers every item in
 * post-order (children before their parent) and gives each parent the sum of its children. It also
 * fills the flat name, label and value lists and the map from index to item. Rendering reuses the
 * pie pipeline but overrides GetSum, GetRotation and RenderPie, so each child shares its parent's
 * sweep in proportion to its value, and selected items are deferred and drawn after all others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.UWP.Core;
namespace C1.UWP.Chart
{
    internal class SunburstRenderer : PieRenderer
    {
        /// <summary>
        /// Next color index; only top-level items get one.
        /// </summary>
        private int _rootIndex = 0;
        private int _index = 0;
        /// <summary>
        /// Sum of the top-level values, used as the pie total.
        /// </summary>
        private double _sum = 0;
        /// <summary>
        /// Deepest level seen, which sets how many rings the radius is split into.
        /// </summary>
        private int _level = 1;

        private List<string> _legendLabels = new List<string>();
        private List<double> _values = new List<double>();
        private List<string> _names = new List<string>();

        /// <summary>
        /// Stack of ancestors while CalculateValueAndLevel descends; its top is the parent of the
        /// items being numbered.
        /// </summary>
        private List<SunburstItem> _parents = new List<SunburstItem>();
        private Dictionary<int, SunburstItem> _maps = new Dictionary<int, SunburstItem>();
        private List<SunburstItem> _processedData = new List<SunburstItem>();
        /// <summary>
        /// Selected slices found during a render, each paired with its item, painted after all
        /// others.
        /// </summary>
        private Dictionary<PieRenderer.Slice, SunburstItem> _selectedSlices = new Dictionary<PieRenderer.Slice, SunburstItem>();
        public SunburstRenderer(IPieChart chart) : base(chart)
        {
            _chart = chart;
        }

        /// <summary>
        /// The out lists are the renderer's own lists, so a later call clears and refills the same
        /// objects the caller received.
        /// </summary>
        internal void PrepareHierarchicalItems(object itemsSource, string binding, string bindingName, string childItemsPath,
            out List<string> names, out List<string> legendLabels, out List<double> values)
        {
            InitialData();
            _processedData = HierarchicalUtils.ParseDataToHierarchical(itemsSource, binding, bindingName, childItemsPath);
            _sum = CalculateValueAndLevel(_processedData, _level);
            names = _names;
            legendLabels = _legendLabels;
            values = _values;
        }

        protected override double GetRotation(int selIdx)
        {
            // Uses the selected item's place in the whole tree: the values before it along the
            // ring plus half its own value, divided by the total. Example with roots A (a1 = 2, a2
            // = 3) and B = 4: selecting a2 gives (2 + 1.5) × 360 / 9 = 140°.
            var item = _maps[selIdx];
            double total = GetTotal(item);
            return 360 * (total + 0.5 * item.Value) / _sum;
        }

        protected override double GetSum()
        {
            return _sum;
        }

        protected override void RenderPie(ChartRenderEngine engine, double radius, double innerRadius, double startAngle, double offset)
        {
            _selectedSlices.Clear();
            double sum = GetSum();
            // Level 1 starts from the top-level items over the full circle.
            RenderHierarchicalSlices(engine, _center.X, _center.Y, _processedData, sum, radius, innerRadius, startAngle, 2 * Math.PI, offset, 1);
            if (_selectedSlices.Count != 0)
            {
                // Each selected slice is painted in its root item's color with the Selected style
                // on top. Its IsSelected flag is then cleared, so the next render starts again
                // from the chart's SelectedIndex.
                _selectedSlices.Keys.ToList().ForEach(selSlice =>
                {
                    var item = this._selectedSlices[selSlice];
                    object color = _chart.GetColor(item.RootIndex);
                    engine.SetFill(color);
                    engine.SetStroke(color);
                    _Style style = ((IStyleProvider)_chart).GetStyle("Selected");
                    if (style != null)
                    {
                        if (style.Fill != null)
                            engine.SetFill(style.Fill);
                        if (style.Stroke != null)
                            engine.SetStroke(style.Stroke);
                        engine.SetStrokeThickness(style.StrokeThickness);
						if (style.StrokePattern != null)
                            engine.SetStrokePattern(style.StrokePattern);
                    }
                    RenderSelectedSlice(engine, selSlice);
                    _selectedSlices[selSlice].IsSelected = false;
                });
            }
        }

        /// <summary>
        /// Lays out one level. Each item gets a share of totalSweep in proportion to its value over
        /// sum, its children are laid out inside its sweep before the item itself is recorded, and
        /// angle advances item by item as in the pie.
        /// </summary>
        private void RenderHierarchicalSlices(ChartRenderEngine engine, double cx, double cy, List<SunburstItem> values, double sum, double radius, double innerRadius, double startAngle, double totalSweep, double offset, int level)
        {
            var selItemOffset = _chart.SelectedItemOffset;
            var clockwise = _chart.Reversed;

            var len = values.Count;
            double angle = startAngle;
            // Every level gets an equal band of the ring. With radius 100, inner radius 20 and 3
            // levels, each band is 26.67 wide and level 2 spans 46.67 to 73.33.
            double subTotalRadius = (radius - innerRadius) / _level;
            double totalRadius = radius - (_level - level) * subTotalRadius;
            double totalInnerRadius = innerRadius + (level - 1) * subTotalRadius;

            for (int i = 0; i < len; i++)
            {
                double _cx = cx;
                double _cy = cy;
                // Colors are set only for top-level items; deeper levels keep the engine state, so
                // a whole subtree shares its root's color.
                if (level == 1)
                {
                    object color = _chart.GetColor(i);
                    engine.SetFill(color);
                    engine.SetStrokePattern(null);
                    engine.SetStrokeThickness(1);
                    var brush = _chart.GenerateBorderColor(color);
                    engine.SetStroke(brush);
                }

                var item = values[i];
                var value = Math.Abs(item.Value);
                // Inside a parent, sum is the parent's value and totalSweep is the parent's sweep,
                // so the children split exactly the parent's arc.
                var sweep = (Math.Abs(value - sum) < 0.0000000001) ? totalSweep : (totalSweep * value / sum);
                var isSelected = _chart.SelectionMode == ChartSelectionModeType.Point && item.Index == _chart.SelectedIndex;
                if (isSelected)
                {
                    item.IsSelected = isSelected;
                }

                isSelected = item.IsSelected;
                // A selected item moves by SelectedItemOffset times the outer radius of its band,
                // unless its parent is also selected. Other items use the passed offset, which is
                // 0 below level 1.
                var off = isSelected && (item.ParentItem == null || !item.ParentItem.IsSelected) ? selItemOffset * totalRadius : offset;
                double currentAngle = clockwise ? (angle - 0.5 * sweep) : (angle + 0.5 * sweep);
                if (off > 0)
                {
                    double a = angle + 0.5 * sweep;
                    if (clockwise)
                    {
                        a = -a;
                    }
                    _cx += off * Math.Cos(currentAngle);
                    _cy += off * Math.Sin(currentAngle);
                }
                if (sweep >= 2 * Math.PI)
                {
                    _cx = cx;
                    _cy = cy;
                }

                if (item.HasItems)
                {
                    // Children are laid out from the parent's moved center, so a pushed-out parent
                    // carries its subtree with it.
                    RenderHierarchicalSlices(engine, _cx, _cy, item.Items, value, radius, innerRadius, angle, sweep, 0, level + 1);
                }

                // Selected items are deferred to RenderPie; all others are recorded at once.
                if (isSelected)
                {
                    var selSlice = new Slice() { I = item.Index, CX = _cx, CY = _cy, R = totalRadius, RI = totalInnerRadius, Angle = angle, Sweep = sweep, Level = level };
                    _selectedSlices.Add(selSlice, item);
                }
                else
                    RenderSlice(engine, _cx, _cy, currentAngle, item.Index, totalRadius, totalInnerRadius, angle, sweep, item.IsSelected, level);

                if (clockwise)
                {
                    angle -= sweep;
                }
                else
                {
                    angle += sweep;
                }
            }
        }

        private void InitialData()
        {
            _rootIndex = 0;
            _index = 0;
            _sum = 0;
            _level = 1;
            _values.Clear();
            _names.Clear();
            _legendLabels.Clear();
            _maps.Clear();
            _parents.Clear();
            _processedData.Clear();
            _selectedSlices.Clear();
        }

        /// <summary>
        /// Sum of the values that come before item along the ring: its earlier siblings, then
        /// recursively those before each ancestor, ending with the earlier roots.
        /// </summary>
        private double GetTotal(SunburstItem item)
        {
            double total = 0;
            var parent = item.ParentItem;
            if (parent != null)
            {
                foreach (var child in parent.Items)
                {
                    if (child == item)
                        break;
                    total += child.Value;
                }
                total += GetTotal(parent);
            }
            else
            {
                foreach (var root in _processedData)
                {
                    if (root == item)
                        break;
                    total += root.Value;
                }
            }
            return total;
        }

        /// <summary>
        /// Depth-first pass that numbers items in post-order and replaces each parent's Value with
        /// the sum of its children. Example: roots A (a1 = 2, a2 = 3) and B = 4 give indexes a1 0,
        /// a2 1, A 2 and B 3, a value of 5 for A, a total of 9 and 2 levels.
        /// </summary>
        private double CalculateValueAndLevel(List<SunburstItem> arr, int level)
        {
            double sum = 0;
            if (_level < level) _level = level;
            arr.ForEach(v =>
            {
                double value;
                if (level == 1)
                {
                    v.RootIndex = _rootIndex++;
                    this._legendLabels.Add(v.Name);
                }
                if (v.HasItems)
                {
                    // Pushing v makes it the ParentItem of its children. The nested call pops it
                    // before returning, so the top of the stack is v's own parent when v is
                    // assigned below.
                    this._parents.Add(v);
                    value = CalculateValueAndLevel(v.Items, level + 1);
                }
                else
                {
                    value = v.Value;
                }
                if (this._parents.Count != 0)
                {
                    v.ParentItem = this._parents[this._parents.Count - 1];
                }
                v.Value = value;
                v.Index = _index;
                this._values.Add(value);
                this._names.Add(v.Name);
                this._maps.Add((_index++), v);
                sum += value;
            });
            if (this._parents.Count != 0)
            {
                this._parents.RemoveAt(this._parents.Count - 1);
            }
            return sum;
        }

        private Dictionary<int, SunburstItem> Maps
        {
            get { return this._maps; }
        }

        /// <summary>
        /// Returns null for an index that the last preparation did not produce.
        /// </summary>
        internal SunburstItem GetSunburstItem(int i)
        {
            if (Maps != null && Maps.ContainsKey(i))
            {
                return Maps[i];
            }
            return null;
        }

        internal object GetItem(string childItemsPath, int i)
        {
            var sunburstItem = GetSunburstItem(i);
            if (sunburstItem != null)
            {
                // With no child path the flat source items are returned; otherwise the node's
                // OriginalItem is returned.
                return string.IsNullOrEmpty(childItemsPath) ? sunburstItem.OriginalFlatItems : sunburstItem.OriginalItem;
            }
            return null;
        }
    }
}
