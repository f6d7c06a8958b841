using System.Collections.Generic;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a Razor syntax helper for configuring C1 SplitLayout.
    /// </summary>
    public class SplitLayout : LayoutBase, ISupportUpdater
    {
        /// <summary>
        /// Created lazily on first access to Items, so a layout without items allocates nothing.
        /// Items is never null.
        /// </summary>
        private IList<ISplitLayoutItem> _items;

        private void Initialize()
        {
            // The default orientation must stay Vertical to agree with the DefaultValue attribute
            // on Orientation.
            Orientation = LayoutOrientation.Vertical;
        }

        /// <summary>
        /// Gets a collection of split items which contain <see cref="SplitGroup"/> and <see cref="SplitterScalable"/>.
        /// </summary>
        [C1HtmlHelperCollectionItemConverter(typeof(SplitGroupConverter))]
        [C1TagHelperIsAttribute(false)]
        public IList<ISplitLayoutItem> Items
        {
#pragma warning disable 108
            get { return _GetItems(); }
#pragma warning restore 108
        }

        /// <summary>
        /// Gets or sets the orientation of the split layout, default value is Vertical.
        /// </summary>
        [DefaultValue(LayoutOrientation.Vertical)]
        public LayoutOrientation Orientation { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitLayout"/> class.
        /// </summary>
        public SplitLayout()
        {
            Initialize();
        }

        private IList<ISplitLayoutItem> _GetItems()
        {
            // Creates the list on first read and returns the same instance afterwards, so callers
            // can add to Items directly.
            return _items ?? (_items = new List<ISplitLayoutItem>());
        }

        /// <summary>
        /// Gets or sets the settings parsed from the source code.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }
    }
}
