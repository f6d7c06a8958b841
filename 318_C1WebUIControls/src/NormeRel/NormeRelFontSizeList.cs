/*
 * Template that adds a font-size drop-down whose id attribute is the owner's ClientID plus
 * _FontSize.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace C1.Web.UI.Controls.NormeRel
{
    ///<summary>
    /// Font size list in NormeRel.
    ///</summary>
    public class NormeRelFontSizeList : ITemplate
    {
        private NormeRel _owner;

        public NormeRelFontSizeList(NormeRel owner)
        {
            _owner = owner;
        }

        public void InstantiateIn(Control container)
        {
            DropDownList list = new DropDownList();
            // The first entry is a prompt with an empty value; the others carry sizes 1 to 7,
            // smallest first, so Medium maps to 4.
            list.Items.Add(new ListItem("Size", ""));
            list.Items.Add(new ListItem("Very Small", "1"));
            list.Items.Add(new ListItem("Smaller", "2"));
            list.Items.Add(new ListItem("Small", "3"));
            list.Items.Add(new ListItem("Medium", "4"));
            list.Items.Add(new ListItem("Large", "5"));
            list.Items.Add(new ListItem("Larger", "6"));
            list.Items.Add(new ListItem("Very Large", "7"));
            list.Attributes.Add("id", _owner.ClientID + "_FontSize");
            container.Controls.Add(list);
        }
    }
}
