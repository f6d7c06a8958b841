/*
 * Marks a frozen-area edge: setting Offset moves the border by render translation, along X when
 * IsVertical and along Y otherwise.
 */
using C1.WPF.Core;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.Grid
{
    internal class GridFreezingSeparator : C1Border
    {
        private double? _offset;

        protected override Geometry GetLayoutClip(Size layoutSlotSize)
        {
            // When ClipToBounds is off, returning null means no layout clip, so the separator may
            // draw outside its slot.
            return ClipToBounds ? base.GetLayoutClip(layoutSlotSize) : null;
        }

        public double? Offset
        {
            get
            {
                return _offset;
            }
            internal set
            {
                _offset = value;

                if (IsVertical)
                    ViewEx.SetRenderTranslateX(this, _offset.Value);
                else
                    ViewEx.SetRenderTranslateY(this, _offset.Value);
            }
        }

        public bool IsVertical { get; set; }
    }
}
