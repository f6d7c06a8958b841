/*
 * Holds a chart's map areas, keeps the default areas at the front in a fixed order, and renders
 * them into an HTML image map with an optional script block. Inserted areas are attached to the
 * collection's chart and, when custom, given a unique name. Rendering runs RedrawChart, then the
 * AddAutoHandlers and ReorderAreas hooks, then writes each non-empty area from last to first,
 * followed by the areas' script text after the map. View state is one positional entry per area,
 * restored by rebuilding the defaults and matching entries to areas by name.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.IO;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Globalization;
using C1.Util.Localization;

namespace C1.Web.MiviToBase
{
  /// <summary>
  /// Represents a <see cref="baseChartMapArea"/> collection.
  /// </summary>
  [Editor(typeof(MapAreaCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
  public abstract class baseMapAreaCollection : System.Collections.CollectionBase, IStateManager
  {
    static private string[] DEF_AREAS = { "ChartArea", "ChartData", "ChartLabel", "Header", 
                                            "Footer", "Legend", "LegendItem" 
                                          };

    internal baseWebChart chart;

    private bool _isTrackingViewState;

    /// <summary>
    /// Runs for every insert through List, including the moves in AddDefaultAreas. The chart is
    /// attached before EnsureUniqueName, so a generated name is assigned under the Name setter's
    /// rules for attached areas.
    /// </summary>
    protected override void OnInsert(int index, object value)
    {
      baseChartMapArea area = (baseChartMapArea)value;
      if (area != null)
      {
        area.Chart = chart;
      }
      EnsureUniqueName(area);
      base.OnInsert(index, value);
    }

    /// <summary>
    /// Defaults are recreated before entries are matched, so a saved default name resolves to the
    /// built-in area; creating it as custom would fail the uniqueness check. Unknown names become
    /// new custom areas, and entries that are not arrays or lack a string name are skipped.
    /// </summary>
    public virtual void LoadViewState(object savedState)
    {
      if (savedState != null)
      {
        Clear();
        object[] savedStates = (object[])savedState;
        // defaults
        AddDefaultAreas();

        foreach (object state in savedStates)
        {
          if (state != null && state is object[])
          {
            object[] sst = (object[])state;
            if (sst[0] != null && sst[0] is string)
            {
              string name = (string)sst[0];

              baseChartMapArea area = getByString(name);
              if (area == null)
              {
                area = AddCustomMapArea(name);
              }

              if (area != null)
              {
                area.LoadViewState(state);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// One entry per area in list order; LoadViewState matches them by name, not by position.
    /// </summary>
    public virtual object SaveViewState()
    {
      int count = Count;
      object[] state = (object[])Array.CreateInstance(typeof(object), count);
      for (int i = 0; i < count; i++)
      {
        baseChartMapArea area = (baseChartMapArea)List[i];
        state[i] = area.SaveViewState();
      }
      return state;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
     Browsable(false)]
    public virtual bool IsTrackingViewState
    {
      get
      {
        return _isTrackingViewState;
      }
    }

    /// <summary>
    /// Also turns on tracking for each area held now; areas added later are not switched on here.
    /// </summary>
    public virtual void TrackViewState()
    {
      _isTrackingViewState = true;

      foreach (object o in this)
      {
        ((baseChartMapArea)o).TrackViewState();
      }
    }
    
    internal virtual string[] getDefAreas()
    {
      return DEF_AREAS;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void initializeDefaultElements()
    {
      AddDefaultAreas();
    }

    /// <summary>
    /// Each default name ends at its index in getDefAreas, missing ones created through the
    /// subclass's Insert and existing ones moved, with custom areas after them. For [Legend, X] and
    /// the base defaults, Legend ends at 5 and X at 7.
    /// </summary>
    internal void AddDefaultAreas()
    {
      string[] defArray = getDefAreas();
      for (int i = 0; i < defArray.Length; i++)
      {
        baseMapArea area = getByString(defArray[i]);
        if (area == null)
          Insert(i, defArray[i]);
        else
        {
          if (! (List.IndexOf(area) == i))
          {  
            List.Remove(area);
            List.Insert(i, area);
          }
        }         
      }
    }

    /// <summary>
    /// Marks first and removes afterwards, so removals cannot shift indices during the scan.
    /// </summary>
    internal void RemoveEmptyAreas()
    {
      baseMapArea[] emptyAreas = (baseMapArea[])Array.CreateInstance(typeof(baseMapArea), this.Count);
      int cnt;
      cnt = this.Count;
      for (int i = 0; i < cnt; i++)
      {
        if (this.List[i] is baseMapArea)
        {
          baseMapArea A = (baseMapArea)this.List[i];
          if (A.IsEmpty)
          {
            emptyAreas[i] = A;
          }
          else
          {
            emptyAreas[i] = null;
          }
        }
      }

      for (int i = 0; i < cnt; i++)
      {
        if (emptyAreas[i] != null)
        {
          this.List.Remove(emptyAreas[i]);
        }
      }
    }

    /// <summary>
    /// True when the collection is empty or every area reports empty.
    /// </summary>
    internal bool IsEmpty
    {
      get
      {
        for (int i = 0; i < Count; i++)
        {
          if (List[i] is baseMapArea)
          {
            baseChartMapArea A = (baseChartMapArea)List[i];
            if (!A.IsEmpty)
            {
              return false;
            }
          }
        }
        return true;
      }
    }

    /// <summary>
    /// Returns a baseChartMapArea instance by its id.
    /// </summary>
    /// <param name="name">Returns an instance of baseChartMapArea which corresponds to the spesified name.</param>
    protected internal baseChartMapArea getByString(string name)
    {
      // Case-sensitive, culture-invariant comparison; the first match wins, and null means no area
      // has the name.
      for (int i = 0; i < Count; i++)
      {
        if (List[i] is baseMapArea)
        {
          baseChartMapArea A = (baseChartMapArea)List[i];
          if (String.Compare(A.Name, name, false, CultureInfo.InvariantCulture) == 0)
          {
            return A;
          }
        }
      }
      return null;
    }

    /// <param name="sw"></param>
    /// <param name="jsfcn">JavaScript</param>
    private void writeJS(HtmlTextWriter sw, string[] jsfcn)
    {
      // A script block is written only if some entry is non-empty. Null entries are skipped; each
      // other entry is split on newline, written line by line and followed by a blank line, all
      // inside HTML comment markers.
      if (jsfcn != null && jsfcn.Length > 0)
      {
        int i = 0;
        bool hasContent = false;
        for (i = 0; i < jsfcn.Length; i++)
        {
          if (jsfcn[i] != null && jsfcn[i].Length > 0)
          {
            hasContent = true;
            break;
          }
        }
        if (hasContent)
        {
          sw.WriteLine();
          sw.AddAttribute("Language", "javascript");
          sw.RenderBeginTag(HtmlTextWriterTag.Script);
          sw.WriteLineNoTabs("<!--");

          for (i = 0; i < jsfcn.Length; i++)
          {
            string content = jsfcn[i];
            if (content != null)
            {
              if (jsfcn.Length > 0)
              {
                string[] codelines = content.Split('\n');
                for (int j = 0; j < codelines.Length; j++)
                {
                  sw.WriteLine(codelines[j]);
                }
                sw.WriteLine(); // each additional JS function ends with new line
              }
            }
          }
          sw.WriteLineNoTabs(" // -->");
          sw.RenderEndTag();
          sw.WriteLine();
        }
      }
    }

    /// <summary>
    /// Hook run by RenderMap after AddAutoHandlers and before any area is written; the default
    /// keeps the order.
    /// </summary>
    protected internal virtual void ReorderAreas()
    {

    }

    /// <summary>
    /// Hook run by RenderMap before reordering and before the script array is sized, so areas it
    /// adds are rendered too.
    /// </summary>
    protected internal virtual void AddAutoHandlers()
    {

    }

    /// <summary>
    /// Walks from last to first, calls getHtmlAreas on each non-empty area and reads its HtmlArea,
    /// packing non-empty text at the front; returns null when there is none.
    /// </summary>
    internal string[] CollectHtmlAreas()
    {
      string[] ret;
      string[] jsfcn = (string[])Array.CreateInstance(typeof(string), Count);
      jsfcn.Initialize();

      int c = 0;
      for (int i = Count - 1; i >= 0; i--)
      {
        if (this.List[i] is baseMapArea)
        {
          baseChartMapArea A = (baseChartMapArea)List[i];
          if (!A.IsEmpty)
          {
            A.getHtmlAreas();
            jsfcn[c] = A.HtmlArea;
            if (jsfcn[c] != null && jsfcn[c].Length > 0)
            {
              c++;
            }
          }
        }
      }

      ret = null;
      if (c > 0)
      {
        ret = new string[c];
        Array.Copy(jsfcn, ret, c);
      }
      return ret;
    }

    /// <summary>
    /// Writes the map areas and their script to the writer.
    /// </summary>
    /// <param name="sw"></param>
    internal void RenderMap(HtmlTextWriter sw, string name)
    {
      // set up the HTML...
      RedrawChart();
      // Without a name neither the map element nor the script block is written; only the area tags
      // are produced.
      bool mapRendered = !DrawingHelper.IsEmptyString(name);
      if (mapRendered)
      {
        sw.WriteLine();
        sw.AddAttribute("NAME", name);
        sw.AddAttribute("ID", name);
        sw.RenderBeginTag(HtmlTextWriterTag.Map);
      }

      AddAutoHandlers();

      // Sized after AddAutoHandlers, which may add areas, and indexed by list position, so slots
      // of empty areas stay null and writeJS skips them.
      string[] _jsfcn = new string[Count];
      _jsfcn.Initialize();
      ReorderAreas();
      bool isFirst = true;
      // Last to first: in an HTML image map the first matching area wins, so areas nearer the end
      // of the list, such as custom ones after the defaults, take precedence over ChartArea at the
      // front.
      for (int i = Count - 1; i >= 0; i--)
      {
        if (this.List[i] is baseMapArea)
        {
          baseChartMapArea A = (baseChartMapArea)List[i];
          if (!A.IsEmpty)
          {
            string[] areas = A.getHtmlAreas();
            _jsfcn[i] = A.HtmlArea;
            if (areas != null)
            {
              for (int j = 0; j < areas.Length; j++)
              {
                if (!DrawingHelper.IsEmptyString(areas[j]))
                {
                  // Separates areas with a newline but writes none before the first.
                  if (isFirst == true)
                  {
                    isFirst = false;
                  }
                  else
                  {
                    sw.WriteLine();
                  }
                  sw.Write(areas[j]);
                }
              }
            }
          }
        }
      }
      if (mapRendered)
      {
        sw.RenderEndTag();
        writeJS(sw, _jsfcn);
      }
    }

    /// <summary>
    /// Renders the map areas into an HTML string.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    internal string RenderHtmlMap(string name)
    {
      // Both writers are closed in finally, after the string has been taken.
      StringWriter sw = null;
      HtmlTextWriter writer = null;
      try
      {
        sw = new StringWriter();
        writer = new HtmlTextWriter(sw);
        RenderMap(writer, name);
        return sw.ToString();
      }
      finally
      {
        if (writer != null) writer.Close();
        if (sw != null) sw.Close();
      }
    }

    /// <summary>
    /// Rejects every default name, even if that area is not in the list, and any name already held
    /// by a custom area; comparison here is ordinal and case-sensitive.
    /// </summary>
    internal bool IsUniqueName(string name)
    {
      // check default areas
      foreach (string default_name in getDefAreas())
      {
        if (String.Equals(default_name, name))
        {
          return false;
        }
      }

      // check custom areas
      foreach (baseChartMapArea area in this)
      {
        if (area.IsCustom && String.Equals(area.Name, name))
        {
          return false;
        }
      }

      return true;
    }

    protected abstract void Insert(int i, string name);

    protected abstract void RedrawChart();
    
    protected abstract baseChartMapArea AddCustomMapArea(string name);

    /// <summary>
    /// Static, so one counter is shared by all collections in the process and generated numbers
    /// keep rising across them.
    /// </summary>
    static int _counter = 0;

    internal int Unique
    {
      get
      {
        // Each read advances the counter.
        _counter++;
        return _counter;
      }
    }

    /// <summary>
    /// Built-in areas are skipped. An empty custom name becomes MapArea plus the next counter
    /// value, retried until unique: with MapArea3 present and the counter at 2, MapArea3 is
    /// rejected and MapArea4 taken. A non-empty duplicate throws.
    /// </summary>
    internal void EnsureUniqueName(baseChartMapArea area)
    {
      // only custom areas need to have unique names
      if (area.IsCustom)
      {
        // if area name is empty
        if (area.Name.Length == 0)
        {
          // create a default one
          string uname = "";
          do
          {
            uname = string.Format("MapArea{0}", Unique);
          }
          while (!IsUniqueName(uname));
          area.Name = uname;
        }
        else
        {
          // if name set by user they must
          // verify that it is not the same which already exist
          if (!IsUniqueName(area.Name))
            throw new ArgumentException(LocalizedText.GetString("MapArea names must be unique."));
        }
      }
    }

    protected baseMapAreaCollection()
    {
    }

    /// <summary>
    /// Lets callers re-run the subclass's RedrawChart without rendering a map.
    /// </summary>
    internal void RefreshChart()
    {
      RedrawChart();
    }
  }
}
