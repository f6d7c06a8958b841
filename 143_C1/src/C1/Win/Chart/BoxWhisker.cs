using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;


namespace C1.Win.Chart
{
  /// <summary>
  /// The BoxWhisker chart shows statistical distribution of numeric data through quartiles. 
  /// </summary>
  public class BoxWhisker : Series, DorviRo.IBoxWhisker, DorviRo.ISeries, DorviRo.IStyleProvider
  {
    #region ** fields

    /// <summary>
    /// Default gap of 0.1 between boxes in one group; zero places them edge to edge.
    /// </summary>
    private double _gapWidth = 0.1;
    private double _groupWidth = 0.8;    
    private bool _showMeanLine;
    private bool _showMeanMarks = true;    
    private bool _showOutliers = true;
    private bool _showInnerPoints;
    /// <summary>
    /// Changing this method changes every quartile, which is why its setter also drops the cached
    /// helper.
    /// </summary>
    private DorviRo.QuartileCalculation _quartileCalculation = DorviRo.QuartileCalculation.ExclusiveMedian;

    private DorviRo.BoxWhiskerHelper _helper;
    #endregion

    #region ** Properties
    public bool ShowMeanLine
    {
      get
      {
        return _showMeanLine;
      }
      set
      {
        if (value != _showMeanLine)
        {
          _showMeanLine = value;
          this.Invalidate();
        }
      }
    }
    /// <summary>
    /// Gets or sets how quartiles are computed. Setting it discards the cached helper, so the
    /// statistics are rebuilt on next use; the other setters only redraw.
    /// </summary>
    public DorviRo.QuartileCalculation QuartileCalculation
    {
      get
      {
        return _quartileCalculation;
      }
      set
      {
        if (value != _quartileCalculation)
        {
          _quartileCalculation = value;
          _helper = null;
          this.Invalidate();
        }
      }
    }

    /// <summary>Gets or sets whether to show outlier points.</summary>
    public bool ShowOutliers
    {
      get
      {
        return _showOutliers;
      }
      set
      {
        if (value != _showOutliers)
        {
          _showOutliers = value;
          this.Invalidate();
        }
      }
    }

    /// <summary>Gets or sets the distance between the boxes in a single group.</summary>
    /// <remarks>When this property is set to zero, the boxes are shown side by side without any gap between them.</remarks>
    public double GapWidth
    {
      get
      {
        return _gapWidth;
      }
      set
      {
        if (value != _gapWidth)
        {
          _gapWidth = value;
          this.Invalidate();
        }
      }
    }

    /// <summary>Gets or sets the distance between two adjacent groups.</summary>
    /// <remarks>The group width specifies what percentage of available space should each group take.</remarks>
    public double GroupWidth
    {
      get
      {
        return _groupWidth;
      }
      set
      {
        if (_groupWidth != value)
        {
          _groupWidth = value;
          Invalidate();
        }
      }
    }

    /// <summary>Gets or sets whether to show the mean marks.</summary>
    /// <remarks>The mean mark is represented by the rectangular symbol inside the boxes and the whiskers.</remarks>
    public bool ShowMeanMarks
    {
      get
      {
        return _showMeanMarks;
      }
      set
      {
        if (_showMeanMarks != value)
        {
          _showMeanMarks = value;
          Invalidate();
        }
      }
    }

    /// <summary>Gets or sets whether to show the points inside the boxes and whiskers.</summary>
    public bool ShowInnerPoints
    {
      get
      {
        return _showInnerPoints;
      }
      set
      {
        if (_showInnerPoints != value)
        {
          _showInnerPoints = value;
          Invalidate();
        }
      }
    }

    #endregion

    #region ** Work with data
    /// <summary>
    /// Built lazily from one GetData() snapshot. Records read after creation are not seen until
    /// _helper is set back to null.
    /// </summary>
    private DorviRo.BoxWhiskerHelper Helper
    {
      get
      {
        if (_helper == null)
        {
          _helper = new DorviRo.BoxWhiskerHelper(this, GetData());
        }
        return _helper;
      }
    }

    /// <summary>
    /// Returns one (X, Y) pair per record, in record order. Returns null when there is no items
    /// source or no X binding. Returns an empty list when the source cannot be enumerated.
    /// </summary>
    internal List<Tuple<object, double>> GetData()
    {
      List<Tuple<object, double>> data = null;
      var itemsSource = ActualItemsSource;
      var bindingX = ActualBindingX;
      var binding = ActualBinding;
      if (itemsSource != null && !string.IsNullOrEmpty(bindingX))
      {
        IEnumerable enumerable = itemsSource as IEnumerable;
        data = new List<Tuple<object, double>>();
        // An items source that is not IEnumerable can still be read through an IListSource data
        // source.
        if (enumerable == null && DataSource is IListSource)
          enumerable = ((IListSource)DataSource).GetList();
        if (enumerable != null)
        {
          foreach (object o in enumerable)
          {
            object objX = null;
            double valueY;
            var dataRowView = (o as DataRowView);
            if (dataRowView != null)
            {
              // A failed column lookup is swallowed. It leaves X as null and Y as NaN, so one bad
              // row does not stop the load.
              try
              {
                objX = dataRowView[bindingX];
              }
              catch
              {
                objX = null;
              }
              object objY = null;
              try
              {
                objY = dataRowView[binding];
              }
              catch
              {
                objY = null;
              }
              if (objY != null)
                valueY = DorviRo.DataUtils.ToDouble(objY);
              else
                valueY = double.NaN;
            }
            else
            {
              // Plain objects are read by reflection. A missing X property yields a null X.
              var p = o.GetType().GetProperty(bindingX);
              if (p != null)
              {
                objX = p.GetValue(o, null);
              }

              // A missing Y property, or a null Y value, yields NaN instead of skipping the
              // record.
              var q = o.GetType().GetProperty(binding);
              if (q != null)
              {
                object objY1 = q.GetValue(o, null);
                if (objY1 != null)
                  valueY = DorviRo.DataUtils.ToDouble(objY1);
                else
                  valueY = double.NaN;
              }
              else
                valueY = double.NaN;
            }
            data.Add(new Tuple<object, double>(objX, valueY));
          }
        }
      }
      return data;
    }

    #endregion

    #region ** IBoxWhisker
    List<object> DorviRo.IBoxWhisker.UpdateXItems(List<object> items)
    {
      return Helper.UpdateXItems(items);
    }
    int DorviRo.IBoxWhisker.GetXItemCount()
    {
      return Helper.GetXItemCount();
    }
    List<DorviRo.BoxData> DorviRo.IBoxWhisker.GetBoxData()
    {
      return Helper.GetBoxData();
    }
    #endregion

    #region ** override
    /// <summary>
    /// Gets values of the specified dimension.
    /// </summary>
    /// <returns>Chart values.</returns>
    /// <param name="dim">Dimension.</param>
	  public override double[] GetValues(int dim)
    {
      // Dimension 0 comes from the helper's computed box values, not from the raw bound values.
      if (dim == 0)
      {
        return this.Helper.GetValues();
      }
      else
      {
        return base.GetValues(dim);
      }
    }

    object DorviRo.ISeries.GetItem(int i)
    {
      return Helper.GetItem(i);
    }
    #endregion
  }
}
