using System.Collections.Generic;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a flow layout, a simple layout that preserves each tile at its original size, 
    /// arranging as many as possible in each row before placing the ones that didn't fit in the next row.
    /// </summary>
    public class FlowLayout : LayoutBase, ISupportUpdater
    {
        private IList<FlowTile> _items;

        private void Initialize()
        {
            // This must match the DefaultValue attribute on Direction, so the default is not
            // serialized as a change.
            Direction = FlowDirection.LeftToRight;
        }

        /// <summary>
        /// Gets or sets a value indicating the direction the tiles should fill a row.
        /// </summary>
        [DefaultValue(FlowDirection.LeftToRight)]
        public FlowDirection Direction { get; set; }

        /// <summary>
        /// Gets an array containing objects that represent the flow layout's items.
        /// </summary>
        [C1TagHelperIsAttribute(false)]
        public IList<FlowTile> Items
        {
            get
            {
                return _GetItems();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Mvc.FlowLayout"/> class.
        /// </summary>
        public FlowLayout()
        {
            Initialize();
        }

        private IList<FlowTile> _GetItems()
        {
            // The tile list is created on first access, and the same instance is returned on every
            // later call.
            return _items ?? (_items = new List<FlowTile>());
        }

        /// <summary>
        /// Gets or sets the parsed setting of the control.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }
    }
}
