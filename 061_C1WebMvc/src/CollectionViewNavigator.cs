using System.Web.Mvc;
using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The <see cref="CollectionViewNavigator"/> control displays a simple UI that lets users
    /// navigate forward and backward through items in a collection view.
    /// </summary>
    [Scripts(typeof(Definitions.Input))]
    public class CollectionViewNavigator : Control
    {
        /// <summary>
        /// Creates a new instance of the CollectionViewNavigator.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The CSS selector.</param>
        public CollectionViewNavigator(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // RepeatButtons starts as true to match its DefaultValue attribute.
            Initialize();
        }

        private void Initialize()
        {
            RepeatButtons = true;
        }

        /// <summary>
        /// Gets or sets a value determining whether the control should navigate from page to page or item to item.
        /// </summary>
        public bool ByPage { get; set; }

        /// <summary>
        /// Gets or sets the format for displaying the current position in the collection.
        /// The string may contain {currentPosition} as a placeholder for the current item/page,
        /// and {itemCount}/{pageCount} as a placeholder for total number of items/pages.
        /// </summary>
        public string HeaderFormat { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the buttons should repeat while the mouse is pressed.
        /// </summary>
        [DefaultValue(true)]
        public bool RepeatButtons { get; set; }

        /// <summary>
        /// Gets or sets the item source id.
        /// </summary>
        public string ItemsSourceId { get; set; }

        /// <summary>
        /// This prefix must match the Input module registered by the Scripts attribute on the
        /// class.
        /// </summary>
        internal override string ClientSubModule
        {
            get
            {
                return "input.";
            }
        }
    }
}
