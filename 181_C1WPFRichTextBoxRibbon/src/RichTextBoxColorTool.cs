/*
 * Builds the colour drop-down used by the editor's colour tools and applies a picked brush to the
 * selection. RichTextBoxColorTool owns a ColorAction, whose ColorToolProxy becomes the tool's
 * Content and carries the palette, the current Selection, LastSelection and an IsChecked flag.
 * Picking a brush changes Selection, whose callback calls the tool's IColorAction.OnBrushSelected;
 * that method applies the brush to every exact edit range inside one history group. Checking the
 * button instead reapplies LastSelection. The palette is computed as ten base colours, five
 * lightness variants of each and ten fixed colours, seventy frozen brushes in all.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    internal class ColorToolProxy : DependencyObject
    {
        /// <summary>
        /// Set by the tool only while it clears Selection on opening, so that clearing neither
        /// applies a brush nor closes the drop-down.
        /// </summary>
        internal bool _isOpening = false;
        /// <summary>
        /// Lets the internal IsChecked setter mirror the drop-down state without running
        /// OnIsCheckedChanged.
        /// </summary>
        private bool _ignoreIsChecked = false;
        internal C1.WPF.Ribbon.C1DropDownTool _tool;

        internal static readonly DependencyProperty SelectionProperty = DependencyProperty.Register("Selection", typeof(Brush), typeof(ColorToolProxy), new PropertyMetadata(null, new PropertyChangedCallback(OnSelectionChanged)));
        internal static readonly DependencyProperty LastSelectionProperty = DependencyProperty.Register("LastSelection", typeof(Brush), typeof(ColorToolProxy), new PropertyMetadata(null));
        private static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ColorToolProxy), new PropertyMetadata(false, new PropertyChangedCallback(OnIsCheckedChanged)));
        private static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(System.Collections.Generic.IEnumerable<Brush>), typeof(ColorToolProxy),
            new PropertyMetadata(null));

        internal ColorToolProxy(C1.WPF.Ribbon.C1DropDownTool tool)
        {
            _tool = tool;
            // ColorAction.Brushes is a deferred LINQ query, so each enumeration of Items builds a
            // fresh set of frozen brushes.
            SetValue(ItemsProperty, ColorAction.Brushes);
        }

        internal bool IsChecked
        {
            set
            {
                _ignoreIsChecked = true;
                SetValue(IsCheckedProperty, value);
                _ignoreIsChecked = false;
            }
        }

        private static void OnSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs a)
        {
            var item = (ColorToolProxy)d;
            // The null written on opening is ignored here. Any other change closes the drop-down,
            // and only a SolidColorBrush is applied.
            if (item._isOpening)
                return;
            var tool = item._tool;
            var newValue = a.NewValue as SolidColorBrush;
            if (newValue != null)
            {
                (tool as IColorAction).OnBrushSelected(newValue);
                // Writing the same brush back raises no further change, and LastSelection keeps it
                // for the check path.
                item.SetValue(SelectionProperty, newValue);
                item.SetValue(LastSelectionProperty, newValue);
            }
            tool.IsDropDownOpen = false;
        }

        private static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs a)
        {
            var item = (ColorToolProxy)d;
            if (item._ignoreIsChecked)
                return;
            var tool = item._tool;
            // A true value can only come from outside the setter, which suppresses this callback.
            // The last picked brush is reapplied and the flag is reset, and that reset re-enters
            // here as false and closes the drop-down.
            bool val = (bool)(a.NewValue as bool?);
            if (val)
            {
                ((IColorAction)tool).OnBrushSelected((Brush)item.GetValue(LastSelectionProperty));
                item.SetValue(IsCheckedProperty, false);
            }
            else
            {
                tool.IsDropDownOpen = false;
            }
        }
    }

    internal class ColorAction
    {
        internal ColorToolProxy proxy;

        public ColorAction(C1.WPF.Ribbon.C1DropDownTool dropdown)
        {
            proxy = new ColorToolProxy(dropdown);
        }

        internal static System.Collections.Generic.IEnumerable<Brush> Brushes
        {
            get
            {
                // The ten base colours followed by their five variants from GenerateLuminance give
                // sixty, and the ten fixed colours make seventy. Each becomes a frozen, immutable
                // SolidColorBrush.
                return GenerateLuminance(new [] {
                    Rgb(0xffffff),
                    Rgb(0x000000),
                    Rgb(0xeeece1),
                    Rgb(0x1f497d),
                    Rgb(0x4f81bd),
                    Rgb(0xc0504d),
                    Rgb(0x9bbb59),
                    Rgb(0x8064a2),
                    Rgb(0x4bacc6),
                    Rgb(0xf79646),
                }).Concat(new [] {
                    Rgb(0xC00000), Rgb(0xFF0000), Rgb(0xFFC000),
                    Rgb(0xFFFF00), Rgb(0x92d050), Rgb(0x00b050),
                    Rgb(0x00b0f0), Rgb(0x0070c0), Rgb(0x002060),
                    Rgb(0x7030a0)
                })
                    .Select(c =>
                    {
                        var brush = new SolidColorBrush(c);
                        brush.Freeze();
                        return (Brush)brush;
                    });
            }
        }

        private static System.Collections.Generic.IEnumerable<Color> GenerateLuminance(System.Collections.Generic.IEnumerable<Color> baseColors)
        {
            // Output order is all base colours first, then one block of every base colour for each
            // lightness value, in the order of this array.
            int[] lums = { 235, 236, 197, 119, 79 };
            return baseColors.Concat(lums.SelectMany(lum => baseColors.Select(c => ChangeColorLuminance(c, lum))));
        }

        private static Color Rgb(int rgb)
        {
            // Unpacks 0xRRGGBB into opaque channels; for example, 0x123456 gives R 0x12, G 0x34
            // and B 0x56 with alpha 0xff.
            var r = (byte)((rgb & 0xff0000) >> 16);
            var g = (byte)((rgb & 0x00ff00) >> 8);
            var b = (byte)(rgb & 0x0000ff);
            return Color.FromArgb(0xff, r, g, b);
        }

        /// <summary>
        /// Converts RGB to hue, saturation and lightness, replaces the lightness with newLum / 255,
        /// and converts back, keeping hue and saturation.
        /// </summary>
        private static Color ChangeColorLuminance(Color rgbColor, double newLum)
        {
            double red = rgbColor.R;
            double green = rgbColor.G;
            double blue = rgbColor.B;

            double minVal = red < green ? (red < blue ? red : blue) : (green < blue ? green : blue);
            double maxVal = red > green ? (red > blue ? red : blue) : (green > blue ? green : blue);
            double hue = 0;

            // A grey input has no hue, and 240 has no effect here because saturation becomes zero
            // below.
            if (maxVal == minVal)
            {
                hue = 240;
            }
            else if (maxVal == red)
            {
                hue = 60 * (green - blue) / (maxVal - minVal);
                // Keeps hue in [0, 360) when green is below blue, where the red-sector formula
                // goes negative.
                if (green < blue) hue += 360;
            }
            else if (maxVal == green)
            {
                hue = 60 * (blue - red) / (maxVal - minVal) + 120;
            }
            else if (maxVal == blue)
            {
                hue = 60 * (red - green) / (maxVal - minVal) + 240;
            }

            double lum = (minVal + maxVal) / (255 + 255);
            double sat;
            if (maxVal == minVal)
            {
                sat = 0;
            }
            else if (lum <= 0.5)
            {
                sat = (maxVal - minVal) / (maxVal + minVal);
            }
            else
            {
                sat = (maxVal - minVal) / (2 * 255 - maxVal - minVal);
            }

            hue /= 360; // convert to [0, 1]
            lum = newLum / 255;
            // Example: for a grey, sat is 0, so v2 and v1 both equal lum, and with newLum 79 every
            // channel becomes 79 / 255, which converts back to 79.
            double v2 = lum < 0.5 ? lum * (sat + 1) : lum + sat - lum * sat;
            double v1 = lum + lum - v2;

            // Red, green and blue sample the hue shifted by +1/3, 0 and −1/3 of a turn, each
            // wrapped into [0, 1].
            double r = hue + 1.0 / 3.0;
            if (r > 1) r -= 1;

            double g = hue;

            double b = hue - 1.0 / 3.0;
            if (b < 0) b += 1;

            // Each channel follows a piecewise ramp: it rises from v1 to v2 over the first sixth,
            // holds v2 until one half, falls back to v1 by two thirds and stays at v1 after that.
            if (r < 1.0 / 6)
            {
                r = (v2 - v1) * r * 6 + v1;
            }
            else if (r < 1.0 / 2)
            {
                r = v2;
            }
            else if (r < 2.0 / 3)
            {
                r = (v2 - v1) * (2.0 / 3 - r) * 6 + v1;
            }
            else
            {
                r = v1;
            }

            if (g < 1.0 / 6)
            {
                g = (v2 - v1) * g * 6 + v1;
            }
            else if (g < 1.0 / 2)
            {
                g = v2;
            }
            else if (g < 2.0 / 3)
            {
                g = (v2 - v1) * (2.0 / 3 - g) * 6 + v1;
            }
            else
            {
                g = v1;
            }

            if (b < 1.0 / 6)
            {
                b = (v2 - v1) * b * 6 + v1;
            }
            else if (b < 1.0 / 2)
            {
                b = v2;
            }
            else if (b < 2.0 / 3)
            {
                b = (v2 - v1) * (2.0 / 3 - b) * 6 + v1;
            }
            else
            {
                b = v1;
            }

            // Channels are scaled back to 0–255, and Convert.ToByte rounds each to the nearest
            // integer.
            return Color.FromArgb(0xFF, System.Convert.ToByte(r * 255),
                                          System.Convert.ToByte(g * 255),
                                          System.Convert.ToByte(b * 255));
        }
    }

    /// <summary>
    /// Wraps and abstract class represents <see cref="RichTextBoxColorTool" />
    /// instances within a ribbon.
    /// </summary>
    public abstract class RichTextBoxColorTool : C1.WPF.Ribbon.C1DropDownTool, IColorAction
    {
        /// <summary>
        /// Assigning Brush copies it into the proxy's Selection and LastSelection. If that changes
        /// Selection to a different SolidColorBrush, the proxy's callback also applies it to the
        /// editor's selection and closes the drop-down.
        /// </summary>
        public static readonly DependencyProperty BrushProperty = DependencyProperty.Register("Brush", typeof(Brush), typeof(RichTextBoxColorTool),
            new PropertyMetadata(new PropertyChangedCallback((d, a) =>
            {
                var item = (RichTextBoxColorTool)d;
                item.colorAction.proxy.SetValue(ColorToolProxy.SelectionProperty, a.NewValue);
                item.colorAction.proxy.SetValue(ColorToolProxy.LastSelectionProperty, a.NewValue);
            })));

        private ColorAction colorAction;

        protected abstract void SetValue(C1TextRange range, Brush brush);

        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextBoxColorTool" /> class.
        /// </summary>
        public RichTextBoxColorTool()
        {
            colorAction = new ColorAction(this);
            // On opening, Selection is cleared under _isOpening so that picking the currently
            // selected colour still counts as a change. The proxy's IsChecked then mirrors the
            // open state without triggering its callback.
            IsDropDownOpenChanged += delegate(object s, System.EventArgs e)
            {
                if (IsDropDownOpen)
                {
                    colorAction.proxy._isOpening = true;
                    colorAction.proxy.SetValue(ColorToolProxy.SelectionProperty, null);
                    colorAction.proxy._isOpening = false;
                }
                colorAction.proxy.IsChecked = IsDropDownOpen;
            };
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />.
        /// In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Content = this.colorAction.proxy;
        }

        /// <summary>
        /// Stores the brush first. With an editor attached, it then trims the selection's runs,
        /// writes the trimmed range back as the selection, sets the brush on each exact edit range
        /// inside one history group and returns focus to the editor.
        /// </summary>
        void IColorAction.OnBrushSelected(Brush brush)
        {
            Brush = brush;
            if (RichTextBox != null)
            {
                using (new Documents.DocumentHistoryGroup(RichTextBox.DocumentHistory))
                {
                    C1TextRange range = RichTextBox.Selection;
                    range.TrimRuns();
                    RichTextBox.Selection = range;
                    foreach (var item in range.ExactEditRanges)
                        SetValue(item, brush);
                    RichTextBox.Focus();
                }
            }
        }

        public Brush Brush
        {
            get
            {
                return (Brush)GetValue(BrushProperty);
            }
            set
            {
                SetValue(BrushProperty, value);
            }
        }

        /// <summary>
        /// Gets the related <see cref="C1.WPF.RichTextBox.C1RichTextBox" />.
        /// </summary>
        public C1.WPF.RichTextBox.C1RichTextBox RichTextBox
        {
            // Null until the RichTextBoxTool attached property is set on this tool, in which case
            // OnBrushSelected only stores the brush.
            get { return (C1.WPF.RichTextBox.C1RichTextBox)GetValue(RichTextBoxTool.RichTextBoxProperty); }
        }
    }
}
