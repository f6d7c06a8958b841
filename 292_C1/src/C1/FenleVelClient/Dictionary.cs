using System;
using System.Collections.Generic;

namespace C1.FenleVelClient
{
    #region ** Collection<T>
    /// <summary>
    /// The Dictionary helps to store the DictionaryItem-derived objects by their names.
    /// </summary>
    [App.Attributes.Singleton]
    internal class Dictionary : NamedCollection
    {
        #region ** constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="Dictionary"/> class.
        /// </summary>
        internal Dictionary() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Dictionary"/> class.
        /// Specify the <see cref="ICollectionOwner"/>
        /// </summary>
        /// <param name="owner"></param>
        internal Dictionary(ICollectionOwner owner) : base(owner) { }
        #endregion

        #region ** overrides
        /// <summary>
        /// This type tells the base collection which item type it holds, so items not derived from
        /// DictionaryItem are not expected.
        /// </summary>
        protected internal override Type GetItemType()
        {
            return typeof(DictionaryItem);
        }
        #endregion

        #region ** public methods
        /// <summary>
        /// Add the item, if no item in the dictionary has the same name. 
        /// </summary>
        /// <param name="item">DictionaryItem to be added.</param>
        /// <returns>
        /// The index of item in the directory.
        /// </returns>
        public int IndexOf(DictionaryItem item)
        {
            // Despite its name, this adds the item and returns the index the base Add gives back;
            // it does not only search.
            return base.Add(item);
        }
        /// <summary>
        /// Append the item into the directory, if no item in the dictionary has the same name.
        /// </summary>
        /// <param name="item">DictionaryItem to be added.</param>
        public void AddItem(DictionaryItem item)
        {
            // Unlike IndexOf, this discards any index or result from the base collection.
            base.Append(item);
        }
        #endregion

        #region ** public properties
        /// <summary>
        /// Gets the <see cref="C1PrintDocument"/> that owned this dictionary.
        /// </summary>
        public C1PrintDocument Document
        {
            get
            {
                // Yields null when the owner is missing or is not a C1PrintDocument, so callers
                // must check before use.
                return this.Owner as C1PrintDocument;
            }
        }
        /// <summary>
        /// Gets the item with the specified name.
        /// </summary>
        /// <returns>null, if no item was found, otherwise found item.</returns>
        public DictionaryItem this[string name]
        {
            get
            {
                // A null or empty name returns null without searching, since no valid item can
                // carry such a name.
                if (name == null || name.Length == 0) { return null; }
                int index = IndexOfName(name);
                // A negative index means no match, so the getter returns null rather than
                // throwing.
                if (index >= 0)
                    return (DictionaryItem)this.Item(index);
                return null;
            }
        }
        /// <summary>
        /// Gets or sets the DictionaryItem at the specified index.
        /// </summary>
        public new DictionaryItem this[int index]
        {
            // The cast throws when the stored item is not a DictionaryItem.
            get { return (DictionaryItem)this.Item(index); }
            set { this.SetItem(index, value); }
        }
        #endregion
    }
    #endregion
}
