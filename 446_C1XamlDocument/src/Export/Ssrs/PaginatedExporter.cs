/*
 * Base for SSRS exporters whose output is split into pages, adding column and page-size device
 * settings. GetDevInfo builds these settings from Columns, ColumnSpacing and the exporter's page
 * settings, falling back to the document's. Setup can take the page count from the document, and
 * GetTotalPageCount finds it by probing single pages.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace C1.Xaml.Document.Export.Ssrs
{
  public abstract class PaginatedExporter : Exporter
  {
    /// <summary>
    /// Searches for the last existing page between 1 and 10,000,000 by probing the geometric
    /// midpoint of the remaining range. An empty IMAGE result lowers the upper bound; a hit stores
    /// the bytes in pages and raises the lower bound. devInfoFmt takes the device info, then the
    /// page number twice, as start and end. For a 5-page report the probes are 3162, 56 and 7
    /// (empty), then 2, 4 and 5 (found), then 6 (empty), and 5 is returned. With no pages the
    /// result is 0.
    /// </summary>
    internal int GetTotalPageCount(string devInfoFmt, IExecutionContext context, Dictionary<int, byte[]> pages)
    {
      int n = 1;
      int t = 10000000;
      double lnn = 0;
      double lnt = Math.Log(t);

      while (n <= t)
      {
        // avoid rounding error
        int t1 = (int)(Math.Exp((lnn + lnt) / 2) + 0.1);

        string devInfo = string.Format(devInfoFmt, GetDevInfo(), t1, t1);
        byte[] bitmapBytes = this.DocumentSource.ReportSession.GetContent("IMAGE", devInfo, context.CancellationToken);
        if (bitmapBytes == null || bitmapBytes.Length <= 0)
        {
          t = (t1 - 1);
          lnt = Math.Log((double)t);
        }
        else
        {
          pages.Add(t1, bitmapBytes);
          n = (t1 + 1);
          lnn = Math.Log((double)n);
        }
      }

      return t;
    }
    
    private C1PageSettings _pageSettings;

    /// <summary>
    /// Gets or sets a C1PageSettings instance that defines the page settings that should be used by exporter.
    /// </summary>
    public C1PageSettings PageSettings
    {
      get { return _pageSettings; }
      set { _pageSettings = value; }
    }

    private int? _columns = null;
    private Unit? _columnSpacing = null;


    /// <summary>
    /// Gets or sets a number of columns in html, csv (xls).
    /// </summary>
    public int? Columns
    {
      get { return _columns;  }
      set { _columns = value; }
    }

    /// <summary>
    /// Gets or sets column spacing in html, csv (xls).
    /// </summary>
    public Unit? ColumnSpacing
    {
      get { return _columnSpacing; }
      set { _columnSpacing = value; }
    }
  
    #region overrides

    /// <summary>
    /// MaxPageNumber is set only for a paginated, non-dirty document with pages. This exporter must
    /// also have no page settings of its own, or settings whose layout equals the document's.
    /// </summary>
    internal override void Setup(C1SSRSDocumentSource documentSource)
    {
      if (documentSource.Paginated && !documentSource.Dirty && documentSource.PageCount > 0)
      {
        if (_pageSettings == null || (documentSource.PageSettings != null && _pageSettings.IsLayoutEqual(documentSource.PageSettings)))
          MaxPageNumber = documentSource.PageCount;
      }

      base.Setup(documentSource);
    }

    /// <summary>
    /// Device info with columns and page settings.
    /// </summary>
    protected override string GetDevInfo()
    {
      StringBuilder strb = new StringBuilder();

      if (_columns.HasValue)
        AddValue(strb, "Columns", _columns.Value.ToString());
      if (_columnSpacing.HasValue)
        AddValue(strb, "ColumnSpacing", (string)_columnSpacing.Value);

      // page settings
      C1PageSettings settings = PageSettings;
      if (settings == null)
        settings = DocumentSource.PageSettings;

      if (settings != null)
      {
        AddValue(strb, "PageWidth", settings.Width);
        AddValue(strb, "PageHeight", settings.Height);
        AddValue(strb, "MarginLeft", settings.LeftMargin);
        AddValue(strb, "MarginTop", settings.TopMargin);
        AddValue(strb, "MarginRight", settings.RightMargin);
        AddValue(strb, "MarginBottom", settings.BottomMargin);
      }

      return strb.ToString();
    }

    #endregion overrides
  }
}
