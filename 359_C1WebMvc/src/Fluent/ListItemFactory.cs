/*
 * Adds items to a list held by a parent builder and hands each new item to its own builder. The
 * factory wraps the parent's list itself, so every Add appends directly to that list. Items come
 * from the createItem delegate when one is given and from TItem's parameterless constructor
 * otherwise, and the createItemBuilder delegate wraps each new item for configuration.
 */
using System;
using System.Collections.Generic;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// The new() constraint allows the fallback in Add when no createItem delegate is given.
    /// </summary>
    public class ListItemFactory<TItem, TItemBuilder> : BaseBuilder<IList<TItem>, ListItemFactory<TItem, TItemBuilder>> where TItem : class, new() where TItemBuilder : BaseBuilder<TItem, TItemBuilder>
    {
        private readonly Func<TItem, TItemBuilder> _createItemBuilder;
        /// <summary>
        /// Stays null when the two-argument constructor is used, which makes Add fall back to new
        /// TItem().
        /// </summary>
        private readonly Func<TItem> _createItem;

        /// <summary>
        /// Only the builder delegate is required here; a null delegate throws ArgumentNullException
        /// at once instead of failing later in Add.
        /// </summary>
        public ListItemFactory(IList<TItem> list, Func<TItem, TItemBuilder> createItemBuilder) : base(list)
        {
            if (createItemBuilder == null)
            {
                throw new ArgumentNullException(nameof(createItemBuilder));
            }
            _createItemBuilder = createItemBuilder;
        }

        /// <summary>
        /// Both delegates are checked, so createItem is never null after this constructor and Add
        /// always uses it.
        /// </summary>
        public ListItemFactory(IList<TItem> list, Func<TItem> createItem, Func<TItem, TItemBuilder> createItemBuilder) : base(list)
        {
            if (createItem == null)
            {
                throw new ArgumentNullException(nameof(createItem));
            }
            if (createItemBuilder == null)
            {
                throw new ArgumentNullException(nameof(createItemBuilder));
            }
            _createItem = createItem;
            _createItemBuilder = createItemBuilder;
        }

        public TItemBuilder Add()
        {
            // The item is appended before its builder is returned, so it is in the list even if
            // the caller never configures it.
            var item = _createItem == null ? new TItem() : _createItem();
            Object.Add(item);
            return _createItemBuilder(item);
        }

        public ListItemFactory<TItem, TItemBuilder> Add(Action<TItemBuilder> build)
        {
            // The callback gets the builder of the item just appended. A null build throws
            // NullReferenceException, but only after an empty item has already been added.
            build.Invoke(this.Add());
            return this;
        }

        /// <summary>
        /// Appends a ready-made item without wrapping it in a builder, so neither delegate is used.
        /// </summary>
        public virtual ListItemFactory<TItem, TItemBuilder> Add(TItem item)
        {
            Object.Add(item);
            return this;
        }
    }
}
