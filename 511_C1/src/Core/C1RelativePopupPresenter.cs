/*
 * A content presenter whose measured size can be kept from shrinking. Depending on AutoSizeMode,
 * it returns the largest size seen so far in both dimensions, or in width only, and keeps that
 * maximum in a cached field between measure passes. InvalidateAutoSize clears the cache so the
 * next measure starts from the content's own size.
 */
using C1.UWP.Core;
using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Core
{
    internal class C1RelativePopupPresenter : ContentPresenter
    {
        /// <summary>
        /// Gets or sets the behavior of autosizing of this <see cref="C1RelativePopupPresenter"/> instance.
        /// </summary>
        public AutoSizeMode AutoSizeMode
        {
            get { return (AutoSizeMode)GetValue(AutoSizeModeProperty); }
            set { SetValue(AutoSizeModeProperty, value); }
        }

        public static readonly DependencyProperty AutoSizeModeProperty =
                       DependencyProperty.Register("AutoSizeMode", typeof(AutoSizeMode), typeof(C1RelativePopupPresenter), new PropertyMetadata(AutoSizeMode.GrowAndShrink));

        /// <summary>
        /// Starts at 0x0 and is neither read nor written while the mode is GrowAndShrink, so
        /// switching back to a growing mode reuses the old maximum.
        /// </summary>
        Size _cachedSize;

        /// <summary>
        /// Resets internal state of the control.
        /// Invalidates cached result "Auto-size" value.
        /// </summary>
        public void InvalidateAutoSize()
        {
            // Going back to 0x0 makes the next growing measure adopt the content's size as it is;
            // no new measure pass is requested here.
            _cachedSize = new Size();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            Size measureSize = base.MeasureOverride(availableSize);
            // Example: with a cached size of 120x80 and content that measures 100x60, GrowOnly
            // returns 120x80, GrowHorizontally returns 120x60, and GrowAndShrink returns 100x60
            // and leaves the cache unchanged.
            if (AutoSizeMode == AutoSizeMode.GrowOnly)
            {
                // "GrowOnly" AutoSizeMode
                _cachedSize = new Size(Math.Max(_cachedSize.Width, measureSize.Width),
                  Math.Max(_cachedSize.Height, measureSize.Height));
                return _cachedSize;
            }
            else if (AutoSizeMode == AutoSizeMode.GrowHorizontally)
            {
                // "GrowHorizontally" AutoSizeMode
                _cachedSize = new Size(Math.Max(_cachedSize.Width, measureSize.Width),
                  measureSize.Height);
                return _cachedSize;
            }

            return measureSize;
        }
    }
}
