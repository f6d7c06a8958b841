/*
 * Grid row read from JSON: style, height, cells, template kind, row type and group level, plus a
 * column map the runner fills so that a cell can be found by any column it spans.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace C1.Web.Wijmo.ExportService.Grid.Models
{
    public class Row
    {
        private readonly IDictionary<int, Cell> _columns = new Dictionary<int, Cell>();

        public Row()
        {
            // -1 marks a row the runner has not indexed yet.
            Index = -1;
            DataRowIndex = -1;
        }

        public Style Style { get; set; }
        public float Height { get; set; }
        public List<Cell> Cells { get; set; }
        public RowTemplateType TemplateType { get; set; }
        public RowType Type { get; set; }
        public int GroupLevel { get; set; }

        internal Cell GetColumn(int index)
        {
            if (!_columns.ContainsKey(index)) return null;
            return _columns[index];
        }

        internal void SetColumn(Cell cell)
        {
            // A cell with ColIndex 2 and ColSpan 3 is stored under keys 2, 3 and 4; a later cell
            // on the same key replaces it.
            for (int i = cell.ColIndex, j = i + cell.ColSpan; i < j; i++)
            {
                _columns[i] = cell;
            }
        }

        [JsonIgnore]
        internal int DataRowIndex { get; set; }

        [JsonIgnore]
        internal int Index { get; set; }
    }
}
