/*
 * Holds one item for the item-loading event and defers building its view: the getItemView factory
 * runs only if ItemView is read before a handler assigns a view, and Lazy makes it run at most
 * once.
 */
using System;

namespace C1.Xamarin.Forms.Input
{
    /// <summary>
    /// Provides data for <see cref="ComboBox.ItemLoading"/> event.
    /// </summary>
    public class ComboBoxItemLoadingEventArgs
    {
        private Lazy<global::Xamarin.Forms.View> _lazyItemView;
        private global::Xamarin.Forms.View _itemView;
        private Func<string, global::Xamarin.Forms.View> _getReusableItemView;

        internal ComboBoxItemLoadingEventArgs(object item, Func<global::Xamarin.Forms.View> getItemView, Func<string, global::Xamarin.Forms.View> getReusableItemView = null)
        {
            Item = item;
            _lazyItemView = new Lazy<global::Xamarin.Forms.View>(getItemView);
            _getReusableItemView = getReusableItemView;
        }

        /// <summary>
        /// Gets item data.
        /// </summary>
        public object Item { get; private set; }


        /// <summary>
        /// Gets and sets item view data.
        /// </summary>
        public global::Xamarin.Forms.View ItemView {
            get {
                // A view set through the setter takes precedence; otherwise the first read calls
                // getItemView and later reads return that same cached view.
                return _itemView ?? _lazyItemView.Value;
            }
            set {
                _itemView = value;
            }
        }
    }
}
