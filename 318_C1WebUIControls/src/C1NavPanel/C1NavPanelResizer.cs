/*
 * Renders the navigation panel resizer as a DIV with the C1NavPanelResizer class that holds one
 * empty inner DIV. It keeps the owning accordion, which the shown rendering code does not read.
 */
using C1.Web.UI.Controls.C1Accordion;
using System.Web.UI;

namespace C1.Web.UI.Controls.C1NavPanel
{
    internal class C1NavPanelResizer : UIElement, INamingContainer
    {
        C1Accordion.C1Accordion _owner;
        public C1NavPanelResizer(C1Accordion.C1Accordion owner)
            : base("DIV")
        {
            this._owner = owner;
            this.CssClass = this.CssClass == string.Empty ? "C1NavPanelResizer" : " C1NavPanelResizer";
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // The inner DIV gets no attributes or content; the outer element's class is its only
            // styling hook.
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            writer.RenderEndTag();
        }
    }
}
