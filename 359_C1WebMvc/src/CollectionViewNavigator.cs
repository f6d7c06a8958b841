using System.ComponentModel;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a user interface for navigating through data in a CollectionView.
    /// </summary>
    /// <remarks>
    /// The <b>CollectionViewNavigator</b> is a compact control that allows users to navigate through the
    /// items in a paginated CollectionView.
    /// It typically has buttons that allow users to move one item and one page forward/back and to move to
    /// the first/last item.
    /// </remarks>
    [Scripts(typeof(Input))]
    public class CollectionViewNavigator : Control
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionViewNavigator"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> object that is used to render the ASP.NET MVC view.
        /// For more information, see <see cref="Control.HtmlHelper"/>.</param>
        /// <param name="selector">The jQuery expression for the element to contain the control.</param>
        public CollectionViewNavigator(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Only RepeatButtons differs from the CLR default, so it is the only property
            // initialized.
            Initialize();
        }
        #endregion ctor

        #region object model

        /// <summary>
        /// Gets or sets a value that indicates whether the control should move by pages or items.
        /// </summary>
        public bool ByPage { get; set; }

        /// <summary>
        /// Gets or sets a composite format string for displaying the item and page number.
        /// </summary>
        public string HeaderFormat { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the first/previous/previous page/next page/next/last buttons
        /// should repeat the associated action when pressed and held.
        /// </summary>
        [DefaultValue(true)]
        public bool RepeatButtons { get; set; }

        /// <summary>
        /// Gets or sets the Id of an <see cref="ICollectionView"/> object to navigate.
        /// </summary>
        public string ItemsSourceId { get; set; }

        #endregion object model

        #region override
        /// <summary>
        /// The navigator is an input-module widget, so it uses the input client namespace.
        /// </summary>
        internal override string ClientSubModule
        {
            get
            {
                return "input.";
            }
        }

        private void Initialize()
        {
            // This mirrors [DefaultValue(true)]. Both must agree for serialization to skip the
            // default.
            RepeatButtons = true;
        }
        #endregion override
    }
}
