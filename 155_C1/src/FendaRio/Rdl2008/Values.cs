using System;
using C1.FenleVel;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Represents a collection of user-defined values.
    /// </summary>
    [C1ClassSerialization(true)]
    public class Values : OwnedCollection
    {
        /// <summary>
        /// The owner is passed to the base collection, which links itself to its container.
        /// </summary>
        public Values(ICollectionOwner owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Returns type of the collection items.
        /// </summary>
        /// <returns>Type of collection items.</returns>
        protected internal override Type GetItemType()
        {
            // Items of other types are meant to be refused by the base collection through this
            // type.
            return typeof(Value);
        }

        /// <summary>
        /// Adds new item to the end of the collection.
        /// </summary>
        /// <param name="item">Item to add.</param>
        /// <returns>Index of added item.</returns>
        public int Add(Value item)
        {
            return AddInt(item);
        }

        /// <summary>
        /// Inserts a new item at the specified position into the collection.
        /// </summary>
        /// <param name="index">The index where item will be inserted.</param>
        /// <param name="item">Item to insert.</param>
        public void Insert(int index, Value item)
        {
            InsertInt(index, item);
        }

        /// <summary>
        /// Adds a new value to the end of the collection.
        /// </summary>
        /// <param name="value">The object to be added to the end of the collection.</param>
        /// <returns>Index of added item.</returns>
        public int Add(RdlObject value)
        {
            // Wraps the raw value in a new Value item before adding it.
            return Add(new Value(value));
        }

        /// <summary>
        /// Gets or sets item at the specified position in the collection.
        /// </summary>
        public Value this[int index]
        {
            get { return (Value)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }
    }
}
