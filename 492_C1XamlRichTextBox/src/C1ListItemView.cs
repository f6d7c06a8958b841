/*
 * Draws the marker (bullet, number, image or templated element) beside the first line of each list
 * item. During painting, PaintOverride rebuilds the marker through CreateBullet only when the view
 * manager's layout generation has changed. It caches the marker and its anchor point until then.
 * When the item's first line is inside the presenter, it hosts the marker in a PinPoint panel.
 * PinPoint places the marker so it ends at that anchor. Static helpers turn the item's ordinal
 * into Latin letters or Roman numerals.
 */
using C1.Xaml.RichTextBox.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.RichTextBox
{
    public class C1ListItemView : C1FlowView
    {
        /// <summary>
        /// Layout generation the cached marker was built for; a different value from the view
        /// manager means the marker and its position are stale.
        /// </summary>
        private uint _markerGeneration;
        private FrameworkElement _marker;
        /// <summary>
        /// Anchor in presenter coordinates: the left edge of the item's first line, at its baseline
        /// plus the marker's descent offset.
        /// </summary>
        private Point _markerPosition;
        /// <summary>
        /// Last template loaded and its content, reused by CreateBullet while the item keeps the
        /// same MarkerTemplate.
        /// </summary>
        private DataTemplate _markerTemplate;
        private FrameworkElement _loadedMarkerTemplate;

        public C1ListItemView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
        }

        internal override void PaintOverride(C1PaintingContext context)
        {
            base.PaintOverride(context);

            var listItem = Element as C1ListItem;
            if (listItem == null || Element.Parent == null)
                return;

            // The first line of the item's content, found through the caret position closest to
            // the content start.
            var line = ViewManager.GetView(listItem).GetLine(listItem.ContentStart.ClosestCaret);

            // Rebuilds only once per layout pass, so repeated paints between layouts reuse the
            // same marker element.
            if (_markerGeneration != ViewManager.LayoutGeneration)
            {
                _markerGeneration = ViewManager.LayoutGeneration;
                _marker = null;

                var listStartIndex = Element.Parent.GetValue<int>(C1List.StartIndexProperty);
                // Ordinal is the list's StartIndex plus the number of C1ListItem children among
                // the first listItem.Index children of the parent, skipping non-item siblings. For
                // example, StartIndex 1 with two earlier list items gives 3.
                var index = listStartIndex + Element.Parent.Children.Take(listItem.Index).Count(el => el is C1ListItem);

                double lineOffset;
                var marker = CreateBullet(listItem, index, out lineOffset);
                if (marker != null && line != null)
                {
                    _markerPosition = new Point(line.Left, line.Top + line.Baseline + lineOffset);
                    _marker = marker;
                }
            }

            // Paints only when the first line starts at or below the presenter's top edge, so an
            // item whose first line is scrolled above gets no marker.
            if (_marker != null && line.Top >= context.Presenter.Top)
            {
                if (line.Top < context.Presenter.Top + context.Presenter.AvailableSize.Height) //Need to check first line of the list item is visible.
                {
                    // A XAML element may have only one parent, so the marker is detached from the
                    // panel it was last hosted in first. When Parent is null, the attached
                    // LogicalParentProperty set at the end of the last paint still names that
                    // panel.
                    var parent = _marker.Parent as Panel;
                    if (parent == null && _marker.GetValue(C1TextElement.LogicalParentProperty) != null)
                        parent = _marker.GetValue(C1TextElement.LogicalParentProperty) as Panel;
                    if (parent != null)
                        parent.Children.Remove(_marker);

                    // The pin position is relative to the presenter's top, while Paint receives
                    // the absolute anchor.
                    var relativePoint = new PinPoint()
                    {
                        Position = new Point(_markerPosition.X, _markerPosition.Y - context.Presenter.Top),
                    };
                    relativePoint.Children.Add(_marker);

                    context.Presenter.Paint(_markerPosition.X, _markerPosition.Y, false, relativePoint);

                    // Records the new host so the next paint or CreateBullet can detach the marker
                    // even if Parent is not yet set.
                    _marker.SetValue(C1TextElement.LogicalParentProperty, relativePoint);
                }
            }
        }

        /// <summary>
        /// Chooses the marker by precedence: MarkerTemplate first, then MarkerImage, then a text
        /// marker from MarkerStyle. It returns null for any other style. The offset output is the
        /// descent below the baseline used to align the marker's bottom; it stays 0 for images and
        /// non-TextBlock templates.
        /// </summary>
        internal FrameworkElement CreateBullet(C1ListItem listItem, int index, out double offset)
        {
            offset = 0;

            var markerTemplate = listItem.GetValue<DataTemplate>(C1List.MarkerTemplateProperty);
            if (markerTemplate != null)
            {
                FrameworkElement marker;
                // Same template as last time: reuses the loaded element instead of calling
                // LoadContent again, detaching it from its previous host first.
                if (markerTemplate == _markerTemplate)
                {
                    marker = _loadedMarkerTemplate;
                    var parent = marker.Parent as Panel;
                    if (parent == null && marker.GetValue(C1TextElement.LogicalParentProperty) != null)
                        parent = marker.GetValue(C1TextElement.LogicalParentProperty) as Panel;
                    if (parent != null)
                        parent.Children.Remove(marker);
                }
                else
                {
                    _loadedMarkerTemplate = marker = (FrameworkElement)markerTemplate.LoadContent();
                    _markerTemplate = markerTemplate;
                }
                // The template binds to this context, giving it the item's ordinal and the item
                // itself.
                marker.DataContext = new C1ListMarkerTemplateContext(index, listItem);

                var textBlock = marker as TextBlock;
                if (textBlock != null)
                    offset = CalcOffset(textBlock);

                return marker;
            }

            var markerImage = listItem.GetValue<BitmapSource>(C1List.MarkerImageProperty);
            if (markerImage != null)
            {
                // The right margin leaves an 8-pixel gap between the image and the item text.
                var img = new Image { Source = markerImage, Margin = new Thickness(0, 0, 8, 0) };
                img.ImageFailed += delegate { /* this is a hack to prevent unhandled exception */ };
                return img;
            }

            string markerText = null;
            switch (listItem.GetValue<TextMarkerStyle>(C1List.MarkerStyleProperty))
            {
                case TextMarkerStyle.Box:
                    markerText = "◼ ";
                    break;
                case TextMarkerStyle.Square:
                    markerText = "□ ";
                    break;
                case TextMarkerStyle.Disc:
                    markerText = "• ";
                    break;
                case TextMarkerStyle.Circle:
                    markerText = "◦ ";
                    break;
                case TextMarkerStyle.Decimal:
                    markerText = index + ". ";
                    break;
                case TextMarkerStyle.UpperLatin:
                    markerText = IntToLatin(index) + ". ";
                    break;
                case TextMarkerStyle.LowerLatin:
                    markerText = IntToLatin(index).ToLower() + ". ";
                    break;
                case TextMarkerStyle.UpperRoman:
                    markerText = IntToRoman(index) + ". ";
                    break;
                case TextMarkerStyle.LowerRoman:
                    markerText = IntToRoman(index).ToLower() + ". ";
                    break;
            }

            if (markerText != null)
            {
                // The trailing space becomes a non-breaking one so it stays part of the marker's
                // measured width.
                markerText = markerText.Replace(" ", "\u00A0");
                var textBlock = TextHelper.CreateTextBlock(markerText,
                    listItem.FontFamily,
                    listItem.FontWeight,
                    listItem.FontStyle,
                    listItem.FontSize,
                    LineStackingStrategy.BlockLineHeight,
                    listItem.FontSize
                    );
                textBlock.VerticalAlignment = VerticalAlignment.Bottom;
                textBlock.Foreground = listItem.Foreground;

                offset = CalcOffset(textBlock);

                return textBlock;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Treats the font's Baseline as a fraction of the measured height and returns the part
        /// below it. For example, Baseline 0.8 and height 20 give (1 - 0.8) × 20 = 4, so the
        /// block's bottom sits 4 pixels under the text baseline.
        /// </summary>
        private static double CalcOffset(TextBlock textBlock)
        {
            double baseline = TextHelper.GetFontFamilyInfo(TextHelper.EncodeFamily(textBlock.FontFamily)).Baseline;
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double height = textBlock.ActualHeight;
            double offset = (1 - baseline) * height;
            return offset;
        }

        /// <summary>
        /// Panel that pins its bottom-right corner to Position through Canvas attached properties,
        /// so the marker ends at the line's left edge and rests on the anchor's vertical position.
        /// </summary>
        class PinPoint : Panel
        {
            internal Point Position;

            protected override Size MeasureOverride(Size availableSize)
            {
                Size size = new Size();
				
                // Children are measured unconstrained and the size kept is the last child's;
                // PaintOverride adds one child.
                foreach (UIElement child in this.Children)
                {
                    child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    size = child.DesiredSize;
                }

                Canvas.SetLeft(this, Position.X - size.Width);
                Canvas.SetTop(this, Position.Y - size.Height);

                return size;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                foreach (UIElement child in this.Children)
                {
                    child.Arrange(new Rect(new Point(), child.DesiredSize));
                }

                return finalSize;
            }
        }

        private static Dictionary<int, string> elementalRomanNums = new Dictionary<int, string>
        {
            { 1000, "M" }, { 900, "CM" },
            { 500, "D" }, { 400, "CD" },
            { 100, "C" }, { 90, "XC" },
            { 50, "L" }, { 40, "XL" },
            { 10, "X" }, { 9, "IX" },
            { 5, "V" }, { 4, "IV" },
            { 1, "I" }
        };

        // The keys of elementalRomanNums, sorted in reverse order.
        private static IEnumerable<int> sortedElementalRomanNums = elementalRomanNums.Keys.OrderBy(i => i).Reverse();

        internal static string IntToRoman(int i)
        {
            String rv = "";

            // Values wrap modulo 4000, so 4001 becomes "I". Zero or negative input never enters
            // the loop and yields an empty string.
            i %= 4000;

            while (i > 0)
            {
                // Greedy conversion: takes the largest key not above the remainder. For example,
                // 14 takes 10 ("X") and then 4 ("IV"), giving "XIV".
                int max = sortedElementalRomanNums.First(e => (e <= i));
                rv += elementalRomanNums[max];
                i -= max;
            }

            return rv;
        }

        internal static string IntToLatin(int i)
        {
            // One letter per ordinal, wrapping after 26: 1 gives "A", 26 gives "Z" and 27 gives
            // "A" again.
            return ((char)('A' + ((i - 1) % 26))).ToString();
        }
    }
}
