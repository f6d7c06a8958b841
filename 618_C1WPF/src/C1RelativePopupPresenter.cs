// Joined into C1.WPF from the UWP copy (511_C1/src/Core/C1RelativePopupPresenter.cs, namespace C1.Core, WinRT XAML
// types): no C1.WPF part holds it.
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF
{
    /// <summary>
    /// Presents a drop-down's content in its popup and keeps the size it grew to, as its AutoSizeMode says.
    /// </summary>
    internal class C1RelativePopupPresenter : ContentPresenter
    {
        public AutoSizeMode AutoSizeMode
        {
            get { return (AutoSizeMode)GetValue(AutoSizeModeProperty); }
            set { SetValue(AutoSizeModeProperty, value); }
        }

        public static readonly DependencyProperty AutoSizeModeProperty =
                       DependencyProperty.Register("AutoSizeMode", typeof(AutoSizeMode), typeof(C1RelativePopupPresenter), new PropertyMetadata(AutoSizeMode.GrowAndShrink));

        Size _cachedSize;

        public void InvalidateAutoSize()
        {
            // Call before reopening with different content, otherwise the old larger size keeps
            // the presenter from shrinking.
            _cachedSize = new Size();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            Size measureSize = base.MeasureOverride(availableSize);
            // GrowOnly keeps each dimension at its maximum, e.g. cached 200x100 and measured
            // 150x120 gives 200x120.
            if (AutoSizeMode == AutoSizeMode.GrowOnly)
            {
                _cachedSize = new Size(Math.Max(_cachedSize.Width, measureSize.Width),
                  Math.Max(_cachedSize.Height, measureSize.Height));
                return _cachedSize;
            }
            else if (AutoSizeMode == AutoSizeMode.GrowHorizontally)
            {
                // Width never shrinks, but height follows the current measurement.
                _cachedSize = new Size(Math.Max(_cachedSize.Width, measureSize.Width),
                  measureSize.Height);
                return _cachedSize;
            }

            // GrowAndShrink returns the plain measurement and leaves the cached size untouched.
            return measureSize;
        }
    }
}
