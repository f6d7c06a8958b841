/*
 * Prepares a deserialized export request for rendering by walking its grid once, header then body
 * then footer, and changing the models in place. A private context holds the run's state: the
 * current section, the column widths and the template rows met so far, reset per section. Each row
 * gets its indexes and may take style from an earlier template row. Each cell then takes style
 * from the matching template cell, gets column info, width and height, and has image or link
 * values turned into typed objects with absolute URLs.
 */
using System;
using System.Collections.Generic;
using C1.Web.Wijmo.ExportService.Grid.Models.ImageRes;
using C1.Web.Wijmo.ExportService.Models;
using C1.Web.Wijmo.ExportService.Utils;
using Newtonsoft.Json.Linq;

namespace C1.Web.Wijmo.ExportService.Grid.Models
{
    internal static class ExportSourceRunner
    {
        internal static void Run(ExportSource exportSource)
        {
            var model = exportSource.Grid;
            var context = new RunContext(exportSource);
            ApplyExportSetting(context, model);
            RunSection(context, model.Header);
            RunSection(context, model.Body);
            RunSection(context, model.Footer);
        }

        private static void ApplyExportSetting(RunContext context, Grid grid)
        {
            grid.ExportSetting = context.ExportSetting;
        }

        private static void RunSection(RunContext context, Section section)
        {
            var rows = section.Rows;
            if (rows == null || rows.Count == 0) return;
            context.SelectSection(section);
            var rowIndex = 0;
            // dataRowIndex counts plain data rows only: for [GroupHeader, Row, Row] the data rows
            // get 0 and 1 and the header gets -1, and this index's parity later picks the
            // alternate template.
            var dataRowIndex = -1;
            for (var m = rows.Count; rowIndex < m; rowIndex++)
            {
                var row = rows[rowIndex];
                row.Index = rowIndex;
                if (row.Type == RowType.Row)
                {
                    row.DataRowIndex = ++dataRowIndex;
                }
                else
                {
                    row.DataRowIndex = -1;
                }
                RunRow(context, row);
            }
        }

        private static void RunRow(RunContext context, Row row)
        {
            var cells = row.Cells;
            // A row without a cell list returns here, so it is neither mapped by column nor
            // registered as a template.
            if (cells == null) return;
            // Template rows register themselves and get null back; other rows get a template
            // registered earlier in the same section, so templates must come before the rows they
            // style.
            var template = context.GetAndRegisterTemplateRow(row);
            // Only unset row style values are filled; a null row style becomes the template's own
            // style object.
            if (template != null) row.Style = Style.WiseMerge(row.Style, template.Style);
            for (int i = 0, c = cells.Count; i < c; i++)
            {
                var cell = cells[i];
                // A ColIndex of -1 means the cell's position in the list; any other index is kept
                // as given.
                cell.ColIndex = cell.ColIndex == -1 ? i : cell.ColIndex;
                cell.DataRowIndex = row.DataRowIndex;
                cell.RowIndex = row.Index;
                // Mapping first lets later rows use this row as a template; the lookup itself
                // reads the template row's map, which was filled when that row ran.
                row.SetColumn(cell);
                var templateCell = context.GetTemplateCell(template, cell.ColIndex);
                RunCell(context, cells[i], templateCell);
            }
        }

        private static void RunCell(RunContext context, Cell cell, Cell template)
        {
            if (template != null)
            {
                cell.Style = Style.WiseMerge(cell.Style, template.Style);
            }
            cell.ColInfo = context.GetColInfo(cell);
            // Width and height sum the spanned columns and rows, so ColIndex, RowIndex and the
            // current section must already be set.
            cell.Width = context.GetCellWidth(cell);
            cell.Height = context.GetCellHeight(cell);
            ResolveCellValue(context, cell);
        }

        private static void ResolveCellValue(RunContext context, Cell cell)
        {
            var info = cell.ColInfo;
            if (info == null || cell.Value == null) return;
            var type = info.Type;
            switch (type)
            {
                // An image value is a JSON object with src and optional width and height, and
                // anything else becomes null; creating ImageInfo registers the resolved src with
                // the grid's image resources.
                case ColType.Image:
                    var image = cell.Value as JObject;
                    cell.Value = image == null ? null : new ImageInfo
                    {
                        Src = ResolveUrl((string)image["src"], context.EnvironmentInfo.BaseUrl),
                        Width = (float?)image["width"],
                        Height = (float?)image["height"],
                        Resources = context.ImageResources
                    };
                    break;
                // A link value is a JSON object with href and text; anything else becomes null.
                case ColType.Link:
                    var link = cell.Value as JObject;
                    cell.Value = link == null ? null : new LinkInfo
                    {
                        Href = ResolveUrl((string)link["href"], context.EnvironmentInfo.BaseUrl),
                        Text = (string)link["text"]
                    };
                    break;
            }
        }

        private static string ResolveUrl(string url, Uri baseUri)
        {
            // Null or empty, unparsable, and relative-without-base URLs come back unchanged.
            if (string.IsNullOrEmpty(url)) return url;
            Uri uri;
            try
            {
                uri = new Uri(url, UriKind.RelativeOrAbsolute);
            }
            catch (UriFormatException)
            {
                return url;
            }
            // A relative path is combined with the base by standard Uri rules, and the result is
            // returned in its AbsoluteUri form.
            if (!uri.IsAbsoluteUri)
            {
                if (baseUri == null) return url;
                uri = new Uri(baseUri, uri);
            }
            return uri.AbsoluteUri;
        }

        private class RunContext
        {
            private readonly ExportSource _exportSource;

            /// <summary>
            /// Templates met so far in the current section: main and alternate for data rows, and
            /// one per group level for group headers and footers.
            /// </summary>
            private Row _templateRow;
            private Row _altTemplateRow;
            private IDictionary<int, Row> _groupHeaderTemplateRows;
            private IDictionary<int, Row> _groupFooterTemplateRows;

            private Section _currentSection;
            private readonly List<float> _colWidths;

            public RunContext(ExportSource exportSource)
            {
                _exportSource = exportSource;
                _colWidths = exportSource.Grid.ColWidths;
                ExportSetting = new ExportSetting
                {
                    EnvironmentInfo = _exportSource.EnvironmentInfo,
                    FileType = _exportSource.ExportFileType,
                    Excel = _exportSource.Excel,
                    Pdf = _exportSource.Pdf
                };
            }

            public ExportSetting ExportSetting { get; private set; }

            public ImageResourceManager ImageResources { get { return _exportSource.Grid.ImageResources; } }
            public EnvironmentInfo EnvironmentInfo { get { return _exportSource.EnvironmentInfo; } }

            /// <summary>
            /// Called for each non-empty section, so templates from one section never style rows of
            /// another.
            /// </summary>
            public void SelectSection(Section section)
            {
                _currentSection = section;
                _templateRow = null;
                _altTemplateRow = null;
                _groupHeaderTemplateRows = new Dictionary<int, Row>();
                _groupFooterTemplateRows = new Dictionary<int, Row>();
            }

            public ColInfo GetColInfo(Cell cell)
            {
                if (_currentSection.ColInfos == null) return null;
                // ColInfos is indexed directly by ColIndex, so it needs an entry for every column
                // index a cell uses.
                return _currentSection.ColInfos[cell.ColIndex];
            }

            internal float GetCellWidth(Cell cell)
            {
                float width = 0;
                // Example: ColIndex 1, ColSpan 2 and widths [50, 80, 100] give 80 + 100 = 180; a
                // span past the end is clipped, so ColSpan 5 also gives 180.
                for (int i = Math.Min(cell.ColIndex + cell.ColSpan, _colWidths.Count), j = cell.ColIndex; j < i; j++)
                {
                    width += _colWidths[j];
                }
                return width;
            }

            internal float GetCellHeight(Cell cell)
            {
                var rows = _currentSection.Rows;
                // Row heights are summed the same way, clipped at the section's row count.
                int endRow = Math.Min(cell.RowIndex + cell.RowSpan, rows.Count);
                float height = 0;
                for (int i = cell.RowIndex; i < endRow; i++)
                {
                    height += rows[i].Height;
                }
                return height;
            }

            internal Row GetAndRegisterTemplateRow(Row row)
            {
                switch (row.TemplateType)
                {
                    case RowTemplateType.None:
                        if (row.Type == RowType.Row)
                        {
                            // Odd data indexes take the alternate template and even ones the main:
                            // data rows 0, 1, 2 use main, alt, main, and either template is null
                            // until registered.
                            return row.DataRowIndex % 2 != 0 ? _altTemplateRow : _templateRow;
                        }
                        if (row.Type == RowType.GroupHeader)
                        {
                            Row headerTemplate;
                            return _groupHeaderTemplateRows.TryGetValue(row.GroupLevel, out headerTemplate) ? headerTemplate : null;
                        }
                        if (row.Type == RowType.GroupFooter)
                        {
                            Row footerTemplate;
                            return _groupFooterTemplateRows.TryGetValue(row.GroupLevel, out footerTemplate) ? footerTemplate : null;
                        }
                        return null;
                    case RowTemplateType.Template:
                        _templateRow = row;
                        break;
                    case RowTemplateType.AltTemplate:
                        _altTemplateRow = row;
                        break;
                    case RowTemplateType.GroupHeaderTemplate:
                        _groupHeaderTemplateRows[row.GroupLevel] = row;
                        break;
                    case RowTemplateType.GroupFooterTemplate:
                        _groupFooterTemplateRows[row.GroupLevel] = row;
                        break;
                    // Header and footer templates are accepted but neither stored nor applied.
                    case RowTemplateType.HeaderTemplate:
                    case RowTemplateType.FooterTemplate:
                        break;
                    default:
                        throw new InvalidOperationException("Wrong RowTemplateType");
                }
                return null;
            }

            internal Cell GetTemplateCell(Row template, int colIndex)
            {
                if (template == null) return null;
                // A column the chosen template lacks falls back to the main template row's cell at
                // that column, so alternate and group templates can be partial.
                return template.GetColumn(colIndex) ?? (_templateRow == null ? null : _templateRow.GetColumn(colIndex));
            }
        }
    }
}
