using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// <see cref="BooleanCheckerTagHelper"/> enables the selection of one range that includes the smallest and largest truly value of BooleanChecker cells at the same time.
    /// Currently, the functionality of this class can only be used in FlexGrid, which can be used to select consecutive area in Excel.
    /// </summary>
    [HtmlTargetElement("bratetra-boolean-checker")]
    public class BooleanCheckerTagHelper : SelectorBaseTagHelper<object, BooleanChecker<object>>
    {
        /// <summary>
        /// Name of appropriate FlexGrid collection.
        /// </summary>
        /// <value>Value of "Extenders".</value>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }
        /// <summary>
        /// Registers the checker in the grid's "Extenders" collection rather than a dedicated one.
        /// </summary>
        private string _collectionName = "Extenders";
    }
}
