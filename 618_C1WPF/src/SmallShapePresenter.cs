/*
 * A ContentPresenter that measures its content with zero available size instead of the size
 * offered by its parent.
 */
using C1.WPF;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace C1.WPF
{
    [ContentProperty(nameof(Content))]
    public class SmallShapePresenter : ContentPresenter
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            var ret = base.MeasureOverride(new Size());
            return ret;
        }
    }
}
