using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.TagHelpers;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// TagHelper for CollectionViewNavigator.
    /// </summary>
    [HtmlTargetElement("c1-collection-view-navigator")]
    public class CollectionViewNavigatorTagHelper : ControlTagHelper<CollectionViewNavigator>
    {
        /// <summary>
        /// Gets or sets whether to select next/previous page instead of current item.
        /// </summary>
        public bool ByPage
        {
            get { return TObject.ByPage; }
            set { TObject.ByPage = value; }
        }

        /// <summary>
        /// Gets or sets the format of the text displayed in the header element.
        /// <example>Sample: Entry from {0} to {1} of {2} entries
        /// Entry - to show what is being displayed.
        /// For example, If {0} is "Entry" and the displayed items are third, fourth and fifth,
        /// the header will be similar to "Records 3 of 3 entries", if third and fifth items are displayed - "Entry from 3 to 5 of 5 entries"
        /// null to hide the header.
        /// <seealso cref="CollectionViewNavigator.ShowHeader"/>
        /// </example></summary>
        /// <value>The header format.</value>
        public string HeaderFormat
        {
            get { return TObject.HeaderFormat; }
            set { TObject.HeaderFormat = value; }
        }

        /// <summary>
        /// Gets or sets whether the buttons accelerate (repeat) when clicked and held,
        /// or they fire on mouse up.
        /// </summary>
        public bool RepeatButtons
        {
            get { return TObject.RepeatButtons; }
            set { TObject.RepeatButtons = value; }
        }

        /// <summary>
        /// Gets or sets the id of a Grid control to connect to.
        /// If set, the navigator uses the Grid's DataView, else uses ItemsSource for browsing.
        /// </summary>
        public string ItemsSourceId
        {
            get { return TObject.ItemsSourceId; }
            set { TObject.ItemsSourceId = value; }
        }
    }
}
