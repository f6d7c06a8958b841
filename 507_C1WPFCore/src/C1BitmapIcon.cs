/*
 * Clones the bitmap icon and paints its templated rectangle from Source. In monochrome mode the
 * image only acts as an opacity mask over the Foreground brush; otherwise the image itself fills
 * the rectangle.
 */
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    partial class C1BitmapIcon
    {
        /// <summary>
        /// Creates a deep copy of the current <see cref="C1BitmapIcon"/>.
        /// </summary>
        /// <returns></returns>
        public C1BitmapIcon Clone()
        {
            return new C1BitmapIcon
            {
                Source = Source?.Clone(),
                ShowAsMonochrome = ShowAsMonochrome,
                Foreground = Foreground,
                Background = Background
            };
        }

        private void UpdateBitmap()
        {
            // Before the template supplies the rectangle there is nothing to paint, and
            // InitializeUI runs this again once it exists.
            if (_frame != null)
            {
                if (ShowAsMonochrome)
                {
                    _frame.OpacityMask = new ImageBrush(Source) { Stretch = Stretch.Uniform };
                    BindingEx.SetBinding(_frame, Shape.FillProperty, this, nameof(Foreground), BindingMode.Default, null, true);
                }
                else
                {
                    // The mask is cleared so that a mask left from monochrome mode does not hide
                    // the full-color image.
                    _frame.OpacityMask = null;
                    _frame.Fill = new ImageBrush(Source) { Stretch = Stretch.Uniform };
                }
            }
        }
    }
}
