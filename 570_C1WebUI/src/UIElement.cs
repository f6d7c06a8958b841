// UIElement: stands in no part, written here from its callers (ScrollPanel and the controls of
// 318_C1WebUIControls derive from it; C1ThemeHelper takes the framework assembly from it). A plain web
// element that renders the tag it is made with and knows whether it runs without a request.
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Utils;

namespace C1.Web.UI
{
    /// <summary>
    /// A plain element of the framework, rendered as the tag given to its constructor.
    /// </summary>
    public class UIElement : WebControl
    {
        /// <summary>An element rendered as the tag its TagKey names (a span unless overridden).</summary>
        public UIElement()
        {
        }

        public UIElement(string tag) : base(tag)
        {
        }

        public UIElement(HtmlTextWriterTag tag) : base(tag)
        {
        }

        /// <summary>
        /// True when the element is rendered without a request (the design surface).
        /// </summary>
        protected bool IsDesignMode
        {
            get { return Common.IsDesignMode; }
        }
    }
}
