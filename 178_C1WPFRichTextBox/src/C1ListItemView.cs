/*
 * Paints a list item's content as a flow view, then draws a marker (template content, image or
 * generated text) to the left of the item's first line. The marker is rebuilt only when the view
 * manager's LayoutGeneration changes. Its anchor comes from the first line's left edge and
 * baseline plus an offset from CalcOffset. A PinPoint panel carries the marker and places its
 * bottom-right corner at that anchor. Static helpers turn the item number into Roman numerals or a
 * letter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.WPF.RichTextBox.Documents;
using C1TextElement = C1.WPF.RichTextBox.Documents.C1TextElement;
using TextMarkerStyle = C1.WPF.RichTextBox.Documents.TextMarkerStyle;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Linq;
using System;
using System.Globalization;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Represents a view of an list item. Handles markers that are part of list items but do not exist in the model.
    /// </summary>
    public class C1ListItemView : C1FlowView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ListItemView"/> class.
        /// </summary>
        /// <param name="viewManager">The view manager.</param>
        /// <param name="element">The text element.</param>
        public C1ListItemView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
        }

        #region Roman numbers

        /// <summary>
        /// Value-to-symbol pairs, including the subtractive ones, so that a greedy walk yields
        /// standard numerals.
        /// </summary>
        private static Dictionary<int, string> elementalRomanNums = new Dictionary<int, string>
                                                           {
                                                               { 1000, "M" },  {  900, "CM" },
                                                               {  500, "D" },  {  400, "CD" },
                                                               {  100, "C" },  {   90, "XC" },
                                                               {   50, "L" },  {   40, "XL" },
                                                               {   10, "X" },  {    9, "IX" },
                                                               {    5, "V" },  {    4, "IV" },
                                                               {    1, "I" } 
                                                           };

        /// <summary>
        /// Keys in descending order, so First picks the largest value that fits.
        /// </summary>
        private static IEnumerable<int> sortedElementalRomanNums = elementalRomanNums.Keys.OrderBy(i => i).Reverse();

        #endregion

        /// <summary>
        /// Layout generation the marker was built for. A mismatch triggers a rebuild in
        /// PaintOverride.
        /// </summary>
        uint _markerGeneration;
        FrameworkElement _marker;
        Point _markerPosition;
        /// <summary>
        /// The last template and its loaded content, so the same element is reused while the
        /// template is unchanged.
        /// </summary>
        DataTemplate _markerTemplate;
        FrameworkElement _loadedMarkerTemplate;

        internal override void PaintOverride(C1PaintingContext context)
        {
            base.PaintOverride(context);

            var listItem = Element as C1ListItem;
            if (listItem == null || Element.Parent == null)
                return;

            // The line holding the item's first caret position, which the marker aligns with.
            var line = ViewManager.GetView(listItem).GetLine(listItem.ContentStart.ClosestCaret);

            if (_markerGeneration != ViewManager.LayoutGeneration)
            {
                _markerGeneration = ViewManager.LayoutGeneration;
                _marker = null;

                // Number = the list's StartIndex + the count of list items before this one.
                // Example: StartIndex 1 with two earlier items gives 3.
                var listItemNum = Element.Parent.GetValue<int>(C1.WPF.RichTextBox.Documents.C1List.StartIndexProperty) +
                    Element.Parent.Children.Take(listItem.Index).Count(el => el is C1ListItem);

                double offset;
                var markerElement = CreateBullet(listItem, listItemNum, out offset);

                if (markerElement != null && line != null)
                {
                    // Anchor at the line's left edge and baseline, moved down by the text marker's
                    // offset.
                    _markerPosition = new Point(line.Left, line.Top + line.Baseline + offset );
                    _marker = markerElement;
                }
            }

            // Paints the marker only when the line's top falls inside this presenter's vertical
            // range.
            if (_marker != null && line.Top >= context.Presenter.Top)
            {
                if (line.Top < context.Presenter.Top + context.Presenter.AvailableSize.Height)
                {
                    // workaround for the Chart control in VS2012 - after visualizer window is closed chart's visual becomes
                    // hooked to the visual tree twice (it has two parents), so the subsequent Paint fails.
                    // So we try to detach it here (if it is attached, of course)
                    var panel = _marker.Parent as Panel;
                    if (panel != null)
                        panel.Children.Remove(_marker);

                    var pin = new PinPoint()
                    {
                        Position = new Point(_markerPosition.X, _markerPosition.Y - context.Presenter.Top),
                        Children = { _marker },
                    };

                    context.Presenter.Paint(_markerPosition.X, _markerPosition.Y, false, pin);
                }
            }
        }

        /// <summary>
        /// Precedence is template, then image, then text from the marker style. Returns null for
        /// any other style. offset is set only for TextBlock markers.
        /// </summary>
        internal FrameworkElement CreateBullet(C1ListItem listItem, int index, out double offset)
        {
            offset = 0d;

            var template = listItem.GetValue<DataTemplate>(C1List.MarkerTemplateProperty);
            if (template != null)
            {
                FrameworkElement content;
                // For the same template, the cached element is detached from its old panel so it
                // can be added again.
                if (template == _markerTemplate)
                {
                    content = _loadedMarkerTemplate;
                    var panel = content.Parent as Panel;
                    if (panel != null)
                        panel.Children.Remove(content);
                }
                else
                {
                    _loadedMarkerTemplate = content = (FrameworkElement)template.LoadContent();
                    _markerTemplate = template;
                }

                // The template binds to the item number and the list item.
                content.DataContext = new C1ListMarkerTemplateContext(index, listItem);

                var block = content as TextBlock;
                if (block != null)
                    offset = CalcOffset(block);

                return content;
            }

            var image = listItem.GetValue<BitmapSource>(C1List.MarkerImageProperty);
            if (image != null)
            {
                Image markerImage = new Image()
                {
                    Source = image,
                    Margin = new Thickness( 0, 0, 8, 0)
                };

                markerImage.ImageFailed += (s, e) => { };
                return markerImage;
            }

            string marker = null;

            switch (listItem.GetValue<TextMarkerStyle>(C1List.MarkerStyleProperty))
            {
                case TextMarkerStyle.Box:
                    marker = "◼ ";
                    break;
                case TextMarkerStyle.Square:
                    marker = "□ ";
                    break;
                case TextMarkerStyle.Disc:
                    marker = "• ";
                    break;
                case TextMarkerStyle.Circle:
                    marker = "◦ ";
                    break;

                case TextMarkerStyle.Decimal:
                    marker = index + ". ";
                    break;
                case TextMarkerStyle.UpperLatin:
                    marker = IntToLatin(index) + ". ";
                    break;
                case TextMarkerStyle.LowerLatin:
                    marker = IntToLatin(index).ToLower(CultureInfo.InvariantCulture) + ". ";
                    break;
                case TextMarkerStyle.UpperRoman:
                    marker = IntToRoman(index) + ". ";
                    break;
                case TextMarkerStyle.LowerRoman:
                    marker = IntToRoman(index).ToLower(CultureInfo.InvariantCulture) + ". ";
                    break;
            }

            if (marker != null)
            {
                // The text marker uses the item's font family, weight, style, size and foreground.
                var block = TextHelper.CreateTextBlock(marker, listItem.FontFamily, listItem.FontWeight, listItem.FontStyle, listItem.FontSize, 0, listItem.FontSize);
                block.VerticalAlignment = VerticalAlignment.Bottom;
                block.Foreground = listItem.Foreground;

                offset = CalcOffset(block);
                return block;
            }

            return null;
        }

        /// <summary>
        /// Treats the font's Baseline value as a fraction of height. Offset = (1 - Baseline) *
        /// height, so 0.8 and a height of 20 give 4.
        /// </summary>
        private static double CalcOffset(TextBlock textBlock)
        {
            double descent = TextHelper.GetFontFamilyInfo(TextHelper.EncodeFamily(textBlock.FontFamily)).Baseline;
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double markerHeight = textBlock.DesiredSize.Height;

            return (1d - descent) * markerHeight;
        }

        /// <summary>
        /// Greedy conversion after reducing modulo 4000. Example: 1994 gives M, CM, XC, IV, which
        /// is MCMXCIV. Zero, negative numbers and multiples of 4000 give an empty string.
        /// </summary>
        internal static string IntToRoman(int i)
        {
            var roman = "";
            i %= 4000;
            while (i > 0)
            {
                var key = sortedElementalRomanNums.First(e => e <= i);
                roman += elementalRomanNums[key];
                i -= key;
            }
            return roman;
        }

        internal static string IntToLatin(int i)
        {
            // Gives one letter that cycles every 26: 1 is A, 26 is Z, and 27 is A again.
            return unchecked((char)('A' + (i - 1) % 26)).ToString();
        }

        /// <summary>
        /// Measures children with unlimited space and takes the last child's size. It then sets its
        /// Canvas position so its bottom-right corner lands on Position, and arranges each child at
        /// its natural size from the origin.
        /// </summary>
        class PinPoint : Panel
        {
            internal Point Position;

            protected override Size MeasureOverride(Size availableSize)
            {
                var size = new Size();
                foreach (UIElement child in Children)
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
                foreach (UIElement child in Children)
                    child.Arrange(new Rect(new Point(), child.DesiredSize));
                return finalSize;
            }
        }
    }
}
