// C1ThemeableControl: the base of the themed controls (318_C1WebUIControls) stands in no part; written here
// with the members that this part calls (Common.SetVisualStyleForThemeableControls sets the three below).
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.UI
{
    /// <summary>
    /// A web control that carries a visual style.
    /// </summary>
    public abstract class C1ThemeableControl : WebControl
    {
        protected C1ThemeableControl() : base(HtmlTextWriterTag.Div)
        {
        }

        protected C1ThemeableControl(HtmlTextWriterTag tag) : base(tag)
        {
        }

        /// <summary>Name of the visual style.</summary>
        public virtual string VisualStyle
        {
            get { return (string)ViewState["VisualStyle"] ?? ""; }
            set { ViewState["VisualStyle"] = value; }
        }

        /// <summary>Whether the visual style is taken from the styles embedded in the assembly.</summary>
        public virtual bool UseEmbeddedVisualStyles
        {
            get { object o = ViewState["UseEmbeddedVisualStyles"]; return o == null || (bool)o; }
            set { ViewState["UseEmbeddedVisualStyles"] = value; }
        }

        /// <summary>Path of the visual styles that are not embedded.</summary>
        public virtual string VisualStylePath
        {
            get { return (string)ViewState["VisualStylePath"] ?? ""; }
            set { ViewState["VisualStylePath"] = value; }
        }
    }
}
