// C1.TalleRen.HtmlTable, in no part under this namespace (266's global HtmlTable is another library's, internal to
// it): the <table> element of the report's table-based HTML export, written from 155's HtmlTableFilter (Rows,
// CellSpacing, CellPadding, Width, Attributes, RenderControl), in the manner of its row and cell
// (HtmlTableRow.cs, HtmlControl.cs: attributes through System.Web.UI's storage, an empty value dropped).
using System.Collections.Generic;

namespace C1.TalleRen
{
    /// <summary>A &lt;table&gt; element whose content comes only from Rows.</summary>
    internal class HtmlTable : HtmlContainerControl
    {
        private readonly List<HtmlTableRow> _rows = new List<HtmlTableRow>();

        public HtmlTable()
            : base("table")
        {
        }

        public List<HtmlTableRow> Rows
        {
            get { return _rows; }
        }

        /// <summary>The cellspacing attribute; -1 when absent (or not a number).</summary>
        public int CellSpacing
        {
            get { return GetInt("cellspacing"); }
            set { SetInt("cellspacing", value); }
        }

        /// <summary>The cellpadding attribute; -1 when absent (or not a number).</summary>
        public int CellPadding
        {
            get { return GetInt("cellpadding"); }
            set { SetInt("cellpadding", value); }
        }

        /// <summary>The width attribute (a length with its unit); empty when absent.</summary>
        public string Width
        {
            get { return Attributes["width"] ?? string.Empty; }
            set { Attributes["width"] = MapStringAttributeToString(value); }
        }

        /// <summary>The rows, each on its own line.</summary>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            writer.WriteLine();
            foreach (HtmlTableRow row in _rows)
                row.RenderControl(writer);
        }

        protected override void RenderEndTag(HtmlTextWriter writer)
        {
            base.RenderEndTag(writer);
            writer.WriteLine();
        }

        private int GetInt(string name)
        {
            int value;
            return int.TryParse(Attributes[name], out value) ? value : -1;
        }

        // a negative value removes the attribute
        private void SetInt(string name, int value)
        {
            Attributes[name] = value < 0 ? null : value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
