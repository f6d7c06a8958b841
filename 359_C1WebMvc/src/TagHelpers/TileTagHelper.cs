/*
 * Abstract base for tile tag helpers, holding the attributes every tile shares: content and header
 * text, visibility and toolbar flags, drag, maximize and hide permissions, and resize limits. Each
 * attribute is read and written through InnerHelper by property name. Child markup between the
 * tags becomes the tile's inner content only when it holds some non-whitespace text, and the base
 * processing continues afterward either way.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Text.RegularExpressions;

namespace C1.Web.Mvc.TagHelpers
{
    public abstract class TileTagHelper<TControl> : SettingTagHelper<TControl> where TControl : Tile
    {
        private string _collectionName = "Tiles";
        protected override string CollectionName => _collectionName;

        public string Content
        {
            get { return InnerHelper.GetPropertyValue<string>("Content", null); }
            set { InnerHelper.SetPropertyValue("Content", value); }
        }

        public string HeaderText
        {
            get { return InnerHelper.GetPropertyValue<string>("HeaderText", null); }
            set { InnerHelper.SetPropertyValue("HeaderText", value); }
        }

        public bool ShowHeader
        {
            get { return InnerHelper.GetPropertyValue<bool>("ShowHeader", false); }
            set { InnerHelper.SetPropertyValue("ShowHeader", value); }
        }

        public bool ShowToolbar
        {
            get { return InnerHelper.GetPropertyValue<bool>("ShowToolbar", false); }
            set { InnerHelper.SetPropertyValue("ShowToolbar", value); }
        }

        public bool Visible
        {
            get { return InnerHelper.GetPropertyValue<bool>("Visible", false); }
            set { InnerHelper.SetPropertyValue("Visible", value); }
        }

        public bool AllowDrag
        {
            get { return InnerHelper.GetPropertyValue<bool>("AllowDrag", false); }
            set { InnerHelper.SetPropertyValue("AllowDrag", value); }
        }

        public bool AllowMaximize
        {
            get { return InnerHelper.GetPropertyValue<bool>("AllowMaximize", false); }
            set { InnerHelper.SetPropertyValue("AllowMaximize", value); }
        }

        public bool AllowHide
        {
            get { return InnerHelper.GetPropertyValue<bool>("AllowHide", false); }
            set { InnerHelper.SetPropertyValue("AllowHide", value); }
        }

        /// <summary>
        /// The resize limits are virtual so a subclass can redefine them, and both pass 0 as the
        /// default argument.
        /// </summary>
        public virtual int MaxResizeWidth
        {
            get { return InnerHelper.GetPropertyValue<int>("MaxResizeWidth", 0); }
            set { InnerHelper.SetPropertyValue("MaxResizeWidth", value); }
        }

        public virtual int MaxResizeHeight
        {
            get { return InnerHelper.GetPropertyValue<int>("MaxResizeHeight", 0); }
            set { InnerHelper.SetPropertyValue("MaxResizeHeight", value); }
        }

        internal override void ProcessChildContent(TagHelperContent childContent, TagHelperOutput output, object parent)
        {
            // The test strips every whitespace character with the regex \s, but the unstripped
            // content is what gets stored. For "  <b>Hi</b> ", the test sees "<b>Hi</b>" and
            // InnerContent receives the original with its spaces. Content made only of spaces and
            // line breaks reduces to empty, and InnerContent is left as it was.
            var content = childContent.GetContent();
            if (!string.IsNullOrEmpty(Regex.Replace(content, @"\s", "")))
            {
                TObject.InnerContent = content;
            }
            base.ProcessChildContent(childContent, output, parent);
        }
    }
}
