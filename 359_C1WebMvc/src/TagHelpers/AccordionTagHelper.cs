using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Maps the c1-accordion element onto an Accordion control; each attribute writes straight to
    /// the wrapped TObject.
    /// </summary>
    [HtmlTargetElement("c1-accordion")]
    public class AccordionTagHelper : ControlTagHelper<Accordion>
    {

        /// <summary>
        /// Gets or sets the index of the currently selected accordion pane.
        /// </summary>
        public int SelectedIndex
        {
            // This is the only index setting; any check on its range belongs to the Accordion
            // control.
            get { return TObject.SelectedIndex; }
            set { TObject.SelectedIndex = value; }
        }
      
        /// <summary>
        ///  Gets or sets whether the accordion pane's content element is displayed 
        ///  using an animation when the pane is expanded or collapsed.
        /// </summary>
        public bool IsAnimated
        {
            get { return TObject.IsAnimated; }
            set { TObject.IsAnimated = value; }
        }

      
        /// <summary> 
        /// Gets or sets a value indicating whether to show icons indicating
        ///  whether each pane is collapsed or expanded.
        /// </summary>
        public bool ShowIcons
        {
            get { return TObject.ShowIcons; }
            set { TObject.ShowIcons = value; }
        }

      
        /// <summary>
        /// Gets or sets a value indicating whether to automatically switch to another pane when 
        /// the current pane is collapsed by the user.
        /// </summary>
        public bool AutoSwitch
        {
            get { return TObject.AutoSwitch; }
            set { TObject.AutoSwitch = value; }
        }

      
        /// <summary>
        /// Gets or sets a value indicating whether to let user to collapse all expanded pane within the Accordion control.
        /// </summary>
        public bool AllowCollapseAll
        {
            get { return TObject.AllowCollapseAll; }
            set { TObject.AllowCollapseAll = value; }
        }

      
        /// <summary>
        /// Gets or sets a value indicating whether to allow expanding more than one pane at a time.
        /// </summary>
        public bool AllowExpandMany
        {
            // Combined with AllowCollapseAll, this decides whether zero, one or many panes can be
            // open at once.
            get { return TObject.AllowExpandMany; }
            set { TObject.AllowExpandMany = value; }
        }

      
        /// <summary>
        /// Gets or sets a JavaScript function or the name of one in the global namespace that is called when the value of the 
        /// <see cref="Accordion.SelectedIndex">SelectedIndex</see> property changes.
        /// </summary>
        public string SelectedIndexChanged
        {
            // The attribute holds client script text or a global function name; it is stored
            // unchanged and never run on the server.
            get { return TObject.OnClientSelectedIndexChanged; }
            set { TObject.OnClientSelectedIndexChanged = value; }
        }

        /// <inheritdoc/>
        internal override void FillContent(TagHelperOutput output, string content)
        {
            // SetHtmlContent writes the string without encoding, so the content must already be
            // valid HTML.
            output.PostElement.SetHtmlContent(content);
        }
    }
}
