/*
 * Renders hierarchical data as concentric rings. CalculateValueAndLevel walks the parsed tree
 * once: it numbers items, records names, values and legend labels in flat lists, links parents,
 * replaces each parent's value with its children's sum, and notes the depth.
 * RenderHierarchicalSlices splits each ring's sweep among siblings in proportion to value and
 * recurses into children within their parent's span; selected slices are drawn last. A reparse
 * must follow InitialData, because the flat lists and counters accumulate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Graphics;

namespace C1.Android.Chart
{
  class SunburstRenderer : PieRenderer, IHierachicalDataRender
  {
    private int _rootIndex = 0;
    private int _index = 0;
    /// <summary>
    /// Deepest level found, at least 1; ring thickness depends on it.
    /// </summary>
    private int _level = 1;
    private double _sum = 0;
    private List<string> _legendLabels = new List<string>();
    private List<double> _values = new List<double>();
    private List<string> _names = new List<string>();
    /// <summary>
    /// Stack of ancestors used during the tree walk.
    /// </summary>
    private List<SunburstItem> _parents = new List<SunburstItem>();
    /// <summary>
    /// Items keyed by their flat index.
    /// </summary>
    private Dictionary<int, SunburstItem> _maps = new Dictionary<int, SunburstItem>();
    private List<SunburstItem> _processedData = new List<SunburstItem>();
    /// <summary>
    /// Selected slices collected during a render pass and drawn after the others.
    /// </summary>
    private Dictionary<Slice, SunburstItem> _selectedSlices = new Dictionary<Slice, SunburstItem>();

    public SunburstRenderer(IPieChart chart) : base(chart)
    {
      _chart = chart;
    }

    internal void SetInitData()
    {
      InitialData();
    }

    internal void CalculateSum()
    {
      _sum = CalculateValueAndLevel(_processedData, _level);
    }

    /// <summary>
    /// The out lists are the renderer's own lists, not copies, so a later reset empties them for
    /// the caller too.
    /// </summary>
    internal void PrepareHierarchicalItems(object itemsSource, string binding, string bindingName, string childItemsPath, out List<string> names, out List<string> legendLabels, out List<double> values)
    {
      InitialData();
      _processedData = HierarchicalUtils.ParseDataToHierarchical(itemsSource, binding, bindingName, childItemsPath);

      _sum = CalculateValueAndLevel(_processedData, _level);

      names = _names;
      legendLabels = _legendLabels;
      values = _values;
    }

    /// <summary>
    /// Degrees from the start to the middle of the item: the values placed before it plus half its
    /// own value. With roots A = 30 and B = 70, B gives 360 * (30 + 35) / 100 = 234.
    /// </summary>
    protected override double GetRotation(int selIdx)
    {
      var item = _maps[selIdx];
      var total = GetTotal(item);

      return 360 * (total + 0.5 * item.Value) / _sum;
    }

    protected override double GetSum() { return _sum; }

    protected override void RenderPie(ChartRenderEngine engine, double radius, double innerRadius, double startAngle, double offset)
    {
      _selectedSlices.Clear();

      double sum = GetSum();

      RenderHierarchicalSlices(engine, _center.X, _center.Y, _processedData, sum, radius, innerRadius, startAngle, 2 * Math.PI, offset, 1);

      // Selected slices are drawn after the rest so they sit on top, using their root's color
      // overlaid with the Selected style if one exists. Their IsSelected flag is then cleared, so
      // selection is worked out again on the next pass.
      if (_selectedSlices.Count != 0)
      {
        _selectedSlices.Keys.ToList().ForEach(selSlice =>
        {
          var item = _selectedSlices[selSlice];

          var color = _chart.GetColor(item.RootIndex);
          engine.SetFill(color);
          engine.SetStroke(color);

          var selectedStyle = ((IStyleProvider)_chart).GetStyle("Selected");
          if(selectedStyle != null)
          {
            if (selectedStyle.Fill != null)
              engine.SetFill(selectedStyle.Fill);

            if (selectedStyle.Stroke != null)
              engine.SetStroke(selectedStyle.Stroke);

            engine.SetStrokeThickness(selectedStyle.StrokeThickness);

            if (selectedStyle.StrokePattern != null)
              engine.SetStrokePattern(selectedStyle.StrokePattern);
          }

          RenderSelectedSlice(engine, selSlice);
          _selectedSlices[selSlice].IsSelected = false;
        });
      }
    }

    private void RenderHierarchicalSlices(ChartRenderEngine engine, double cx, double cy, List<SunburstItem> values, 
      double sum, double radius, double innerRadius, double startAngle, double totalSweep, double offset, int level)
    {
      double R, RI, cx1, cy1, midAngle, a1, s;

      var selOffset = _chart.SelectedItemOffset;
      var reversed = _chart.Reversed;

      int n = values.Count;
      double a = startAngle;

      // Each level gets a ring of equal width. Radius 100, inner radius 20 and 4 levels give a
      // thickness of 20, so level 2 spans 40 to 60.
      double thickness = (radius - innerRadius) / _level;
      R = radius - ((_level - level) * thickness);
      RI = innerRadius + ((level - 1) * thickness);

      for (int i = 0; i < n; i++)
      {
        cx1 = cx;
        cy1 = cy;
        // Fill and stroke are set here only for top-level items, from each root's color index;
        // deeper levels do not set them.
        if (level == 1)
        {
          var color = _chartBase.GetColor(i);
          engine.SetFill(color);
          engine.SetStrokePattern(null);
          engine.SetStrokeThickness(1);

          var strcolor = _chart.GenerateBorderColor(color);
          engine.SetStroke(strcolor);
          if(((C1Sunburst)_chart).SliceBorderWidth >= 0)
          {
            engine.SetStrokeThickness(((C1Sunburst)_chart).SliceBorderWidth);
          }
        }

        var item = values[i];
        var value = Math.Abs((double)item.Value);
        // An item equal to the whole sum takes exactly the full sweep, which avoids rounding
        // drift.
        a1 = (Math.Abs(value - sum) < 1e-10) ? totalSweep : totalSweep * value / sum;
        var selected = _chart.SelectionMode == ChartSelectionModeType.Point && item.Index == _chart.SelectedIndex;
        if (selected)
          item.IsSelected = selected;
        selected = item.IsSelected;

        // Only the topmost selected item in a branch is pushed out, by SelectedItemOffset times
        // its outer radius. Its children get no offset of their own but move with it, because they
        // use its shifted center.
        s = selected && (item.ParentItem == null || item.ParentItem.IsSelected == false) ? selOffset * R : offset;
        midAngle = reversed ? a - 0.5 * a1 : a + 0.5 * a1;

        if (s > 0)
        {
          cx1 = cx1 + s * Math.Cos(midAngle);
          cy1 = cy1 + s * Math.Sin(midAngle);
        }

        // A slice covering the full circle is never shifted.
        if (a1 >= 2 * Math.PI)
        {
          cx1 = cx;
          cy1 = cy;
        }

        // Children are laid out within this slice's angle and sweep, with this item's value as
        // their total.
        if (item.HasItems)
          RenderHierarchicalSlices(engine, cx1, cy1, item.Items, value, radius, innerRadius, a, a1, 0, level + 1);

        if (selected)
        {
          var slice = new Slice() { I = item.Index, CX = cx1, CY = cy1, R = R, RI = RI, Angle = a, Sweep = a1, Level = level };
          _selectedSlices.Add(slice, item);
        }
        else
        {
          RenderSlice(engine, cx1, cy1, midAngle, item.Index, R, RI, a, a1, item.IsSelected, level);
        }

        // The next sibling starts where this one ends, moving the other way when reversed.
        if (reversed)
          a = a - a1;
        else
          a = a + a1;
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
    /// Sums the values placed before item: earlier siblings at its own level, then, recursively,
    /// those before each ancestor, ending with the top-level items.
    /// </summary>
    private double GetTotal(SunburstItem item)
    {
      double total = 0;
      var parent = item.ParentItem;
      if(parent != null)
      {
        foreach(var child in parent.Items)
        {
          if (child == item)
            break;
          else
            total += child.Value;
        }
        total += GetTotal(parent);
      }
      else
      {
        foreach (var child in _processedData)
        {
          if (child == item)
            break;
          else
            total += child.Value;
        }
      }
      return total;
    }

    /// <summary>
    /// Post-order walk: children receive indexes before their parent, and a parent's value becomes
    /// the sum of its children. Root indexes and legend labels come only from top-level items, in
    /// order. _parents is pushed before descending and popped after each child list, so its top is
    /// always the parent of the list being walked.
    /// </summary>
    private double CalculateValueAndLevel(List<SunburstItem> arr, int level)
    {
      double sum = 0;
      if (_level < level)
        _level = level;

      arr.ForEach((SunburstItem v) =>
      {
        double value;
        if (level == 1)
        {
          v.RootIndex = _rootIndex++;
          _legendLabels.Add(v.Name);
        }

        if (v.HasItems)
        {
          _parents.Add(v);
          value = CalculateValueAndLevel(v.Items, level + 1);
        }
        else
        {
          value = v.Value;
        }

        if (_parents.Count != 0)
          v.ParentItem = _parents[_parents.Count - 1];

        v.Value = value;

        v.Index = _index;

        _values.Add((double)value);
        _names.Add((string)v.Name);
        _maps.Add(_index++, v);

        sum += value;
      });

      if (_parents.Count != 0)
        _parents.RemoveAt(_parents.Count - 1);

      return sum;
    }

    Dictionary<int, SunburstItem> Maps { get { return _maps; } }

    internal SunburstItem GetSunburstItem(int i)
    {
      if (Maps != null && Maps.ContainsKey(i))
        return Maps[i];

      return null;
    }

    /// <summary>
    /// With a child items path, the hierarchical source item is returned; otherwise the flat items
    /// it was built from are returned.
    /// </summary>
    internal object GetItem(string childItemsPath, int i)
    {
      var item = GetSunburstItem(i);
      if (item != null)
      {
        if (!string.IsNullOrEmpty(childItemsPath))
        {
          return item.OriginalItem;
        }

        return item.OriginalFlatItems;
      }

      return null;
    }

    /// <summary>
    /// Rebuilds everything from the source using the new value for the given index. The reset must
    /// come before the reparse because it clears the processed data, and the sum must be recomputed
    /// before the render data is updated.
    /// </summary>
    void IHierachicalDataRender.UpdateValue(object value, int index, object itemsSource, object item)
    {
      var originalItemsSource = itemsSource == null ? ((C1Sunburst)_chart).ItemsSource as System.Collections.IEnumerable : itemsSource;

      //reset caculated value.
      SetInitData();

      var isAncestor = item == null ? false : true;

      // recalculate sum
      _processedData = HierarchicalUtils.ParseDataToHierarchical(originalItemsSource, ((C1Sunburst)_chart).Binding, 
        ((C1Sunburst)_chart).BindingName, ((C1Sunburst)_chart).ChildItemsPath, (double)value, index, isAncestor, item);

      CalculateSum();

      UpdateRenderData();
    }
  }
}
