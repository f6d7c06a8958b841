using System;
using System.Web.UI;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Win.DorviRo;
using C1.Web.MiviToBase;
using C1.Util.Localization;
using System.Collections.Generic;

namespace C1.Web.MiviTo
{
  /// <summary>
  /// Represents a collection of <see cref="MapArea"/> objects.
  /// </summary>
  public class MapAreaCollection : baseMapAreaCollection
  {
    static private string[] DEF_AREAS = { "ChartArea", "AxisX", "AxisY", "AxisY2", "PlotArea", 
                                            "ChartData", "ChartLabel", "Header", "Footer", "Legend", "LegendItem",
                                            "AxisScrollBar.Buttons", "AxisScrollBar.Track"
                                          };

    /// <summary>
    /// Initialize a new instance of the MapAreaCollection class.
    /// </summary>
    public MapAreaCollection() : base()
    {  
    }

    /// <summary>
    /// Adds a <see cref="MapArea"/>
    /// </summary>
    /// <param name="area">The <see cref="MapArea"/> object to add.</param>
    /// <returns>The index where the <see cref="MapArea"/> object was added.</returns>
    public int Add(MapArea area)
    {
      // register map area
      EnsureUniqueName(area);
      // add map area
      return List.Add(area);
    }

    /// <summary>
    /// Gets or sets the <see cref="MapArea"/> object with the specified index.
    /// </summary>
    public MapArea this[int index]
    {
      get
      {
        return (MapArea)List[index];
      }
      set
      {
        List[index] = value;
      }
    }

    #region Protected Internal methods - extend base class

    internal override string[] getDefAreas()
    {
      return DEF_AREAS;
    }

    protected internal override void ReorderAreas()
    {
      // Reordering only applies when one of the first two chart groups is polar, so ChartArea,
      // PlotArea and ChartData are moved to the front in that order.
      DorviRo c1c = (C1.Win.DorviRo.DorviRo)chart.WinChart;
      //
      if (c1c.ChartGroups[0].ChartType != Chart2DTypeEnum.Polar
            &&
          c1c.ChartGroups[1].ChartType != Chart2DTypeEnum.Polar)
      {
        return;
      }
      // re-order built-in areas
      int at = 0;
      baseChartMapArea area = getByString("ChartArea");
      if (area != null)
      {
        if (List.IndexOf(area) > at)
        {
          List.Remove(area);
          List.Insert(at, area);
        }
        at++;
      }
      area = getByString("PlotArea");
      if (area != null)
      {
        if (List.IndexOf(area) > at)
        {
          List.Remove(area);
          List.Insert(at, area);
        }
        at++;
      }
      area = getByString("ChartData");
      if (area != null)
      {
        if (List.IndexOf(area) > at)
        {
          List.Remove(area);
          List.Insert(at, area);
        }
        at++;
      }
    }

    protected internal override void AddAutoHandlers()
    {
      // Scrollbar hotspots are only added when the chart renders as a callback.
      if (!chart.asCallback)
      {
        return;
      }
      // figure out if used when asCallback == true
      bool innerNeeded = false;
      // Any visible axis with a visible scrollbar is enough to require both the track and button
      // areas.
      foreach (Axis axis in ((MiviTo)chart).ChartArea.Axes)
      {
        if (axis != null
          && axis.Visible
          && axis.ScrollBar.Visible)
        {
          innerNeeded = true;
          break;
        }
      }
      // check if necessary
      if (innerNeeded)
      {
        baseChartMapArea area = null;
        // Track Area
        string name = "AxisScrollBar.Track";
        area = getByString(name);
        if (area == null)
        {
          // AxisScrollBar.Track isn't overriden;
          // create a custom one...
          MapArea track = new MapArea(name);
          // The area is read back by index because Add returns the insertion position.
          int at = Add(track);
          area = this[at];
        }
        area.IsCustomized = true;
        // Button Areas
        name = "AxisScrollBar.Buttons";
        area = getByString(name);
        if (area == null)
        {
          // AxisScrollBar.Buttons isn't overriden;
          // create a custom one...
          MapArea buttons = new MapArea(name);
          int at = Add(buttons);
          area = this[at];
        }
        area.IsCustomized = true;
      }
    }
    #endregion

    #region public methods

    public MapArea GetByName(string name)
    {
      // Default areas are ensured first so built-in names always resolve.
      AddDefaultAreas();
      return (MapArea)getByString(name);
    }

    /// <summary>
    /// Generates the HTML needed to display the <b>Chart</b> image with imagemap.
    /// <seealso cref="GetHtmlMap(string)"/>
    /// </summary>
    /// <returns>The HTML string to display the <b>Chart</b> with imagemap.</returns>
    public string GetHtmlMap()
    {
      return GetHtmlMap(string.Empty);
    }

    /// <summary>
    /// Generates the HTML needed to display the <b>Chart</b> image with imagemap.
    /// </summary>
    /// <param name="name">Name of the Map element.</param>
    /// <returns>The HTML string to display the <b>Chart</b> with imagemap.</returns>
    public string GetHtmlMap(string name)
    {
      return RenderHtmlMap(name);
    }

    #endregion

    #region Protected Internal methods

    protected override void Insert(int i, string name)
    {
      // insert default mapArea
      List.Insert(i, new MapArea(name));
    }

    protected override void RedrawChart()
    {
      C1.Win.DorviRo.DorviRo c1c;
      c1c = (C1.Win.DorviRo.DorviRo)chart.WinChart;
      if (!(c1c == null))
      {
        Image img;
        // The image is rendered only so the chart computes element layout for the map coordinates,
        // then it is discarded.
        img = c1c.GetImage(ImageFormat.Bmp, new Size((int)chart.Width.Value, (int)chart.Height.Value));

        if (!(img == null))
        {
          try
          {
            // Dispose failures are ignored because the image is not needed.
            img.Dispose();
          }
          catch
          {
          }
        }
      }
    }

    protected override baseChartMapArea AddCustomMapArea(string name)
    {
      // Name is set before Add so EnsureUniqueName sees it; a duplicate throws ArgumentException.
      MapArea area = new MapArea();
      area.Name = name;
      Add(area);
      return area;
    }
    #endregion
  }
}
