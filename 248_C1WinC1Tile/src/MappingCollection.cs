using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using C1.Win.C1Tile.Design;
using C1.Win.C1Tile.Localization;
using System.Collections.ObjectModel;

namespace C1.Win.C1Tile
{
    /// <summary>
    /// Represents a collection of <see cref="PropertyMapping"/> objects.
    /// </summary>
    public class MappingCollection : Collection<PropertyMapping>
    {
        private C1TileControl _tc;

        internal MappingCollection(C1TileControl tc)
        {
            _tc = tc;
        }

        #region PropertyMapping lookup functions (not a part of interface)

        /// <summary>
        /// Finds the <see cref="PropertyMapping"/> with the specified tile property.
        /// </summary>
        /// <param name="tileProperty">The <see cref="TileProperty"/> of the property mapping.</param>
        /// <returns>
        /// The <see cref="PropertyMapping"/> with the specified tile property, or <b>null</b> if
        /// mapping for the specified tile property was not found in the collection.
        /// </returns>
        public PropertyMapping this[TileProperty tileProperty]
        {
            get
            {
                int index = IndexOf(tileProperty);
                // When several mappings target the same property, the first one is returned.
                return index >= 0 ? this[index] : null;
            }
        }

        /// <summary>
        /// Determines whether the <see cref="MappingCollection"/> contains a <see cref="PropertyMapping"/>
        /// for the specified tile property.
        /// </summary>
        /// <param name="tileProperty">The <see cref="TileProperty"/> to locate. It can not be None.</param>
        /// <returns>
        /// <b>true</b> if the collection contains a <see cref="PropertyMapping"/> for the specified
        /// tile property, otherwise <b>false</b>.
        /// </returns>
        public bool Contains(TileProperty tileProperty)
        {
            // None never matches, even though new mappings start as None.
            if (tileProperty != TileProperty.None)
            {
                IList<PropertyMapping> list = this.Items;
                for (int i = 0; i < list.Count; i++)
                {
                    if (tileProperty == list[i].TileProperty)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the index of a <see cref="PropertyMapping"/> for the specified tile property.
        /// </summary>
        /// <param name="tileProperty">The <see cref="TileProperty"/> of the property mapping to locate.</param>
        /// <returns>
        /// The index of a <see cref="PropertyMapping"/> for the specified tile property,
        /// or -1 if a <see cref="PropertyMapping"/> was not found.
        /// </returns>
        public int IndexOf(TileProperty tileProperty)
        {
            if (tileProperty != TileProperty.None)
            {
                IList<PropertyMapping> list = this.Items;
                for (int i = 0; i < list.Count; i++)
                {
                    if (tileProperty == list[i].TileProperty)
                        return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Removes the <see cref="PropertyMapping"/> for the specified tile property from the collection.
        /// </summary>
        /// <param name="tileProperty">The <see cref="TileProperty"/> of the property mapping to remove.</param>
        /// <returns>
        /// <b>true</b> if a <see cref="PropertyMapping"/> for the specified tile property was found and
        /// removed from the collection; otherwise returns <b>false</b>.
        /// </returns>
        public bool Remove(TileProperty tileProperty)
        {
            int index = IndexOf(tileProperty);
            if (index < 0)
                return false;
            RemoveItem(index);
            return true;
        }

        #endregion

        #region protected members

        /// <summary>
        /// Inserts a <see cref="PropertyMapping"/> into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of where element should be inserted.</param>
        /// <param name="pm">The object to insert. The value can be <b>null</b>.</param>
        protected override void InsertItem(int index, PropertyMapping pm)
        {
            if (pm == null)
                throw new ArgumentNullException("pm");
            base.InsertItem(index, pm);
            InitMapping(pm);
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="pm">The new value for the element at the specified index. The value can be <b>null</b>.</param>
        protected override void SetItem(int index, PropertyMapping pm)
        {
            if (pm == null)
                throw new ArgumentNullException("pm");
            // The replaced mapping keeps its TileControl link, and removed mappings are not
            // detached here.
            base.SetItem(index, pm);
            InitMapping(pm);
        }

        private void InitMapping(PropertyMapping pm)
        {
            C1TileControl tc = pm.TileControl;
            // A mapping may be owned by one control only. The check runs after the base insert, so
            // the mapping stays in the list when it throws.
            if (tc != null && tc != _tc)
                Util.ThrowAlreadyAdded("PropertyMapping");
            pm.SetTileControl(_tc);
        }
        #endregion
    }
}
