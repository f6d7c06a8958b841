/*
 * Represents a slice of one text element's view inside a C1Line, covering the characters from
 * StartOffset for Length characters. Style values are read from an optional per-fragment override
 * first and from the element second. Horizontal position comes from the parent line plus the
 * widths of the fragments before this one. Vertical position comes from AlignTop, using the
 * fragment's own baseline and height. Element, Start and End ask the parent line to refresh its
 * fragments before they answer. UpdatePosition moves StartOffset and the view through the
 * document's chain of text transforms.
 */
using C1.Xaml.RichTextBox.Documents;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml.Media;
using Windows.UI.Text;
using Windows.Foundation;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Represents one homogeneous fragment o a line.
    /// </summary>
    public class C1LineFragment
    {
        /// <summary>
        /// Initializes a new instance of the C1LineFragment class.
        /// </summary>
        internal C1LineFragment(C1TextElementView view)
        {
            View = view;
        }

        /// <summary>
        /// Get the text element view visual representation of the current fragment, without taking entry into account.
        /// </summary>
        public C1TextElementView View { get; private set; }

        /// <summary>
        /// Gets the line fragment's parent element.
        /// </summary>
        public C1TextElement Element 
        { 
            get 
            {
                // A fragment that is not yet attached to a line skips the refresh and reads the
                // element straight from its view.
                if (Parent != null) { Parent.UpdateFragments(); }
                return View.Element;
            }
        }

        /// <summary>
        /// StartOffset is the character offset inside the element where the fragment begins, and
        /// Length is its character count, so End is StartOffset + Length. UpdatePosition rewrites
        /// StartOffset by reference, and Remove shortens Length.
        /// </summary>
        internal int StartOffset;
        internal int Length;

        internal string Text
        {
            get 
            {
                // Substring needs StartOffset + Length to stay within the run's text, or it
                // throws.
                if (Element is C1Run r)
                {
                    return r.Text.Substring(StartOffset, Length);
                }
                else
                {
                    // Elements other than runs carry no characters of their own here, so they
                    // yield an empty string.
                    return "";
                }
            }
        }
    
        /// <summary>
        /// Gets or sets the layout style override.
        /// </summary>
        internal C1TextElementStyle StyleOverride { get; set; }

        internal T GetValue<T>(StyleProperty prop)
        {
            object value;
            // A null override and a key missing from the override both fall back to the element.
            // The final cast needs the stored object to be of type T.
            if (this.StyleOverride == null || !this.StyleOverride.TryGetValue(prop, out value))
            {
                value = Element.GetValue<T>(prop);
            }
            return (T)value;
        }

        internal T GetCodedValue<T>(StyleProperty prop)
        {
            object value;
            // The coded variant looks in the override's CodedDictionary, so a fragment can
            // override a plain value and its numeric code separately.
            if (this.StyleOverride == null || !this.StyleOverride.CodedDictionary.TryGetValue(prop, out value))
            {
                value = Element.GetCodedValue<T>(prop);
            }
            return (T)value;
        }

        internal Windows.UI.Xaml.Media.FontFamily FontFamily
        {
            get { return GetValue<Windows.UI.Xaml.Media.FontFamily>(C1TextElement.FontFamilyProperty); }
        }

        internal double FontSize
        {
            get { return GetValue<double>(C1TextElement.FontSizeProperty); }
        }

        internal Windows.UI.Text.FontStyle FontStyle
        {
            get { return GetValue<Windows.UI.Text.FontStyle>(C1TextElement.FontStyleProperty); }
        }

        internal Windows.UI.Text.FontWeight FontWeight
        {
            get { return GetValue<Windows.UI.Text.FontWeight>(C1TextElement.FontWeightProperty); }
        }

        /// <summary>
        /// The Code properties return uint codes instead of objects. FontFamilyCode is the key used
        /// for the baseline cache and for TextHelper font lookups.
        /// </summary>
        internal uint FontFamilyCode
        {
            get { return GetCodedValue<uint>(C1TextElement.FontFamilyProperty); }
        }

        internal uint FontStyleCode
        {
            get { return GetCodedValue<uint>(C1TextElement.FontStyleProperty); }
        }

        internal uint FontWeightCode
        {
            get { return GetCodedValue<uint>(C1TextElement.FontWeightProperty); }
        }

        internal Windows.UI.Xaml.Media.Brush Foreground
        {
            get { return GetValue<Windows.UI.Xaml.Media.Brush>(C1TextElement.ForegroundProperty); }
        }

        internal Windows.UI.Xaml.Media.Brush Background
        {
            get { return GetValue<Windows.UI.Xaml.Media.Brush>(C1TextElement.BackgroundProperty); }
        }

        internal Windows.UI.Xaml.Media.Brush BorderBrush
        {
            get { return GetValue<Windows.UI.Xaml.Media.Brush>(C1TextElement.BorderBrushProperty); }
        }

        internal Windows.UI.Xaml.Thickness BorderThickness
        {
            get { return GetValue<Windows.UI.Xaml.Thickness>(C1TextElement.BorderThicknessProperty); }
        }

        internal Windows.UI.Xaml.CornerRadius CornerRadius
        {
            get { return GetValue<Windows.UI.Xaml.CornerRadius>(C1TextElement.CornerRadiusProperty); }
        }

        internal Windows.UI.Xaml.Thickness Padding
        {
            get { return GetValue<Windows.UI.Xaml.Thickness>(C1TextElement.PaddingProperty); }
        }

        internal C1TextDecorationCollection TextDecorations
        {
            get { return GetValue<C1TextDecorationCollection>(C1TextElement.TextDecorationsProperty); }
        }

        internal C1VerticalAlignment VerticalAlignment
        {
            get { return GetValue<C1VerticalAlignment>(C1TextElement.VerticalAlignmentProperty); }
        }

        internal C1Line Parent { get; set; }

        /// <summary>
        /// Gets the ideal width of the line.
        /// </summary>
        public double Width { get; internal set; }

        /// <summary>
        /// Gets the final width of the line.
        /// </summary>
        internal double FinalWidth
        {
            // When the parent line expands, the fragment reports the line's final width instead of
            // its own ideal width. Parent must be set before this is read.
            get { return Parent.Expands ? Parent.FinalWidth : Width; }
        }

        /// <summary>
        /// Gets the ideal height of the line.
        /// </summary>
        public double Height { get { return View.LineFragmentHeight; } }

        /// <summary>
        /// Each mask is a distinct bit below 0x80, so all seven booleans fit in the single byte
        /// _flags.
        /// </summary>
        private const int whitespaceMask = 0x01, tabMask = 0x02, fixedWidthMask = 0x04, noBreakBeforeMask = 0x08, noBreakAfterMask = 0x10, borderMask = 0x20, marginMask = 0x40;
        private byte _flags;

        internal bool Whitespace { get { return GetFlag(whitespaceMask); } set { SetFlag(whitespaceMask, value); } }
        internal bool Tab { get { return GetFlag(tabMask); } set { SetFlag(tabMask, value); } }
        internal bool FixedWidth { get { return GetFlag(fixedWidthMask); } set { SetFlag(fixedWidthMask, value); } }
        internal bool NoBreakBefore { get { return GetFlag(noBreakBeforeMask); } set { SetFlag(noBreakBeforeMask, value); } }
        internal bool NoBreakAfter { get { return GetFlag(noBreakAfterMask); } set { SetFlag(noBreakAfterMask, value); } }
        internal bool IsBorder { get { return GetFlag(borderMask); } set { SetFlag(borderMask, value); } }
        internal bool IsMargin { get { return GetFlag(marginMask); } set { SetFlag(marginMask, value); } }

        private bool GetFlag(int mask)
        {
            return (_flags & mask) != 0;
        }

        private void SetFlag(int mask, bool value)
        {
            // For example, with _flags 0x05, SetFlag(tabMask, true) gives 0x07, and
            // SetFlag(whitespaceMask, false) then gives 0x06.
            _flags = (byte)(value ? _flags | mask : _flags & ~mask);
        }

        /// <summary>
        /// Gets the left position of the line fragment.
        /// </summary>
        public double Left { get { return Parent.Left + RelativeLeft; } }

        /// <summary>
        /// Sums the widths of the fragments before this one in the parent's list, so preceding
        /// widths of 10 and 25 give 35. The cost grows with the fragment's position in the line.
        /// </summary>
        internal double RelativeLeft { get { return Parent.Fragments.TakeWhile(f => f != this).Sum(f => f.Width); } }

        /// <summary>
        /// A static cache shared by every fragment, mapping a font family code to the baseline
        /// ratio from TextHelper. Font info is fetched once per family and then reused.
        /// </summary>
        private static Dictionary<uint, double> _baseline = new Dictionary<uint, double>();
        /// <summary>
        /// Gets the position of the line fragment's baseline, starting from the top of the line.
        /// </summary>
        public double Baseline
        {
            get
            {
                if (Element is C1Run)
                {
                    double baseline;
                    if (!_baseline.TryGetValue(FontFamilyCode, out baseline))
                    {
                        baseline = TextHelper.GetFontFamilyInfo(FontFamilyCode).Baseline;
                        _baseline.Add(FontFamilyCode, baseline);
                    }
                    // The cached ratio is scaled by the fragment height, so a height of 20 and a
                    // ratio of 0.8 give 16. Elements that are not runs put their baseline at their
                    // full height.
                    return Height * baseline;
                }
                return Height;
            }
        }

        /// <summary>
        /// Gets the height of the (uppercased) x character used to compute xHeight, without space for ascenders.
        /// </summary>
        public double XHeight
        {
            // Scales FontSize, not Height as Baseline does, by the family's x-height ratio.
            get { return this.FontSize * TextHelper.GetFontFamilyInfo(FontFamilyCode).XHeight; }
        }

        /// <summary>
        /// Gets the top position of the line fragment relative to the line.
        /// </summary>
        public double RelativeTop
        {
            get
            {
                // Only inline elements are aligned. Any other element sits at the top of the line.
                if (Element is C1Inline)
                {
                    return AlignTop(Parent, VerticalAlignment, Baseline, Height);
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets the top position of the line fragment.
        /// </summary>
        public double Top { get { return Parent.Top + RelativeTop; } }

        /// <summary>
        /// Gets a <see cref="C1TextPointer"> marking the start of the line fragment.
        /// </summary>
        public C1TextPointer Start 
        {
            get 
            {
                // Both pointers come from Element, whose getter refreshes the parent's fragments
                // again.
                if (Parent!=null) { Parent.UpdateFragments(); }
                return new C1TextPointer(Element, StartOffset); 
            }
        }

        /// <summary>
        /// Gets a <see cref="C1TextPointer"> marking the end of the line fragment.
        /// </summary>
        public C1TextPointer End 
        {
            get 
            {
                if (Parent!=null) { Parent.UpdateFragments(); }
                return new C1TextPointer(Element, StartOffset + Length); 
            }
        }

        /// <summary>
        /// Walks every transform from the given generation onward. Each one may rewrite the element
        /// id and StartOffset; Length is left unchanged. If the id changed, the view is replaced by
        /// the view of the element found with that id.
        /// </summary>
        internal void UpdatePosition(TextGeneration generation)
        {
            int uniqueId = View.Element.UniqueId;
            for (; generation.Transform != null; generation = generation.Transform.Next)
            {
                generation.Transform.Transform(ref uniqueId, ref StartOffset, false);
            }
            if (uniqueId != View.Element.UniqueId)
            {
                View = View.ViewManager.GetView(View.ViewManager.Document.FindUniqueId(uniqueId));
            }
        }

        // Measures the amount of width between the given range
        public double Measure(int start, int end)
        {
            if (Element is C1Run run)
            {
                // When the range covers exactly the whole fragment, the stored Width is returned
                // without measuring. Any partial range is measured by TextHelper.
                if (start == Start.Offset && end == End.Offset)
                {
                    return Width;
                }
                else
                {
                    return TextHelper.Measure(run, this, start, end);
                }

            }
            else
            {
                // A fragment that is not a run counts as one unit: any non-empty range yields its
                // full width, and an empty or reversed range yields 0.
                return end <= start ? 0d : Width; //Normal case: width is 0.
            }
        }

        /// <summary>
        /// Truncates the fragment at offset start. The removed tail is measured while End.Offset
        /// still reflects the old Length, so the width must be subtracted before Length is changed.
        /// For example, StartOffset 4, Length 10 and start 9 give a Length of 5.
        /// </summary>
        internal void Remove(int start)
        {
            if (Element is C1Run run)
            {
                Width -= TextHelper.Measure(run, this, start, End.Offset);
            }
            Length = start - StartOffset;
        }

        /// <summary>
        /// Returns the top of a box inside the line. For Baseline, a line baseline of 16 and a box
        /// baseline of 12 give 4, so the two baselines line up. For Bottom, a line height of 20 and
        /// a box height of 14 give 6. Sub places the box baseline below the line baseline by the
        /// box's descent (height - baseline). Super places it at line.Baseline - line.XHeight.
        /// Middle centres the box at half the x-height above the line baseline.
        /// </summary>
        internal static double AlignTop(C1Line line, C1VerticalAlignment alignment, double baseline, double height)
        {
            switch (alignment)
            {
                case C1VerticalAlignment.Baseline:
                    return line.Baseline - baseline;
                case C1VerticalAlignment.Bottom:
                    return line.Height - height;
                case C1VerticalAlignment.Top:
                    return 0;
                case C1VerticalAlignment.Middle:
                    return line.Baseline - line.XHeight / 2d - height / 2d;
                case C1VerticalAlignment.Sub:
                    return line.Baseline + height - 2 * baseline;
                case C1VerticalAlignment.Super:
                    return line.Baseline - baseline - line.XHeight;
                default:
                    return 0;
            }
        }
    }
}
