/*
 * Binds the c1-tab element to a tab setting stored under Tabs, with visibility flags and header
 * and pane strings, and keeps the tag itself from rendering.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-tab")]
    public class TabTagHelper : SettingTagHelper<Tab>
    {
        private string _collectionName = "Tabs";
        protected override string CollectionName => _collectionName;

        public bool IsDisabled
        {
            get { return InnerHelper.GetPropertyValue<bool>("IsDisabled", false); }
            set { InnerHelper.SetPropertyValue("IsDisabled", value); }
        }

        public bool IsVisible
        {
            get { return InnerHelper.GetPropertyValue<bool>("IsVisible", false); }
            set { InnerHelper.SetPropertyValue("IsVisible", value); }
        }

        public string Header
        {
            get { return InnerHelper.GetPropertyValue<string>("Header", null); }
            set { InnerHelper.SetPropertyValue("Header", value); }
        }

        public string Pane
        {
            get { return InnerHelper.GetPropertyValue<string>("Pane", null); }
            set { InnerHelper.SetPropertyValue("Pane", value); }
        }

        /// <summary>
        /// The base processing runs first, so it still takes place. SuppressOutput then clears the
        /// element's tag and content, so the page gets no markup for the tab.
        /// </summary>
        public override void Process(Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext context, Microsoft.AspNetCore.Razor.TagHelpers.TagHelperOutput output)
        {
            base.Process(context, output);
            output.SuppressOutput();
        }
    }
}
