/*
 * Models one clickable region of a rendered chart for an HTML image map. Areas made through the
 * name constructor are built-in and take their rectangle from the attached chart's elements by
 * name, while custom areas carry their own coordinates and shape. Once an area is attached to a
 * chart, built-in areas stop accepting name and shape changes and no area can switch between
 * built-in and custom. Coordinates are worked out on demand in _Coords, and getHtmlAreas picks
 * between one entry per element and the subclass's per-item lists. State is saved as a positional
 * array and restored only into an area whose name matches.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using C1.Util.Localization;

namespace C1.Web.MiviToBase
{
  /// <summary>
  /// Defines an area of the <b>Chart</b> associated with a hyperlink.
  /// </summary>
  [TypeConverter(typeof(baseChartMapAreaConverter))]
  public abstract class baseChartMapArea : baseMapArea, IStateManager
  {
    /// <summary>
    /// Set by the collection on insert; null marks a detached area, which changes what Name,
    /// IsCustom, ShapeInternal and _Coords allow.
    /// </summary>
    private baseWebChart _chart;
    internal int[] customCoords;
    /// <summary>
    /// Read by the collection after getHtmlAreas and written into the script block that follows the
    /// map.
    /// </summary>
    internal string HtmlArea;
    private bool _isTrackingViewState;

    /// <summary>
    /// Areas built from a name are built-in: customFlag is cleared, so their name, shape and
    /// coordinates stop accepting changes once attached to a chart.
    /// </summary>
    internal baseChartMapArea(string name) : base(name)
    {
      customFlag = false;
    }

    /// <summary>
    /// Leaves customFlag at its field default of true, so an area created this way is custom.
    /// </summary>
    public baseChartMapArea()
    {
    }

    [DefaultValue(true)]
    [Browsable(false)]
    public bool IsCustom
    {
      get
      {
        return customFlag;
      }
      set
      {
        // Ignored once the area belongs to a chart, so an attached area cannot switch between
        // built-in and custom.
        if (_chart == null)
          customFlag = value;
      }
    }

    /// <summary>
    /// Expects the array from SaveViewState: name, link, tooltip, attributes, then coordinates and
    /// shape for custom areas. Nothing is applied unless the saved name equals the current Label;
    /// the two optional entries are read only when present and the area is custom.
    /// </summary>
    public virtual void LoadViewState(object savedState)
    {
      if (savedState != null)
      {
        object[] s = (object[])savedState;
        if (s[0] != null)
        {
          if ((string)s[0] == Label)
          {
            HRefText = (string)s[1];
            TooltipText = (string)s[2];
            AttributeText = (string)s[3];
            if (s.Length >= 5 && IsCustom)
              Coords = CoordsConverter.ParseCoords((string)s[4]);
            if (s.Length >= 6 && IsCustom)
              Shape2 = (ChartDisplayMode)s[5];
          }
        }
      }
    }

    /// <summary>
    /// Custom areas save six entries, adding the coordinates as text and the shape as an int;
    /// built-in areas save four, since their geometry comes from the chart.
    /// </summary>
    public virtual object SaveViewState()
    {
      if (IsCustom)
        return new object[] { Label, HRefText, TooltipText, AttributeText, CoordsConverter.FormatCoords(Coords), (int)Shape2 };
      else
        return new object[] { Label, HRefText, TooltipText, AttributeText };
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool IsTrackingViewState
    {
      get
      {
        return _isTrackingViewState;
      }
    }

    public virtual void TrackViewState()
    {
      _isTrackingViewState = true;
    }

    internal ChartDisplayMode ShapeInternal
    {
      get
      {
        return Shape2;
      }
      set
      {
        // For an attached built-in area the write is silently dropped.
        if (IsCustom || _chart == null)
          Shape2 = value;
      }
    }

    public string Name
    {
      get
      {
        return Label;
      }
      set
      {
        // Renames are dropped for attached built-in areas. For attached custom areas the
        // collection must report the name unique, and that check rejects every default area name.
        if (customFlag || _chart == null)
        {
          if (_chart != null && !_chart.Areas.IsUniqueName(value))
            throw new ArgumentException(LocalizedText.GetString("MapArea names must be unique."));
          Label = value;
        }
      }
    }

    internal baseWebChart Chart
    {
      get
      {
        return _chart;
      }
      set
      {
        _chart = value;
      }
    }

    #region Coords

    internal override int[] _Coords
    {
      get
      {
        // Detached areas have no geometry.
        if (_chart == null)
          return null;

        if (customFlag)
          return customCoords;

        int[] coords = null;

        Rectangle rect;

        // Mode3 uses only the stored coordinates, so ChartRect is not evaluated for it.
        if (Shape2.Equals(ChartDisplayMode.Mode3))
          rect = Rectangle.Empty;
        else
          rect = ChartRect;

        // Any shape not handled below leaves the result null.
        switch (Shape2)
        {
          case ChartDisplayMode.Mode1:
            // Rectangle as left, top, right, bottom: a rect at (10,20) sized 100x50 gives 10, 20,
            // 110, 70. An empty rect leaves the result null.
            if (!rect.IsEmpty)
            {
              coords = (int[])Array.CreateInstance(typeof(int), 4);
              coords[0] = rect.Location.X;
              coords[1] = rect.Location.Y;
              coords[2] = rect.Location.X + rect.Size.Width;
              coords[3] = rect.Location.Y + rect.Size.Height;
            }
            break;

          case ChartDisplayMode.Mode3:
            coords = customCoords;
            break;

          case ChartDisplayMode.Mode2:
            // Circle as centre x, centre y, radius: the size is halved, the origin moved by that
            // half, and the radius is the smaller half. A rect at (0,0) sized 100x60 gives 50, 30,
            // 30.
            if (!rect.IsEmpty)
            {
              rect.Width /= 2;
              rect.Height /= 2;
              rect.X += rect.Width;
              rect.Y += rect.Height;

              if (rect.Height < rect.Width)
              {
                rect.Width = rect.Height;
              }

              coords = new int[] { rect.X, rect.Y, rect.Width };
            }
            break;
        }

        return coords;
      }
    }

    [Editor(typeof(CoordsEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(CoordsConverter))]
    public int[] Coords
    {
      get
      {
        // Built-in areas expose no coordinates and ignore writes; their geometry is computed in
        // _Coords instead.
        if (customFlag)
          return customCoords;
        else
          return null;
      }
      set
      {
        if (customFlag)
          customCoords = value;
      }
    }
    #endregion

    public override bool IsEmpty
    {
      get
      {
        // custom areas never empty
        if (IsCustom)
          return false;

        return base.IsEmpty;
      }
    }
    protected virtual Rectangle ChartRect
    {
      get
      {
        // Reads _chart without a null check, so it must only run on attached areas, as _Coords
        // ensures.
        switch (Label)
        {
          case "Header":
            return getRectangle(_chart.WinChart.Header);

          case "Footer":
            return getRectangle(_chart.WinChart.Footer);

          case "Legend":
            return getRectangle(_chart.WinChart.Legend);

          case "ChartArea":
            return getRectangle(_chart.WinChart.ChartArea);

          case "ChartLabel":
          case "ChartData":
          case "LegendItem":
            // Per-item areas have no single chart element and use whatever rectangle was stored in
            // fallbackRect.
            return fallbackRect;

          default:
            return Rectangle.Empty;
        }
      }
    }

    private Rectangle getRectangle(C1.Win.DorviRoBase.baseChartRect rect)
    {
      // Besides returning the bounds, a visible element stores its text under the #TEXT keyword; a
      // hidden one gives an empty rectangle and leaves the keyword untouched.
      if (rect.Visible)
      {
        Keywords.Set("#TEXT", rect.Text);
        return new Rectangle(rect.Location, rect.Size);
      }
      else
        return Rectangle.Empty;
    }

    internal virtual string[] getHtmlAreas()
    {
      string[] retVal = null;

      // The three per-item names delegate to the subclass for one entry per label, data point or
      // legend item; every other area yields a single entry.
      switch (Name)
      {
        case "ChartLabel":
          retVal = getLabelHtmlAreas();
          break;

        case "ChartData":
          retVal = getDataHtmlAreas();
          break;

        case "LegendItem":
          retVal = getLegendItemHtmlAreas();
          break;

        default:
          retVal = (string[])Array.CreateInstance(typeof(string), 1);

          // Built-in areas are forced to the rectangle shape before their HTML is built,
          // overriding any shape set while detached.
          if (!IsCustom)
          {
            Shape2 = ChartDisplayMode.Mode1;
          }

          retVal[0] = getHtmlArea();
          break;
      }

      return retVal;
    }
    
    protected abstract string[] getLabelHtmlAreas();

    protected abstract string[] getDataHtmlAreas();

    protected abstract string[] getLegendItemHtmlAreas();

    internal Rectangle fallbackRect = Rectangle.Empty;

    /// <summary>
    /// True by default, so only the name constructor produces built-in areas.
    /// </summary>
    internal bool customFlag = true;


    #region baseChartMapAreaConverter class

    /// <summary>
    /// For built-in areas, hides every property whose name starts with Shape from the property
    /// grid; custom areas and contexts without an instance keep the full list.
    /// </summary>
    public class baseChartMapAreaConverter : System.ComponentModel.ExpandableObjectConverter
    {
      public override bool GetPropertiesSupported(ITypeDescriptorContext context)
      {
        return true;
      }

      public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
      {
        PropertyDescriptorCollection properties = base.GetProperties(context, value, attributes);
        if (context != null && properties != null)
        {
          baseChartMapArea mapArea = (context != null) ? context.Instance as baseChartMapArea : null;
          if (mapArea != null && !mapArea.customFlag)
          {
            PropertyDescriptorCollection newProperties = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor desc in properties)
            {
              if (!desc.Name.StartsWith("Shape"))
              {
                newProperties.Add(desc);
              }
            }
            return newProperties;
          }
        }
        return properties;
      }
    }

    #endregion
  }
}
