#if !SILVERLIGHT
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using C1.WPF.RichTextBox.Documents;
using TextMarkerStyle = C1.WPF.RichTextBox.Documents.TextMarkerStyle;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Represents a view on C1ListItem elemnts
    /// </summary>
    public class C1ListItemView : C1FlowView
    {
        // Layout generation at which the marker was last created.
        private uint _markerGeneration = 0;
        //Last (only) marker on this particular line.
        private FrameworkElement _marker;
        //Marker position relative to the presenter.
        private Point _markerPosition;
        //DataTemplate for the marker, whether it is generated or loaded (see below)
        private DataTemplate _markerTemplate; // might be null
        //_markerTemplate.LoadContent(), lets us reuse the templates without requiring reparsing
        // XAML everytime we update.  Save storage and speed!
        private FrameworkElement _loadedMarkerTemplate; // might be null

        /// <summary>
        /// Creates a new view on the given text element
        /// </summary>
        /// <param name="viewManager"></param>
        /// <param name="element"></param>
        public C1ListItemView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
        }

        /// <summary>
        /// Paints onto view onto the canvas
        /// </summary>
        /// <param name="context"></param>
        internal override void PaintOverride(C1PaintingContext context)
        {
            base.PaintOverride(context);

#region Marker Creation

            var listItem = Element as C1ListItem;
            if (listItem == null || Element.Parent == null)
            {
                return; // Broken code assuming invalid element.
            }
            
            // Get the line and position information.  We'll need it even if we're not creating a new marker because we
            // need to determine if this listitem view paints a marker.
            C1Line line = ViewManager.GetView(listItem).GetLine(listItem.ContentStart.ClosestCaret);
            
            if(_markerGeneration != ViewManager.LayoutGeneration)
            {
                _markerGeneration = ViewManager.LayoutGeneration;
                _marker = null;

                // index will start a 1, take the element's paent start index and adjust it accordingly.
                int startIndex = Element.Parent.GetValue(C1List.StartIndexProperty);
                int index = startIndex + Element.Parent.Children.Take(listItem.Index).Count(el => el is C1ListItem);

                double offset;
                FrameworkElement marker = CreateBullet(listItem, index, out offset);
                
                if (marker != null && line != null)
                {
                    _markerPosition = new Point(line.Left, line.Top + line.Baseline + offset);
                    _marker = marker;
                }
            }
            
            // If we have a marker, and its top is on the same presenter as us, paint it.
            if (_marker != null && line.Top >= context.Presenter.Top)
            {
                if (line.Top < context.Presenter.Top + context.Presenter.AvailableSize.Height)
                {
                    Panel parentPanel = _marker.Parent as Panel;
                    if (parentPanel != null)
                    {
                        parentPanel.Children.Remove(_marker);
                    }
                    
                    var adapter = new PinPoint()
                    {
                        Position = new Point(_markerPosition.X, _markerPosition.Y - context.Presenter.Top),
                        Children = { _marker }
                    };

                    context.Presenter.Paint(_markerPosition.X, _markerPosition.Y, false, adapter);
                }
            }
#endregion Marker Creation
        }

        // Creates the template for a list item based on the details in the attached properties.
        internal FrameworkElement CreateBullet(C1ListItem listItem, int index, out double offset)
        {
            offset = 0;

            DataTemplate template = listItem.GetValue(C1List.MarkerTemplateProperty);

            if (template != null)
            {
                FrameworkElement marker;
                if (template == _markerTemplate)
                {
                    // Try and reuse the first template we created.
                    marker = _loadedMarkerTemplate;

                    // If this happens bad stuff will happen (e.g.marker is alive without a visual tree), and no error
                    // check exists for that the first time around.  But at least now we will catch it.
                    Panel parent = marker.Parent as Panel;
                    if (parent != null)
                    {
                        parent.Children.Remove(marker);
                    }
                }
                else
                {
                    _loadedMarkerTemplate = marker = (FrameworkElement)template.LoadContent();
                    _markerTemplate = template;
                }

                marker.DataContext = new C1ListMarkerTemplateContext(index, listItem);

                var textBlock = marker as TextBlock;
                if (textBlock != null)
                {
                    offset = CalcOffset(textBlock);
                }
                return marker;
            }

            BitmapSource bitmap = listItem.GetValue(C1List.MarkerImageProperty);

            if (bitmap != null)
            {
                var image = new System.Windows.Controls.Image()
                {
                    Source = bitmap,
                    Margin = new Thickness(0, 0, 8, 0),
                };

                // ignore errors loading image if they occur
                //DO NOT REMOVE, or the app will crash!
                image.ImageFailed += (s, e) => { }; 

                return image;
            }

            //If we reach this point, we don't have a template or bitmap, so we'll have to generate something.

            string text = null;
            TextMarkerStyle markerStyle = listItem.GetValue(C1List.MarkerStyleProperty);
            switch (markerStyle)
            {
                case TextMarkerStyle.Box:
                    text = "◼" + " ";
                    break;
                case TextMarkerStyle.Square:
                    text = "□" + " ";
                    break;
                case TextMarkerStyle.Disc:
                    text = "•" + " ";
                    break;
                case TextMarkerStyle.Circle:
                    text = "◦" + " ";
                    break;
                case TextMarkerStyle.Decimal:
                    text = index.ToString() + "." + " ";
                    break;
                case TextMarkerStyle.UpperLatin:
                    text = IntToLatin(index) + "." + " ";
                    break;
                case TextMarkerStyle.LowerLatin:
                    text = IntToLatin(index).ToLower(CultureInfo.InvariantCulture) + "." + " ";
                    break;
                case TextMarkerStyle.UpperRoman:
                    text = IntToRoman(index) + "." + " ";
                    break;
                case TextMarkerStyle.LowerRoman:
                    text = IntToRoman(index).ToLower(CultureInfo.InvariantCulture) + "." + " ";
                    break;
            }

            if (text != null)
            {
                TextBlock result = TextHelper.CreateTextBlock(text, listItem.FontFamily, listItem.FontWeight,
                    listItem.FontStyle, listItem.FontSize, LineStackingStrategy.BlockLineHeight, listItem.FontSize);

                result.VerticalAlignment = VerticalAlignment.Bottom;
                result.Foreground = listItem.Foreground;

                offset = CalcOffset(result);

                return result;
            }
            
            return null;
        }

        #region Helpers

        // This gets how much we need to drop the marker so it looks good.  
        private static double CalcOffset(TextBlock textBlock)
        {
            // Get the baseline for our font
            double relativeFontBaseline = TextHelper.GetFontFamilyInfo(TextHelper.EncodeFamily(textBlock.FontFamily)).Baseline;

            // Now we need to get the bottom position for the text. BottomPosition - RelativeFontBaseline will give us the point where we want to put the marker
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double textHeight = textBlock.DesiredSize.Height;
            // (1.0 - fontBaseline) will give us the relative distance from the font-baseline to the bottom.  Multiply it with font height and we have the space we will need
            return (1 - relativeFontBaseline)* textHeight;
        }

        /// <summary>
        /// Translate an integer to roman numerals; values of 4000 and above wrap around.
        /// </summary>
        /// <param name="i">The integer to translate.</param>
        /// <returns></returns>
        internal static string IntToRoman(int i)
        {
            string result = "";
            i = i % 4000;
            while (i > 0)
            {
                int inverseHighestUsuableElement = sortedElementalRomanNums.First((e) => e <= i);
                result += elementalRomanNums[inverseHighestUsuableElement];
                i -= inverseHighestUsuableElement;
            }
            return result;
        }

        // Translates an integer to a latin letter, wrapping around after 26.
        internal static string IntToLatin(int i)
        {
            return ((char)('A' + (i - 1) % 26)).ToString();
        }

        private static readonly System.Collections.Generic.Dictionary<int, string>
            elementalRomanNums = new System.Collections.Generic.Dictionary<int, string>{
                    {1000, "M"},
                    {900, "CM"},
                    {500, "D"},
                    {400, "CD"},
                    {100, "C"},
                    {90, "XC"},
                    {50, "L"},
                    {40, "XL"},
                    {10, "X"},
                    {9, "IX"},
                    {5, "V"},
                    {4, "IV"},
                    {1, "I"} };
        private static readonly System.Collections.Generic.IEnumerable<int>
            sortedElementalRomanNums = elementalRomanNums.Keys.OrderBy(i => i).Reverse();

        #endregion Helpers       

        private class PinPoint : Panel
        {
            internal Point Position;

            protected override Size MeasureOverride(Size availableSize)
            {
                Size desiredSize = default(Size);
                foreach (UIElement child in Children)
                {
                    child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    desiredSize = child.DesiredSize;
                }
                Canvas.SetLeft(this, Position.X - desiredSize.Width);
                Canvas.SetTop(this, Position.Y - desiredSize.Height);
                return desiredSize;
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
    }
}
#endif
