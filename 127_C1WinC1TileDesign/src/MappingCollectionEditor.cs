using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace C1.Win.C1Tile.Design
{
    /// <summary>
    /// Represents a property mapping collection editor.
    /// </summary>
    public class MappingCollectionEditor : BaseCollectionEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MappingCollectionEditor" /> class using the specified collection type.
        /// </summary>
        /// <param name="type">A <see cref="Type"/> representing the collection of property mappings.</param>
        public MappingCollectionEditor(Type type)
            : base(type)
        {
        }

        #region Overrides

        /// <summary>
        /// Gets the data types that this collection editor can contain.
        /// </summary>
        /// <returns>
        /// An array of data types that this collection can contain.
        /// </returns>
        protected override Type[] CreateNewItemTypes()
        {
            // Only PropertyMapping is offered when adding, which GetDisplayText relies on when it
            // casts list items.
            return new Type[] { typeof(PropertyMapping) };
        }
        /// <summary>
        /// Gets the display text for the specified list item.
        ///  </summary>
        /// <param name="value">The list item to be displayed.</param>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the list item.
        /// </returns>
        protected override string GetDisplayText(object value)
        {
            if (value != null)
            {
                PropertyMapping mapping = (PropertyMapping)value;
                // An empty DataField is shown as "*", e.g. "[*] -> [Text]". DataField must not be
                // null, because Length is read on it directly.
                return String.Format("[{0}] -> [{1}]", mapping.DataField.Length > 0 ? mapping.DataField : "*", mapping.TileProperty);
            }
            return base.GetDisplayText(value);
        }
        /// <summary>
        /// When overridden in a derived class, gets a value indicating whether editor supports dublication of the items.
        /// </summary>
        /// <returns>
        /// true if editor supports dublication of items; otherwise, false.
        /// </returns>
        protected override bool SupportsItemDuplication()
        {
            // Allows the editor to offer duplicating an existing mapping.
            return true;
        }
        #endregion
    }
}
