/*
 * Table for the grid's grouping rows. It carries the grid's IDs as attributes and renders the id
 * as the grid's client ID plus "_Group", with a postback reference to the grid in href.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.C1WebGrid
{
    internal class GroupTable : Table
    {
        C1WebGrid _owner;
        internal GroupTable(C1WebGrid owner)
        {
            _owner = owner;

            Attributes["C1id"] = _owner.ClientID;
            Attributes["uniqueID"] = _owner.UniqueID;
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);

            // The suffix keeps this id distinct from the main table's id, which is the grid's
            // client ID itself.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, _owner.ClientID + "_Group");
            writer.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:" + this.Page.GetPostBackEventReference(_owner));
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            base.RenderContents(writer);
        }
    }
}
