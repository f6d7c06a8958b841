/*
 * A LinkButton that, before rendering, takes its text color from the nearest of up to three
 * ancestor controls that has one set, when no color of its own is set, and writes optional
 * trailing text after the link.
 */
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.C1WebGrid
{
    internal class ColorInheritingLinkButton : LinkButton
    {
        private string trailingText = string.Empty;

        public ColorInheritingLinkButton() : base() {}

        internal string TrailingText
        {
            get {return trailingText;}
            set { trailingText = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            SetForeColor();
            
            base.Render(writer);

            // The trailing text goes after the closing link tag, outside the clickable area.
            if(trailingText != string.Empty)
                writer.Write(trailingText);
        }

        private void SetForeColor()
        {
            if(this.ControlStyle.ForeColor == Color.Empty)
            {
                Color color;
                Control parent = this;
                // Checks the parent, grandparent and great-grandparent in that order and stops at
                // the first non-empty ForeColor.
                for(int i=0; i < 3; i++)
                {                       
                    parent = parent.Parent;
                    color = (parent as WebControl).ForeColor;
                    if(color != Color.Empty)
                    {
                        this.ForeColor = color;
                        break;
                    }
                }
            }
        }
    }
}
