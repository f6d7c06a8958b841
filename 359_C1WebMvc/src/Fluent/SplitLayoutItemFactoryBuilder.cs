using System;
using System.Collections.Generic;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Contains a fluent API to add <see cref="SplitTile"/> and <see cref="SplitGroup"/> to a control.
    /// </summary>
    public class SplitLayoutItemFactoryBuilder : BaseBuilder<IList<ISplitLayoutItem>, SplitLayoutItemFactoryBuilder>
    {
        /// <summary>
        /// Create a <see cref="SplitLayoutItemFactoryBuilder" /> instance.
        /// </summary>
        /// <param name="obj">The collection of <see cref="ISplitLayoutItem" /> objects that current object manages.</param>
        /// <returns>A <see cref="SplitLayoutItemFactoryBuilder" /> object.</returns>
        public SplitLayoutItemFactoryBuilder(IList<ISplitLayoutItem> obj) : base(obj)
        {
        }

        /// <summary>
		/// Add a <see cref="SplitTile" /> to the collection.
		/// </summary>
		/// <param name="builder">Configures <see cref="SplitTile" />.</param>
		/// <returns>The current <see cref="SplitLayoutItemFactoryBuilder"/> object.</returns>
		public SplitLayoutItemFactoryBuilder AddTile(Action<SplitTileBuilder> builder)
        {
            // The tile is added to the collection before the callback runs. A callback that sets
            // nothing still leaves an empty default tile in the list.
            builder(new SplitTileBuilder(AddNewTile()));
            return this;
        }

        /// <summary>
        /// Add a <see cref="SplitTile" /> to the collection and get the <see cref="SplitTileBuilder" /> for further setting.
        /// </summary>
        /// <returns>The <see cref="SplitTileBuilder"/> object.</returns>
        public SplitTileBuilder AddTile()
        {
            // The tile is already in the collection when this returns. A caller that drops the
            // returned builder still keeps the tile, so it cannot undo the add.
            return new SplitTileBuilder(AddNewTile());
        }

        /// <summary>
        /// This is the single place where tiles are created and appended, so both AddTile overloads
        /// give the same insertion order: each call appends to the end.
        /// </summary>
        private SplitTile AddNewTile()
        {
            var item = new SplitTile();
            // The item is appended to the wrapped list itself. That list belongs to the layout or
            // group that created this factory, so the new item shows up there directly.
            Object.Add(item);
            return item;
        }

        /// <summary>
        /// Add a <see cref="SplitGroup" /> to the collection.
        /// </summary>
        /// <param name="builder">Configures <see cref="SplitGroup" />.</param>
        /// <returns>The current <see cref="SplitLayoutItemFactoryBuilder"/> object.</returns>
        public SplitLayoutItemFactoryBuilder AddGroup(System.Action<SplitGroupBuilder> builder)
        {
            // The group is added first and then configured, so any Children it gets through the
            // callback end up nested inside it, after any items added earlier to this collection.
            builder(new SplitGroupBuilder(AddNewGroup()));
            return this;
        }

        /// <summary>
        /// Add a <see cref="SplitGroup" /> to the collection and get the <see cref="SplitGroupBuilder" /> for further setting.
        /// </summary>
        /// <returns>The <see cref="SplitGroupBuilder"/> object.</returns>
        public SplitGroupBuilder AddGroup()
        {
            // As with AddTile(), the add happens immediately, and the returned builder only
            // configures an item that is already stored.
            return new SplitGroupBuilder(AddNewGroup());
        }

        /// <summary>
        /// Groups and tiles go into the same IList&lt;ISplitLayoutItem&gt;, so their relative order
        /// follows the order of the calls.
        /// </summary>
        private SplitGroup AddNewGroup()
        {
            var item = new SplitGroup();
            Object.Add(item);
            return item;
        }
    }
}
