/*
 * Builds the editor's HTML source area as a template. At run time it adds a borderless, full-size
 * textarea with soft wrapping and automatic scrollbars, whose id is the owner's ClientID plus
 * _SourceView. In design mode it adds a plain white panel of the same size.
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
    /// Source view in NormeRel.
    ///</summary>
    public class NormeRelSourceView : ITemplate
    {
        private NormeRel _owner;
        private bool _isDesignMode;

        public NormeRelSourceView(NormeRel owner, bool isDesignMode)
        {
            _owner = owner;
            _isDesignMode = isDesignMode;
        }

        public void InstantiateIn(Control container)
        {
            // The mode is fixed at construction, so the same template instance always produces the
            // same kind of control.
            if (!_isDesignMode)
            {
                HtmlGenericControl textarea = new HtmlGenericControl("textarea");
                textarea.Style.Add(HtmlTextWriterStyle.Width, "100%");
                textarea.Style.Add(HtmlTextWriterStyle.Height, "100%");
                textarea.Style.Add(HtmlTextWriterStyle.BorderWidth, "0px");
                textarea.Style.Add(HtmlTextWriterStyle.Overflow, "auto");
                textarea.Attributes.Add("id", _owner.ClientID + "_SourceView");
                textarea.Attributes.Add("wrap", "soft");
                container.Controls.Add(textarea);
            }
            else
            {
                Panel panel = new Panel();
                panel.BackColor = System.Drawing.Color.White;
                panel.Width = Unit.Parse("100%");
                panel.Height = Unit.Parse("100%");
                container.Controls.Add(panel);
            }
        }
    }
}
