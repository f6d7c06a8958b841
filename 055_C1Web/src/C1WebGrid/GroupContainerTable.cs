/*
 * Container table for the grouping area, with the fixed ID GroupContainer and positioned
 * relatively at 0,0 with no cell padding or spacing. It carries the grid's client and unique IDs
 * and renders a default cursor and an href holding the grid's postback reference.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.C1WebGrid
{
    internal class GroupContainerTable : Table
    {
        private C1WebGrid _owner;

        internal GroupContainerTable(C1WebGrid owner)
        {
            _owner = owner;

            this.ID = "GroupContainer";
            Attributes["C1id"] = _owner.ClientID;
            Attributes["uniqueID"] = _owner.UniqueID;

            this.Style.Add("POSITION", "relative");
            this.Style.Add("LEFT", "0px");
            this.Style.Add("TOP", "0px");

            this.CellPadding = 0;
            this.CellSpacing = 0;
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);

            writer.AddStyleAttribute("cursor", "default");
            // The href holds a javascript postback reference to the owning grid.
            writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:" + this.Page.GetPostBackEventReference(_owner));
        }
    }
}
