#region Using directives

using System;
using System.Collections.Generic;
using System.Xml;
#if WINDOWS_UWP
using C1.Xaml.Word.Objects;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI;
#else
using C1.ElbeLio.Objects;
using System.Drawing;
using Colors = System.Drawing.Color;
#endif

#endregion

#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
  internal partial class OpenXmlWriter
  {
    #region Private methods

    private void WriteContent(XmlWriter writer, IRtfContent content, bool emulator)
    {
      if (content is RtfParagraph)
        WriteParagraph(writer, (RtfParagraph)content);
      else if (content is RtfHyperlink)
        WriteHyperlink(writer, (RtfHyperlink)content);
      else
      {
        // Emulator mode wraps loose objects in a paragraph element.
        if (emulator)
          writer.WriteStartElement("p", _nsMain);

        foreach (RtfObject obj in content)
        {
          WriteObject(writer, obj);
        }

        if (emulator)
          writer.WriteEndElement();
      }
    }

    private void WriteTable(XmlWriter writer, RtfTable table)
    {
      writer.WriteStartElement("tbl", _nsMain);

      writer.WriteStartElement("tblPr", _nsMain);
      // The style is referenced only when it is registered in the document's style collection.
      if (table.Style != null && _document.Inner.Styles.Contains(table.Style))
      {
        writer.WriteStartElement("tblStyle", _nsMain);
        writer.WriteAttributeString("w", "val", _nsMain, table.Style.Name);
        writer.WriteEndElement();
      }

      // A negative width writes no tblW. A width of zero is written with type auto.
      if (table.Width >= 0)
      {
        writer.WriteStartElement("tblW", _nsMain);
        writer.WriteAttributeString("w", "w", _nsMain, PointToTwips(table.Width));
        if (table.Width == 0)
          writer.WriteAttributeString("w", "type", _nsMain, "auto");
        writer.WriteEndElement();
      }

      var result = string.Empty;
      switch (table.Alignment)
      {
        case ContentAlignment.TopCenter:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.BottomCenter:
          result = "center";
          break;
        case ContentAlignment.TopRight:
        case ContentAlignment.MiddleRight:
        case ContentAlignment.BottomRight:
          result = "right";
          break;
      }
      if (!string.IsNullOrEmpty(result))
      {
        writer.WriteStartElement("jc", _nsMain);
        writer.WriteAttributeString("w", "val", _nsMain, result);
        writer.WriteEndElement();
      }

      writer.WriteStartElement("tblInd", _nsMain);
      writer.WriteAttributeString("w", "w", _nsMain, "78");
      writer.WriteAttributeString("w", "type", _nsMain, "dxa");
      writer.WriteEndElement();

      // Explicit borders are written only when no style is set, so a style's borders are not
      // overridden.
      if (table.Style == null)
        WriteBorders(writer, "tblBorders", table);

      writer.WriteStartElement("tblLayout", _nsMain);
      writer.WriteAttributeString("w", "type", _nsMain, "fixed");
      writer.WriteEndElement();

      writer.WriteEndElement();

      // Positions holds the x coordinates of the grid lines in points and always starts at 0. With
      // explicit widths 50, 30 and 20 it becomes 0, 50, 80, 100, which gives three gridCol entries
      // of 50, 30 and 20.
      List<float> positions = new List<float>();
      positions.Add(0);
      if (table.Widths.Count > 0)
      {
        float x = 0;
        for (int i = 0; i < table.Widths.Count; i++)
        {
          x += table.Widths[i];
          positions.Add(x);
        }
      }
      else
      {
        for (int i = 0; i < table.Rows.Count; i++)
        {
          float x = 0;
          for (int j = 0; j < table.ColumnCount; j++)
          {
            RtfCell cell = table[i, j];
            if (cell != null && cell.IsVisible)
            {
              float w = cell.Width;
              if (w > 0)
              {
                int index = -1;
                x += w;
                // Boundaries closer than 2 points count as the same grid line. Slightly different
                // cell widths across rows therefore share a column instead of adding a sliver
                // column. For example, with an edge already at 100, a new edge at 101.5 is matched
                // and nothing is added.
                for (int k = 0; k < positions.Count; k++)
                {
                  if (Math.Abs(positions[k] - x) < 2.0)
                  {
                    index = k;
                    break;
                  }
                }

                if (index < 0)
                  positions.Add(x);
              }
            }
          }
        }
        // Edges are gathered row by row, so they come out of order. Sorting makes the differences
        // written to tblGrid positive and left to right.
        positions.Sort();
      }

      writer.WriteStartElement("tblGrid", _nsMain);
      float last = positions[0];
      for (int i = 1; i < positions.Count; i++)
      {
        float w = positions[i] - last;
        writer.WriteStartElement("gridCol", _nsMain);
        writer.WriteAttributeString("w", "w", _nsMain, PointToTwips(w));
        writer.WriteEndElement();

        last = positions[i];
      }
      writer.WriteEndElement();

      for (int i = 0; i < table.Rows.Count; i++)
        WriteRow(writer, table.Rows[i], positions);

      writer.WriteEndElement();
    }

    private void WriteRow(XmlWriter writer, RtfRow row, List<float> positions)
    {
      writer.WriteStartElement("tr", _nsMain);

      writer.WriteAttributeString("w", "rsidR", _nsMain, "00000000");
      writer.WriteAttributeString("w", "rsidRPr", _nsMain, "00C871B3");

      writer.WriteStartElement("tblPrEx", _nsMain);

      if (row.Table.Style != null && _document.Inner.Styles.Contains(row.Table.Style))
      {
        writer.WriteStartElement("tblStyle", _nsMain);
        writer.WriteAttributeString("w", "val", _nsMain, row.Table.Style.Name);
        writer.WriteEndElement();
      }

      writer.WriteStartElement("tblCellMar", _nsMain);

      writer.WriteStartElement("top", _nsMain);
      writer.WriteAttributeString("w", "w", _nsMain, row.TopCellSpacing.ToString(System.Globalization.CultureInfo.InvariantCulture));
      writer.WriteAttributeString("w", "type", _nsMain, "dxa");
      writer.WriteEndElement();

      writer.WriteStartElement("bottom", _nsMain);
      writer.WriteAttributeString("w", "w", _nsMain, row.BottomCellSpacing.ToString(System.Globalization.CultureInfo.InvariantCulture));
      writer.WriteAttributeString("w", "type", _nsMain, "dxa");
      writer.WriteEndElement();

      writer.WriteEndElement(); // tblCellMar

      writer.WriteEndElement(); // tblPrEx

      // The rightmost grid line is the full table width. The row reduces it when WidthPercent is
      // below 100.
      float tableWidth = positions[positions.Count - 1];

      if (row.Height != 0 || row.WidthPercent != 100)
      {
        writer.WriteStartElement("trPr", _nsMain);

        if (row.Height != 0)
        {
          writer.WriteStartElement("trHeight", _nsMain);
          // A nonzero height below 1 point is raised to 1 point before conversion to twips.
          writer.WriteAttributeString("w", "val", _nsMain, PointToTwips(Math.Max(1, row.Height)));
          writer.WriteEndElement();
        }

        if (row.WidthPercent != 100)
        {
          // Whatever the percentage leaves out is written as one trailing grid column of that
          // width. For example, a 400 point table at 75% gets wAfter of 100 points, and 300 points
          // remain for the cells.
          float w = tableWidth * (1 - row.WidthPercent / 100f);
          tableWidth -= w;
          
          writer.WriteStartElement("gridAfter", _nsMain);
          writer.WriteAttributeString("w", "val", _nsMain, "1");
          writer.WriteEndElement();
          
          writer.WriteStartElement("wAfter", _nsMain);
          writer.WriteAttributeString("w", "val", _nsMain, PointToTwips(w));
          writer.WriteAttributeString("w", "type", _nsMain, "dxa");
          writer.WriteEndElement();
        }

        writer.WriteEndElement(); // trPr
      }

      var result = string.Empty;
      switch (row.Alignment)
      {
        case ContentAlignment.TopCenter:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.BottomCenter:
          result = "center";
          break;
        case ContentAlignment.TopRight:
        case ContentAlignment.MiddleRight:
        case ContentAlignment.BottomRight:
          result = "right";
          break;
      }
      if (!string.IsNullOrEmpty(result))
      {
        writer.WriteStartElement("jc", _nsMain);
        writer.WriteAttributeString("w", "val", _nsMain, result);
        writer.WriteEndElement();
      }

      float position = 0;
      // No more than 63 cells of a row are written. Any cells past that limit are dropped from the
      // output.
      for (int i = 0; i < Math.Min(63, row.Cells.Count);)
      {
        RtfCell cell = row.Cells[i];

        // WriteCell returns the left edge of the next cell, taken from the grid position after the
        // columns this cell spans, so the next cell starts on a grid line rather than at an
        // accumulated sum of widths.
        position = WriteCell(writer, cell, position, tableWidth, positions);

        RtfCell cell2 = cell;
        if (!cell2.IsVisible)
          cell2 = cell2.MergedCell;

        // Cells covered by a horizontal merge are skipped by advancing past the span of the
        // merge's first cell. For a hidden cell the span is read from its MergedCell. The step is
        // at least one, so a MergedColumns of zero cannot stall the loop.
        i += Math.Max(cell2.MergedColumns, 1);
      }

      writer.WriteEndElement(); // tr
    }

    private float WriteCell(XmlWriter writer, RtfCell cell, float position, float width, List<float> positions)
    {
      writer.WriteStartElement("tc", _nsMain);
      writer.WriteStartElement("tcPr", _nsMain);

      float cellWidth = cell.Width;

      writer.WriteStartElement("tcW", _nsMain);
      writer.WriteAttributeString("w", "w", _nsMain, PointToTwips(cellWidth));
      writer.WriteAttributeString("w", "type", _nsMain, "dxa");
      writer.WriteEndElement();

      // The tcW value uses the cell's own width. The span measurement and the returned position
      // use the merged cell's width when one exists.
      if (cell.MergedCell != null)
        cellWidth = cell.MergedCell.Width;

      int colSpan = 0;
      int k = cell.Index;
      // ColSpan counts the grid columns between this cell's left edge and its right edge, with the
      // same 2 point tolerance. Columns ending at or before the left edge are skipped. Counting
      // stops at the first column whose edge reaches the cell's right edge.
      for (int i = k; i < positions.Count; i++)
      {
        if (position >= positions[i] - 2)
          continue;

        colSpan++;

        if (position + cellWidth <= positions[i] + 2)
          break;        
      }

      // For the first cell of a horizontal or combined merge, the stored MergedColumns replaces
      // the span measured from widths.
      if (cell.Merge == RtfMergeCellType.BothFirst || cell.Merge == RtfMergeCellType.HorizontalFirst)
        colSpan = cell.MergedColumns;

      if (colSpan > 1)
      {
        writer.WriteStartElement("gridSpan", _nsMain);
        writer.WriteAttributeString("w", "val", _nsMain, colSpan.ToString());
        writer.WriteEndElement();
      }

      // The first cell of a vertical merge gets vMerge="restart". Following cells get a bare
      // vMerge, which continues the merge.
      if (cell.Merge == RtfMergeCellType.VerticalFirst || cell.Merge == RtfMergeCellType.BothFirst ||
          cell.Merge == RtfMergeCellType.VerticalPrevious || cell.Merge == RtfMergeCellType.BothPrevious)
      {
        writer.WriteStartElement("vMerge", _nsMain);
        if (cell.Merge == RtfMergeCellType.VerticalFirst || cell.Merge == RtfMergeCellType.BothFirst)
          writer.WriteAttributeString("w", "val", _nsMain, "restart");
        writer.WriteEndElement();
      }

      RtfFilledObject filled;

      // A styled table keeps the style's borders and margins unless the cell has its own borders.
      if (cell.Table.Style == null || !cell.DefaultBorder)
      {
        WriteBorders(writer, "tcBorders", cell, true);
        WriteCellMargings(writer, "tcMar", cell);
      }

      // Shading comes from the first level that is not transparent: cell, then row, then table. If
      // all three are transparent, no shd element is written.
      if (!RtfColor.IsTransparent(cell.BackFilling))
        filled = cell;
      else if (!RtfColor.IsTransparent(cell.Row.BackFilling))
        filled = cell.Row;
      else
        filled = cell.Table;

      if (!RtfColor.IsTransparent(filled.BackFilling))
      {
        writer.WriteStartElement("shd", _nsMain);
        writer.WriteAttributeString("w", "val", _nsMain, GetPatternText(filled.Pattern));
        writer.WriteAttributeString("w", "color", _nsMain, GetColorText(filled.ForeFilling, Color.FromArgb(0, 255, 255, 255)));
        writer.WriteAttributeString("w", "fill", _nsMain, GetColorText(filled.BackFilling, Color.FromArgb(0, 255, 255, 255)));
        writer.WriteEndElement();
      }

      string result = string.Empty;
      switch (cell.Alignment)
      {
        case ContentAlignment.TopCenter:
        case ContentAlignment.TopRight:
        case ContentAlignment.TopLeft:
          break;
        case ContentAlignment.MiddleLeft:
        case ContentAlignment.MiddleCenter:
        case ContentAlignment.MiddleRight:
          result = "center";
          break;
        case ContentAlignment.BottomLeft:
        case ContentAlignment.BottomCenter:
        case ContentAlignment.BottomRight:
          result = "bottom";
          break;
      }
      if (!string.IsNullOrEmpty(result))
      {
        writer.WriteStartElement("vAlign", _nsMain);
        writer.WriteAttributeString("w", "val", _nsMain, result);
        writer.WriteEndElement();
      }

      if (cell.TextFlow != RtfTextFlow.LeftToRight)
      {
        writer.WriteStartElement("textDirection", _nsMain);
        writer.WriteAttributeString("w", "val", _nsMain, cell.TextFlow == RtfTextFlow.TopToBottom ? "tbRl" : "btLr");
        writer.WriteEndElement();
      }

      writer.WriteEndElement();

      // Each RtfString in a cell is wrapped in its own paragraph. A cell whose last item is not a
      // paragraph gets an empty paragraph appended, because a cell must end with a paragraph.
      if (cell.Content.Count > 0)
      {
        bool paragraph = false;
        foreach (RtfObject obj in cell.Content)
        {
          if (obj is RtfString)
          {
            writer.WriteStartElement("p", _nsMain);

            // write paragraph properties...
            writer.WriteStartElement("pPr", _nsMain);
            writer.WriteStartElement("widowControl", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "0");
            writer.WriteEndElement();

            writer.WriteStartElement("autoSpaceDN", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "0");
            writer.WriteEndElement();

            writer.WriteStartElement("adjustRightInd", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "0");
            writer.WriteEndElement();

            writer.WriteStartElement("spacing", _nsMain);
            writer.WriteAttributeString("w", "lineRule", _nsMain, "auto");
            writer.WriteAttributeString("w", "line", _nsMain, "240");
            writer.WriteAttributeString("w", "after", _nsMain, "0");
            writer.WriteEndElement();

            result = string.Empty;
            switch (cell.Alignment)
            {
              case ContentAlignment.TopCenter:
              case ContentAlignment.MiddleCenter:
              case ContentAlignment.BottomCenter:
                result = "center";
                break;
              case ContentAlignment.TopRight:
              case ContentAlignment.MiddleRight:
              case ContentAlignment.BottomRight:
                result = "right";
                break;
            }
            if (!string.IsNullOrEmpty(result))
            {
              writer.WriteStartElement("jc", _nsMain);
              writer.WriteAttributeString("w", "val", _nsMain, result);
              writer.WriteEndElement();
            }

            writer.WriteEndElement();

            WriteObject(writer, obj);

            writer.WriteEndElement(); // p

            paragraph = true;
          }
          else
          {
            paragraph = obj is RtfParagraph;
            WriteObject(writer, obj);
          }
        }

        // write dummy paragraph...
        if (!paragraph)
        {
          writer.WriteStartElement("p", _nsMain);
          writer.WriteEndElement();
        }
      }
      else
      {
        // An empty cell still gets one paragraph, using the document's current font and the cell's
        // fore color.
        RtfParagraph par = new RtfParagraph(cell);
        par.Font = this._document.CurrentFont;
        par.ForeFilling = cell.ForeFilling;
        WriteObject(writer, par);
      }

      writer.WriteEndElement();

      // K becomes the index of this cell's right edge. Past the last grid line, the next position
      // falls back to the left edge plus the width.
      k += Math.Max(1, colSpan);
      return k >= positions.Count ? position + cellWidth : positions[k];
    }

    private void WriteSectionProperties(XmlWriter writer, RtfSection section, bool last)
    {
      writer.WriteStartElement("sectPr", _nsMain);

      writer.WriteAttributeString("w", "rsidR", _nsMain, last ? "003E491C" : "00000000");
      // Page breaks are the default, so a type element is written only for other break kinds.
      if (section.SectionBreak != RtfSectionBreak.Default)
      {
        writer.WriteStartElement("type", _nsMain);
        switch (section.SectionBreak)
        {
          case RtfSectionBreak.Even: writer.WriteAttributeString("w", "val", _nsMain, "evenPage"); break;
          case RtfSectionBreak.None: writer.WriteAttributeString("w", "val", _nsMain, "continuous"); break;
          case RtfSectionBreak.Odd: writer.WriteAttributeString("w", "val", _nsMain, "oddPage"); break;
        }
        writer.WriteEndElement();
      }

      if (section.Header.Content.Count > 0)
      {
        var relation = this.SaveHeaderFooter(section.Header);
        // Relationship ids are 1-based positions in the domain's relation list, so a relation at
        // index 0 becomes rId1.
        var id = 1 + _relations[_domain].IndexOf(relation);

        writer.WriteStartElement("headerReference", _nsMain);
        writer.WriteAttributeString("w", "type", _nsMain, "default");
        writer.WriteAttributeString("r", "id", _nsOfficeRelationships, string.Format("rId{0}", id));
        writer.WriteEndElement();
      }

      if (section.Footer.Content.Count > 0)
      {
        var relation = this.SaveHeaderFooter(section.Footer);
        var id = 1 + _relations[_domain].IndexOf(relation);

        writer.WriteStartElement("footerReference", _nsMain);
        writer.WriteAttributeString("w", "type", _nsMain, "default");
        writer.WriteAttributeString("r", "id", _nsOfficeRelationships, string.Format("rId{0}", id));
        writer.WriteEndElement();
      }

      var size = section.PageSize;

      // Page size is converted from points to twips at 20 per point, then capped at 32767. For
      // example, a 1700 point height gives 34000, which is capped to 32767.
      int iWidth = (int)Math.Round(size.Width * 20);
      int iHeight = (int)Math.Round(size.Height * 20);

      iWidth = Math.Min(iWidth, 32767);
      iHeight = Math.Min(iHeight, 32767);

      writer.WriteStartElement("pgSz", _nsMain);
      writer.WriteAttributeString("w", "w", _nsMain, iWidth.ToString());
      writer.WriteAttributeString("w", "h", _nsMain, iHeight.ToString());
      // Orientation is landscape only when the width is strictly greater than the height.
      if (size.Width > size.Height)
        writer.WriteAttributeString("w", "orient", _nsMain, "landscape");
      writer.WriteEndElement();

      writer.WriteStartElement("pgMar", _nsMain);
      writer.WriteAttributeString("w", "top", _nsMain, PointToTwips(section.TopMargin));
      writer.WriteAttributeString("w", "right", _nsMain, PointToTwips(section.RightMargin));
      writer.WriteAttributeString("w", "bottom", _nsMain, PointToTwips(section.BottomMargin));
      writer.WriteAttributeString("w", "left", _nsMain, PointToTwips(section.LeftMargin));
      writer.WriteAttributeString("w", "header", _nsMain, PointToTwips(section.HeaderY));
      writer.WriteAttributeString("w", "footer", _nsMain, PointToTwips(section.FooterY));
      writer.WriteAttributeString("w", "gutter", _nsMain, "0");
      writer.WriteEndElement();

      if (section.TopBorderWidth > 0 || section.BottomBorderWidth > 0 || section.LeftBorderWidth > 0 || section.RightBorderWidth > 0)
        WriteBorders(writer, "pgBorders", section);

      writer.WriteStartElement("cols", _nsMain);

      int colCount = section.Columns.Count;
      bool specified = false;

      if (colCount > 0)
        writer.WriteAttributeString("w", "num", _nsMain, section.Columns.Count.ToString());

      writer.WriteAttributeString("w", "space", _nsMain, PointToTwips(section.ColumnsX));

      // Per-column col elements are written only when at least one column has an explicit width;
      // -1 means the width is unset. The last column gets no space attribute.
      for (int i = 0; i < colCount; i++)
      {
        if (section.Columns[i].Width != -1)
        {
          specified = true;
          break;
        }
      }

      if (specified)
      {
        for (int i = 0; i < colCount; i++)
        {
          RtfColumn col = section.Columns[i];
          writer.WriteStartElement("col", _nsMain);
          if (col.Width != -1)
            writer.WriteAttributeString("w", "w", _nsMain, PointToTwips(col.Width));
          if (i < colCount - 1)
            writer.WriteAttributeString("w", "space", _nsMain, PointToTwips(col.RightSpacing));
          writer.WriteEndElement();
        }
      }

      writer.WriteEndElement();

      writer.WriteStartElement("docGrid", _nsMain);
      writer.WriteAttributeString("w", "linePitch", _nsMain, "360");
      writer.WriteEndElement();

      writer.WriteEndElement();
    }

    private void WriteSection(XmlWriter writer, RtfSection section, bool last = true)
    {
      RtfParagraph tempPar = null;
      List<RtfSection> innerSections = new List<RtfSection>();

      var toc = section.TocField;
      foreach (RtfObject obj in section.Content)
      {
        if (obj is RtfHeaderFooter)
          continue;

        if (obj is RtfSection)
        {
          innerSections.Add((RtfSection)obj);
        }
        else if (!obj.IsEmpty)
        {
          // Consecutive inline items are gathered into one paragraph. It is flushed when a block
          // item appears or when the content ends.
          if (obj.IsParContent)
          {
            if (tempPar == null)
              tempPar = new RtfParagraph(section);
            if (obj is RtfPicture)
              tempPar.Alignment = ((RtfPicture)obj).Alignment;
            tempPar.Add(obj);
          }
          else
          {
            if (tempPar != null)
            {
              WriteObject(writer, tempPar);
              tempPar = null;
              // A line break that directly follows a flushed paragraph is dropped, since the flush
              // has already ended the line.
              if (obj is RtfLineBreak)
                continue;
            }
            WriteObject(writer, obj);
          }
        }
      }

      if (tempPar != null)
        WriteObject(writer, tempPar);

      // Only the final section without nested sections writes sectPr at body level. Every other
      // section embeds it inside an empty paragraph's pPr as a section break.
      last &= innerSections.Count == 0;
      if (!last)
      {
        writer.WriteStartElement("p", _nsMain);
        writer.WriteStartElement("pPr", _nsMain);
        WriteBorders(writer, "bBdr", section);
      }

      WriteSectionProperties(writer, section, last);

      if (!last)
      {
        writer.WriteEndElement();
        writer.WriteEndElement();
      }

      // A table of contents field opened for the section is closed after its section properties.
      if (toc != null)
      {
        writer.WriteStartElement("p", _nsMain);
        WriteFieldBlock(writer, toc, FieldCharType.End);
        writer.WriteEndElement();
      }

      // save inner sections...
      if (section is RtfInnerDocument)
      {
        for (int i = 0; i < innerSections.Count; i++)
          WriteSection(writer, innerSections[i], i == innerSections.Count - 1);
      }
    }

    private void WriteCellMargings(XmlWriter writer, string name, RtfCell cell)
    {
      // Cell margins are written only when at least one padding is positive.
      if (cell.LeftPadding > 0 || cell.RightPadding > 0 || cell.TopPadding > 0 || cell.BottomPadding > 0)
      {
        writer.WriteStartElement(name, _nsMain);

        writer.WriteStartElement("top", _nsMain);
        writer.WriteAttributeString("w", "w", _nsMain, PointToTwips(cell.TopPadding));
        writer.WriteAttributeString("w", "type", _nsMain, "dxa");
        writer.WriteEndElement();

        writer.WriteStartElement("left", _nsMain);
        writer.WriteAttributeString("w", "w", _nsMain, PointToTwips(cell.LeftPadding));
        writer.WriteAttributeString("w", "type", _nsMain, "dxa");
        writer.WriteEndElement();

        writer.WriteStartElement("bottom", _nsMain);
        writer.WriteAttributeString("w", "w", _nsMain, PointToTwips(cell.BottomPadding));
        writer.WriteAttributeString("w", "type", _nsMain, "dxa");
        writer.WriteEndElement();

        writer.WriteStartElement("right", _nsMain);
        writer.WriteAttributeString("w", "w", _nsMain, PointToTwips(cell.RightPadding));
        writer.WriteAttributeString("w", "type", _nsMain, "dxa");
        writer.WriteEndElement();

        writer.WriteEndElement();
      }
    }

    private void WriteBorders(XmlWriter writer, string name, RtfBorderObject bo)
    {
      WriteBorders(writer, name, bo, false);
    }

    #endregion
  }
}
