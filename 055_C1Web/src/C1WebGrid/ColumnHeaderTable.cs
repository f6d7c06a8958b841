/*
 * Renders the grid's main table with the client attributes that the page script reads: the grid's
 * client and unique IDs, grouping count, selected index, column sizing and moving flags, and a
 * postback reference in href. Before the base rows it writes a colgroup with one col per visible
 * column, then one per generated column, so the browser can size columns from the grid's width
 * settings.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.C1WebGrid
{
    internal class ColumnHeaderTable : Table
    {
        C1WebGrid _owner;

        internal ColumnHeaderTable(C1WebGrid owner)
        {
            _owner = owner;

            // These attributes link the rendered table to its owning grid by the grid's client ID
            // and unique ID.
            Attributes["C1id"] = _owner.ClientID;
            Attributes["uniqueID"] = _owner.UniqueID;
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);

            writer.AddAttribute(HtmlTextWriterAttribute.Id, _owner.ClientID);

            // In scroll layout the table is marked to keep its size and uses fixed table layout,
            // so column widths come from the col elements.
            if (_owner.NeedsScrollLayout())
            {
                writer.AddAttribute("KeepSize", "true");
                writer.AddStyleAttribute("TABLE-LAYOUT", "fixed");
            }

            // GroupCount is the number of grouped columns while grouping is active and -1
            // otherwise.
            if (_owner.IsGroupingActive())
            {
                writer.AddAttribute("GroupCount", _owner.GroupedColumns.Count.ToString());
            }
            else
            {
                writer.AddAttribute("GroupCount", "-1");
            }
            writer.AddAttribute("SelectedIndex", _owner.SelectedIndex.ToString());
            // The sizing and moving flags are written only when the header is shown and at least
            // one column exists.
            if (_owner.ShowHeader && _owner.Columns.Count > 0)
            {
                if (_owner.AllowColSizing)
                {
                    writer.AddAttribute("AllowColSizing", "true");
                }
                if (_owner.AllowColMoving)
                {
                    writer.AddAttribute("AllowColMoving", "true");
                }
            }

            writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:" + this.Page.GetPostBackEventReference(_owner));
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            string strStyleAttr = "background-image:url('')";

            // Invisible columns get no col element, so the col elements line up only with the
            // visible columns.
            writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);
            int i;
            string width;
            for(i=0;i<_owner.Columns.Count;i++)
            {
                if (_owner.Columns[i].Visible)
                {
                    width = _owner.Columns[i].MW.ToString();
                    // An empty Unit prints as an empty string; in that case the col gets the width
                    // 0px.
                    if (width == "")
                        width = "0px";

                    writer.AddAttribute("width", width);
                    writer.AddAttribute("style",strStyleAttr);
                    writer.RenderBeginTag("col");
                    writer.RenderEndTag();
                    if (i!=_owner.Columns.Count-1)
                    {
                        writer.WriteLine();
                    }
                }
            }

            // Generated columns follow the declared ones, and a generated column with no item
            // style width falls back to the grid's DefaultColumnWidth.
            if (_owner.generatedColumns != null)
            {
                int count = _owner.generatedColumns.Count;
                for (int j = 0; j < count; j++)
                {
                    width = _owner.generatedColumns[j].ItemStyle.Width.ToString();
                    if (width == "")
                        width = _owner.DefaultColumnWidth.ToString();
                    writer.AddAttribute("width", width);
                    writer.AddAttribute("style",strStyleAttr);
                    writer.RenderBeginTag("col");
                    writer.RenderEndTag();
                }
            }

            writer.RenderEndTag();
            writer.WriteLine();

            base.RenderContents(writer);
        }
    }
}
