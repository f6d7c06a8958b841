using System.Collections.Generic;
using Drawing = System.Drawing;

namespace C1.Framework
{
    /// <summary>
    /// Represents a portion of text with a single style.
    /// </summary>
    public class ParagraphElement : BasePanel
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ParagraphElement"/> class.
        /// </summary>
        /// <param name="style">
        /// A <see cref="Style"/> that defines the presentation characteristics.
        /// </param>
        /// <param name="text">
        /// A string representing the text to display.
        /// </param>
        public ParagraphElement(Style style, string text) : base()
        {
            // Style must be set before AddText, which reads Style.WordWrap to decide how to split
            // the text.
            Style = style;
            AddText(text);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParagraphElement"/> class.
        /// </summary>
        /// <param name="style">
        /// A <see cref="Style"/> that defines the presentation characteristics.
        /// </param>
        public ParagraphElement(Style style) : this(style, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParagraphElement"/> class.
        /// </summary>
        /// <param name="text">
        /// A string representing the text to display.
        /// </param>
        public ParagraphElement(string text) : this(null, text)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParagraphElement"/> class.
        /// </summary>
        public ParagraphElement() : this(null, null)
        {
        }

        #endregion //Constructor

        #region Internal
        /// <summary>
        /// Sentinel width for unconstrained layout. Layout compares both its own Width and its
        /// parent's Width with this value, and when unconstrained it shrinks the content width to
        /// the widest line.
        /// </summary>
        internal const int UnboundedWidth = 1000000;

        internal CssStyleParser.WordBreakMode WordBreak { set; get; }
        /// <summary>
        /// Carried across AddText calls. It is true when the last piece added ended with a break
        /// character, so the next piece starts at a point where the line may break.
        /// </summary>
        internal bool LastTextWrappable { set; get; } = false;

        private int _maxChildWidth = -1;
        /// <summary>
        /// Starts at -1 so the first measured child's width replaces it. It is updated only in the
        /// left-to-right branch.
        /// </summary>
        internal int MaxChildWidth { set { if (_maxChildWidth != value) { _maxChildWidth = value; } } get { return _maxChildWidth; } }

        #endregion //Internal

        #region Public

        /// <summary>
        /// Appends new text to the paragraph.
        /// </summary>
        /// <param name="text">
        /// The text to add.
        /// </param>
        public void AddText(string text)
        {
            this.AddText(text, null);
        }

        /// <summary>
        /// Appends new text to the paragraph.
        /// </summary>
        /// <param name="text">
        /// The text to add.
        /// </param>
        /// <param name="s">
        /// A <see cref="Style"/> indicating the style to apply to the added text.
        /// </param>
        public void AddText(string text, Style s)
        {
            // Null or empty text adds nothing and leaves LastTextWrappable unchanged.
            if (text == null || text.Length == 0)
            {
                return;
            }
            // With no style, wrapping is on.
            bool wordWrap = Style == null || Style.WordWrap;
            // Each piece ends at and includes one break character. For example, "ab cd" yields "ab
            // " (wrappable as carried from the previous call) and "cd" (wrappable). Text ending in
            // a break character, such as "ab ", adds no trailing piece and leaves
            // LastTextWrappable true for the next call.
            for (int begin = 0; ;)
            {
                int i = _FindNextSpace(text, begin, wordWrap, WordBreak);
                if (i < 0)
                {
                    //No more spaces or not wrapping. Take everything up to the end of text.
                    if (begin < text.Length)
                    {
                        //We have characters at the end.
                        AddTextElement(s, text.Substring(begin), LastTextWrappable);
                        // The trailing piece did not end with a break character, so no break is
                        // allowed after it.
                        LastTextWrappable = false;
                    }
                    break;
                }
                else
                {
                    //We found a space. Create a text element including that space.
                    AddTextElement(s, text.Substring(begin, i - begin + 1), LastTextWrappable);
                    // The next piece follows a break character, so a line may break before it.
                    LastTextWrappable = true;
                }

                //Start from the next character.
                begin = i + 1;
            }
        }

        #endregion //Public

        #region Protected

        /// <summary>
        /// Appends new text to the paragraph.
        /// </summary>
        /// <param name="style">
        /// A <see cref="Style"/> indicating the style to apply to the added text.
        /// </param>
        /// <param name="text">
        /// The text to add.
        /// </param>
        /// <param name="wrappable">
        /// Indicates the text will wrap.
        /// </param>
        protected virtual void AddTextElement(Style style, string text, bool wrappable)
        {
            Children.Add(new WrappableTextElement(style, text, wrappable));
        }

        /// <summary>
        /// Any of these always ends a piece, hyphen included, so "well-known" becomes "well-" and
        /// "known".
        /// </summary>
        private const string cSpaceChars = " -\n"; //Space and newline are break chars.
        /// <summary>
        /// Characters that may not begin a line. A wide-character break is refused when the
        /// following character is in this set.
        /// </summary>
        private const string cNoBreaksBefore = "!%),.:;>?]}¢¨°·ˇˉ―‖’”„‟†‡›℃∶、。〃〆〈《「『〕〗〞︵︹︽︿﹃﹘﹚﹜！＂％＇），．：；？］｀｜｝～·–— ’”•‥„‧ †╴ 、。〆〈《「『〕〞︰︱︲︳︵︷︹︻︽︿﹁﹃﹏﹐﹑﹒\uFE53﹔﹕﹖﹘﹚﹜！），．：；？］｜｝､)]｝〕〉》」』】〙〗〟’”｠»ヽヾーァィゥェォッャュョヮヵヶぁぃぅぇぉっゃゅょゎゕゖㇰㇱㇲㇳㇴㇵㇶㇷㇸㇹㇺㇻㇼㇽㇾㇿ々〻‐゠–〜 ?!‼⁇⁈⁉・、:;,。.!%),.:;?]}¢°’”†‡℃〆〈《「『〕！％），．：；？］｝";
        /// <summary>
        /// Characters that may not end a line. A wide-character break is refused when the current
        /// character is in this set.
        /// </summary>
        private const string cNoBreaksAfter = "$(*,£¥·‘“〈《「『【〔〖〝﹗﹙﹛＄（．［｛￡￥([{£¥‘“‵々〇〉》」〔〝︴︶︸︺︼︾﹀﹂﹗﹙﹛（｛([｛〔〈《「『【〘〖〝‘“｟«—…‥〳〴〵漢字$([\\{£¥‘“々〇〉》」〔＄（［｛｠￥￦ #";

        /// <summary>
        /// Represents the TextElement in ParagraphElement and is for internal use only - do not use this directly.
        /// </summary>
        internal class WrappableTextElement : TextElement
        {
            private bool _wrappable = false;
            public WrappableTextElement(Style s, string text, bool wrappable) : base(s, text)
            {
                _wrappable = wrappable;
                // EnforceRtl copies the style's direction; otherwise RightToLeft keeps the value
                // TextElement gives it.
                if (s != null && s.EnforceRtl)
                {
                    RightToLeft = s.RightToLeft;
                }
            }

            internal bool Wrappable
            {
                get { return _wrappable; }
            }

            /// <summary>
            /// Layout the current element's content.
            /// </summary>
            /// <param name="g">
            /// A <see cref="Drawing.Graphics"/> used to calculate layout.
            /// </param>
            public override void Layout(Drawing.Graphics g)
            {
                // Resizes only when AutoSize is on, but clears the dirty flag either way.
                if (IsDirty)
                {
                    if (AutoSize)
                    {
                        Drawing.Size s = MeasureTextBounds(g).Size;
                        //Derived from ContentBounds, can only use SetSize for DisplayItems.
                        SetSize(s);
                    }

                    SetDirty(false);
                }
            }

            /// <summary>
            /// Calculates the necessary bounds to hold the content of the text, supports string and image
            /// </summary>
            /// <param name="g">
            /// A <see cref="Drawing.Graphics"/> containing the display device to perform all size calculations.
            /// </param>
            /// <returns>
            /// A <see cref="Drawing.Rectangle"/> representing the area to draw.
            /// </returns>
            internal virtual System.Drawing.Rectangle MeasureTextBounds(Drawing.Graphics g)
            {
                int cnt = 0;
                object contValue = GetValue(); //There is content
                string contValue1 = contValue as string;

                if (contValue1 != null)
                {
                    for (int i = 0; i < contValue1.Length; i++)
                    {
                        if (_IsWide(contValue1[i]))
                        {
                            cnt += 1;
                        }
                    }
                }

                Style fontStyle = Element.GetFontStyle(this);

                System.Drawing.Rectangle r = ContentBounds;
                // With AutoWidth, -1 lets the text measure without a width limit.
                r.Size = Measure(fontStyle, g, contValue, AutoWidth ? -1 : r.Width);

                if (AutoWidth && fontStyle.FontPadding == false && fontStyle.TextDirection == TextDirection.Normal)
                {
                    if (cnt > 0)
                    {
                        // The extra width grows with the share of wide characters. For example,
                        // with Font.Height 24 and 2 wide characters out of 2, 24*2/8/2 adds 3
                        // pixels. Integer division drops any fraction.
                        r.Width += (fontStyle.Font.Height * cnt) / 8 / contValue1.Length;
                    }
                    else if (fontStyle.Font.Italic == true)
                    {
                        // Applies only when no wide characters were found. For example, an italic
                        // font with Height 24 adds 2 pixels.
                        r.Width += fontStyle.Font.Height / 12;
                    }
                }

                // Measured with the font style, then inflated once with the outermost style's
                // padding.
                fontStyle = RenderStyle;    //Outermost style adds to padding.
                r = fontStyle.Inflate(r);

                return r;
            }
        }

        /// <summary>
        /// Represents the TextElement which need restoring text's order after reverse for RTL language and is for internal use only - do not use this directly.
        /// </summary>
        internal class RtlTextElement : TextElement
        {
            public RtlTextElement(Style s, string text) : base(s, text)
            {
                RightToLeft = true;
            }
        }

        /// <summary>
        /// Returns whether to break before the current element.
        /// </summary>
        /// <param name="e">
        /// Element to process.
        /// </param>
        /// <param name="lineEnd">
        /// Horizontal position reached at the end of the current line.
        /// </param>
        /// <param name="width">
        /// Available width for line.
        /// </param>
        /// <returns>
        /// True if a line break is needed before this element, false otherwise.
        /// </returns>
        protected virtual bool BreakBefore(Element e, int lineEnd, int width)
        {
            if ((e.ForceLineBreak & LineBreak.Before) != 0)
            {
                return true;
            }
            if (RenderStyle.WordWrap)
            {
                // _runOverTextbreak marks that this break comes from overflow rather than a forced
                // break, which lets Layout rewind to a saved wrap point.
                if (lineEnd + e.Width > width)
                {
                    _runOverTextbreak = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns whether to break before the current element, when it's right to left.
        /// </summary>
        /// <param name="e">
        /// Element to process.
        /// </param>
        /// <param name="lineStart">
        /// Horizontal position reached at the end of the current line.
        /// </param>
        /// <param name="start">
        /// Start position of the line.
        /// </param>
        /// <returns>
        /// True if a line break is needed before this element, false otherwise.
        /// </returns>
        protected virtual bool BreakBeforeRtl(Element e, int lineStart, int start)
        {
            if ((e.ForceLineBreak & LineBreak.Before) != 0)
            {
                return true;
            }
            if (RenderStyle.WordWrap)
            {
                // Mirror of BreakBefore: placement moves leftwards from the right edge, and the
                // line overflows when this element's left edge would pass start.
                if (lineStart - e.Width < start)
                {
                    _runOverTextbreak = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns whether to break after the current element.
        /// </summary>
        /// <param name="e">
        /// Element to process.
        /// </param>
        /// <returns>
        /// True if a line break is needed after this element, false otherwise.
        /// </returns>
        protected virtual bool BreakAfter(Element e)
        {
            return (e.ForceLineBreak & LineBreak.After) != 0;
        }

        /// <summary>
        /// Returns the extra vertical spacing between two lines.
        /// </summary>
        /// <param name="above">
        /// Last visible element of the line above.
        /// </param>
        /// <param name="below">
        /// First element of the line below.
        /// </param>
        /// <returns>
        /// The extra spacing, in pixels.
        /// </returns>
        protected virtual int GetExtraSpacing(Element above, Element below)
        {
            // above is null when no earlier child is visible with nonzero width.
            return 0;
        }

        /// <summary>
        /// Returns the index of the next character after which the text may break.
        /// </summary>
        /// <param name="s">
        /// composed string
        /// </param>
        /// <param name="index">
        /// index to start searching from
        /// </param>
        /// <param name="wrap">
        /// WordWrap is enable
        /// </param>
        /// <param name="mode">
        /// word break mode
        /// </param>
        /// <returns>
        /// The index of the break char, or -1 if there is none.
        /// </returns>
        private static int _FindNextSpace(string s, int index, bool wrap, CssStyleParser.WordBreakMode mode)
        {
            // The character at the returned index stays with the preceding piece. Space, hyphen
            // and newline break even when wrapping is off. With wrapping on, a break next to a
            // wide character is allowed unless the mode is KeepAll or the pair is forbidden by the
            // two tables. BreakAll allows a break after every other character except Arabic ones.
            for (int i = index; i < s.Length; i++)
            {
                char current = s[i];
                char next = ((i < s.Length - 1) ? s[i + 1] : '\0');
                if (cSpaceChars.IndexOf(current) > -1)
                {
                    return i;
                }
                if (wrap)
                {
                    if ((_IsWide(current) || _IsWide(next)) == true)
                    {
                        // next is '\0' only past the end of the string, where no character can be
                        // forbidden from starting a line.
                        if (mode != CssStyleParser.WordBreakMode.KeepAll && cNoBreaksAfter.IndexOf(current) <= -1 && (next <= '\0' || cNoBreaksBefore.IndexOf(next) <= -1))
                        {
                            return i;
                        }
                    }
                    else if (mode == CssStyleParser.WordBreakMode.BreakAll && (_IsRightToLeft(current) == false))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        //Determines whether the character is a wide (CJK) character.
        private static bool _IsWide(char c)
        {
            // Compares single UTF-16 code units. A character outside the Basic Multilingual Plane
            // arrives as surrogate halves (D800 and above), which are never counted as wide.
            if ((c >= '\u1100' && c <= '\u11ff') || // Hangul Jamo
                (c >= '\u2E80' && c <= '\ud7ff') || // CJK ... Hangul Jamo Extended-A
                (c >= '\uf900' && c <= '\ufaff') || // CJK Compatibility Ideographs
                (c >= '\ufe30' && c <= '\ufe4f') || // CJK Compatibility Forms
                (c >= '\uff00' && c <= '\uffef'))  // Halfwidth and Fullwidth Forms
            {
                return true;
            }
            return false;
        }

        private static bool _IsRightToLeft(char c)
        {
            // Used only to keep BreakAll from splitting Arabic text after every character.
            if ((c >= '\u0600' && c <= '\u06ff') || // Arabic, the block
                (c >= '\u0750' && c <= '\u077f') || // Arabic Supplement, the block
                (c >= '\ufb50' && c <= '\ufc3f') || // Arabic presentation Forms:A
                (c >= '\ufe70' && c <= '\ufefc'))  // Arabic presentation Forms:B
            {
                return true;
            }
            return false;
        }

        #endregion Protected

        #region Layout

        /// <summary>
        /// Perform the layout of the object's children.
        /// </summary>
        /// <param name="g">
        /// Graphics object to do the layout on.
        /// </param>
        public override void Layout(Drawing.Graphics g)
        {
            if (!IsDirty)
            {
                return;
            }

            //Remove un wanted children.
            ElementList children = Children;
            // Walks backwards so RemoveAt does not shift entries still to be visited.
            // RtlTextElements left by an earlier RTL pass are removed, and the pieces that pass
            // hid are made visible again before they are re-laid out.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                WrappableTextElement lt = children[i] as WrappableTextElement;
                if (lt != null)
                {
                    lt.SetFlags(ElementFlags.Visible, true);
                }
                else if (children[i] is RtlTextElement)
                {
                    children.RemoveAt(i);
                }
            }

            //Get Auto-Width
            if (AutoWidth)
            {
                // Uses the parent's content width unless the parent itself is unbounded or has no
                // content width.
                int width = UnboundedWidth;
                if (Parent != null && Parent.Width != UnboundedWidth)
                {
                    if (Parent.ContentBounds.Width > 0)
                    {
                        width = Parent.ContentBounds.Width;
                    }
                }

                //Set Width
                SetWidth(width);
            }

            //Layout
            Drawing.Rectangle content = ContentBounds;
            Drawing.Point pos = content.Location;//Running (x, y)
            int lineHeight = 0;//Line height above baseline
            int maxLineDescent = 0;//Maximum line descent under baseline
            Drawing.Size innerSize = new Drawing.Size(content.Width, 0);

            //Get next line's element
            List<int> lineStart = new List<int>();
            lineStart.Add(0);
            bool forceBreakNextTime = false;
            bool lineEmpty = true;
            // Index of the last wrappable element on the current line, or -1 when there is none.
            // It is recorded together with the line metrics from just before that element was
            // placed, so an overflow can fall back to it.
            int saveForWrapLine = -1;//Save for whether if cannot break line, jump to here
            int saveHeight = 0;
            int saveDescent = 0;
            int saveLineEnd = 0;
            int saveInnerSizeWidth = 0;

            if (!RightToLeft)//For Left to right language
            {
                pos.X += RenderStyle.Indent;

                int lineEnd = content.X;

                for (int i = 0; i < children.Count; i++)
                {
                    Element e = children[i];
                    WrappableTextElement etext = e as WrappableTextElement;
                    if (e.Visible)
                    {
                        if (e.IsDirty)
                        {
                            e.Layout(g);
                            MaxChildWidth = System.Math.Max(MaxChildWidth, e.Bounds.Width);//Record max child's width
                        }

                        _runOverTextbreak = false;

                        // Break checks are skipped while the line is empty, so an element wider
                        // than the line is still placed on a line of its own.
                        if (forceBreakNextTime || (!lineEmpty && BreakBefore(e, pos.X, content.Right)))
                        {
                            // An overflow on an element that is not wrappable means it continues a
                            // word with no break point before it. The loop rewinds to the last
                            // wrappable element on this line so the whole word moves down. Setting
                            // i restarts placement from there, and the saved line height and
                            // descent are restored so the finished line is measured only up to
                            // that point.
                            if (_runOverTextbreak && etext != null && etext.Wrappable == false)
                            {
                                if (saveForWrapLine > 0)
                                {
                                    i = saveForWrapLine;
                                    pos.X = saveLineEnd;
                                    lineEnd = saveInnerSizeWidth;
                                    lineHeight = saveHeight;
                                    maxLineDescent = saveDescent;
                                    e = children[i];
                                }
                            }
                            //Break the line.
                            pos.X = content.Left;
                            // Advances by the finished line's height above the baseline plus its
                            // deepest descent.
                            pos.Y += lineHeight + maxLineDescent;//Earlier bounds updated
                            pos.Y += GetExtraSpacing(LastVisibleSibling(i), e);
                            lineEmpty = true;
                            lineHeight = maxLineDescent = 0;
                            saveForWrapLine = -1;
                            // Records the child index that starts each line, for alignment and the
                            // RTL merge.
                            lineStart.Add(i);
                        }
                        else if (!lineEmpty && etext != null && etext.Wrappable == true)
                        {
                            saveForWrapLine = i;
                            saveLineEnd = pos.X;
                            saveInnerSizeWidth = lineEnd;
                            saveHeight = lineHeight;
                            saveDescent = maxLineDescent;
                        }

                        // Zero-size children take no space and do not make the line non-empty.
                        if (e.Width > 0 || e.Height > 0)    //Skip invisible.
                        {
                            lineEmpty = false;

                            //Position all children with the same baseline.
                            e.Location = pos;
                            pos.X += e.Width;
                            lineEnd = System.Math.Max(lineEnd, pos.X);

                            //Update next line's info.
                            int descent = e.LineDescent;
                            lineHeight = System.Math.Max(lineHeight, e.Height - descent);
                            maxLineDescent = System.Math.Max(maxLineDescent, descent);
                        }

                        //Decide to break afterwards or not.
                        forceBreakNextTime = BreakAfter(e);
                    }
                }

                // A forced break after the last element leaves an empty final entry. Without any
                // visible sized child, lineStart ends up empty and alignment is skipped.
                if (lineEmpty)
                {
                    lineStart.RemoveAt(lineStart.Count - 1);
                }

                if (Width == UnboundedWidth)
                {
                    // Measured from content.X, so the indent is included.
                    innerSize.Width = lineEnd - content.X;
                }
            }
            else//For right to left language
            {
                pos.X += content.Width - RenderStyle.Indent;

                int lineEnd = content.Right;

                // Set only when a text element is placed; the merge pass below runs only then.
                Element tet = null;//The last element. For delay alignment.
                for (int i = 0; i < children.Count; i++)
                {
                    Element e = children[i];
                    WrappableTextElement etext = e as WrappableTextElement;
                    if (e.Visible)
                    {
                        if (e.IsDirty)
                        {
                            e.Layout(g);
                        }

                        _runOverTextbreak = false;

                        if (forceBreakNextTime || (!lineEmpty && BreakBeforeRtl(e, pos.X, content.X)))
                        {
                            if (_runOverTextbreak && etext != null && etext.Wrappable == false)
                            {
                                if (saveForWrapLine > 0)
                                {
                                    i = saveForWrapLine;
                                    pos.X = saveLineEnd;
                                    lineEnd = saveInnerSizeWidth;
                                    lineHeight = saveHeight;
                                    maxLineDescent = saveDescent;
                                    e = children[i];
                                }
                            }

                            //Break the line.
                            pos.X = content.Right;
                            pos.Y += lineHeight + maxLineDescent;//Earlier bounds updated
                            pos.Y += GetExtraSpacing(LastVisibleSibling(i), e);
                            lineEmpty = true;
                            lineHeight = maxLineDescent = 0;
                            saveForWrapLine = -1;
                            lineStart.Add(i);
                        }
                        else if (!lineEmpty && etext != null && etext.Wrappable == true)
                        {
                            saveForWrapLine = i;
                            saveLineEnd = pos.X;
                            saveInnerSizeWidth = lineEnd;
                            saveHeight = lineHeight;
                            saveDescent = maxLineDescent;
                        }

                        if (e.Width > 0 || e.Height > 0)
                        {
                            lineEmpty = false;

                            //Position all children with the same baseline.
                            pos.X -= e.Width;
                            e.Location = pos;
                            // lineEnd holds the leftmost x reached in right-to-left layout.
                            lineEnd = System.Math.Min(lineEnd, pos.X);

                            if (etext != null)
                            {
                                tet = e;
                            }

                            //Update next line's info.
                            int descent = e.LineDescent;
                            lineHeight = System.Math.Max(lineHeight, e.Height - descent);
                            maxLineDescent = System.Math.Max(maxLineDescent, descent);
                        }

                        //Decide to break afterwards or not.
                        forceBreakNextTime = BreakAfter(e);
                    }
                }

                if (lineEmpty)
                {
                    lineStart.RemoveAt(lineStart.Count - 1);
                }

                if (Width == UnboundedWidth)
                {
                    // This equals lineEnd - content.X, the gap left of the leftmost placed
                    // element. For example, with content.X 0 and the leftmost element at 999880,
                    // the offset is 999880 and the width shrinks to 120. Every visible child then
                    // moves left by that amount.
                    int offset = innerSize.Width - content.Right + lineEnd;
                    innerSize.Width -= offset;
                    //Move element to left for make text AutoWidth
                    foreach (Element e in children)
                    {
                        if (e.Visible == true)
                        {
                            pos = e.Location;
                            pos.X -= offset;
                            e.Location = pos;
                        }
                    }
                }

                // Merge pass, run only if some text element was placed. On each line, consecutive
                // WrappableTextElements that share the same Style reference and HitTestable value
                // become one RtlTextElement. Its text is the pieces joined in logical order and
                // its bounds are the union of theirs, and the pieces are hidden. Hidden non-text
                // children do not end a run, but a hyperlink or any visible non-text child does.
                if (tet != null)
                {
                    System.Text.StringBuilder unitText = new System.Text.StringBuilder();
                    int i = 0, j = 0;
                    for (int l = 0; l < lineStart.Count; l++)
                    {
                        i = l + 1;
                        int lastIndex = i < lineStart.Count ? lineStart[i] : children.Count;
                        while (j < lastIndex && !(children[j] is WrappableTextElement)) { j++; }
                        while (j < lastIndex)
                        {
                            int leftIndex = j;
                            Element renderElement = children[j];
                            Style unitStyle = renderElement.Style;
                            bool unitHitTestable = renderElement.HitTestable;
                            int unitCount = 1;
                            j++;
                            for (; j < lastIndex; j++)
                            {
                                renderElement = children[j];
                                if (renderElement is WrappableTextElement)
                                {
                                    // Styles are compared by reference, not by value.
                                    if (unitStyle != renderElement.Style || unitHitTestable != renderElement.HitTestable)
                                        break;
                                    unitCount++;
                                }
                                else if (renderElement.Visible || renderElement is Html.HyperlinkElement)
                                {
                                    break;
                                }
                            }

                            Drawing.Rectangle bounds = Drawing.Rectangle.Empty;
                            unitText.Length = 0;
                            if (unitCount > 1)
                            {
                                for (int k = leftIndex; k < j; k++)
                                {
                                    if (!(children[k] is WrappableTextElement elt))
                                    {
                                        continue;
                                    }
                                    unitText.Append(elt.Text);
                                    if (elt.Width > 0)
                                    {
                                        // Only pieces with width contribute; the first of them
                                        // sets the bounds.
                                        bounds = bounds.Width > 0 ? Drawing.Rectangle.Union(bounds, elt.Bounds) : elt.Bounds;
                                    }
                                    elt.SetFlags(ElementFlags.Visible, false);
                                }
                            }
                            //Re-put the string in order
                            if (unitText.Length > 0)
                            {
                                RtlTextElement textBackElement = CreateRtlTextElement(unitStyle, unitText.ToString());
                                textBackElement.HitTestable = unitHitTestable;
                                // The merged element is inserted after its run, so earlier indices
                                // stay valid. lastIndex and every later line-start entry grow by
                                // one so they keep pointing at the same children, and j++ steps
                                // past the inserted element.
                                children.Insert(j, textBackElement);
                                textBackElement.Layout(g);
                                // Layout measures the new element first, then its bounds are
                                // replaced with the union so it covers exactly the area of the
                                // hidden pieces.
                                textBackElement.Bounds = bounds;
                                lastIndex++;
                                for (int ins = i; ins < lineStart.Count; ins++)
                                {
                                    lineStart[ins] += 1;
                                }
                                j++;
                            }
                            while (j < lastIndex && !(children[j] is WrappableTextElement))
                            {
                                j++;
                            }

                        }
                    }
                }
            }
            // Height from the content top to the bottom of the last line.
            innerSize.Height = pos.Y + lineHeight + maxLineDescent - content.Y;
            SizeToContent(g, true, innerSize);//SizeToContent will transform the top-left of the content to the origin, and the top-left of the bounds to the location.

            //Apply align
            int remainingWidth = Width - pos.X;
            int maxChildX = 0;
            for (int i = 0; i < children.Count; i++)
            {
                Element e = children[i];
                // On a single line, the first child with Far alignment shifts itself and every
                // later child right by the remaining width, once. A child is not shifted when its
                // new Left would not exceed the largest Left seen before it.
                if (e.Style != null && lineStart.Count == 1 && remainingWidth > 0 && e.Style.HorizontalAlignment == Alignment.Far)
                {
                    for (int j = i; j < children.Count; j++)
                    {
                        if (children[j].Left + remainingWidth > maxChildX)
                        {
                            children[j].Left += remainingWidth;
                        }
                    }
                    remainingWidth = 0;
                }
                if (Style != null && Style.DisplayBlock)
                {
                    // lineHeight here holds the last line's height above the baseline, and every
                    // child gets that height.
                    e.Bounds = new Drawing.Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, lineHeight);
                }
                maxChildX = System.Math.Max(maxChildX, e.Left);
            }

            //Aligment
            if (lineStart.Count > 0)
            {
                _AlignChildren(lineStart);
            }

            SetDirty(false);
        }

        /// <summary>
        /// Return the lastest previous Visible Element to break line
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private Element LastVisibleSibling(int i)
        {
            int itor = i - 1;
            Framework.ElementList children = Children;
            // Skips hidden and zero-width children; returns null when none is left.
            while ((itor >= 0) && (!children[itor].Visible || children[itor].Width == 0))
            {
                itor--;
            }

            if (itor >= 0)
            {
                return children[itor];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Apply alignment to all lines in the paragraph.
        /// </summary>
        /// <param name="lineStart">
        /// Indexes of elements that start each line.
        /// </param>
        private void _AlignChildren(List<int> lineStart)
        {
            Drawing.Rectangle content = ContentBounds;

            //Align each line.
            Style s = RenderStyle;
            Alignment a = s.HorizontalAlignment;
            if (a != default(Alignment) && a != Alignment.Near)
            {
                // Spread is never applied horizontally in right-to-left layout.
                if (a != Alignment.Spread || !RightToLeft)
                {
                    //NOTE: Spreading does not apply to the last line.
                    int count = (a == Alignment.Spread ? lineStart.Count - 1 : lineStart.Count);

                    for (int i = 0; i < count; i++)
                    {
                        int start = lineStart[i];
                        int end = ((i + 1 < lineStart.Count) ? lineStart[i + 1] : Children.Count);
                        // Under Spread, a line that ends with a forced break keeps its position.
                        if (a != Alignment.Spread || (Children[end - 1].ForceLineBreak & LineBreak.After) == 0)
                        {
                            AlignHorizontally(content, a, start, end - start);
                        }
                    }
                }
            }

            //Adjust for text line height.
            for (int i = 0; i < lineStart.Count; i++)
            {
                int start = lineStart[i];
                int end = ((i + 1 < lineStart.Count) ? lineStart[i + 1] : Children.Count);
                _AdjustForTextLineHeight(start, end - start);
            }

            // Vertical alignment runs after the baseline shifts because _AlignLastLine reads the
            // adjusted bottoms.
            a = s.VerticalAlignment;
            if (a != default(Alignment) && a != Alignment.Near)
            {
                _AlignLastLine(content, a, lineStart);
            }
        }

        /// <summary>
        /// Adjust the location of text to align with the line baseline.
        /// </summary>
        /// <param name="lineStart">
        /// Index of the first element in children of the current line.
        /// </param>
        /// <param name="count">
        /// Number of children in the current line.
        /// </param>
        private void _AdjustForTextLineHeight(int lineStart, int count)
        {
            //Find the baseline.
            int lineHeight = 0;
            for (int i = lineStart; i < lineStart + count; i++)
            {
                Element e = Children[i];
                // The line's baseline sits at the largest height above the baseline. For example,
                // with children 12 and 9 above the baseline, the second moves down 3.
                lineHeight = System.Math.Max(lineHeight, e.Height - e.LineDescent);
            }

            //Adjust each child.
            for (int i = lineStart; i < lineStart + count; i++)
            {
                Element e = Children[i];
                int descent = e.Height - e.LineDescent;
                e.Offset(0, lineHeight - descent);
            }
        }

        /// <summary>
        /// Aligns the last line in a multi-line paragraph.
        /// </summary>
        /// <param name="content">
        /// Content area.
        /// </param>
        /// <param name="a">
        /// How to align the last line.
        /// </param>
        /// <param name="lineStart">
        /// Indexes of elements that start each line.
        /// </param>
        private void _AlignLastLine(Drawing.Rectangle content, Alignment a, List<int> lineStart)
        {
            //Get end of last line.
            int bottom = 0;
            for (int i = lineStart[lineStart.Count - 1]; i < Children.Count; i++)
            {
                bottom = System.Math.Max(bottom, Children[i].Bounds.Bottom);
            }

            //Compute delta height.
            int dy = content.Bottom - bottom;
            // Content that fills or overflows the area is not moved.
            if (dy <= 0)
            {
                return;
            }

            //Align last line.
            switch (a)
            {
                case Alignment.Center:
                    // Center and Far move every line, not only the last.
                    Children.Offset(0, dy / 2);
                    break;
                case Alignment.Far:
                    Children.Offset(0, dy);
                    break;
                case Alignment.Spread:
                    for (int line = 0; line < lineStart.Count; line++)
                    {
                        int start = lineStart[line];
                        int end = ((line + 1 < lineStart.Count) ? lineStart[line + 1] : Children.Count);
                        for (int i = start; i < end; i++)
                        {
                            // Line k moves by dy*k/(n-1). For example, dy 30 over 4 lines gives
                            // offsets 0, 10, 20 and 30. A single line does not move.
                            Children[i].Offset(0, lineStart.Count > 1 ? (dy * line) / (lineStart.Count - 1) : 0);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Create a TextElement which content is reordered (For Right to Left langauge)
        /// </summary>
        /// <param name="style">
        /// Style of TextElement
        /// </param>
        /// <param name="text">
        /// original string content
        /// </param>
        /// <returns></returns>
        internal virtual RtlTextElement CreateRtlTextElement(Style style, string text)
        {
            return new RtlTextElement(style, text);
        }

        #endregion //Layout

        #region Fields

        /// <summary>
        /// Reset before each element and set only by an overflow break in BreakBefore or
        /// BreakBeforeRtl.
        /// </summary>
        private bool _runOverTextbreak = false;

        #endregion //Fields
    }
}
