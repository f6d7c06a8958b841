using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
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
    /// Represents a collection of <see cref="Template"/> objects.
    /// </summary>
    public class TemplateCollection : Collection<Template>
    {
        private C1TileControl _tc;

        internal TemplateCollection(C1TileControl tc)
        {
            _tc = tc;
        }

        #region Template lookup functions (not a part of interface)

        /// <summary>
        /// Finds the <see cref="Template"/> with the specified name.
        /// </summary>
        /// <param name="name">The <see cref="Template"/> name.</param>
        /// <returns>
        /// The <see cref="Template"/> with the specified name, or <b>null</b> if the
        /// <see cref="Template"/> with that name is not found in the collection.
        /// </returns>
        public Template this[string name]
        {
            get
            {
                int index = IndexOf(name);
                return index >= 0 ? this[index] : null;
            }
        }

        /// <summary>
        /// Determines whether the collection contains a <see cref="Template"/> with the specified name.
        /// </summary>
        /// <param name="name">The <see cref="Template"/> name.</param>
        /// <returns>
        /// <b>true</b> if the collection contains a <see cref="Template"/> with the specified name,
        /// otherwise <b>false</b>.
        /// </returns>
        public bool Contains(string name)
        {
            if (name != null)
            {
                IList<Template> list = this.Items;
                for (int i = 0; i < list.Count; i++)
                {
                    if (name.Equals(list[i].Name))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the index of a <see cref="Template"/> with specified name in the collection.
        /// </summary>
        /// <param name="name">The <see cref="Template"/> name.</param>
        /// <returns>The index of the <see cref="Template"/> in the collection, or -1 if it was not found.</returns>
        public int IndexOf(string name)
        {
            if (name != null)
            {
                IList<Template> list = this.Items;
                for (int i = 0; i < list.Count; i++)
                {
                    if (name.Equals(list[i].Name))
                        return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Removes <see cref="Template"/> with specified name from the collection.
        /// </summary>
        /// <param name="name">The <see cref="Template"/> name.</param>
        /// <returns><b>true</b> if a <see cref="Template"/> with specified name was found and
        /// removed from the collection; otherwise returns <b>false</b>.</returns>
        public bool Remove(string name)
        {
            int index = IndexOf(name);
            if (index < 0)
                return false;
            RemoveItem(index);
            return true;
        }
        #endregion

        #region IList<Template> implementation

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        /// <param name="dispose">Specifies whether the collection items must be disposed.</param>
        /// <remarks>
        /// This method is intended to be used in situations where the tile
        /// control content should be recreated dynamically.
        /// </remarks>
        public void Clear(bool dispose)
        {
            if (dispose)
            {
                int count = this.Count;
                if (count > 0)
                {
                    // Tiles of every group are unlinked from templates before the templates are
                    // disposed, so no tile refers to a disposed template.
                    GroupCollection groups = _tc.Groups;
                    for (int j = 0; j < groups.Count; j++)
                    {
                        TileCollection tiles = groups[j].Tiles;
                        for (int k = 0; k < tiles.Count; k++)
                        {
                            // This sets each tile's Template to null, even when it uses a template
                            // from outside this collection.
                            tiles[k].Template = null;
                        }
                    }

                    Template[] items = new Template[count];
                    Items.CopyTo(items, 0);

                    base.Clear();
                    
                    for (int i = 0; i < count; i++)
                    {
                        Template item = items[i];
                        item.SetTileControl(null);
                        item.Dispose();
                    }
                }
            }
            else
                base.Clear();
        }

        #endregion

        #region protected members

        /// <summary>
        /// Inserts a <see cref="Template"/> into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of where element should be inserted.</param>
        /// <param name="template">The object to insert. The value can be <b>null</b>.</param>
        protected override void InsertItem(int index, Template template)
        {
            if (template == null)
                throw new ArgumentNullException("template");

            base.InsertItem(index, template);
            InitTemplate(template);
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="template">The new value for the element at the specified index. The value can be <b>null</b>.</param>
        protected override void SetItem(int index, Template template)
        {
            if (template == null)
                throw new ArgumentNullException("template");
            // The replaced template keeps its TileControl link and designer site.
            base.SetItem(index, template);
            InitTemplate(template);
        }

        private void InitTemplate(Template template)
        {
            C1TileControl tc = template.TileControl;
            // A template may be owned by one control only; reinserting into the same control is
            // allowed.
            if (tc != null && tc != _tc)
                Util.ThrowAlreadyAdded("Template");
            template.SetTileControl(_tc);
            // In the designer, the template is sited under a unique name built from StoredName.
            if (template.Site == null && _tc.Site != null)
            {
                IContainer container = _tc.Site.Container;
                if (container != null)
                {
                    container.Add(template, Util.CreateUniqueName(container, template.StoredName));
                }
            }
        }
        #endregion
    }
}
