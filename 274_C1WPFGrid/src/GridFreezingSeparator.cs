/*
 * A border drawn as the separator for frozen rows or columns. It is moved by a render translation
 * along X when IsVertical is set and along Y otherwise. It is clipped to its layout slot only when
 * ClipToBounds is on.
 */
using C1.WPF.Core;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.Grid
{
    class GridFreezingSeparator : C1Border
    {
        /// <summary>
        /// Returning null skips the default layout clip, so the separator can draw outside its
        /// slot.
        /// </summary>
        protected override Geometry GetLayoutClip(Size layoutSlotSize)
        {
            if (!ClipToBounds)
            {
                return null;
            }
            return base.GetLayoutClip(layoutSlotSize);
        }

        private double? _offset;
        public double? Offset
        {
            get { return _offset; }
            // The value must be non-null, because .Value is read to apply the translation. Set
            // IsVertical first so the translation goes on the intended axis.
            internal set
            {
                _offset = value;
                if (IsVertical)
                {
                    ViewEx.SetRenderTranslateX(this, _offset.Value);
                }
                else
                {
                    ViewEx.SetRenderTranslateY(this, _offset.Value);
                }
            }
        }
        public bool IsVertical { get; set; }
    }
}
