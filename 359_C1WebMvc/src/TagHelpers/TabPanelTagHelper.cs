using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents the &lt;c1-tab-panel&gt; tag helper.
    /// </summary>
    [HtmlTargetElement("c1-tab-panel")]
    public class TabPanelTagHelper : ControlTagHelper<TabPanel>
    {
        /// <summary>
        /// Gets or sets a value indicating whether should watch window size for auto switch tab nav.
        /// If False, control will not switch display mode when window size changed.
        /// </summary>
        public bool AutoSwitch
        {
            get
            {
                // When false, the display mode does not change as the window resizes.
                return TObject.AutoSwitch;
            }
            set
            {
                TObject.AutoSwitch = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the tab panel has fading animations.
        /// </summary>
        public bool IsAnimated
        {
            get
            {
                return TObject.IsAnimated;
            }
            set
            {
                TObject.IsAnimated = value;
            }
        }
        /// <summary>
        /// Gets or sets the index of the currently selected tab.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                // The index is forwarded as given; range handling is up to the control.
                return TObject.SelectedIndex;
            }
            set
            {
                TObject.SelectedIndex = value;
            }
        }
        /// <summary>
        /// Gets or sets a handler for the <see cref="SelectedIndexChanged" />. This is the
        /// c1-selected-index-changed attribute on the control element.
        /// </summary>
        public string SelectedIndexChanged
        {
            get
            {
                return TObject.OnClientSelectedIndexChanged;
            }
            set
            {
                TObject.OnClientSelectedIndexChanged = value;
            }
        }

        /// <summary>
        /// Fill Content to the output element. 
        /// </summary>
        /// <param name="output">The <see cref="TagHelperOutput"/> to use.</param>
        /// <param name="content">Content to be filled.</param>
        internal override void FillContent(TagHelperOutput output, string content)
        {
            // Unlike the popup, this writes to PostElement, so the content is placed after the
            // closing tag of the tab panel element instead of inside it.
            output.PostElement.SetHtmlContent(content);
        }
    }
}
