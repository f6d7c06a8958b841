namespace C1.Web.UI.Controls.C1NavPanel
{
    using System.Web.UI;

    internal class C1NavPanelContentContainer : UIElement, System.Web.UI.INamingContainer
    {
        public C1NavPanelContentContainer()
            : base( "DIV" )
        {
            CssClass = CssClass == string.Empty ? "C1NavPanelContentContainer" : " C1NavPanelContentContainer";
        }
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // The outer div is the visible window. Relative positioning makes it the origin for
            // the inner divs, and hidden overflow clips whatever extends past it.
            writer.AddStyleAttribute( HtmlTextWriterStyle.Position, "relative" );
            writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
            base.AddAttributesToRender(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Attributes and styles must be added before RenderBeginTag, because the writer
            // attaches pending attributes to the next tag it opens.
            writer.AddAttribute( HtmlTextWriterAttribute.Class, "C1NavPanelScrollContainer" );
            // The scroll container has no border, margin or padding and sits at left 0 and top 0.
            // Its offsets therefore start exactly at the outer div's corner.
            writer.AddStyleAttribute( HtmlTextWriterStyle.Display, "block" );
            // Visible overflow lets this div grow to its content's full size, leaving all clipping
            // to the outer div.
            writer.AddStyleAttribute( HtmlTextWriterStyle.Overflow, "visible" );
            writer.AddStyleAttribute( HtmlTextWriterStyle.Position, "relative" );
            writer.AddStyleAttribute( HtmlTextWriterStyle.BorderStyle, "none" );
            writer.AddStyleAttribute( HtmlTextWriterStyle.BorderWidth, "0px" );
            writer.AddStyleAttribute( HtmlTextWriterStyle.Margin, "0" );
            writer.AddStyleAttribute( HtmlTextWriterStyle.Padding, "0" );
            writer.AddStyleAttribute( HtmlTextWriterStyle.Left, "0px" );
            writer.AddStyleAttribute( HtmlTextWriterStyle.Top, "0px" );
            writer.RenderBeginTag( HtmlTextWriterTag.Div );
            // The scrollable content div repeats the same zero-offset, borderless layout inside
            // the scroll container. Child controls render inside it.
            writer.AddAttribute( HtmlTextWriterAttribute.Class, "C1NavPanelScrollableContent" );
            writer.AddStyleAttribute( HtmlTextWriterStyle.Display, "block" );
            writer.AddStyleAttribute( HtmlTextWriterStyle.Overflow, "visible" );
            writer.AddStyleAttribute( HtmlTextWriterStyle.Position, "relative" );
            writer.AddStyleAttribute( HtmlTextWriterStyle.BorderStyle, "none" );
            writer.AddStyleAttribute( HtmlTextWriterStyle.BorderWidth, "0px" );
            writer.AddStyleAttribute( HtmlTextWriterStyle.Margin, "0" );
            writer.AddStyleAttribute( HtmlTextWriterStyle.Padding, "0" );
            writer.AddStyleAttribute( HtmlTextWriterStyle.Left, "0px" );
            writer.AddStyleAttribute( HtmlTextWriterStyle.Top, "0px" );
            writer.RenderBeginTag( HtmlTextWriterTag.Div );

            base.RenderContents(writer);

            // The two end tags close the scrollable content div first and then the scroll
            // container, in the reverse order of opening.
            writer.RenderEndTag();
            writer.RenderEndTag();
        }
    }
}
