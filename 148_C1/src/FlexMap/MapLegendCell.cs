/*
 * Wraps one legend part, such as a marker or a text, with padding. Measure subtracts the padding,
 * clamps at zero and asks the part for its size, then adds the padding back and clamps to the
 * constraints, storing the result in MeasuredSize. Arrange only records the bounds, and Draw
 * renders the part inside those bounds minus the padding, so Arrange must run before Draw. Example
 * with padding 2 on every side and constraints 50x10: the part gets 46x6. If it reports 60x6, the
 * cell measures 50x10.
 */
using C1.Win.Interop;
using System;
using System.Linq;

namespace C1.FlexMap
{
    internal sealed class MapLegendCell
    {
        public MapLegendCell(IMapLegendItemPart item) : this(item, new Thickness())
        {
        }

        public MapLegendCell(IMapLegendItemPart item, Thickness padding)
        {
            if(item == null)
                throw new ArgumentNullException("item");
            Item = item;
            Padding = padding;
        }

        public IMapLegendItemPart Item { get; private set; }

        public Thickness Padding { get; private set; }

        public Size MeasuredSize { get; private set; }

        public Rect ArrangedBounds { get; private set; }

        public Size Measure(IMapDevice device, Size constaints)
        {
            var horzMargin = Padding.Left + Padding.Right;
            var vertMargin = Padding.Top + Padding.Bottom;
            var measuredSize = Item.Measure(device,
                new Size(Math.Max(constaints.Width - horzMargin, 0), Math.Max(constaints.Height - vertMargin, 0)));
            var actualSize = new Size(
                Math.Min(measuredSize.Width + horzMargin, constaints.Width),
                Math.Min(measuredSize.Height + vertMargin, constaints.Height));
            MeasuredSize = actualSize;
            return actualSize;
        }
        
        public void Arrange(IMapDevice device, Rect bounds)
        {
            ArrangedBounds = bounds;
        }

        public void Draw(IMapDevice device)
        {
            var itemRect = new Rect(
                ArrangedBounds.Left + Padding.Left,
                ArrangedBounds.Top + Padding.Top,
                Math.Max(ArrangedBounds.Width - Padding.Left - Padding.Right, 0),
                Math.Max(ArrangedBounds.Height - Padding.Top - Padding.Bottom, 0)
                );
            Item.Render(device, itemRect);
        }
    }
}
