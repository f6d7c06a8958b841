/*
 * Draws the marker (bullet, number, image or templated element) for a list item next to the item's
 * first line. PaintOverride works out the item's ordinal from the parent list's start index plus
 * the number of earlier list-item siblings. It rebuilds the marker with CreateBullet whenever the
 * view manager's layout generation changes, and on each paint places it on that line's baseline.
 * The marker is wrapped in a PinPoint panel whose bottom-right corner is pinned to that position,
 * so the marker ends where the text begins. CalcOffset lines up text baselines, and IntToRoman and
 * IntToLatin format ordinals.
 */
using System;
using System.Collections.Generic;
using C1.Xaml.RichTextBox.Documents;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using C1.Xaml.RichTextBox;

namespace C1.Xaml.RichTextBox
{
    public class C1ListItemView : C1FlowView
    {
        /// <summary>
        /// Layout generation that _marker and _markerPosition were computed for; when it differs
        /// from ViewManager.LayoutGeneration, both are rebuilt.
        /// </summary>
        private uint _markerGeneration;
        private FrameworkElement _marker;
        private Point _markerPosition;

        /// <summary>
        /// Last template and the element loaded from it, so a repeated template reuses that element
        /// instead of calling LoadContent again.
        /// </summary>
        private DataTemplate _markerTemplate;
        private FrameworkElement _loadedMarkerTemplate;

        public C1ListItemView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
        }

        /// <summary>
        /// Sizes itself to its child's natural size and sets its Canvas position to Position minus
        /// that size, so the child's bottom-right corner lands on Position.
        /// </summary>
        private class PinPoint : Panel
        {
            internal Point Position;

            protected override Size MeasureOverride(Size availableSize)
            {
                Size s = default;
                foreach (UIElement child in Children)
                {
                    // Infinite space lets the child report its natural size; with several children
                    // only the last one's size is used.
                    child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    s = child.DesiredSize;
                }
                Canvas.SetLeft(this, Position.X - s.Width);
                Canvas.SetTop(this, Position.Y - s.Height);
                return s;
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                foreach (UIElement child in Children)
                {
                    child.Arrange(new Rect(default(Point), child.DesiredSize));
                }
                return finalSize;
            }
        }

        internal override void PaintOverride(C1PaintingContext context)
        {
            base.PaintOverride(context);

            // A parent list is required because the ordinal uses its start index and its children.
            if (!(Element is C1ListItem listItem) || Element.Parent == null)
            {
                return;
            }

            // The marker aligns with the line holding the item's first caret position.
            var line = ViewManager.GetView(listItem).GetLine(listItem.ContentStart.ClosestCaret);
            if (_markerGeneration != ViewManager.LayoutGeneration)
            {
                _markerGeneration = ViewManager.LayoutGeneration;
                _marker = null;
                // Non-list-item siblings are skipped. For example, StartIndex 1 and two list items
                // among the children before this one gives 1 + 2 = 3.
                var markerIndex = Element.Parent.GetValue<int>(C1List.StartIndexProperty) + Element.Parent.Children.Take(listItem.Index).Count(el => el is C1ListItem);
                var marker = CreateBullet(listItem, markerIndex, out var offset);
                // If there is no marker or no line, _marker stays null and nothing is drawn until
                // the next layout generation.
                if (marker != null && line != null)
                {
                    _markerPosition = new Point(line.Left, line.Top + line.Baseline + offset);
                    _marker = marker;
                }
            }

            if (_marker != null)
            {
                // Paints only when the line's top falls in [Presenter.Top, Presenter.Top +
                // AvailableSize.Height).
                if (line.Top >= context.Presenter.Top)
                {
                    if (line.Top < context.Presenter.Top + context.Presenter.AvailableSize.Height)
                    {
                        // XAML allows an element only one parent, so the marker is first removed
                        // from its previous host. That host is either its visual parent or the
                        // PinPoint recorded in LogicalParentProperty.
                        var parent = _marker.Parent as Panel;
                        if (parent == null && _marker.GetValue(C1TextElement.LogicalParentProperty) != null)
                        {
                            parent = _marker.GetValue(C1TextElement.LogicalParentProperty) as Panel;
                        }
                        if (parent != null)
                        {
                            parent.Children.Remove(_marker);
                        }
                        // Y is made relative to the presenter's top, while X stays as the line's
                        // left edge.
                        var pinPoint = new PinPoint() { Position = new Point(_markerPosition.X, _markerPosition.Y - context.Presenter.Top) };
                        pinPoint.Children.Add(_marker);
                        context.Presenter.Paint(_markerPosition.X, _markerPosition.Y, false, pinPoint);

                        // Records the new host so the next paint or rebuild can detach the marker
                        // even if it has no visual parent yet.
                        _marker.SetValue(C1TextElement.LogicalParentProperty, pinPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Checks in order: marker template, then marker image, then marker style text. Returns
        /// null when the style is none of the listed cases. The out offset is added below the
        /// baseline to give the marker's bottom edge.
        /// </summary>
        internal FrameworkElement CreateBullet(C1ListItem listItem, int index, out double offset)
        {
            offset = 0d;
            var markerTemplate = listItem.GetValue<DataTemplate>(C1List.MarkerTemplateProperty);
            if (markerTemplate != null)
            {
                FrameworkElement marker;
                // The same template instance means the cached element is reused, after being
                // detached from its old host.
                if (markerTemplate == _markerTemplate)
                {
                    marker = _loadedMarkerTemplate;
                    var parent = marker.Parent as Panel;
                    if (parent == null && marker.GetValue(C1TextElement.LogicalParentProperty) != null)
                    {
                        parent = marker.GetValue(C1TextElement.LogicalParentProperty) as Panel;
                    }
                    if (parent != null)
                    {
                        parent.Children.Remove(marker);
                    }
                }
                else
                {
                    _loadedMarkerTemplate = marker = (FrameworkElement)markerTemplate.LoadContent();
                    _markerTemplate = markerTemplate;
                }
                // The template binds to the ordinal and the list item through this context.
                marker.DataContext = new C1ListMarkerTemplateContext(index, listItem);
                if (marker is TextBlock markerAsTextBlock)
                {
                    offset = CalcOffset(markerAsTextBlock);
                }
                return marker;
            }

            var markerImage = listItem.GetValue<BitmapSource>(C1List.MarkerImageProperty);
            if (markerImage != null)
            {
                var image = new Image();
                image.Source = markerImage;
                // The right margin of 8 keeps the image off the text, because the PinPoint's right
                // edge touches line.Left.
                image.Margin = new Thickness(0, 0, 8, 0);
                image.ImageFailed += (s, e) => { };
                return image;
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
                    // For example, index 3 gives "3. ".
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
                // make NBSP visible
                markerText = markerText.Replace(" ", "\u00A0");
                // Line height is fixed to the item's font size, so the measured height used in
                // CalcOffset follows the font size.
                var textBlock = TextHelper.CreateTextBlock(markerText, listItem.FontFamily, listItem.FontWeight, listItem.FontStyle, listItem.FontSize, LineStackingStrategy.BlockLineHeight, listItem.FontSize);
                textBlock.VerticalAlignment = VerticalAlignment.Bottom;
                textBlock.Foreground = listItem.Foreground;
                offset = CalcOffset(textBlock);
                return textBlock;
            }

            return null;
        }

        /// <summary>
        /// Treats the font family's Baseline as a fraction of height measured from the top. The
        /// remaining (1 - Baseline) share is the part below the baseline. For example, Baseline 0.8
        /// and height 20 gives an offset of 4, so the marker's bottom sits 4 below the line's
        /// baseline and the two baselines match.
        /// </summary>
        private static double CalcOffset(TextBlock textBlock)
        {
            // get the bullets baseline position relative to the top of the line
            var ffBaseline = TextHelper.GetFontFamilyInfo(TextHelper.EncodeFamily(textBlock.FontFamily)).Baseline;
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var fontHeight = textBlock.ActualHeight;
            return (1 - ffBaseline) * fontHeight;
        }

        static Dictionary<int, string> elementalRomanNums = new Dictionary<int, string> {
            { 1000, "M" }, { 900, "CM" }, { 500, "D"}, { 400, "CD" },
            { 100, "C" }, { 90,  "XC" }, { 50, "L"}, { 40,  "XL"},
            { 10,  "X" }, { 9,   "IX" }, { 5,  "V"}, { 4,   "IV"},
            { 1,   "I" } };
        /// <summary>
        /// Keys in descending order (1000 down to 1), so First finds the largest value that fits.
        /// </summary>
        static IEnumerable<int> sortedElementalRomanNums = elementalRomanNums.Keys.OrderBy(i => i).Reverse();

        internal static string IntToRoman(int i)
        {
            var result = "";

            // Values of 4000 or more wrap around. A result of 0 or a negative value skips the loop
            // and returns an empty string.
            i = i % 4000; //allow up to 3999

            while (i > 0)
            {
                // get biggest elemental roman number less than our number
                var biggestElementalRomanNumLessThanN = sortedElementalRomanNums.First(e => e <= i);

                result += elementalRomanNums[biggestElementalRomanNumLessThanN];
                i -= biggestElementalRomanNumLessThanN;
            }

            return result;
        }

        internal static string IntToLatin(int i)
        {
            // Gives one letter that wraps every 26: 1 is "A", 26 is "Z", and 28 is "B".
            return ((char)('A' + (i-1) % 26)).ToString();
        }
    }
}
