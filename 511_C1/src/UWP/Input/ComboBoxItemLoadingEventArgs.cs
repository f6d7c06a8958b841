using System;
using Windows.UI.Xaml;

namespace C1.UWP.Input
{
    /// <summary>
    /// Provides data for the <see cref="C1ComboBox.ItemLoading"/> event.
    /// </summary>
    public class ComboBoxItemLoadingEventArgs
    {
        // host element for item that should be shown by the control
        private Lazy<FrameworkElement> _lazyItemView;

        // custom item view specified by developer
        private FrameworkElement _itemView;

        /// <summary>
        /// Passed in by the control but never read by this class.
        /// </summary>
        private Func<string, FrameworkElement> _getReusableItemView;


        /// <summary>
        /// The default item view is created only on the first read of ItemView and only when no
        /// custom view has been set.
        /// </summary>
        internal ComboBoxItemLoadingEventArgs(object item, Func<FrameworkElement> getItemView, Func<string, FrameworkElement> getReusableItemView = null)
        {
            Item = item;
            _lazyItemView = new Lazy<FrameworkElement>(getItemView);
            _getReusableItemView = getReusableItemView;
        }

        /// <summary>
        /// Gets the item that must be shown to the user.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// Gets or sets a <see cref="FrameworkElement"/> that should be shown in item area.
        /// </summary>
        public FrameworkElement ItemView
        {
            get
            {
                // A view set by the handler takes priority; setting null again falls back to the
                // lazily created default.
                return _itemView ?? _lazyItemView.Value;
            }
            set
            {
                _itemView = value;
            }
        }
    }
}
