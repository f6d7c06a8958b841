using System;
using UIKit;

namespace C1.iOS.Input
{
    /// <summary>
    /// Provides data for the ItemLoading event.
    /// </summary>
    public class ComboBoxItemLoadingEventArgs
    {
        private Lazy<UITableViewCell> _lazyItemView;
        private UITableViewCell _itemView;
        private Func<string, UITableViewCell> _getReusableItemView;

        /// <summary>
        /// getItemView runs only if ItemView is read before a handler assigns one.
        /// getReusableItemView may be null.
        /// </summary>
        internal ComboBoxItemLoadingEventArgs(object item, Func<UITableViewCell> getItemView, Func<string, UITableViewCell> getReusableItemView = null)
        {
            Item = item;
            _lazyItemView = new Lazy<UITableViewCell>(getItemView);
            _getReusableItemView = getReusableItemView;
        }

        /// <summary>
        /// Gets the data item associated with this event.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// Gets or sets the <see cref="UITableViewCell"/> that displays the item.
        /// </summary>
        public UITableViewCell ItemView
        {
            // A view assigned through the setter wins. Otherwise the factory runs once, on first
            // read, and its result is reused on later reads.
            get { return _itemView ?? _lazyItemView.Value; }
            set { _itemView = value; }
        }

        /// <summary>
        /// Gets the <see cref="UITableViewCell"/> returned by a call to DequeueReusableCell of the drop down's UITableView with a given identifier.
        /// </summary>
        public UITableViewCell GetReusableItemView(string cellIdentifier)
        {
            // With no dequeue function supplied, callers get null instead of an exception.
            if (_getReusableItemView == null)
            {
                return null;
            }

            return _getReusableItemView(cellIdentifier);
        }
    }
}
