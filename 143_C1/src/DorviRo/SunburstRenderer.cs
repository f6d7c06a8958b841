/*
 * Lays hierarchical data out as concentric rings, reusing the slice drawing, labels and hit
 * testing of PieRenderer. PrepareHierarchicalItems parses the source into TreeItems, and
 * CalculateValueAndLevel walks that tree once. The walk gives each item a post-order index, a
 * parent link and an aggregated value, finds the deepest level, and fills the flat name, value and
 * legend lists and the index-to-item map. GetSum, GetRotation and RenderPie are overridden so
 * RenderData sizes and rotates the chart from the tree. RenderHierarchicalSlices draws each level
 * in its own ring, with children inside their parent's sweep.
 */
#region Imports
using System.Collections.Generic;
using System.Linq;
using System.Windows;
#endregion Imports

namespace DorviRo
{
    internal class SunburstRenderer : PieRenderer
    {
        #region Fields
        /// <summary>
        /// Numbers the top-level items, giving each its RootIndex and so its color.
        /// </summary>
        int _rootIndex;
        /// <summary>
        /// Numbers every item in post-order; the number is the item's data index and its key in
        /// _maps.
        /// </summary>
        int _index;
        /// <summary>
        /// Sum of the absolute values of the top-level items, returned by GetSum.
        /// </summary>
        double _sum;
        /// <summary>
        /// Deepest level found, which is the number of rings.
        /// </summary>
        int _level = 1;
        List<string> _legendLabels = new List<string>();
        List<double> _values = new List<double>();
        List<string> _names = new List<string>();
        /// <summary>
        /// Stack of items whose children are being processed; its top is the current parent.
        /// </summary>
        List<TreeItem> _parents = new List<TreeItem>();
        Dictionary<int, TreeItem> _maps = new Dictionary<int, TreeItem>();
        List<TreeItem> _processedDataCache = new List<TreeItem>();
        List<TreeItem> _processedData = new List<TreeItem>();
        /// <summary>
        /// Selected slices postponed until the whole tree is drawn, paired with their items.
        /// </summary>
        Dictionary<Slice, TreeItem> _selectedSlices = new Dictionary<Slice, TreeItem>();
        #endregion Fields

        #region Ctor
        public SunburstRenderer(IPieChart chart)
            : base(chart)
        {
            _chart = chart;
        }
        #endregion Ctor

        #region Public Functions
        /// <summary>
        /// Resets all state, parses itemsSource into the tree and numbers it. The out lists are the
        /// renderer's own list instances, so the next reset clears them too.
        /// </summary>
        internal void PrepareHierarchicalItems(object itemsSource, string binding, string bindingName, string childItemsPath,
            out List<string> names, out List<string> legendLabels, out List<double> values)
        {
            //initial data
            InitialData();
            //parse the data from itemsSource 
            _processedDataCache = _processedData = HierarchicalUtils.ParseDataToHierarchical(itemsSource, binding, bindingName, childItemsPath);
            //Get the max rendering level. and get the values and names, and cache the level, parent-children mapping.
            _sum = CalculateValueAndLevel(_processedData, _level);
            names = _names;
            legendLabels = _legendLabels;
            values = _values;
        }
        #endregion Public Functions

        #region Overrides
        /// <summary>
        /// Like the base version but in tree order: the value before the item, summed across its
        /// ancestors by GetTotal, plus half its own, as a share of 360. Example: roots A (children
        /// 2, 3) and B 4, sum 9; for the child with 3 this gives 360 × (2 + 1.5) / 9 = 140.
        /// </summary>
        protected override double GetRotation(int selIdx)
        {
            var item = _maps[selIdx];
            double left = GetTotal(item);
            var rot = 360 * (left + System.Math.Abs(0.5 * item.Value)) / _sum;
            return rot;
        }

        internal override double GetSum()
        {
            return _sum;
        }

        /// <summary>
        /// Draws the tree, then the postponed selected slices on top in their root item's color and
        /// the Selected style.
        /// </summary>
        protected override void RenderPie(IRenderEngine2 engine, double radius, double innerRadius, double startAngle, double offset)
        {
            _selectedSlices.Clear();
            double sum = GetSum();
            RenderHierarchicalSlices(engine, _center.X, _center.Y, _processedData, sum, radius, innerRadius, startAngle, 2 * System.Math.PI, offset, 1);
            if (_selectedSlices.Count != 0)
            {
                _selectedSlices.Keys.ToList().ForEach(selSlice =>
                {
                    var current = _selectedSlices[selSlice];
                    object c = _chart.GetColor(current.RootIndex);
                    engine.SetFill(c);
                    engine.SetStroke(c);

                    _Style style = _chart.GetStyle("Selected");
                    if (style != null)
                    {
                        if (style.Fill != null) engine.SetFill(style.Fill);
                        if (style.Stroke != null) engine.SetStroke(style.Stroke);
                        engine.SetStrokeThickness(style.StrokeThickness);
                        if (style.StrokePattern != null) engine.SetStrokePattern(style.StrokePattern);
                    }
                    RenderSelectedSlice(engine, selSlice);
                    _selectedSlices[selSlice].IsSelected = false;
                });
            }
        }
        #endregion Overrides

        #region Private Function
        /// <summary>
        /// Draws one level of items inside totalSweep starting at startAngle, each taking its share
        /// of sum, and recurses with the item's own value and sweep so its children subdivide it in
        /// the next ring out.
        /// </summary>
        private void RenderHierarchicalSlices(IRenderEngine2 engine, double cx, double cy, List<TreeItem> values,
            double sum, double radius, double innerRadius, double startAngle, double totalSweep, double offset, double level)
        {
            #region Render slices
            double r, irad;

            double selItemOffset = _chart.SelectedItemOffset;
            bool reversed = _chart.Reversed;
            int divs = values.Count;
            double angle = startAngle;
            //divide the inner radius and outer radius to several radius with level 
            double divr = (radius - innerRadius) / _level;
            r = radius - (_level - level) * divr;
            irad = innerRadius + (level - 1) * divr;
            for (int i = 0; i < divs; i++)
            {
                double xcenter = cx, ycenter = cy;
                #region 1.calculate the slice position and angle
                if (level == 1)//just for first level , we need to set the color for slice.
                {
                    // Deeper levels set no color, so every descendant is drawn with its top-level
                    // ancestor's color.
                    object c = _chartBase.GetColor(i);
                    engine.SetStroke(c);
                    engine.SetStrokePattern(null);
                    engine.SetStrokeThickness(1);
                    c = c.SetOpacity(0.7);
                    engine.SetFill(c);
                }

                var p = values[i];
                double val = System.Math.Abs(p.Value);
                // Sweep of this item within its parent, since sum is the parent's value; a sole
                // child takes the parent's whole sweep.
                double val_abs = System.Math.Abs(val - sum) < 1e-10 ? totalSweep : totalSweep * val / sum;

                //check if the item is selected.
                bool isSelected = _chart.SelectionMode == ChartSelectionMode.Point && p.Index == _chart.SelectedIndex;
                if (isSelected)
                {
                    p.IsSelected = isSelected;
                }
                isSelected = p.IsSelected;
                //calculate the offset for selection style
                double rad = isSelected && (p.ParentItem == null || !p.ParentItem.IsSelected) ? selItemOffset * r : offset;
                double currentAngle = reversed ? angle - 0.5 * val_abs : angle + 0.5 * val_abs;
                if (rad > 0)
                {
                    xcenter += rad * System.Math.Cos(currentAngle);
                    ycenter += rad * System.Math.Sin(currentAngle);
                }
                if (val_abs >= 2 * System.Math.PI)
                {
                    xcenter = cx; ycenter = cy;
                }
                #endregion

                #region 2.Render the slice and the slice's children
                if (p.HasItems)
                {
                    // Children are drawn before this item, around its possibly shifted center.
                    RenderHierarchicalSlices(engine, xcenter, ycenter, p.Items, val, radius, innerRadius, angle, val_abs, 0, level + 1);
                }
                if (isSelected)
                {
                    Slice selSlice = new Slice()
                    {
                        I = p.Index,
                        CX = xcenter,
                        CY = ycenter,
                        R = r,
                        RI = irad,
                        Angle = angle,
                        Sweep = val_abs
                    };
                    // Selected items are drawn later by RenderPie instead of here.
                    _selectedSlices.Add(selSlice, p);
                }
                else
                {
                    RenderSlice(engine, xcenter, ycenter, currentAngle, p.Index, r, irad, angle, val_abs, p.IsSelected);
                }
                #endregion

                //advance the angle for next slice
                if (reversed)
                    angle -= val_abs;
                else
                    angle += val_abs;
            }
            #endregion
        }

        /// <summary>
        /// Resets counters, flat lists, map and selection so numbering starts again at 0.
        /// </summary>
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
        /// Absolute value of everything before item along the ring: its earlier siblings plus,
        /// recursively, what precedes each ancestor at its own level.
        /// </summary>
        private double GetTotal(TreeItem item)
        {
            double total = 0;
            var parent = item.ParentItem;
            if (parent != null)
            {
                foreach (var child in parent.Items)
                {
                    if (child == item)
                        break;
                    total += System.Math.Abs(child.Value);
                }
                total += GetTotal(parent);
            }
            else
            {
                foreach (var child in _processedData)
                {
                    if (child == item)
                        break;
                    total += System.Math.Abs(child.Value);
                }
            }
            return total;
        }

        /// <summary>
        /// Depth-first pass over one level: a parent's value becomes the sum of its children's
        /// absolute values and a leaf keeps its own. Children are numbered before their parent, so
        /// roots A (children 2, 3) and B 4 give indices 0 and 1 to A's children, 2 to A with value
        /// 5 and 3 to B, and the call returns 9.
        /// </summary>
        private double CalculateValueAndLevel(List<TreeItem> arr, int level)
        {
            double sum = 0;
            if (_level < level)
            {
                _level = level;
            }
            arr.ForEach(v =>
            {
                double val;
                if (level == 1)
                {
                    //Set root index for each item
                    v.RootIndex = _rootIndex++;
                    _legendLabels.Add(v.Name);
                }
                if (v.HasItems)
                {
                    //cache the parent value for rendering the mid level.
                    _parents.Add(v);
                    val = CalculateValueAndLevel(v.Items, level + 1);
                }
                else
                {
                    //if is lowest level, just get the value
                    val = v.Value;
                }

                //Cache the parent item for the slice.
                if (_parents.Count != 0)
                {
                    v.ParentItem = _parents[_parents.Count - 1];
                }

                v.Value = val;
                v.Index = _index;
                _values.Add(val);
                _names.Add(v.Name);
                _maps.Add(_index++, v);
                sum += System.Math.Abs(val);

            });
            // Pops the parent the caller pushed for this level; at level 1 the stack is already
            // empty.
            if (_parents.Count != 0)
            {
                _parents.RemoveAt(_parents.Count - 1);
            }
            return sum;
        }

        #region for Treemap
        private Dictionary<int, TreeItem> Maps
        {
            get { return _maps; }
        }

        /// <summary>
        /// Returns null for an index not assigned by the last numbering pass.
        /// </summary>
        internal TreeItem GetTreeItem(int i)
        {
            if (Maps != null && Maps.ContainsKey(i))
            {
                return Maps[i];
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown index; which original data comes back depends on whether
        /// childItemsPath is set.
        /// </summary>
        internal object GetItem(string childItemsPath, int i)
        {
            var data = GetTreeItem(i);
            if (data != null)
            {
                if (!string.IsNullOrEmpty(childItemsPath))
                {
                    return data.OriginalItem;
                }
                else
                {
                    return data.OriginalFlatItems;
                }
            }
            return null;
        }

        /// <summary>
        /// Setting replaces the tree being drawn without reparsing and renumbers all items, while
        /// OriginalItems keeps returning the tree from the last parse.
        /// </summary>
        internal List<TreeItem> CurrentItems
        {
            get { return _processedData; }
            set
            {
                _processedData = value;
                _legendLabels.Clear();
                _rootIndex = 0;
                _index = 0;
                _level = 1;
                _values.Clear();
                _names.Clear();
                _maps.Clear();
                _parents.Clear();
                _selectedSlices.Clear();
                // Recomputes the values for a new item set; the flat lists and the index
                // counters are reset first.
                _sum = CalculateValueAndLevel(_processedData, 1);
            }
        }

        internal List<TreeItem> OriginalItems
        {
            get
            {
                return _processedDataCache;
            }
        }
        #endregion
        #endregion Private Function
    }
}
