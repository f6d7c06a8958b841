/*
 * Renders a grid model into a paginated PDF and writes it to a stream. Export builds a
 * PdfDocument, optionally scales it so the grid width fills the page, then DrawGrid loops page by
 * page: ExportContext.PageStart works out which body rows fit, and DrawPage draws the grid style,
 * header, body rows, leftover cell parts from the previous page and the footer, then advances the
 * row index. Drawing is positional through shared ExportContext state: AvaliableArea is the free
 * space left on the page, and ContentArea is the rectangle being drawn into. Cells cut at the page
 * bottom queue a renderer that draws their remainder on the next page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Web.UI.WebControls;
using C1.TorveRex;
using C1.Web.Wijmo.ExportService.Exporters;
using C1.Web.Wijmo.ExportService.Grid.Models;
using C1.Web.Wijmo.ExportService.Licenses;
using GridSchema = C1.Web.Wijmo.ExportService.Grid.Models.Grid;
using PdfSetting = C1.Web.Wijmo.ExportService.Grid.Models.GridPdfSetting;
using Style = C1.Web.Wijmo.ExportService.Grid.Models.Style;
 
namespace C1.Web.Wijmo.ExportService.Grid.Exporters
{
    internal class PdfExporter : IExporter<GridSchema>
    {
        /// <summary>
        /// Per-export pagination state, shared by every draw method for one document; a fresh
        /// instance is needed per export because the row, page and renderer state is never reset
        /// between grids.
        /// </summary>
        private class ExportContext
        {
            private readonly List<float> _colWidths;
            private readonly GridSchema _grid;
            /// <summary>
            /// Rectangle from the page's top-left down to the height used by this page's header,
            /// body and footer; EnsureInPageLayout clips cells to its bottom.
            /// </summary>
            private RectangleF _currentPageContentArea;
            /// <summary>
            /// Whole printable page area, read once from the PdfDocument when the context is built,
            /// after Export has applied any scale; each page layout restarts from it.
            /// </summary>
            private RectangleF _defaultAvaliableArea;
            private readonly bool _repeatHeader;
            /// <summary>
            /// Rest-cell renderers queued while drawing the current page; PageStart hands them to
            /// LastPageRestCellRenderers so they are replayed on the following page.
            /// </summary>
            private readonly List<Action<ExportContext, PdfDocument>> _currentPageRestCellRenderers;

            public ExportContext(PdfDocument pdf, GridSchema grid)
            {
                _grid = grid;
                _colWidths = grid.ColWidths;
                _repeatHeader = grid.ExportSetting.Pdf.RepeatHeader;
                _defaultAvaliableArea = pdf.GetRectangle();

                ColumnCount = _colWidths.Count;
                LastPageRestCellRenderers = new List<Action<ExportContext, PdfDocument>>();
                _currentPageRestCellRenderers = new List<Action<ExportContext, PdfDocument>>();
            }

            public int ColumnCount
            {
                get; 
                private set;
            }

            public bool NeedDrawHeader
            {
                get; 
                private set;
            }

            public bool NeedDrawFooter
            {
                get; 
                private set;
            }

            /// <summary>
            /// It'll be set only after Next page layout is calculated.
            /// </summary>
            public int CurrentGridBodyRowIndex
            {
                get; 
                set;
            }

            /// <summary>
            /// It'll be set only after Next page layout is calculated.
            /// </summary>
            public int CurrentPdfPageIndex
            {
                get; 
                set;
            }

            /// <summary>
            /// Sum of the placed heights of this page's body rows; an oversized row counts only the
            /// part that fits.
            /// </summary>
            public float CurrentPageBodyHeight
            {
                get; 
                private set;
            }

            public float CurrentPageAllContentHeight
            {
                get
                {
                    return _currentPageContentArea.Height;
                }
            }

            public int CurrentPageBodyRowStart
            {
                get; 
                private set;
            }

            public int CurrentPageBodyRowCount
            {
                get; 
                private set;
            }

            /// <summary>
            /// Space still free on the page; its Top is where the next section, row or cell starts,
            /// and FlushContentArea moves it down.
            /// </summary>
            public RectangleF AvaliableArea
            {
                get; 
                set;
            }

            /// <summary>
            /// Rectangle the current section, row or cell draws into; DrawCell overwrites it with
            /// the cell rectangle, so callers reset it before flushing.
            /// </summary>
            public RectangleF ContentArea
            {
                get; 
                set;
            }

            /// <summary>
            /// Anchors the content rectangle at the free area's top-left, but uses the grid's width
            /// rather than the free area's width.
            /// </summary>
            public void SetContentArea(float height)
            {
                ContentArea = new RectangleF(AvaliableArea.Location, new SizeF(_grid.Width, height));
            }

            /// <summary>
            /// Consumes the drawn height, e.g. free area top 36 and height 700 with content height
            /// 50 gives top 86 and height 650; the height is clamped at 0. It then leaves a
            /// zero-height content area, so a second flush moves nothing.
            /// </summary>
            public void FlushContentArea()
            {
                var newAvailableArea = AvaliableArea;
                newAvailableArea.Offset(0, ContentArea.Height);
                newAvailableArea.Height = Math.Max(0, newAvailableArea.Height - ContentArea.Height);
                AvaliableArea = newAvailableArea;
                SetContentArea(0);
            }

            /// <summary>
            /// Order matters: renderers queued on the previous page must be moved out before this
            /// page's drawing queues new ones, and layout must run before DrawPage reads the
            /// header, footer and body figures.
            /// </summary>
            public void PageStart()
            {
                LastPageRestCellRenderers.Clear();
                LastPageRestCellRenderers.AddRange(_currentPageRestCellRenderers);
                _currentPageRestCellRenderers.Clear();
                CalculatePageLayout();
            }

            /// <summary>
            /// Greedily fills one page from CurrentGridBodyRowIndex. Example: page height 700,
            /// header 50, rows of 300, 300 and 300 place rows 0 and 1 (total 650), then break on
            /// row 2 since 950 &gt; 700. The body height is 600 with 2 rows, no footer is drawn,
            /// and the next page starts at row 2.
            /// </summary>
            private void CalculatePageLayout()
            {
                NeedDrawHeader = NeedDrawFooter = false;
                AvaliableArea = _defaultAvaliableArea;
                SetContentArea(0);
                CurrentPageBodyRowStart = CurrentGridBodyRowIndex;
                // Running height used on this page (header plus placed rows plus footer), despite
                // its name.
                var pdfAllPagesSize = 0f;
                var pdfOnePageSize = _defaultAvaliableArea.Height;

                // The header is added on the first page, or on every page when RepeatHeader is
                // set, without checking that it fits.
                if ((_repeatHeader || CurrentPdfPageIndex == 0) && _grid.Header != null && _grid.Header.Rows != null)
                {
                    pdfAllPagesSize += _grid.Header.Height;
                    NeedDrawHeader = true;
                }

                var i = CurrentPageBodyRowStart;
                int rowCount = 0;
                CurrentPageBodyHeight = 0;
                CurrentPageBodyRowCount = 0;
                if (_grid.Body != null && _grid.Body.Rows != null)
                {
                    var rows = _grid.Body.Rows;
                    rowCount = rows.Count;
                    for (; i < rowCount; i++)
                    {
                        var bodyRowHeight = rows[i].Height;
                        // A row that would overflow the page is left for the next page, unless no
                        // body row is on this page yet. The i-- keeps i on the last row that fit.
                        if (bodyRowHeight + pdfAllPagesSize > pdfOnePageSize && CurrentPageBodyRowCount > 0)
                        {
                            // After the decrement, i never reaches rowCount - 1 on a break, so the
                            // footer test below passes only when the loop ran past the last row.
                            i--;
                            break;
                        }
                        // A row taller than an empty page is placed anyway and cut at the page bottom.
                        float placedHeight = Math.Min(bodyRowHeight, Math.Max(0, pdfOnePageSize - pdfAllPagesSize));
                        // Example: page 700, header 50, first row 900 tall gives placedHeight
                        // min(900, 650) = 650. The cells are then clipped in DrawCell, and their
                        // 250-point remainder goes to the next page.
                        pdfAllPagesSize += placedHeight;
                        CurrentPageBodyHeight += placedHeight;
                        CurrentPageBodyRowCount++;
                        // try next row
                    }
                }

                // The footer is added only on a page that holds every remaining body row and still
                // has room for the footer's full height; with no body rows, i is 0 and rowCount is
                // 0, so only the fit test applies.
                if (i >= rowCount - 1 &&
                     _grid.Footer != null && _grid.Footer.Rows != null &&
                     _grid.Footer.Height + pdfAllPagesSize <= pdfOnePageSize)
                {
                    pdfAllPagesSize += _grid.Footer.Height;
                    NeedDrawFooter = true;
                }

                // Copies the default area's position, since AvaliableArea was just reset to it,
                // and keeps only the height actually used.
                _currentPageContentArea = AvaliableArea;
                _currentPageContentArea.Height = pdfAllPagesSize;
            }

            /// <summary>
            /// Sums the widths of the columns left of the cell and uses the sum as the cell's x
            /// coordinate. Example: widths 50, 80 and 120 with ColIndex 2 give 130.
            /// </summary>
            public float GetCellColOffset(Cell cell)
            {
                return _colWidths.Take(cell.ColIndex).Sum();
            }

            /// <summary>
            /// Trims a rectangle so it ends at the page content bottom. Example: content bottom 736
            /// and a cell at top 600 with height 200 (bottom 800) give height 136; DrawCell treats
            /// the cut 64 as the rest height.
            /// </summary>
            public RectangleF EnsureInPageLayout(RectangleF contentArea)
            {
                if (contentArea.Bottom <= _currentPageContentArea.Bottom)
                {
                    return contentArea;
                }

                var restHeight = contentArea.Bottom - _currentPageContentArea.Bottom;
                return new RectangleF(contentArea.Location, new SizeF(contentArea.Width, contentArea.Height - restHeight));
            }

            /// <summary>
            /// Draws the continuation of a cut cell on a new page: a clone whose height is the
            /// leftover height. Content is kept only if some remains past the previous offset.
            /// Otherwise the clone is drawn empty, with just its row and cell borders and
            /// backgrounds.
            /// </summary>
            private static void RenderRestCellPart(ExportContext context, PdfDocument pdf, Cell originalCell, Row originalRow, float restHeight, float offset)
            {
                var colInfo = originalCell.ColInfo;
                var colType = colInfo == null ? ColType.Text : colInfo.Type;
                var restCell = Cell.Clone(originalCell);
                restCell.Height = restHeight;
                // Column types not listed in the switch, such as CheckBox, leave hasValue false,
                // so only the cell frame is repeated.
                bool hasValue = false;
                switch (colType)
                {
                    case ColType.Image:
                        var imageInfo = originalCell.Value as ImageInfo;
                        if (imageInfo != null && imageInfo.Image != null)
                        {
                            // The image offset is the negative amount already shown. Example:
                            // height 100 and offset -60 give 40 > 0, so 40 points of image remain.
                            hasValue = (imageInfo.Height ?? Utils.HeightInPt(imageInfo.Image)) + offset > 0;
                        }
                        break;
                    case ColType.Html:
                        if (originalCell.Value != null)
                        {
                            // HTML has no good way to calculate rest height, so keep as it is.
                            hasValue = true; 
                        }
                        break;
                    case ColType.Text:
                        if (!string.IsNullOrEmpty(originalCell.Text))
                        {
                            // Treats the offset returned by the earlier text draw as a character
                            // position; content remains only while the text is longer than it.
                            hasValue = originalCell.Text.Length > offset;
                        }
                        break;
                    case ColType.Link:
                        var linkInfo = originalCell.Value as LinkInfo;
                        if (linkInfo != null && linkInfo.Text != null)
                        {
                            hasValue = linkInfo.Text.Length > offset;
                        }
                        break;
                }

                // Clearing ColInfo routes the clone through the text branch of DrawCell with null
                // text, which draws nothing.
                if (!hasValue)
                {
                    restCell.Value = null;
                    restCell.Text = null;
                    restCell.ColInfo = null;
                    restCell.Offset = 0;
                }
                else
                {
                    if(restCell.Style == null)
                    {
                        restCell.Style = new Style();
                    }

                    restCell.Offset = offset;
                    // The continuation is pinned to the top so it starts right at the top of the
                    // body area on the new page.
                    restCell.Style.VerticalAlign = VerticalAlign.Top;
                }

                // DrawCell positions the clone at AvaliableArea.Top, which DrawPage sets to the
                // body rectangle's top while replaying, and may queue yet another remainder if the
                // clone is still too tall.
                PdfExporter.DrawCell(context, pdf, restCell, originalRow);
            }

            public List<Action<ExportContext, PdfDocument>> LastPageRestCellRenderers
            {
                get; 
                private set;
            }

            /// <summary>
            /// Captures the row, cell, leftover height and the offset the draw returned in a
            /// closure for the next page; nothing is drawn here.
            /// </summary>
            internal void RegisterRestCell(Row row, Cell cell, float restHeight, float newOffset)
            {
                Action<ExportContext, PdfDocument> restCellRenderer = (context, pdf) =>
                {
                    RenderRestCellPart(context, pdf, cell, row, restHeight, newOffset);
                };
                _currentPageRestCellRenderers.Add(restCellRenderer);
            }
        }

        private const int CheckBoxBorderWidth = 1;
        private const int CheckBoxMarkerWidth = 2;
        private static readonly SizeF DefaultCheckBoxSize = new SizeF(10f, 10f);
        private static readonly Color CheckBoxBackColor = Color.Gray;
        private static readonly Color CheckBoxForeColor = Color.Black;
        private const float CheckBoxCornerRadiusRatio = 0.2f;
        private const HorizontalAlign CheckBoxHAlign = HorizontalAlign.Center;
        private const VerticalAlign CheckBoxVAlign = VerticalAlign.Middle;

        /// <summary>
        /// Builds the PDF from the grid's PDF settings, lays out and draws all pages, then saves to
        /// the caller's stream, which it does not close.
        /// </summary>
        public void Export(GridSchema grid, Stream outputStream)
        {
            var setting = grid.ExportSetting.Pdf;
            var pdf = new PdfDocument(setting);
            if (setting.AutoFitWidth)
            {
                // Example: page width 540 and grid width 720 give a scale of 0.75.
                var ratio = (float)(pdf.GetRectangle().Width / grid.Width);
                pdf.Scale = ratio;
            }
            DrawGrid(new ExportContext(pdf, grid), pdf, grid);
            pdf.Save(outputStream);
        }

        #region Draw Grid

        /// <summary>
        /// Draws one PDF page per pass until every body row has been assigned; with zero body rows
        /// the loop body never runs.
        /// </summary>
        private static void DrawGrid(ExportContext context, PdfDocument pdf, GridSchema grid)
        {
            var bodyRowCount = grid.Body.Rows.Count;
            context.CurrentPdfPageIndex = 0;
            context.CurrentGridBodyRowIndex = 0;
            while (context.CurrentGridBodyRowIndex < bodyRowCount)
            {
                // The document starts with one page, so a new page is added only from the second
                // pass on.
                if (context.CurrentPdfPageIndex != 0)
                {
                    pdf.NewPage();
                }

                context.PageStart();
                DrawPage(context, pdf, grid);
                context.CurrentPdfPageIndex++;
            }
        }

        /// <summary>
        /// Draws in vertical order: the grid frame over the whole used height, then the header,
        /// body, replayed rest cells and footer. Each section flush moves AvaliableArea down for
        /// the next one.
        /// </summary>
        private static void DrawPage(ExportContext context, PdfDocument pdf, GridSchema grid)
        {
            // Gives DrawStyle a rectangle covering header, body and footer so the grid's own
            // border and background frame all of them.
            context.SetContentArea(context.CurrentPageAllContentHeight);

            DrawStyle(context, pdf, grid.Style);
            if (context.NeedDrawHeader)
            {
                DrawSection(context, pdf, grid.Header);
            }

            // Taken before the body is drawn, so its top is the body's top on this page.
            var bodyRect = new RectangleF(context.AvaliableArea.Location, new SizeF(context.AvaliableArea.Width, context.CurrentPageBodyHeight));
            DrawSection(context, pdf, grid.Body, context.CurrentPageBodyRowStart, context.CurrentPageBodyRowCount, context.CurrentPageBodyHeight);

            if (context.LastPageRestCellRenderers.Count > 0)
            {
                var oldAvailable = context.AvaliableArea;
                // DrawCell places cells at AvaliableArea.Top, so pointing it at the body rectangle
                // makes the replayed parts start at the top of the body, drawn after and on top of
                // this page's body rows.
                context.AvaliableArea = bodyRect; // hack CellOffset
                foreach (var restRenderDelegate in context.LastPageRestCellRenderers)
                {
                    restRenderDelegate(context, pdf);
                }
                context.AvaliableArea = oldAvailable;
            }

            if (context.NeedDrawFooter)
            {
                DrawSection(context, pdf, grid.Footer);
            }

            DrawTrialVersionInfo(pdf);
            // The next page starts after the rows placed here; DrawGrid's loop test reads this
            // value.
            context.CurrentGridBodyRowIndex = context.CurrentPageBodyRowStart + context.CurrentPageBodyRowCount;
        }

        /// <summary>
        /// Draws every row of a header or footer at its full declared height; a missing section or
        /// row list draws nothing and leaves the position unchanged.
        /// </summary>
        private static void DrawSection(ExportContext context, PdfDocument pdf, Section section)
        {
            if (section == null || section.Rows == null)
            {
                return;
            }

            DrawSection(context, pdf, section, 0, section.Rows.Count, section.Height);
        }

        /// <summary>
        /// Frames the section with its style over sectionHeight, then draws rows one after another.
        /// Each row flushes its own height, and the final flush adds only what is left in
        /// ContentArea (the full sectionHeight when no row was drawn).
        /// </summary>
        private static void DrawSection(ExportContext context, PdfDocument pdf, Section section, int rowStart, int rowCount, float sectionHeight)
        {
            context.SetContentArea(sectionHeight);
            DrawStyle(context, pdf, section.Style);
            for (int i = rowStart; i < rowCount + rowStart; i++)
            {
                DrawRow(context, pdf, section.Rows[i]);
            }
            context.FlushContentArea();
        }

        /// <summary>
        /// A null row or cell list returns before any flush, so the row takes up no vertical space.
        /// </summary>
        private static void DrawRow(ExportContext context, PdfDocument pdf, Row row)
        {
            if (row == null || row.Cells == null)
            {
                return;
            }

            context.SetContentArea(row.Height);
            var cells = row.Cells;

            for (int i = 0, cellCount = cells.Count; i < cellCount; i++)
            {
                DrawCell(context, pdf, cells[i], row);
            }

            // Re-set because DrawCell replaced ContentArea with the last cell's rectangle; without
            // it the flush would advance by that cell's height, not the row's.
            context.SetContentArea(row.Height);
            context.FlushContentArea();
        }

        /// <summary>
        /// Draws one cell at its column offset on the current row top, clipped to the page. Row
        /// style is drawn first, then cell style, then content by column type; any clipped height
        /// is queued for the next page with the offset the content draw returned.
        /// </summary>
        private static void DrawCell(ExportContext context, PdfDocument pdf, Cell cell, Row row)
        {
            if (cell == null)
            {
                return;
            }

            var colOffset = context.GetCellColOffset(cell);
            // Ensure content height less that page height.
            var contentArea = new RectangleF(colOffset, context.AvaliableArea.Top, cell.Width, cell.Height);
            contentArea = context.EnsureInPageLayout(contentArea);
            context.ContentArea = contentArea;
            DrawRowStyleInCell(context, pdf, row, cell);
            DrawStyle(context, pdf, cell.Style);

            var newOffset = 0f;
            var colInfo = cell.ColInfo;
            if (colInfo == null)
            {
                newOffset = DrawTextCell(context, pdf, cell.Text, cell.Style, (int)cell.Offset);
            }
            else
            {
                switch (colInfo.Type)
                {
                    case ColType.Text:
                        newOffset = DrawTextCell(context, pdf, cell.Text, cell.Style, (int)cell.Offset);
                        break;

                    case ColType.Link:
                        newOffset = DrawLinkCell(context, pdf, cell.Value as LinkInfo, cell.Style, (int)cell.Offset);
                        break;

                    case ColType.Image:
                        newOffset = DrawImageCell(context, pdf, cell.Value as ImageInfo, cell.Style, cell.Offset);
                        break;

                    case ColType.CheckBox:
                        // Group header rows show the text of a checkbox column instead of a box.
                        if (row.Type == RowType.GroupHeader)
                        {
                            DrawTextCell(context, pdf, cell.Text, cell.Style, (int)cell.Offset);
                        }
                        else
                        {
                            DrawCheckBoxCell(context, pdf, cell.Value, cell.Style);
                        }
                        // Checkbox cells return here, so a cut checkbox cell queues no remainder.
                        return;

                    case ColType.Html:
                        newOffset = DrawHtmlCell(context, pdf, cell.Value as string, cell, (int)cell.Offset);
                        break;

                    default:
                        throw new ArgumentException("Not supported column type.");
                }
            }

            // Restore undrawed rows in the same page and draw it into next page.
            var restHeight = cell.Height - contentArea.Height;
            // restHeight is positive only when EnsureInPageLayout shortened the rectangle.
            if (restHeight > 0)
            {
                context.RegisterRestCell(row, cell, restHeight, newOffset);
            }
        }

        /// <summary>
        /// Wraps the HTML fragment in a one-cell table sized to the cell in PDF lengths and aligned
        /// by the cell style, then draws it at the given offset and returns the new offset.
        /// </summary>
        private static int DrawHtmlCell(ExportContext context, PdfDocument pdf, string html, Cell cell, int offset)
        {
            if (string.IsNullOrEmpty(html))
            {
                return 0;
            }

            var style = cell.Style;
            using (var brush = new SolidBrush(style.Color))
            {
                html = string.Format("<table cellspacing='0' ><tr><td style='width:{0}pt;height:{1}pt;text-align:{2};vertical-align:{3}'>{4}</td></tr></table>",
                    pdf.TransformLength(cell.Width), pdf.TransformLength(cell.Height),
                    Utils.ToHtml(style.TextAlign), Utils.ToHtml(style.VerticalAlign), html);

                return pdf.DrawStringHtml(html, style.SystemFont, brush, context.ContentArea, offset);
            }
        }

        /// <summary>
        /// Draws a fixed-size rounded box centred in the cell's inner area, then a check mark when
        /// the value is true; the box shrinks to the inner area if that is smaller.
        /// </summary>
        private static void DrawCheckBoxCell(ExportContext context, PdfDocument pdf, object value, Style style)
        {
            var innerArea = GetInnerContentArea(context, style);
            float checkboxWidth = Math.Min(DefaultCheckBoxSize.Width, innerArea.Width);
            float checkboxHeight = Math.Min(DefaultCheckBoxSize.Height, innerArea.Height);
            var boxLeft = innerArea.Left + Utils.GetLeftOffset(innerArea.Width, checkboxWidth, CheckBoxHAlign);
            var boxTop = innerArea.Top + Utils.GetTopOffset(innerArea.Height, checkboxHeight, CheckBoxVAlign);
            
            var checkboxRect = new RectangleF(boxLeft, boxTop, checkboxWidth, checkboxHeight);
            // Corners use 20% of each side, e.g. a 10 by 10 box gets a 2 by 2 radius.
            var checkboxRadiusSize = new SizeF(checkboxRect.Width * CheckBoxCornerRadiusRatio, checkboxRect.Height * CheckBoxCornerRadiusRatio);
            using (var backgroundBrush = new SolidBrush(CheckBoxBackColor))
            {
                pdf.FillRectangle(backgroundBrush, checkboxRect, checkboxRadiusSize);
            }

            using (var borderPen = new Pen(CheckBoxForeColor))
            {
                borderPen.Width = CheckBoxBorderWidth;
                pdf.DrawRectangle(borderPen, checkboxRect, checkboxRadiusSize);
            }

            // The value is unboxed as bool; null or false leaves the box empty.
            if (value == null || !((bool)value))
            {
                return;
            }

            // Three-point tick: left edge at mid height, bottom centre, then top-right corner.
            var checkedMarkPoints = new[]
            {
                new PointF(checkboxRect.Left, checkboxRect.Top + checkboxRect.Height / 2), 
                new PointF(checkboxRect.Left + checkboxRect.Width / 2, checkboxRect.Bottom), 
                new PointF(checkboxRect.Right, checkboxRect.Top) 
            };

            using (var checkmarkPen = new Pen(CheckBoxForeColor))
            {
                checkmarkPen.Width = CheckBoxMarkerWidth;
                pdf.DrawLines(checkmarkPen, checkedMarkPoints);
            }
        }

        /// <summary>
        /// Places the image by the cell's text and vertical alignment inside the inner area,
        /// shifted up by a negative offset on continuation pages, and passes the inner area with
        /// the image rectangle to DrawImage.
        /// </summary>
        private static float DrawImageCell(ExportContext context, PdfDocument pdf, ImageInfo imageInfo, Style style, float offset)
        {
            if (imageInfo == null || imageInfo.Image == null)
            {
                return 0;
            }

            var innerArea = GetInnerContentArea(context, style);

            // Explicit sizes from ImageInfo win; otherwise Utils derives the size in points from
            // the image.
            var imageWidth = imageInfo.Width ?? Utils.WidthInPt(imageInfo.Image);
            var imageHeight = imageInfo.Height ?? Utils.HeightInPt(imageInfo.Image);

            var imageLeft = innerArea.Left + Utils.GetLeftOffset(innerArea.Width, imageWidth, style.TextAlign);
            var imageTop = innerArea.Top + Utils.GetTopOffset(innerArea.Height, imageHeight, style.VerticalAlign);

            var imageRect = new RectangleF(imageLeft, imageTop + offset, imageWidth, imageHeight);
            pdf.DrawImage(imageInfo.Image, imageRect, innerArea);

            // Example: image top 440 and inner bottom 500 return -60; the next page draws the
            // image 60 points higher, so its lower part shows.
            return imageRect.Top - innerArea.Bottom;
        }

        private static int DrawLinkCell(ExportContext context, PdfDocument pdf, LinkInfo linkInfo, Style style, int offset)
        {
            if (linkInfo == null || string.IsNullOrEmpty(linkInfo.Text))
            {
                return 0;
            }

            // The link area covers the whole inner area, not just the text; without Href only
            // plain text is drawn.
            if (!string.IsNullOrEmpty(linkInfo.Href))
            {
                var innerArea = GetInnerContentArea(context, style);
                pdf.AddLink(linkInfo.Href, innerArea);
            }

            return DrawTextCell(context, pdf, linkInfo.Text, style, offset);
        }

        /// <summary>
        /// Returns 0 for empty text; otherwise it returns the offset PdfDocument.DrawString
        /// reports, which DrawCell stores for a continuation.
        /// </summary>
        private static int DrawTextCell(ExportContext context, PdfDocument pdf, string text, Style style, int offset)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }

            var innerArea = GetInnerContentArea(context, style);

            using (var brush = new SolidBrush(style.Color))
            {
                return pdf.DrawString(text, style.SystemFont, brush, innerArea, style.StringFormat, offset);
            }
        }

        /// <summary>
        /// Only left padding is applied. Example: content (100, 200, 80, 30) with PaddingLeft 5
        /// gives (105, 200, 75, 30).
        /// </summary>
        private static RectangleF GetInnerContentArea(ExportContext context, Style style)
        {
            var innerArea = context.ContentArea;
            if (style.PaddingLeft.HasValue)
            {
                innerArea = new RectangleF(innerArea.Left + style.PaddingLeft.Value, innerArea.Top, innerArea.Width - style.PaddingLeft.Value, innerArea.Height);
            }
            
            return innerArea;
        }

        /// <summary>
        /// The background is filled after the borders are stroked, over the same ContentArea.
        /// </summary>
        private static void DrawStyle(ExportContext context, PdfDocument pdf, Style style)
        {
            DrawBorders(context, pdf, style);
            DrawBackground(context, pdf, style);
        }

        /// <summary>
        /// Row border is only show in merged cell.
        /// </summary>
        private static void DrawRowStyleInCell(ExportContext context, PdfDocument pdf, Row row, Cell cell)
        {
            DrawRowBordersInCell(context, pdf, row, cell);
            DrawBackground(context, pdf, row.Style);
        }

        /// <summary>
        /// Row borders are drawn per cell. Top and bottom always follow the cell rectangle; right
        /// and left are drawn at full height only at the grid's outer edges. For merged cells
        /// spanning rows, they are drawn only below the first row.
        /// </summary>
        private static void DrawRowBordersInCell(ExportContext context, PdfDocument pdf, Row row, Cell cell)
        {
            var area = context.ContentArea;
            var style = row.Style;
            DrawBorder(pdf, style.BorderTopColor, style.BorderTopStyle, style.BorderTopWidth, new PointF(area.Left, area.Top), new PointF(area.Right, area.Top));
            // Example: ColIndex 1 and ColSpan 2 in a 3-column grid reach the last column.
            if (cell.ColIndex + cell.ColSpan == context.ColumnCount)
            {
                DrawBorder(pdf, style.BorderRightColor, style.BorderRightStyle, style.BorderRightWidth, new PointF(area.Right, area.Top), new PointF(area.Right, area.Bottom));
            }
            else if (cell.RowSpan > 1)
            {
                // For RowSpan 2, row height 20 and cell height 40, the line runs from top + 20 to
                // top + 40.
                DrawBorder(pdf, style.BorderRightColor, style.BorderRightStyle, style.BorderRightWidth, new PointF(area.Right, area.Top + row.Height), new PointF(area.Right, area.Bottom));
            }
            DrawBorder(pdf, style.BorderBottomColor, style.BorderBottomStyle, style.BorderBottomWidth, new PointF(area.Left, area.Bottom), new PointF(area.Right, area.Bottom));
            if (cell.ColIndex == 0)
            {
                DrawBorder(pdf, style.BorderLeftColor, style.BorderLeftStyle, style.BorderLeftWidth, new PointF(area.Left, area.Top), new PointF(area.Left, area.Bottom));
            }
            else if (cell.RowSpan > 1)
            {
                DrawBorder(pdf, style.BorderLeftColor, style.BorderLeftStyle, style.BorderLeftWidth, new PointF(area.Left, area.Top + row.Height), new PointF(area.Left, area.Bottom));
            }
        }

        /// <summary>
        /// Skips empty or transparent colours and otherwise fills the current ContentArea.
        /// </summary>
        private static void DrawBackground(ExportContext context, PdfDocument pdf, Style stlye)
        {
            var background = stlye.BackgroundColor;
            if ((background.IsEmpty || Utils.IsTransparent(background)))
            {
                return;
            }

            using (var brush = new SolidBrush(background))
            {
                pdf.FillRectangle(brush, context.ContentArea);
            }
        }

        private static void DrawBorders(ExportContext context, PdfDocument pdf, Style stlye)
        {
            var area = context.ContentArea;
            DrawBorder(pdf, stlye.BorderTopColor, stlye.BorderTopStyle, stlye.BorderTopWidth, new PointF(area.Left, area.Top), new PointF(area.Right, area.Top));
            DrawBorder(pdf, stlye.BorderRightColor, stlye.BorderRightStyle, stlye.BorderRightWidth, new PointF(area.Right, area.Top), new PointF(area.Right, area.Bottom));
            DrawBorder(pdf, stlye.BorderBottomColor, stlye.BorderBottomStyle, stlye.BorderBottomWidth, new PointF(area.Left, area.Bottom), new PointF(area.Right, area.Bottom));
            DrawBorder(pdf, stlye.BorderLeftColor, stlye.BorderLeftStyle, stlye.BorderLeftWidth, new PointF(area.Left, area.Top), new PointF(area.Left, area.Bottom));
        }

        /// <summary>
        /// Utils.IsEmptyBorder decides when nothing is drawn; otherwise width.Value is read, so a
        /// drawn border needs a width.
        /// </summary>
        private static void DrawBorder(PdfDocument pdf, Color color, BorderStyle? style, float? width, PointF start, PointF end)
        {
            if (Utils.IsEmptyBorder(color, style, width))
            {
                return;
            }

            using (var pen = new Pen(color))
            {
                pen.Width = width.Value;
                pen.DashStyle = Utils.ToPenDashStyle(style);
                // Round line caps on both ends; dotted borders get triangle dash caps, all others
                // flat.
                pen.SetLineCap(System.Drawing.Drawing2D.LineCap.Round,
                    System.Drawing.Drawing2D.LineCap.Round,
                    (style == BorderStyle.Dotted) ? System.Drawing.Drawing2D.DashCap.Triangle : System.Drawing.Drawing2D.DashCap.Flat);
                pdf.DrawLine(pen, start, end);
            }
        }

        private static void DrawTrialVersionInfo(PdfDocument pdf)
        {
            if (pdf == null)
            {
                return;
            }

            // Hands LicenseHelper a callback that draws text over the whole page rectangle at
            // scale 1, then restores the export scale so later drawing keeps the AutoFitWidth
            // ratio.
            LicenseHelper.DrawTrialVersionInfo((s, f, b, sf) =>
            {
                var ratio = pdf.Scale;
                pdf.Scale = 1;
                pdf.DrawString(s, f, b, pdf.GetRectangle(), sf, 0);
                pdf.Scale = ratio;
            });
        }

        #endregion
    }
}
