/*
 * Renders a DIV that wraps one content control and passes that control's client ID to client
 * script through Json-marked properties. Assigning ScrollContentElement replaces the panel's
 * children. Render adds clipping and relative positioning just before the base rendering.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Utils.Json;
using System.ComponentModel;
namespace C1.Web.UI
{
    [ToolboxItem(false)]
    public class ScrollPanel : UIElement
    {
        WebControl _scrollContent;
        public ScrollPanel()
            : base("DIV")
        {
        }
        public ScrollPanel(WebControl scrollContent) : base ("DIV") 
        {
            this.ScrollContentElement = scrollContent;
        }

        public WebControl ScrollContentElement
        {
            get { return _scrollContent; }
            set
            {
                // Children are cleared before the null check, so assigning null empties the panel.
                Controls.Clear(); 
                if (value == null)
                    return;
                _scrollContent = value;                
                Controls.Add(_scrollContent);
            }
        }

        [Json(true)]
        public string ScrollContentID
        {
            get
            {
                if (_scrollContent != null)
                {
                    return _scrollContent.ClientID;
                } 
                // An empty string stands for no content control.
                return "";
            }
        }

        [Json(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public override string ClientID
        {
            get
            {
                return base.ClientID;
            }
        }
        protected override void Render(HtmlTextWriter writer)
        {                        
            // Overflow is hidden only when a width or height is set. With neither set, nothing is
            // clipped.
            if (!Width.IsEmpty
                || !Height.IsEmpty)
            {
                Style.Add(HtmlTextWriterStyle.Overflow, "hidden");
            }
            // Relative positioning is written on the panel's own tag and added to the content's
            // style. At design time neither is applied.
            if (!IsDesignMode)
            {
                // overllap with carousel settings Scrollcontent layout
                writer.AddStyleAttribute("position", "relative");
                if (_scrollContent != null)
                {
                    _scrollContent.Style.Add("position", "relative");
                }
            }
            base.Render(writer);
        }
    }
}
