#if SCRIPTS
using System.Web.Mvc;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.GridExDefinitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides ASP.NET MVC interface for <see cref="Search"/>.
    /// </summary>
    [Scripts(typeof(Search))]
    public class FlexGridSearch : Control
    {
        internal override string ClientSubModule
        {
            get { return "grid.search."; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGridSearch"/> class.
        /// </summary>
        /// <param name="helper">An HtmlHelper object that is used to create a new instance.</param>
        /// <param name="selector">A CSS selector string to attach. If not set (null) <see cref="Control.Id"/> will be automatically generated and used as the selector string.</param>
        public FlexGridSearch(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            this.Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets of sets the <see cref="CollectionView"/> bound to this control.
        /// </summary>
        public string Grid { get; set; }
        /// <summary>
        /// Gets or sets the text that the user wants to search for.
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Gets or sets the milliseconds that will be used to delay the search start.
        /// </summary>
        public int Delay { get; set; }
        /// <summary>
        /// Gets or sets the text used to prompt users to enter search parameters.
        /// </summary>
        public string Placeholder { get; set; }
        /// <summary>
        /// Gets or sets the CSS class used to identify search matches in the grid. 
        /// </summary>
        public string CssMatch { get; set; }
    }
}
#endif
