/*
 * Reads an HTML string token by token and turns tags and attributes into Style objects. Read
 * drives an HtmlTokenizer forward and handles style, link, script, title, comment and meta tokens
 * itself; style blocks and linked sheets are fed into a CssStyleParser as they appear. Callers
 * then inspect Tag, Attributes and Text for the current token. The style methods build a Style
 * from a base style plus matching CSS rules and legacy attributes, read from whichever tag is
 * current, so they must be called before the next Read. Width should be set before reading,
 * because CSS parsing and percentage widths use it.
 */
using System;
using System.Collections;
using System.Drawing;

namespace C1.Framework.Html
{
    public class HtmlParser
    {
        /// <summary>
        /// Holds the only read position; Tag, Attributes, Text and Position all forward to it, so
        /// they describe just the most recent token.
        /// </summary>
        private HtmlTokenizer m_parser;
        /// <summary>
        /// Collects rules from style blocks and linked sheets as Read reaches them, so a lookup
        /// only sees rules that appear earlier in the document.
        /// </summary>
        private CssStyleParser m_css;

        /// <summary>
        /// The tokenizer starts at position 0 with an empty tag, so Read must be called once before
        /// Tag or Attributes mean anything.
        /// </summary>
        public HtmlParser(HtmlElement owner)
        {
            this.m_css = new CssStyleParser(owner.Url, owner.Connected);
            this.m_parser = new HtmlTokenizer(owner.Html);
        }

        /// <summary>
        /// Only the attribute names listed in inlineAtts are examined, and their values come from
        /// the current token. Recognised ones become style keys, and the result is baseStyle itself
        /// when none are recognised.
        /// </summary>
        public Style ParseTagInlineStyle(Style baseStyle, Element baseElement, string[] inlineAtts)
        {
            Hashtable list = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            // All four margin attributes are applied in one ApplyBodyMargins call, so this flag
            // makes only the first of them found do the work.
            bool paddingSet = false;
            // hspace and vspace persist across iterations so the second attribute keeps the first
            // one's value. Example: hspace=5 then vspace=3 gives margins (0,0,0,0) skipped, then
            // (5,0,5,0), then (5,3,5,3).
            int hspace = 0;
            int vspace = 0;

            foreach (string name in inlineAtts)
            {
                string value = Attributes[name] as string;
                // The tokenizer stores null for an attribute written without a value, so a bare
                // border attribute is treated as border="1".
                if ((value == null) && (name == "border") && Attributes.Contains(name))
                {
                    value = "1";
                }

                if (value != null)
                {
                    // The Attributes lookup ignores case, but this switch does not, so names in
                    // inlineAtts must be lower case to match any case.
                    switch (name)
                    {
                        case "bgcolor":
                            {
                                list[CssStyleParser.StyleKey.BackColor] = CssStyleParser.ParseBrush(value);
                                continue;
                            }
                        case "align":
                            {
                                list[CssStyleParser.StyleKey.HorizontalAlignment] = CssStyleParser.GetHorizontalAlignment(value);
                                continue;
                            }
                        case "border":
                            {
                                list[CssStyleParser.StyleKey.BorderWidth] = new Thickness(CssStyleParser.ParseLength(value));
                                continue;
                            }
                        case "bordercolor":
                            {
                                list[CssStyleParser.StyleKey.BorderColor] = CssStyleParser.ParseBrush(value);
                                continue;
                            }
                        case "width":
                            {
                                // "auto" sets no width, which leaves the base style's width in
                                // effect.
                                if (value == "auto")
                                {
                                    continue;
                                }
                                int percent;
                                // "50%" splits to "50" and is handled here; a value like "50.5%"
                                // fails TryParse and falls through to ParseLength below.
                                if ((value.EndsWith("%") && int.TryParse(value.Split(new char[] { '%' })[0], out percent)))
                                {
                                    // Starts from the parser's Width and walks up from
                                    // baseElement's parent, so baseElement must be non-null here.
                                    // The first ancestor with a positive Width supplies the width.
                                    // Each ancestor passed before that adds its left and right
                                    // margins plus twice its border width. Example: the parent has
                                    // no width, margins 10+10 and border 1, giving spacing 22; the
                                    // grandparent has Width 400; 400-22=378, and 50% gives 189.
                                    float width = this.Width;
                                    int spacing = 0;
                                    Element element = baseElement;
                                    while (element.Parent != null)
                                    {
                                        element = element.Parent;
                                        if (element.Width > 0)
                                        {
                                            width = element.Width;
                                            break;
                                        }
                                        if (element.Style != null)
                                        {
                                            spacing += (element.Style.Margins.Left + element.Style.Margins.Right) + (2 * element.Style.Border.Width);
                                        }
                                    }
                                    width -= spacing;
                                    // If the spacing uses up the whole width, no width key is set.
                                    if (width > 0f)
                                    {
                                        list[CssStyleParser.StyleKey.Width] = (int)Math.Round((double)((width * percent) / 100f));
                                    }
                                    continue;
                                }
                                list[CssStyleParser.StyleKey.Width] = CssStyleParser.ParseLength(value);
                                continue;
                            }
                        case "height":
                            {
                                list[CssStyleParser.StyleKey.Height] = CssStyleParser.ParseLength(value);
                                continue;
                            }
                        case "rightmargin":
                        case "leftmargin":
                        case "topmargin":
                        case "bottommargin":
                            {
                                if (paddingSet)
                                {
                                    continue;
                                }
                                // ApplyBodyMargins reads the margin attributes itself from the
                                // current token, starting from the base padding or from zero.
                                Thickness padding = (baseStyle != null) ? baseStyle.Padding : new Thickness(0);
                                list[CssStyleParser.StyleKey.Padding] = CssStyleParser.ApplyBodyMargins(this.Attributes, padding);
                                paddingSet = true;
                                break;
                            }

                        case "hspace":
                            {
                                hspace = CssStyleParser.ParseLength(value);
                                list[CssStyleParser.StyleKey.Margins] = new Thickness(hspace, vspace, hspace, vspace);
                                break;
                            }
                        case "vspace":
                            {
                                vspace = CssStyleParser.ParseLength(value);
                                list[CssStyleParser.StyleKey.Margins] = new Thickness(hspace, vspace, hspace, vspace);
                                break;
                            }
                        case "dir":
                            {
                                // The comparison ignores case; any value other than rtl or ltr
                                // leaves RightToLeft unset.
                                if (value.ToLower() == "rtl")
                                {
                                    list[CssStyleParser.StyleKey.RightToLeft] = true;
                                }
                                else if (value.ToLower() == "ltr")
                                {
                                    list[CssStyleParser.StyleKey.RightToLeft] = false;
                                }
                                break;
                            }

                        default:
                            {
                                break;
                            }
                    }
                }
            }
            // When nothing was recognised, the same baseStyle instance comes back and no new Style
            // is created.
            if (list.Count != 0)
            {
                return CssStyleParser.CreateStyleFrom(baseStyle, baseElement, list);
            }
            return baseStyle;
        }

        public Style ParseTagStyle(Style baseStyle, Element baseElement)
        {
            // An anchor without href (one with only a name) is styled as "span", not "a".
            return this.ParseTagStyle(baseStyle, baseElement, this.Tag == "a" && string.IsNullOrEmpty(this.Attributes["href"] as string) ? "span" : this.Tag);
        }

        public Style ParseTagStyle(Style baseStyle, Element baseElement, string tag)
        {
            Hashtable hashtable;
            return this.ResolveTagStyle(baseStyle, baseElement, tag, out hashtable);
        }

        /// <summary>
        /// Merges in this order: tag rules, ".parentName tag", ".baseStyleName tag", each class,
        /// the id, then the inline style attribute. Later tables overwrite earlier keys. properties
        /// receives the merged table, or null from the block branch.
        /// </summary>
        internal Style ResolveTagStyle(Style baseStyle, Element baseElement, string tag, out Hashtable properties)
        {
            // Inside an element whose style displays as a block, the result is a copy of that
            // style without border, background colour or background image, so those box
            // decorations are not drawn again on the content. No CSS is looked up.
            if ((baseElement != null) && ((baseElement.Style != null) && baseElement.Style.DisplayBlock))
            {
                Style style = baseElement.Style.Clone();
                style.Border = Thickness.Empty;
                style.BackColor = Color.Transparent;
                style.BackImage = null;
                properties = null;
                return style;
            }
            // This may be null; MergeStyles creates a new table when its target is null.
            properties = this.m_css.GetTagStyle(tag);
            if (((baseElement != null) && (baseElement.Parent != null)) &&
                ((baseElement.Parent.Style != null) && !string.IsNullOrEmpty(baseElement.Parent.Style.Name)))
            {
                string name = baseElement.Parent.Style.Name;
                // Only the direct parent's style name is used here, forming a one-level descendant
                // selector such as ".menu a".
                Hashtable parentStyle = this.m_css.GetTagStyle("." + name + " " + tag);
                if ((parentStyle != null) && (parentStyle.Count > 0))
                {
                    properties = MergeStyles(properties, parentStyle);
                }
            }
            if ((baseStyle != null) && !string.IsNullOrEmpty(baseStyle.Name))
            {
                Hashtable baseStyleTag = this.m_css.GetTagStyle(string.Format(".{0} {1}", baseStyle.Name, tag));
                if ((baseStyleTag != null) && (baseStyleTag.Count > 0))
                {
                    properties = MergeStyles(properties, baseStyleTag);
                }
            }
            string className = this.Attributes["class"] as string;
            if (!string.IsNullOrEmpty(className))
            {
                // Classes are split on single spaces, and empty parts from doubled spaces are
                // skipped. They merge in attribute order, so in class="a b" rule b wins on keys
                // both set.
                foreach (string part in className.Split(new char[] { ' ' }))
                {
                    if (!string.IsNullOrEmpty(part))
                    {
                        Hashtable classStyle = this.m_css.GetTagStyle("." + part);
                        if ((classStyle != null) && (classStyle.Count > 0))
                        {
                            properties = MergeStyles(properties, classStyle);
                        }
                    }
                }
            }
            string id = this.Attributes["id"] as string;
            if ((id != null) && (id.Length > 0))
            {
                Hashtable idStyle = this.m_css.GetTagStyle("#" + id);
                if ((idStyle != null) && (idStyle.Count > 0))
                {
                    properties = MergeStyles(properties, idStyle);
                }
            }
            string inlineStyle = this.Attributes["style"] as string;
            if ((inlineStyle != null) && (inlineStyle.Length > 0))
            {
                // The parser's current Width is passed to the declaration parser.
                Hashtable declarations = CssStyleParser.ParseDeclarations(inlineStyle, this.Width);
                if ((declarations != null) && (declarations.Count > 0))
                {
                    properties = MergeStyles(properties, declarations);
                }
            }
            // This fallback runs only when nothing matched. Each matching class overwrites the one
            // before, so only the last matching class's tag.class lookup is kept.
            if ((properties == null) && (string.IsNullOrEmpty(className) == false))
            {
                string[] classNames = className.Split(new char[] { ' ' });
                for (int i = 0; i < classNames.Length; i++)
                {
                    string part = classNames[i];
                    Hashtable found = this.m_css.FindTagStyle(baseElement, tag + "." + part);
                    if (found != null)
                    {
                        properties = found;
                    }
                }
            }
            // A null or empty table leaves baseStyle as passed.
            if ((properties != null) && (properties.Count > 0))
            {
                baseStyle = CssStyleParser.CreateStyleFrom(baseStyle, baseElement, properties);
            }
            // The whole class attribute text becomes the Name. When no properties matched, this
            // writes to the very Style object the caller passed in.
            if (((baseStyle != null) && string.IsNullOrEmpty(baseStyle.Name)) && !string.IsNullOrEmpty(className))
            {
                baseStyle.Name = className;
            }
            return baseStyle;
        }

        /// <summary>
        /// The target is copied with Clone before writing, so neither input table is modified; keys
        /// from source replace those in target.
        /// </summary>
        private static Hashtable MergeStyles(Hashtable target, Hashtable source)
        {
            target = (target == null) ? new Hashtable(StringComparer.InvariantCultureIgnoreCase) : ((Hashtable)target.Clone());
            // Every key in source must be a StyleKey, or this cast throws InvalidCastException.
            foreach (CssStyleParser.StyleKey key in source.Keys)
            {
                target[key] = source[key];
            }
            return target;
        }

        /// <summary>
        /// Maps the face, size and color attributes of the current tag to font family, size and
        /// fore brush. baseStyle is returned untouched only when all three are absent; attributes
        /// that are present but empty still lead to a CreateStyleFrom call with an empty table.
        /// </summary>
        public Style GetFontStyle(Style baseStyle, Element baseElement)
        {
            string face = this.Attributes["face"] as string;
            string size = this.Attributes["size"] as string;
            string color = this.Attributes["color"] as string;
            if (((face == null) && (size == null)) && (color == null))
            {
                return baseStyle;
            }
            Hashtable list = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
            if ((face != null) && (face.Length > 0))
            {
                list[CssStyleParser.StyleKey.FontFamily] = CssStyleParser.ParseFontFamily(face);
            }
            if ((size != null) && (size.Length > 0))
            {
                // A resolved size of zero or less is not applied.
                float fontSize = CssStyleParser.ResolveFontSize(size, baseStyle, baseElement);
                if (fontSize > 0f)
                {
                    list[CssStyleParser.StyleKey.FontSize] = fontSize;
                }
            }
            if ((color != null) && (color.Length > 0))
            {
                Brush brush = CssStyleParser.ParseBrush(color);
                // A colour that yields no brush is not applied.
                if (brush != null)
                {
                    list[CssStyleParser.StyleKey.ForeColor] = brush;
                }
            }
            return CssStyleParser.CreateStyleFrom(baseStyle, baseElement, list);
        }

        /// <summary>
        /// Looks up one key in the rules for a single selector, and returns null if either the rule
        /// or the key is missing.
        /// </summary>
        internal object GetStyleValue(string tag, CssStyleParser.StyleKey key)
        {
            Hashtable hashtable = this.m_css.GetTagStyle(tag);
            if ((hashtable != null) && hashtable.ContainsKey(key))
            {
                return hashtable[key];
            }
            return null;
        }

        /// <summary>
        /// An empty Tag marks a text token, so this is true for text and for br.
        /// </summary>
        public bool IsSpanContent
        {
            get
            {
                return ((this.Tag == string.Empty) || (this.Tag == "br"));
            }
        }

        public bool IsPreFormatted
        {
            get
            {
                return (this.Tag == "pre");
            }
        }

        public bool IsContent
        {
            get
            {
                return (((this.Tag == string.Empty) || (this.Tag == "hr")) || (this.Tag == "br"));
            }
        }

        /// <summary>
        /// The tokenizer lower-cases tag names, so matching against the lower-case InlineTagNames
        /// list is exact.
        /// </summary>
        public bool IsSpanStart
        {
            get
            {
                return (Array.IndexOf(InlineSpanBuilder.InlineTagNames, this.Tag) > -1);
            }
        }

        public bool IsDivStart
        {
            get
            {
                return (Array.IndexOf(HtmlDiv.BlockTags, this.Tag) > -1);
            }
        }

        /// <summary>
        /// Close tags keep their leading '/' in Tag, which is stripped before the lookup.
        /// </summary>
        public bool IsSpanEnd
        {
            get
            {
                if (this.Tag.StartsWith("/"))
                {
                    return (Array.IndexOf(InlineSpanBuilder.InlineTagNames, this.Tag.Substring(1)) > -1);
                }
                return false;
            }
        }

        public bool IsDivEnd
        {
            get
            {
                if (this.Tag.StartsWith("/"))
                {
                    return (Array.IndexOf(HtmlDiv.BlockTags, this.Tag.Substring(1)) > -1);
                }
                return false;
            }
        }

        /// <summary>
        /// Advances to the next token the caller should handle. Style, stylesheet links, script,
        /// title, comments and meta are consumed here by calling Read again, so callers never see
        /// them. Returns false once input is exhausted.
        /// </summary>
        public bool Read()
        {
            if (!this.m_parser.ReadToken())
            {
                return false;
            }

            if (this.m_parser.Tag == "style")
            {
                // The token after an opening style tag is its CSS text, which is parsed with the
                // current Width; SkipPast then moves past the closing style tag.
                this.m_parser.ReadToken();
                this.m_css.ParseCss(this.m_parser.Text, this.Width);
                this.m_parser.SkipPast("/style>");
                this.SkipWhitespace();
                return this.Read();
            }
            if (this.m_parser.Tag == "link")
            {
                string rel = this.Attributes["rel"] as string;
                // rel is compared without regard to case. A missing type or one containing "css"
                // loads the href, which is null if the attribute is absent.
                if ((rel != null) && (string.Compare(rel, "stylesheet", true) == 0))
                {
                    string type = this.Attributes["type"] as string;
                    if ((type == null) || (type.ToLower().IndexOf("css") > -1))
                    {
                        string href = this.Attributes["href"] as string;
                        this.m_css.LoadImport(href);
                    }
                }
                return this.Read();
            }
            if ((this.m_parser.Tag == "script") || (this.m_parser.Tag == "title"))
            {
                // Jumps past "</script>" or "</title>", matched without regard to case, so their
                // text is never returned.
                this.m_parser.SkipToEndTag();
                return this.Read();
            }
            // The comment text is discarded; only whitespace after the comment is skipped.
            if ((this.m_parser.Tag == "!--") || (this.m_parser.Tag == "meta"))
            {
                this.m_parser.SkipWhitespace();
                return this.Read();
            }
            return true;
        }

        public string Tag
        {
            get
            {
                return this.m_parser.Tag;
            }
        }

        public Hashtable Attributes
        {
            get
            {
                return this.m_parser.Attributes;
            }
        }

        public string Text
        {
            get
            {
                return this.m_parser.Text;
            }
        }

        public string DecodeText(bool preformatted)
        {
            return this.m_parser.DecodeText(preformatted);
        }

        public int Position
        {
            get
            {
                return this.m_parser.Position;
            }
        }

        /// <summary>
        /// This is the available width for percentage widths and CSS parsing; it has to be set
        /// before Read meets a style block to affect it.
        /// </summary>
        public float Width { get; set; } 

        /// <summary>
        /// Becomes true only after a read attempt found no more input, not just when the last token
        /// has been read.
        /// </summary>
        public bool EndOfFile()
        {
            return this.m_parser.IsAtEnd();
        }

        /// <summary>
        /// Passing null makes the tokenizer search for "&lt;/" plus the current tag plus "&gt;".
        /// </summary>
        public bool SkipTag()
        {
            return this.m_parser.SkipPast(null);
        }

        public bool SkipTag(string endTag)
        {
            return this.m_parser.SkipPast(endTag);
        }

        /// <summary>
        /// Nothing is skipped while the current tag is pre. The result is true only if breaking
        /// whitespace was skipped; no-break spaces alone give false.
        /// </summary>
        public bool SkipWhitespace()
        {
            return (!this.IsPreFormatted && this.m_parser.SkipWhitespace());
        }

        public void StartBlock(string blockType)
        {
        }

        public void FinishBlock(string blockType)
        {
        }
    }
}
