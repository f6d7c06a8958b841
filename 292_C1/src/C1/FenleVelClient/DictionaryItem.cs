using System;
using System.Collections.Generic;

namespace C1.FenleVelClient
{
    /// <summary>
    /// The base class for the dictionary items.
    /// </summary>
    [App.Attributes.Singleton]
    [Reporting.Serialization.Pairs.ClassOptions(true)]
    abstract internal class DictionaryItem : NamedCollectionItem
    {
        #region ** constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DictionaryItem"/> class.
        /// </summary>
        internal DictionaryItem() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="DictionaryItem"/> class with specific name.
        /// </summary>
        /// <param name="name">Name of DictionaryItem.</param>
        public DictionaryItem(string name)
        {
            // Rejecting null or empty here gives a clear message before the name reaches the base
            // setter; lookups by name treat an empty name as no item.
            if (string.IsNullOrEmpty(name))
            {
                throw new Exception("Name of DictionaryItem can't be null or empty.");
            }
            Name = name;
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// The name check runs again on every later rename, so an item never ends up without a name
        /// after it is built.
        /// </summary>
        protected override void SetName(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new Exception("Name of DictionaryItem can't be null or empty.");
            }
            base.SetName(value);
        }
        #endregion

        #region ** public properties

        /// <summary>
        /// Gets owner of this DictionaryItem.
        /// </summary>
        public Dictionary Owner
        {
            // The owner is cast unchecked, so an owner that is not a Dictionary throws an
            // InvalidCastException here.
            get { return (Dictionary)base.Owner; }
        }
        #endregion
    }
}
