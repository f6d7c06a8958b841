/*
 * Presents a native grid cell as a Forms GridCellView so Forms code can style it. The constructor
 * copies the native background, border and padding into the Forms properties, and afterwards each
 * property change is written back to the native cell.
 */
using C1.Android.Core;
using C1.Xamarin.Forms.Core.Platform.Android;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid.Platform.Android
{
    class GridCellViewRenderer : GridCellView
    {
        C1.Android.Grid.GridCellView _cell;
        /// <summary>
        /// True only while the constructor copies native values in, so the change callbacks don't
        /// write those same values straight back to the cell.
        /// </summary>
        bool _isInitializing;

        public GridCellViewRenderer(C1.Android.Grid.GridCellView cell, View content)
        {
            _isInitializing = true;
            _cell = cell;
            Content = content;
            this.BackgroundColor = cell.BackgroundColor.FromNative();
            this.BorderColor = cell.BorderColor.FromNative();
            this.BorderThickness = cell.BorderThickness.FromNative();
            this.Padding = cell.Padding.FromNative();
            _isInitializing = false;
        }
        internal override void OnBackgroundChanged()
        {
            if (_isInitializing) return;
            _cell.SetBackground(BackgroundColor.ToNative());
        }

        internal override void OnBorderColorChanged()
        {
            if (_isInitializing) return;
            _cell.BorderColor = BorderColor.ToNative();
        }

        internal override void OnBorderThicknessChanged()
        {
            if (_isInitializing) return;
            _cell.BorderThickness = BorderThickness.ToNative();
        }

        internal override void OnPaddingChanged()
        {
            if (_isInitializing) return;
            _cell.Padding = Padding.ToNative();
        }
    }
}
