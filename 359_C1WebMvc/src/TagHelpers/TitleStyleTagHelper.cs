/*
 * Binds the c1-flex-chart-title-style element to a title style stored under TitleStyles, exposing
 * five string attributes: FontSize, Foreground, Fill, FontFamily and Halign.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-flex-chart-title-style")]
    public class TitleStyleTagHelper : SettingTagHelper<TitleStyle>
    {
        private string _collectionName = "TitleStyles";
        protected override string CollectionName => _collectionName;

        /// <summary>
        /// Every attribute here is a plain string with null as its default argument, and this class
        /// does not parse or check any of them.
        /// </summary>
        public string FontSize
        {
            get { return InnerHelper.GetPropertyValue<string>("FontSize", null); }
            set { InnerHelper.SetPropertyValue("FontSize", value); }
        }

        public string Foreground
        {
            get { return InnerHelper.GetPropertyValue<string>("Foreground", null); }
            set { InnerHelper.SetPropertyValue("Foreground", value); }
        }

        public string Fill
        {
            get { return InnerHelper.GetPropertyValue<string>("Fill", null); }
            set { InnerHelper.SetPropertyValue("Fill", value); }
        }

        public string FontFamily
        {
            get { return InnerHelper.GetPropertyValue<string>("FontFamily", null); }
            set { InnerHelper.SetPropertyValue("FontFamily", value); }
        }

        public string Halign
        {
            get { return InnerHelper.GetPropertyValue<string>("Halign", null); }
            set { InnerHelper.SetPropertyValue("Halign", value); }
        }
    }
}
