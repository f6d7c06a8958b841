using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF
{
    /// <summary>
    /// A ContentPresenter, which rounds the size for the Layout System.
    /// </summary>
    public sealed class C1LayoutRounder : ContentPresenter
    {
        /// <summary>
        /// Rounds the desired size up to whole pixels but never past the constraint. For example,
        /// 10.2 becomes 11, or 10.5 if the constraint is 10.5. An infinite constraint leaves the
        /// rounded value as it is.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            Size size = base.MeasureOverride(constraint);
            size.Width = Math.Min(constraint.Width, Math.Ceiling(size.Width));
            size.Height = Math.Min(constraint.Height, Math.Ceiling(size.Height));
            return size;
        }
    }
}
