/*
 * Turns HTML horizontal rules and inline spans into layout elements. HtmlHr is a centered panel
 * holding one child element that draws the visible bar, either with a shared bevel bitmap or with
 * a solid brush, and the rule's attributes can override both. HtmlSpan.Parse reads parser tokens
 * and adds text, line breaks and rules to its owning HtmlDiv. It uses CreateSpan to recurse into
 * nested spans, and it stops at its own end tag or at any div boundary.
 */
using System;
using System.Drawing;

namespace C1.Framework.Html
{
    internal class HtmlHr : ColumnPanel
    {
        /// <summary>
        /// Built once by the static constructor and shared by every HtmlHr as the bar's tiled back
        /// image.
        /// </summary>
        static Bitmap _bmpShade ;

        static HtmlHr()
        {
            // Create bitmap for hr.shade
            int s = 5 ;
            _bmpShade = new Bitmap(s + 1, s + 1) ;
            using (Graphics bmg = Graphics.FromImage(_bmpShade))
            {
                bmg.FillRectangle(Brushes.Transparent, 0, 0, s + 1, s + 1) ;
                // With s = 5 the bitmap is 6x6. The bottom and right edges use Control and the
                // left and top edges use ControlDark, so the tiled image looks bevelled.
                bmg.DrawLine(SystemPens.Control, 0, s, s, s) ;
                bmg.DrawLine(SystemPens.Control, s, s, s, 0) ;
                bmg.DrawLine(SystemPens.ControlDark, 0, s, 0, 0) ;
                bmg.DrawLine(SystemPens.ControlDark, 0, 0, s, 0) ;
            }
        }

        public HtmlHr(HtmlParser parser)
        {
            Style = Css.CreateNewStyle() ;
            Style.VerticalAlignment = Alignment.Center ;
            Style.HorizontalAlignment = Alignment.Center ;
            Style hrStyle = Css.CreateNewStyle() ;
            hrStyle.BackImage = _bmpShade ;
            hrStyle.BackImageScaling = ImageScaling.TileStretch ;
            // This child is the visible bar, 2 pixels high by default. The outer panel only
            // centers it and adds spacing.
            Element e = new Element(hrStyle) ;
            e.Height = 2 ;
            Children.Add(e) ;

            // Reset css and attributes
            if (parser != null)
            {
                // The tag style is applied first so the explicit attributes below can override it.
                Style = parser.ParseTagStyle(Style, this, parser.Tag) ;

                // noshade swaps the bevel image for a solid brush. A color attribute is checked
                // afterwards, so it wins over noshade.
                if (parser.Attributes.Contains("noshade"))
                {
                    hrStyle.BackImage = null ;
                    hrStyle.BackBrush = SystemBrushes.Control ;
                }
                string ss = parser.Attributes["color"] as string ;
                if (ss != null && ss.Length > 0)
                {
                    hrStyle.BackImage = null ;
                    hrStyle.BackBrush = Css.ParseBrush(ss) ;
                }
                ss = parser.Attributes["size"] as string ;
                if (ss != null && ss.Length > 0)
                {
                    // Clamped to at least 1 pixel, so size="0" still yields a 1-pixel bar.
                    e.Height = Math.Max(Css.ParseUnitPixels(ss), 1) ;
                }
                ss = parser.Attributes["width"] as string ;
                // Only percentage widths are kept: "50%" becomes 50. Absolute widths are ignored
                // and leave _width at -1.
                if (ss != null && ss.Length > 0 && ss.EndsWith("%"))
                {
                    ss = ss.Substring(0, ss.Length - 1) ;
                    _width = Css.ParseUnitPixels(ss) ;
                }
                ss = parser.Attributes["align"] as string ;
                if (ss != null && ss.Length > 0)
                {
                    object align = Css.ParseAlignment(ss) ;
                    if (align != null) Style.HorizontalAlignment = (Alignment)align ;
                }
            }
        }

        public HtmlHr() : this(null)
        {
        }

        /// <summary>
        /// Stays -1 when no percentage is given. Layout treats any value outside 0 to 100 as 100.
        /// </summary>
        int _width = -1 ;

        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                // Layout first time only
                int w = 10 ;
                // If the parent width is 1000000 or its content width is not positive, the rule
                // keeps the fallback width of 10.
                if (Parent != null && Parent.Width != 1000000)
                {
                    Rectangle b = Parent.ContentBounds ;
                    if (b.Width > 0) w = Parent.ContentBounds.Width ;
                }
                Width = w ;
                int ws = _width ;
                if (ws < 0 || ws > 100) ws = 100 ;
                // For example, a content width of 400 with _width 50 gives a bar 200 pixels wide.
                Children[0].Width = ((ContentBounds.Width * ws) / 100) ;
                Style pstyle = Style ;
                // Without an explicit style height, the height is the bar height plus half the
                // font height plus margins and padding. For example, 2 + 16/2 + 0 + 0 = 10.
                Height = pstyle.Height >= 0 ? pstyle.Height : Children[0].Height + Framework.Style.GetFont(this).Height / 2 + pstyle.Margins.Height + pstyle.Padding.Height ;
                base.Layout(g) ;
            }
        }

        public override int LineDescent
        {
            get { return Framework.Style.GetFontDescent(this) ; }
        }
        public override Element.LineBreak ForceLineBreak
        {
            // Forces a break before and after, so the rule always sits on a line of its own.
            get { return Element.LineBreak.Before | Element.LineBreak.After ; }
        }
    }

    internal class HtmlSpan
    {
        protected Style _style ;
        protected HtmlDiv _div ;

        public HtmlSpan(HtmlDiv parent, Style style)
        {
            _div = parent;
            _style = style ;
        }

        /// <summary>
        /// font, sub and sup share HtmlFont. Any other tag becomes a plain HtmlSpan.
        /// </summary>
        public static HtmlSpan CreateSpan(string tag, HtmlDiv parent, Style style)
        {
            switch (tag)
            {
                case "font":
                case "sub":
                case "sup":
                    return new HtmlFont(parent, style);
                case "img":
                    return new HtmlImage(parent, style);
                case "a":
                    return new HtmlHyperlink(parent, style);
            }
            return new HtmlSpan(parent, style);
        }

        public virtual void Parse(HtmlParser parser)
        {
            parser.StartBlock("span");

            string tag = parser.Tag;
            // Saved here and restored at the end, so baseline shifts made inside this span do not
            // carry past it.
            int pOffset = _div.CurrentBaseLineOffset;
            // Read first and start open tag
            if (parser.IsSpanStart)
            {
                // The open tag is parsed only when the current token starts a span. Otherwise
                // parsing begins at the current token with the inherited style.
                ParseOpenTag(parser);
                parser.Read();
            }
            while (!parser.EndOfFile())
            {
                if (parser.Tag == string.Empty)
                {
                    // Whitespace is kept as written when the div's style turns word wrap off.
                    bool preserveWhiteSpace = _div.Style != null && !_div.Style.WordWrap;
                    string text = parser.DecodeText(preserveWhiteSpace) ;
                    if (text.Length > 0)
                    {
                        _div.AddText(text, _style);
                    }
                    parser.Read();
                }
                else if (parser.Tag == "br")
                {
                    _div.AddText("\r\n");
                    parser.SkipWhitespace();
                    parser.Read();
                }
                else if (parser.Tag == "hr")
                {
                    _div.Children.Add(new HtmlHr(parser));
                    parser.SkipWhitespace();
                    parser.Read();
                }
                else if (parser.IsSpanStart)
                {
                    HtmlSpan span = CreateSpan(parser.Tag, _div, _style);
                    // The nested span reads its own tokens, so no Read follows here.
                    span.Parse(parser);
                }
                else if (parser.IsSpanEnd)
                {
                    // The closing tag is consumed. Div boundaries, by contrast, are left unread
                    // for the enclosing div to handle.
                    parser.Read();
                    break;
                }
                else if (parser.IsDivStart || parser.IsDivEnd)
                {
                    break;
                }
                else
                {
                    // Any other tag is skipped along with the whitespace after it.
                    parser.SkipWhitespace();
                    parser.Read();
                }
            }
            _div.CurrentBaseLineOffset = pOffset;
            parser.FinishBlock("span");
        }

        protected virtual void ParseOpenTag(HtmlParser parser)
        {
            // The new style is derived from the inherited one, so unset properties carry through.
            _style = parser.ParseTagStyle(_style, _div);
        }

        internal static string[] _tags = new string[] {
            "span", "font", "b", "i", "u", "em", "strong", "sub", "sup",
            "code", "tt", "small", "big", "s", "strike",
            "img", "a", "address", "q", "cite", "del", "ins", "dfn", "kbd", "samp", "var", "abbr", "acronym"
		} ;
    }
}
