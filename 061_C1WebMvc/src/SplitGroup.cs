using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a group tile of <see cref="SplitLayout"/>.
    /// </summary>
    public class SplitGroup : Group, ISplitLayoutItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SplitGroup"/> class. 
        /// </summary>
        public SplitGroup()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes property values using attributes if available.
        /// </summary>
        private void Initialize()
        {
            // Vertical is set explicitly to match the DefaultValue attribute. Size is not
            // validated here, unlike SplitTile.Size.
            Orientation = LayoutOrientation.Vertical;
        }

        /// <summary>
        /// Gets or sets the orientation of this tile's child tiles.
        /// </summary>
        [DefaultValue(LayoutOrientation.Vertical)]
        public LayoutOrientation Orientation { get; set; }

        /// <summary>
        /// Gets or sets the size of the tile. The syntax is similar to the WijSplitter docking codes.
        /// That is, numeric sizes are expressed in pixels and the asterisk indicates the remaining available space.
        /// </summary>
        public string Size { get; set; }

        /// <summary>
        /// Gets the child <see cref="ISplitLayoutItem"/>.
        /// </summary>
        public IList<ISplitLayoutItem> Children { get { return _GetChildren(); } }

        IList<ISplitLayoutItem> _children;
        IList<ISplitLayoutItem> _GetChildren()
        {
            // Holds both SplitGroup and SplitTile, since both implement ISplitLayoutItem, so
            // groups can nest; the list is created on first access.
            return _children ?? (_children = new List<ISplitLayoutItem>());

        }
    }
}
