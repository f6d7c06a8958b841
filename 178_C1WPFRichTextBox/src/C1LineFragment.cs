using System.Collections.Generic;
using System.Linq;
using C1.WPF.RichTextBox.Documents;
using System.Windows.Media;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Represents a section of a line of text in a <see cref="C1RichTextPresenter"/>.
    /// </summary>
    public class C1LineFragment
    {
        /// <summary>
        /// Each flag takes its own bit of the single byte in _flags, so every mask must be a
        /// distinct power of two below 256; a new flag past 128 would not fit in the byte.
        /// </summary>
        const int whitespaceMask = 1;
        const int tabMask = 2;
        const int fixedWidthMask = 4;
        const int noBreakBeforeMask = 8;
        const int noBreakAfterMask = 16;
        const int borderMask = 32;
        const int marginMask = 64;

        /// <summary>
        /// Shared by all fragments and keyed only by font family code, so the relative baseline is
        /// fetched once per family. The dictionary has no lock, so it is only consistent while
        /// every fragment is used from one thread.
        /// </summary>
        static Dictionary<uint, double> _baseline = new Dictionary<uint, double>();

        /// <summary>
        /// Holds the seven boolean properties below as bits, one byte per fragment instead of seven
        /// bool fields.
        /// </summary>
        byte _flags;

        // Starting offset of this fragment (in the text content belonging to Element).
        internal int StartOffset;

        // The number of characters in this fragment.
        internal int Length;

        /// <summary>
        /// Initializes a new instance of <see cref="C1LineFragment"/>.
        /// </summary>
        internal C1LineFragment(C1TextElementView view)
        {
            View = view;
        }

        /// <summary>
        /// The painter's cached view of <see cref="Element"/>.
        /// </summary>
        public C1TextElementView View { get; private set; }

        /// <summary>
        /// The <see cref="C1TextElement"/> object associated with this fragment.
        /// </summary>
        public C1TextElement Element
        {
            get
            {
                // A fragment not yet placed in a line has no Parent and returns its element
                // without refreshing StartOffset.
                if (Parent != null)
                {
                    // Ensure that StartOffset is updated.
                    Parent.UpdateFragments();
                }
                return View.Element;
            }
        }

        // Text content from the source Element.
        internal string Text
        {
            get
            {
                var run = Element as C1Run;
                // Only runs carry text; other elements give an empty string. Substring throws if
                // StartOffset plus Length runs past the run's current text.
                return run != null ? run.Text.Substring(StartOffset, Length) : "";
            }
        }

        // Style overrides that should be applied to Element when painting this fragment.
        internal C1TextElementStyle StyleOverride { get; set; }

        // Get property-value pair from the Style override or element.
        internal T GetValue<T>(StyleProperty prop)
        {
            object value;
            // An override value wins over the element's own value; the element is consulted only
            // when the override is missing or lacks the property.
            if (StyleOverride == null || !StyleOverride.TryGetValue(prop, out value))
            {
                value = Element.GetValue<T>(prop);
            }
            return (T)value;
        }

        // Get property-value pair from the Style override or element.
        internal T GetCodedValue<T>(StyleProperty prop)
        {
            object value;
            // Same lookup order as GetValue, but against the coded dictionary, which holds numeric
            // codes such as the font family code used as a cache key.
            if (StyleOverride == null || !StyleOverride.CodedDictionary.TryGetValue(prop, out value))
            {
                value = Element.GetCodedValue<T>(prop);
            }
            return (T)value;
        }

        internal FontFamily FontFamily { get { return GetValue<FontFamily>(C1TextElement.FontFamilyProperty); } }
        internal double FontSize { get { return GetValue<double>(C1TextElement.FontSizeProperty); } }
        internal System.Windows.FontStyle FontStyle { get { return GetValue<System.Windows.FontStyle>(C1TextElement.FontStyleProperty); } }
        internal System.Windows.FontWeight FontWeight { get { return GetValue<System.Windows.FontWeight>(C1TextElement.FontWeightProperty); } }
        internal uint FontFamilyCode { get { return GetCodedValue<uint>(C1TextElement.FontFamilyProperty); } }
        internal uint FontStyleCode { get { return GetCodedValue<uint>(C1TextElement.FontStyleProperty); } }
        internal uint FontWeightCode { get { return GetCodedValue<uint>(C1TextElement.FontWeightProperty); } }
        internal System.Windows.Media.Brush Foreground { get { return GetValue<System.Windows.Media.Brush>(C1TextElement.ForegroundProperty); } }
        internal System.Windows.Media.Brush Background { get { return GetValue<System.Windows.Media.Brush>(C1TextElement.BackgroundProperty); } }
        internal System.Windows.Media.Brush BorderBrush { get { return GetValue<System.Windows.Media.Brush>(C1TextElement.BorderBrushProperty); } }
        internal System.Windows.Thickness BorderThickness { get { return GetValue<System.Windows.Thickness>(C1TextElement.BorderThicknessProperty); } }
        internal System.Windows.CornerRadius CornerRadius { get { return GetValue<System.Windows.CornerRadius>(C1TextElement.CornerRadiusProperty); } }
        internal System.Windows.Thickness Padding { get { return GetValue<System.Windows.Thickness>(C1TextElement.PaddingProperty); } }
        internal C1TextDecorationCollection TextDecorations { get { return GetValue<C1TextDecorationCollection>(C1TextElement.TextDecorationsProperty); } }
        internal C1VerticalAlignment VerticalAlignment { get { return GetValue<C1VerticalAlignment>(C1TextElement.VerticalAlignmentProperty); } }
        internal System.Windows.Media.Effects.Effect TextEffect { get { return GetValue<System.Windows.Media.Effects.Effect>(C1TextElement.TextEffectProperty); } }

        /// <summary>
        /// The <see cref="C1Line"/> object that contains this fragment.
        /// </summary>
        internal C1Line Parent { get; set; }

        /// <summary>
        /// The width of this C1LineFragment in pixels.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The actual width of the fragment may be different if the <see cref="C1Line"/> measures
        /// itself with <see cref="C1Line.Expands"/> true.  Then <see cref="Width"/> will be set to
        /// the value of the <see cref="C1Line.Width"/> parameter that was last passed to
        /// <see cref="C1Line.Measure"/>.  The <see cref="FinalWidth"/> property will give the actual
        /// width at this fragment will occupy, which may be more than the <see cref="Width"/> property.
        /// </para>
        /// </remarks>
        public double Width { get; internal set; }

        // For internal use only; no position offset.
        internal double FinalWidth
        {
            // When the line expands, every fragment reports the line's final width rather than its
            // own measured width.
            get { return Parent.Expands ? Parent.FinalWidth : Width; }
        }

        /// <summary>
        /// The height of this C1LineFragment in pixels.
        /// </summary>
        public double Height
        {
            get { return View.LineFragmentHeight; }
        }

        // Whether this fragment contains only whitespace characters.
        internal bool Whitespace
        {
            get { return GetFlag(whitespaceMask); }
            set { SetFlag(whitespaceMask, value); }
        }

        // Whether this fragment is the end of a run of Tab characters.
        internal bool Tab
        {
            get { return GetFlag(tabMask); }
            set { SetFlag(tabMask, value); }
        }

        // Whether this fragment should keep the width initially assigned to it.
        internal bool FixedWidth
        {
            get { return GetFlag(fixedWidthMask); }
            set { SetFlag(fixedWidthMask, value); }
        }

        // Whether this fragment should end before the next, even if that would result in a line overflow.
        internal bool NoBreakBefore
        {
            get { return GetFlag(noBreakBeforeMask); }
            set { SetFlag(noBreakBeforeMask, value); }
        }

        // Whether the next fragment should be forced to move to the next line even if there is room.
        internal bool NoBreakAfter
        {
            get { return GetFlag(noBreakAfterMask); }
            set { SetFlag(noBreakAfterMask, value); }
        }

        // Whether this fragment is a block border fragment.
        internal bool IsBorder
        {
            get { return GetFlag(borderMask); }
            set { SetFlag(borderMask, value); }
        }

        // Whether this fragment is a block margin fragment.
        internal bool IsMargin
        {
            get { return GetFlag(marginMask); }
            set { SetFlag(marginMask, value); }
        }

        bool GetFlag(int mask)
        {
            return (_flags & mask) != 0;
        }

        void SetFlag(int mask, bool value)
        {
            // Sets or clears only the masked bit and leaves the other flags unchanged.
            _flags = (byte)(value ? (_flags | mask) : (_flags & ~mask));
        }

        /// <summary>
        /// The left position from the top left corner of the UIElement in pixels.
        /// </summary>
        public double Left
        {
            get { return Parent.Left + RelativeLeft; }
        }

        // The left position relative to the start of the containing line.
        internal double RelativeLeft
        {
            get 
            {
                // Sums the widths of the fragments before this one, so each call costs time linear
                // in its position in the line. If this fragment is not in Parent.Fragments, the
                // result is the width of the whole line.
                return Parent.Fragments.TakeWhile(f => f != this).Sum(f => f.Width);
            }
        }

        /// <summary>
        /// The bottom edge of the fragment's text content, relative to <see cref="Top"/>.
        /// </summary>
        public double Baseline
        {
            get 
            {
                var h = Height;
                var elt = Element as C1Run;
                if (elt != null)
                {
                    double relBaseline;
                    // The first request for a font family stores its ratio; later requests reuse
                    // it. Add throws if another thread added the same key between the lookup and
                    // this call.
                    if (!_baseline.TryGetValue(FontFamilyCode, out relBaseline))
                    {
                        var info = TextHelper.GetFontFamilyInfo(FontFamilyCode);
                        relBaseline = info.Baseline;
                        _baseline.Add(FontFamilyCode, relBaseline);
                    }
                    // The stored baseline is a fraction of the height; with a height of 20 and a
                    // ratio of 0.8, the baseline sits 16 pixels below Top.
                    return h * relBaseline;
                }
                // Non-run elements such as images put their baseline at their bottom edge.
                return h;
            }
        }

        /// <summary>
        /// The height of the lower-case "x" character in pixels.
        /// </summary>
        public double XHeight
        {
            get { return FontSize * TextHelper.GetFontFamilyInfo(FontFamilyCode).XHeight; }
        }

        /// <summary>
        /// The vertical position within the line that contains this fragment in pixels.
        /// </summary>
        public double RelativeTop
        {
            get
            {
                // Only inline elements are aligned within the line; any other element sits at the
                // line's top.
                return Element is C1Inline ? AlignTop(Parent, VerticalAlignment, Baseline, Height) : 0;
            }
        }

        /// <summary>
        /// The top edge of the fragment in pixels.
        /// </summary>
        public double Top
        {
            get { return Parent.Top + RelativeTop; }
        }

        /// <summary>
        /// A <see cref="C1TextPointer"/> that specifies the starting position of the C1LineFragment.
        /// </summary>
        public C1TextPointer Start
        {
            get
            {
                if (Parent != null)
                {
                    // Ensure that StartOffset is updated.
                    Parent.UpdateFragments();
                }
                return new C1TextPointer(Element, StartOffset);
            }
        }

        /// <summary>
        /// A <see cref="C1TextPointer"/> that specifies the ending position of the C1LineFragment.
        /// </summary>
        public C1TextPointer End
        {
            get
            {
                if (Parent != null)
                {
                    // Ensure that StartOffset is updated.
                    Parent.UpdateFragments();
                }
                return new C1TextPointer(Element, StartOffset + Length);
            }
        }

        /// <summary>
        /// Replays the chain of transforms on the old generation against the element id and
        /// StartOffset, so the fragment follows edits made since it was laid out.
        /// </summary>
        internal void UpdatePosition(TextGeneration generation)
        {
            // Performing a Delete operation can result in our Element being removed 
            // from the document.  In that case, we need to update our position using
            // the TransformList temporarily attached to the old generation.
            int id = View.Element.UniqueId;
            var transforms = generation.Transform;
            while (transforms != null)
            {
                transforms.Transform(ref id, ref StartOffset, false);
                transforms = transforms.Next.Transform;
            }
            // If a transform moved the fragment into another element, the view is replaced with
            // the view of that element.
            if (id != View.Element.UniqueId)
            {
                View = View.ViewManager.GetView(View.ViewManager.Document.FindUniqueId(id));
            }
        }

        /// <summary>
        /// Gets the number of pixels occupied by characters from <paramref name="start"/> to <paramref name="end"/>.
        /// </summary>
        /// <param name="start">The offset at the start of the calculation.</param>
        /// <param name="end">The offset at the end of the calculation.</param>
        /// <returns>The width of text between <paramref name="start"/> and <paramref name="end"/> in pixels.</returns>
        public double Measure(int start, int end)
        {
            var run = Element as C1Run;
            if (run != null)
            {
                // A request for the whole fragment returns the cached Width with no new text
                // measurement.
                if (start == Start.Offset && end == End.Offset)
                {
                    // Fragments will be broken at C1LineBreak and C1Tab boundaries, so
                    // we don't have to worry about those element types here.
                    return Width;
                }
                return TextHelper.Measure(run, this, start, end);
            }
            // A non-run element counts as one indivisible unit: any nonempty range gives its full
            // width, an empty or reversed range gives 0.
            return end > start ? Width : 0;
        }

        /// <summary>
        /// Cuts the fragment off at start, which is an absolute offset in the element, not a count
        /// from StartOffset.
        /// </summary>
        internal void Remove(int start)
        {
            var run = Element as C1Run;
            if (run != null)
            {
                // Adjust fragment width to remove the part of the string that is no 
                // longer included in this fragment.
                Width -= TextHelper.Measure(run, this, start, End.Offset);
            }
            // start is expected to lie between StartOffset and the old end; a smaller value makes
            // Length negative.
            Length = start - StartOffset;
        }

        // Determine the vertical position of a fragment within a line based on its VerticalAlignment and Baseline.
        internal static double AlignTop(C1Line line, C1VerticalAlignment alignment, double baseline, double height)
        {
            switch (alignment)
            {
                case C1VerticalAlignment.Baseline:
                    // Lines the fragment's baseline up with the line's baseline; a line baseline
                    // of 16 and a fragment baseline of 12 put the fragment at 4.
                    return line.Baseline - baseline;
                case C1VerticalAlignment.Bottom:
                    return line.Height - height;
                case C1VerticalAlignment.Top:
                    return 0;
                case C1VerticalAlignment.Middle:
                    // Centres the fragment on the middle of the line's lowercase x height: a
                    // baseline of 16, x height of 8 and height of 10 give 16 - 4 - 5 = 7.
                    return line.Baseline - line.XHeight/2 - height/2;
                case C1VerticalAlignment.Sub:
                    // Puts the fragment's baseline height minus baseline below the line's
                    // baseline; a line baseline of 16, height 10 and baseline 8 give 10.
                    return line.Baseline + height - (2*baseline);
                case C1VerticalAlignment.Super:
                    // Raises the fragment's baseline by the line's x height above the line's
                    // baseline.
                    return line.Baseline - baseline - line.XHeight;
                default:
                    return 0;
            }
        }
    }
}
