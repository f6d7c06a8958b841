using System.Collections.Generic;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Base class for Grid layout definition
    /// </summary>
    public class AutoGridLayout : GridLayout
    {
        /// <summary>
        /// The group list is created on first access, so Items is never null.
        /// </summary>
        private IList<AutoGridGroup> _items;

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets the list of child <see cref="AutoGridGroup" />.
        /// </summary>
        public IList<AutoGridGroup> Items
        {
            get
            {
                return _GetItems();
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="AutoGridLayout"/> helper class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        public AutoGridLayout(HtmlHelper helper) : base(helper)
        {
            // Initialize sets nothing but is always called after the base constructor.
            Initialize();
        }

        private IList<AutoGridGroup> _GetItems()
        {
            return _items ?? (_items = new List<AutoGridGroup>());
        }

    }
}
