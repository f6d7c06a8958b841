using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF
{
    using System.Windows.Markup;
    /// <summary>
    /// Provides layout assistance to support rendering at small sizes.
    /// </summary>
    public sealed class C1LayoutRounder : ContentPresenter
    {
        /// <summary>
        /// Obtains the desired size of an element measured during a layout pass before reflow processing is performed by the element's parent.
        /// </summary>
        /// <param name="constraint">An upper limit <see cref="T:System.Windows.Size"/> that should not be exceeded.</param>
        /// <returns>
        /// A <see cref="T:System.Windows.Size"/> that represents the desired size of the element after it is measured.
        /// </returns>
        protected override Size MeasureOverride(Size constraint)
        {
            // Sizes are rounded up to whole pixels so content is not clipped by fractional widths,
            // but never beyond the constraint. Example: 10.2 under a 10.5 limit becomes 10.5, not
            // 11.
            Size desiredSize = base.MeasureOverride(constraint);
            desiredSize.Width = Math.Min(constraint.Width, Math.Ceiling(desiredSize.Width));
            desiredSize.Height = Math.Min(constraint.Height, Math.Ceiling(desiredSize.Height));

            return desiredSize;
        }

    }
}
