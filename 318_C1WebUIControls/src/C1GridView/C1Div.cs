/*
 * Builds a div web control that fills its container at 100% width and height, takes the given ID,
 * and hides any content that overflows its bounds.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Controls.C1GridView
{
    [ToolboxItem(false)]
    internal class C1Div : System.Web.UI.WebControls.WebControl
    {
        public C1Div(string id) : base(HtmlTextWriterTag.Div)
        {
            this.Width = Unit.Percentage(100);
            this.Height = Unit.Percentage(100);
            this.ID = id;
            this.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");
        }

    }
}
