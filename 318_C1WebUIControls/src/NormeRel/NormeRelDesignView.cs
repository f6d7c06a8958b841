/*
 * Builds the editor's design area as a template. At run time it adds a borderless, white,
 * full-size iframe whose id is the owner's ClientID plus _DesignView. In design mode it adds a
 * plain white panel of the same size instead.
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
    /// Design view in NormeRel.
    ///</summary>
    public class NormeRelDesignView : ITemplate
    {
        private NormeRel _owner;
        private bool _isDesignMode;

        public NormeRelDesignView(NormeRel owner, bool isDesignMode)
        {
            _owner = owner;
            _isDesignMode = isDesignMode;
        }

        public void InstantiateIn(Control container)
        {
            // The mode is fixed when the template is constructed, not read from the container, so
            // one instance always yields the same kind of control.
            if (!_isDesignMode)
            {
                HtmlGenericControl iframe = new HtmlGenericControl("iframe");
                iframe.Style.Add(HtmlTextWriterStyle.BackgroundColor, "#FFFFFF");
                iframe.Style.Add(HtmlTextWriterStyle.Width, "100%");
                iframe.Style.Add(HtmlTextWriterStyle.Height, "100%");
                iframe.Attributes.Add("frameborder", "0");
                iframe.Attributes.Add("allowtransparency", "true");
                iframe.Attributes.Add("id", _owner.ClientID + "_DesignView");
                container.Controls.Add(iframe);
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
