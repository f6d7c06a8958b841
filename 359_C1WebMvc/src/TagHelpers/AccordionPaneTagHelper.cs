using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// A pane is a setting added to its parent's collection rather than a control that renders its
    /// own HTML.
    /// </summary>
    [HtmlTargetElement("c1-accordion-pane")]
    public class AccordionPaneTagHelper : SettingTagHelper<AccordionPane>
    {
        /// <summary>
        /// The default collection name is swapped to "Panes" in ProcessChildContent when the parent
        /// is an Accordion. The field is mutable for that reason.
        /// </summary>
        private string _collectionName = "AccordionPanes";
        /// <summary>
        /// Gets a string containing the name of the collection that holds the panes.
        /// </summary>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }

        /// <summary>
        /// Gets or sets the header in a string.
        /// </summary>
        public string Header
        {
            get
            {
                // Pane values live in InnerHelper's property bag and are read with explicit
                // defaults, so unset values come back as null or false.
                return InnerHelper.GetPropertyValue<string>("Header", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("Header", value);
            }
        }
        /// <summary>
        /// Gets or sets the content in a string.
        /// </summary>
        public string Content
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("Content", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("Content", value);
            }
        }
        /// <summary>
        /// Gets or sets whether the pane is disabled.
        /// </summary>
        public bool IsDisabled
        {
            get
            {
                return InnerHelper.GetPropertyValue<bool>("IsDisabled", false);
            }
            set
            {
                InnerHelper.SetPropertyValue("IsDisabled", value);
            }
        }       
        /// <summary>
        /// Gets or sets whether the pane is visible or not.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return InnerHelper.GetPropertyValue<bool>("IsVisible", false);
            }
            set
            {
                InnerHelper.SetPropertyValue("IsVisible", value);
            }
        }
        /// <summary>
        /// Gets or sets whether the pane is expanded or collapsed.
        /// </summary>
        public bool IsCollapsed
        {
            get
            {
                return InnerHelper.GetPropertyValue<bool>("IsCollapsed", false);
            }
            set
            {
                InnerHelper.SetPropertyValue("IsCollapsed", value);
            }
        }

        /// <inheritdoc/>
        public override void Process(TagHelperContext context, TagHelperOutput output)
        {
            base.Process(context, output);
            // The pane emits no markup of its own; base.Process has already attached it to the
            // parent, and suppressing output keeps the tag and its body out of the page.
            output.SuppressOutput();
        }
        /// <inheritdoc/>
        protected override void ProcessChildContent(object parent, TagHelperContent childContent)
        {
            // This must run before base.ProcessChildContent, because the base step reads
            // CollectionName to decide which parent collection the pane goes into.
            if (parent is Accordion)
            {
                _collectionName = "Panes";
            }
            base.ProcessChildContent(parent, childContent);
        }
    }
}
