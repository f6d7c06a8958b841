using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace C1.Win.C1Tile.Design
{
    /// <summary>
    /// Represents a tile collection editor.
    /// </summary>
    public class TileCollectionEditor : BaseCollectionEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TileCollectionEditor"/> class using the specified collection type.
        /// </summary>
        /// <param name="type">A <see cref="Type"/> representing the collection of tiles.</param>
        public TileCollectionEditor(Type type)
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
            // Only Tile is offered when adding, so every item this editor creates is a Tile, which
            // the later casts rely on.
            return new Type[] { typeof(Tile) };
        }

        /// <summary>
        /// Edits the value of the specified object using the editor style indicated by the <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"/> method.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
        /// <param name="provider">A service provider object through which editing services can be obtained.</param>
        /// <param name="value">An instance of the value being edited.</param>
        /// <returns>
        /// The new value of the object. If the value of the object has not changed, this should return the same object it was passed.
        /// </returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The flags are cleared only after the editor closes, so every tile in the returned
            // collection leaves with InCollectionEditor false.
            object result = base.EditValue(context, provider, value);
            // If the result is not a TileCollection, no flag is reset and the value is returned
            // unchanged.
            TileCollection col = result as TileCollection;
            if (col != null)
            {
                foreach (Tile tile in col)
                {
                    tile.InCollectionEditor = false;
                }
            }        
            return result;
        }

        /// <summary>
        /// Gets an array of objects that represent the members of the collection.
        /// </summary>
        /// <param name="editValue">An instance of the collection to retrieve the members from.</param>
        /// <returns>
        /// An array of objects to which this editor can set the values.
        /// </returns>
        protected override object[] GetItems(object editValue)
        {
            TileCollection tiles = editValue as TileCollection;
            if (tiles != null)
            {
                // Each existing tile is marked before the base class builds the list, so the mark
                // is already set on every tile the editor shows.
                foreach (Tile tile in tiles)
                {
                    tile.InCollectionEditor = true;
                }
            }
            return base.GetItems(editValue);
        }
        /// <summary>
        /// Sets the specified array of items as the items of the collection.
        /// </summary>
        /// <param name="editValue">An instance of the collection to set the objects on.</param>
        /// <param name="value">The array of objects to set as the collection items.</param>
        /// <returns>
        /// The newly created collection object or, otherwise, the collection to edit that existed already.
        /// </returns>
        protected override object SetItems(object editValue, object[] value)
        {
            // Every element of value is cast to Tile; any other type throws InvalidCastException
            // before base.SetItems runs.
            foreach (Tile tile in value)
            {
                // Tiles added during the edit are marked as well, and stay marked until EditValue
                // clears them.
                tile.InCollectionEditor = true;
            }
            return base.SetItems(editValue, value);
        }

        /// <summary>
        /// Creates a new instance of given data type.
        /// </summary>
        /// <param name="itemType">Type of the data.</param>
        /// <returns>
        /// A new object of provided type.
        /// </returns>
        protected override object CreateInstance(Type itemType)
        {
            Tile tile = (Tile)base.CreateInstance(itemType);
            if (tile != null)
            {
                // The numeric ending of the generated name drives the caption, e.g. "tile5" gets
                // TileX formatted with "5".
                String ending = ExtractNumber(tile.Name);
                if (ending.Length > 0)
                {
                    tile.Text = String.Format(Localization.DesignStrings.Strings.TileX, ending);
                }
                else
                {
                    // With no numeric ending, every new tile gets the same NewTile caption.
                    tile.Text = C1.Win.C1Tile.Localization.DesignStrings.Strings.NewTile;
                }
            }

            return tile;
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
                // The cast throws if a non-Tile item reaches the list; CreateNewItemTypes offers
                // only Tile.
                Tile tile = (Tile)value;
                // Name comes first and the caption is bracketed, e.g. "tile5 [Tile 5]", so tiles
                // with equal text stay distinguishable.
                return String.Format("{0} [{1}]", tile.Name, tile.Text);
            }
            return base.GetDisplayText(value);
        }
        #endregion
    }
}
