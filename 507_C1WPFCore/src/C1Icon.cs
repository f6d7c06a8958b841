/*
 * Gives icons a shared cloning entry point and a measure rule that limits an icon to a 40 by 40
 * default size, shrinking it uniformly when less space is available.
 */
using System;
using System.Windows;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    partial class C1Icon
    {
        // element default size
        protected static double DEFAULT_WIDTH = 40d;
        protected static double DEFAULT_HEIGHT = 40d;

        /// <summary>
        /// Each concrete icon returns a copy of its own type here, and both Clone and
        /// ICloneable.Clone route through it.
        /// </summary>
        protected abstract C1Icon CloneOverride();

        /// <summary>
        /// Creates a deep copy of the current control.
        /// </summary>
        /// <returns></returns>
        public C1Icon Clone()
        {
            return CloneOverride();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Each ratio is capped at 1, so the icon never grows past the default and infinite
            // space yields 40x40. For example, 100x20 available gives rw 1, rh 0.5 and r 0.5, so
            // the size is 20x20.
            double rw = Math.Min(1, availableSize.Width / DEFAULT_WIDTH);
            double rh = Math.Min(1, availableSize.Height / DEFAULT_HEIGHT);

            double r = Math.Min(rw, rh);

            Size size = new Size(DEFAULT_WIDTH * r, DEFAULT_HEIGHT * r);

            // The template is measured with the reduced size, but the computed size is returned
            // whatever the children request.
            base.MeasureOverride(size);

            return size;
        }

        internal void SetRenderSize(double width, double height)
        {
            Width = width;
            Height = height;
        }
    }
}
