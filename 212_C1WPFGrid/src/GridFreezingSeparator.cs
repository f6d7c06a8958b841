/*
 * A border that moves through a render translation, horizontally when IsVertical is set and
 * vertically otherwise, and that returns no layout clip while ClipToBounds is off.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    internal class GridFreezingSeparator : C1Border
    {
        private double? _offset;
        protected override Geometry GetLayoutClip(Size layoutSlotSize)
        {
            if (!ClipToBounds)
            {
                return null;
            }

            return base.GetLayoutClip(layoutSlotSize);
        }

        public double? Offset
        {
            get { return _offset; }
            // Set IsVertical first, because the axis is chosen at the moment of assignment. The
            // value must not be null, since the setter reads .Value.
            internal set
            {
                _offset = value;
                if (IsVertical)
                {
                    this.SetRenderTranslateX(_offset.Value);
                }
                else
                {
                    this.SetRenderTranslateY(_offset.Value);
                }
            }
        }

        public bool IsVertical { get; set; }
    }
}
