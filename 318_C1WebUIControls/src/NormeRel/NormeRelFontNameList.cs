/*
 * Template that adds a font-name drop-down whose id attribute is the owner's ClientID plus
 * _FontName.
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
    /// Font name list in NormeRel.
    ///</summary>
    public class NormeRelFontNameList : ITemplate
    {
        private NormeRel _owner;

        public NormeRelFontNameList(NormeRel owner)
        {
            _owner = owner;
        }

        public void InstantiateIn(Control container)
        {
            DropDownList list = new DropDownList();
            // The first entry is a prompt with an empty value, and the rest send a font family
            // name.
            list.Items.Add(new ListItem("Font", ""));
            list.Items.Add(new ListItem("Arial", "Arial"));
            list.Items.Add(new ListItem("Courier New", "Courier New"));
            list.Items.Add(new ListItem("Garamond", "Garamond"));
            list.Items.Add(new ListItem("Tahoma", "Tahoma"));
            // Times is only the label; the value sent is Times New Roman.
            list.Items.Add(new ListItem("Times", "Times New Roman"));
            list.Items.Add(new ListItem("Verdana", "Verdana"));
            list.Items.Add(new ListItem("Wingdings", "Wingdings"));
            list.Attributes.Add("id", _owner.ClientID + "_FontName");

            container.Controls.Add(list);
        }
    }
}
