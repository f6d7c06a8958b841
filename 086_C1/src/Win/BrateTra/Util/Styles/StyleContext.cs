/*
 * Keeps a case-insensitive table of named styles and a base style with default attributes, then
 * uses a style's attributes to paint and measure cells. DrawCell works from the outside in:
 * background, margins, border, background image, padding, then DrawContent, which draws the image
 * and the text. MeasureWidth and MeasureHeight follow the same inset order. Each text call picks
 * one of two paths in ShouldUseTextRenderer: the TextRenderer path, which uses flags from
 * GetDefaultTextRendererFlags, or the Graphics path, which uses the one shared TextFormat.
 * ConfigureStringFormat and RotateGraphicsForString rewrite TextFormat on every Graphics-path
 * call, so its flags reflect only the most recent call.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.BrateTra.Util.Styles
{
    /// <summary>
        /// Class that represent a style context for controls.
        /// </summary>
    public class StyleContext
    {
        /// <summary>
        /// Shared translucent brushes at alpha 90, read by DrawText to draw the offset copy for
        /// Emboss (shadow) and Engrave (highlight). Being static, every context uses the same two
        /// objects.
        /// </summary>
        internal static SolidBrush ShadowBrush = new SolidBrush(Color.FromArgb(90, Color.Black));
        internal static SolidBrush HighlightBrush = new SolidBrush(Color.FromArgb(90, Color.White));
        /// <summary>
        /// Text containing any of these characters is sent to the TextRenderer path by
        /// ShouldUseTextRenderer, whatever the direction or the TextRendererActive setting.
        /// </summary>
        static char[] _rtlControlChars = new char[] { '\u200D', '\uE0D0', '\uF154' };
        /// <summary>
        /// Built directly in Initialize and never added to StyleTable, so GetStyleCount,
        /// ClearStyles and FindStyle do not see it.
        /// </summary>
        internal Style BaseStyle;
        /// <summary>
        /// Maps style name to Style. Its comparer makes names case-insensitive, so "Header" and
        /// "HEADER" are the same key.
        /// </summary>
        internal Hashtable StyleTable;
        /// <summary>
        /// One StringFormat shared by every Graphics-path measure and draw; ConfigureStringFormat
        /// overwrites its alignment, trimming and flags before each use.
        /// </summary>
        internal StringFormat TextFormat;
        bool _bRtl = false;
        /// <summary>
        /// Static, so every context draws unique style names from the same sequence.
        /// </summary>
        static Random _random = new Random();
        /// <summary>
        /// Backing delegate for StyleChanged; OnStyleChanged invokes it only when at least one
        /// handler is attached.
        /// </summary>
        StyleChangedEvent _changed;
        internal bool TextRendererActive;
        /// <summary>
        /// Compared by reference in DrawCell: a style whose BackColor is this exact brush object
        /// skips the fill.
        /// </summary>
        internal Brush BackgroundBrush;

        internal event StyleChangedEvent StyleChanged
        {
            add { _changed += value; }
            remove { _changed -= value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public StyleContext()
        {
            // A public instance starts from the generic default StringFormat; the internal
            // overload lets callers pick another template.
            Initialize(StringFormat.GenericDefault);
        }

        internal StyleContext(StringFormat defaultSF)
        {
            Initialize(defaultSF);
        }
        /// <summary>
        /// Rebuilds all per-context state. Calling it again discards every named style and the old
        /// base style, because the table and BaseStyle are replaced rather than cleared.
        /// </summary>
        internal void Initialize(StringFormat defaultSF)
        {
            // Copies the template, so later flag changes on TextFormat leave the caller's
            // StringFormat unchanged.
            TextFormat = new StringFormat(defaultSF);
            // Eight tab stops 40 units apart, starting with no offset, used whenever Graphics-path
            // text contains tab characters.
            TextFormat.SetTabStops(0.0f, new float[] { 40.0f, 40.0f, 40.0f, 40.0f, 40.0f, 40.0f, 40.0f, 40.0f });
            StyleTable = new Hashtable(StringComparer.InvariantCultureIgnoreCase); // key = name, value = Style
            BaseStyle = new Style(this, "Base", null);
            // Must run after BaseStyle exists, since it writes straight into BaseStyle's attribute
            // table.
            ApplyDefaults();
        }

        /// <summary>
        /// Forces using text renderer to measure and draw texts.
        /// </summary>
        internal bool UseTextRenderer
        {
            // Reads the same flag ShouldUseTextRenderer checks; the setter only raises
            // StyleChanged when the value actually changes.
            get
            {
                return TextRendererActive;
            }
            set
            {
                if (value != TextRendererActive)
                {
                    // StyleChanged is raised with a null style here, meaning the whole context
                    // changed and not one style.
                    TextRendererActive = value;

                    // force style context update
                    NotifyStyleChanged(null);
                }
            }
        }

        internal void SetBackgroundBrush(Brush defaultBackBrush)
        {
            BackgroundBrush = defaultBackBrush;
        }
        internal Brush GetBackgroundBrush()
        {
            return BackgroundBrush;
        }
        /// <summary>
        /// Seeds every attribute key that the drawing and measuring code later casts, so a lookup
        /// that falls back to the base style always finds a value of the expected type.
        /// </summary>
        internal void ApplyDefaults()
        {
            Hashtable ht = BaseStyle.attributes;
            // Colors are stored as brushes, not Color values. DrawCell casts BackColor to Brush,
            // and the TextRenderer path in DrawText casts ForeColor to SolidBrush, so a ForeColor
            // of another brush type fails that cast.
            ht["BackColor"] = SystemBrushes.Window;
            ht["ForeColor"] = SystemBrushes.WindowText;
            ht["Opaque"] = true;
            ht["Font"] = Control.DefaultFont;
            ht["Trimming"] = StringTrimming.None;
            ht["Wrap"] = true;
            // Margins and Padding start at zero, so by default InnerRect leaves the cell rectangle
            // unchanged apart from the border insets.
            ht["Margins"] = new Margins(0, 0, 0, 0);
            ht["Padding"] = new Margins(0, 0, 0, 0);
            ht["Border"] = new BorderInfo();
            ht["AlignHorz"] = HorzAlignKind.General;
            ht["AlignVert"] = VertAlignKind.Top;
            ht["TextEffect"] = TextEffectKind.None;
            ht["AlignImage"] = ImageAlignKind.Left;
            // Pixels left between image and text in ImageAndText layouts; used by MeasureWidth,
            // MeasureHeight and GetImageArea.
            ht["Spacing"] = 2;
            ht["Display"] = DisplayKind.ImageAndText;
            ht["Direction"] = TextDirectionKind.Horizontal;
            // With no image and a None layout, the background-image step in DrawCell is skipped.
            ht["BackImage"] = null;
            ht["BackImageLayout"] = ImageAlignKind.None;
        }

        internal void OnStyleChanged(StyleEventArgs e)
        {
            if (_changed != null)
                _changed(this, e);
        }

        /// <summary>
        /// A null style argument signals a context-wide change, as raised by RemoveStyle,
        /// ClearStyles and the UseTextRenderer setter.
        /// </summary>
        internal void NotifyStyleChanged(Style s)
        {                
            OnStyleChanged(new StyleEventArgs(s));
        }

        /// <summary>
        /// A null name gets a generated unique one. Hashtable.Add throws if the name already exists
        /// (case-insensitively), so the Style object is built before that failure can occur. No
        /// StyleChanged is raised here.
        /// </summary>
        internal Style CreateStyle(String name, Style parent)
        {
            if (name == null) name = GetUniqueName();

            Style s = new Style(this, name, parent);

            StyleTable.Add(name, s);

            return s;
        }

        /// <summary>
        /// FindStyle throws for an unknown parent name before any style is created, so a failed
        /// call adds nothing to the table.
        /// </summary>
        internal Style CreateStyleFrom(String name, string parentName)
        {
            return CreateStyle(name, FindStyle(parentName));
        }

        internal Style CreateRootStyle(String name)
        {
            return CreateStyle(name, (Style)null);
        }

        /// <summary>
        /// Creates a new style into the style context.
        /// </summary>
        /// <returns>The style created.</returns>
        public Style AddStyle()
        {
            // Creates an anonymous root style with a generated name; callers read the name from
            // the returned style.
            return CreateStyle((String)null, (Style)null);
        }

        /// <summary>
        /// Removes a style from the style context.
        /// </summary>
        /// <param name="name">Style to remove.</param>
        public void RemoveStyle(String name)
        {
            // Throws through FindStyle when the name is unknown; otherwise delegates to the Style
            // overload.
            RemoveStyle(FindStyle(name));
        }

        /// <summary>
        /// Removes a style from the style context.
        /// </summary>
        /// <param name="s">Style to remove.</param>
        public void RemoveStyle(Style s)
        {
            // Children of the removed style are re-parented to its parent, so the chain stays
            // intact: with A parent of B and B parent of C, removing B makes A the parent of C.
            Style p = s.GetParent();

            //relink styles
            foreach (Style x in GetStyles())
            {
                if (x.GetParent() == s)
                {
                    x.AssignParent(p);
                }
            }

            // Removal comes after the loop because GetStyles enumerates the live Values
            // collection, and changing the table during that loop would break the enumeration.
            StyleTable.Remove(s.GetName());
            NotifyStyleChanged(null);
        }

        /// <summary>
        /// Returns false and changes nothing if another style already owns newName. Renaming a
        /// style to its own name, even in a different case, passes the check because the lookup
        /// returns the same object. No StyleChanged is raised.
        /// </summary>
        internal bool RenameStyle(Style s, string newName)
        {
            Object o = StyleTable[newName];
            if (o != null && o != s)
            {
                return false;
            }
            // The old key must be removed before the new one is added; for a case-only rename both
            // keys compare equal, and Add would otherwise throw.
            StyleTable.Remove(s.GetName());
            s.name = newName;
            StyleTable.Add(newName, s);

            return true;
        }

        /// <summary>
        /// Empties only the named table; BaseStyle and its defaults survive.
        /// </summary>
        internal void ClearStyles()
        {
            StyleTable.Clear();
            NotifyStyleChanged(null);
        }

        internal int GetStyleCount()
        {
            return StyleTable.Count;
        }

        internal Style GetBaseStyle()
        {
            return BaseStyle;
        }

        /// <summary>
        /// Throws ArgumentException with the style name as the parameter name when no style
        /// matches; the lookup is case-insensitive.
        /// </summary>
        internal Style FindStyle(string styleName)
        {
            Style s = ((Style)StyleTable[styleName]);
            if (s == null)
                throw new ArgumentException(RuntimeStrings.Errors.StyleNotDefined, styleName);
            return (Style)StyleTable[styleName];
        }

        internal bool ContainsStyle(string styleName)
        {
            return StyleTable.Contains(styleName);
        }

        /// <summary>
        /// Returns the table's live Values collection, not a copy, so adding or removing styles
        /// invalidates any enumeration in progress.
        /// </summary>
        internal ICollection GetStyles()
        {
            return StyleTable.Values;
        }

        /// <summary>
        /// Plain flag with no change notification. InnerRect, the image-side tests,
        /// AlignImageBounds and both text-format builders read it to mirror left and right.
        /// </summary>
        internal bool Rtl
        {
            get { return _bRtl; }
            set
            {
                _bRtl = value;
            }
        }

        /// <summary>
        /// Works from the outside in: the background fills the full rectangle, and then margins,
        /// border and padding each shrink it. For r = (0,0,100,20), margins of 2 on every side and
        /// a 1-pixel border, the border is drawn on (2,2,96,16), and the background image gets
        /// (3,3,94,14). The margin and border insets apply whatever the options are, so content
        /// lands in the same place whichever flags are passed.
        /// </summary>
        internal void DrawCell(
            Style style,
            Graphics g,
            Rectangle r,
            String text,
            Image image,
            DrawCellFlagsKind options)
        {
            // paint background opaque
            if ((options & DrawCellFlagsKind.Background) != 0 && ((bool)style.GetAttribute("Opaque")))
            {
                Brush backBrush = (Brush)style.GetAttribute("BackColor");
                // A reference comparison: the fill is skipped only when the style uses the very
                // brush object the context was given as its background.
                if (backBrush != BackgroundBrush) // optimization - no hot
                    g.FillRectangle(backBrush, r);
            }

            // apply margins
            Margins m = (Margins)style.GetAttribute("Margins");
            // In right-to-left mode InnerRect shifts X by the right margin rather than the left
            // one.
            r = InnerRect(r, m, Rtl);

            // do borders
            BorderInfo border = (BorderInfo)style.GetAttribute("Border");
            if ((options & DrawCellFlagsKind.Border) != 0)
            {
                border.Draw(g, r, Rtl, false);
            }

            // ignore the borders for everything else
            r = InnerRect(r, border.CloneMargins(), Rtl);

            // paint background image
            if ((options & DrawCellFlagsKind.Background) != 0)
            {
                ImageAlignKind imageLayout = (ImageAlignKind)style.GetAttribute("BackImageLayout");
                if (imageLayout != ImageAlignKind.None)
                {
                    Image backgroundImage = (Image)style.GetAttribute("BackImage");
                    if (backgroundImage != null)
                    {
                        // Images 1x1 or smaller are not drawn; an image needs a width or height
                        // above one pixel.
                        if (backgroundImage.Width > 1 || backgroundImage.Height > 1)
                        {
                            DrawImageAligned(style, g, r, backgroundImage, imageLayout);
                        }
                    }
                }
            }

            // apply padding
            if ((options & DrawCellFlagsKind.Content) != 0)
            {
                // Padding only matters when content is drawn, so it is applied inside this branch.
                Margins p = (Margins)style.GetAttribute("Padding");
                r = InnerRect(r, p, Rtl);

                // draw item
                DrawContent(style, g, r, text, image);
            }
        }

        /// <summary>
        /// Returns the full outer width needed for the text and image, including margins, border
        /// and padding. Starting from an empty rectangle, each InnerRect makes the width more
        /// negative. With margins 2+2, border 1+1 and padding 3+3, r.Width ends at -12, and x
        /// starts at 12.
        /// </summary>
        internal int MeasureWidth(Style style, Graphics g, String text, Image image)
        {
            Rectangle r = Rectangle.Empty;

            // apply borders
            r = GetInnerBounds(style, r);

            // apply padding
            Margins m = (Margins)style.GetAttribute("Padding");
            r = InnerRect(r, m, Rtl);

            // measure text and image
            int x = -r.Width;   // negate padding that was added above

            DisplayKind d = (DisplayKind)style.GetAttribute("Display");
            // The display mode drops the parts it does not show, so they add no width. Overlay and
            // ImageAndText keep both parts.
            switch (d)
            {
                case DisplayKind.None:
                    text = null;
                    image = null;
                    break;
                case DisplayKind.Text:
                    image = null;
                    break;
                case DisplayKind.Image:
                    text = null;
                    break;
            }

            TextDirectionKind dir = (TextDirectionKind)style.GetAttribute("Direction");
            // Vertical or rotated text takes as much horizontal room as its horizontal height, so
            // the measures are swapped.
            int tWidth = ((int)dir == (int)TextDirectionKind.Horizontal) ?
                MeasureTextWidth(style, g, text) :
                MeasureTextHeight(style, g, text);
            x += tWidth;

            // account image
            if (image != null)
            {
                ImageAlignKind ai = (ImageAlignKind)style.GetAttribute("AlignImage");
                // A side image adds its width plus spacing: text 50, image 16, spacing 2 gives 68.
                // For a stacked or overlaid image only the part wider than the text counts: image
                // 60 over text 50 adds 10.
                if (d == DisplayKind.ImageAndText && (IsImageLeft(ai, Rtl) || IsImageRight(ai, Rtl)))
                {
                    x += image.Width + (int)style.GetAttribute("Spacing");
                }
                else
                {
                    if (image.Width > tWidth) x += image.Width - tWidth;
                }
            }

            return x;
        }

        /// <summary>
        /// The width passed in is the outer width. After the insets, r.Width becomes the inner
        /// width that wrapping uses, and -r.Height becomes the total vertical inset.
        /// </summary>
        internal int MeasureHeight(Style style, Graphics g, int width, String text, Image image)
        {
            Rectangle r = new Rectangle(0, 0, width, 0);

            // apply borders
            r = GetInnerBounds(style, r);

            // apply padding
            Margins m = (Margins)style.GetAttribute("Padding");
            r = InnerRect(r, m, Rtl);

            int y = -r.Height;   // negate padding that was added above
            width = r.Width;

            // measure text and image
            DisplayKind d = (DisplayKind)style.GetAttribute("Display");
            switch (d)
            {
                case DisplayKind.Text:
                    image = null;
                    break;
                case DisplayKind.Image:
                    text = null;
                    break;
                case DisplayKind.None:
                    image = null;
                    text = null;
                    break;
            }

            int imgHeight = 0, spacing = (int)style.GetAttribute("Spacing");

            ImageAlignKind ai = (ImageAlignKind)style.GetAttribute("AlignImage");
            if (image != null)
            {
                imgHeight = image.Height;

                // account for left/right image
                if (d == DisplayKind.ImageAndText && (IsImageLeft(ai, Rtl) || IsImageRight(ai, Rtl)))
                {
                    // A left or right image takes horizontal room from the text, so the text wraps
                    // in the narrower width. With 100 available and a 16-pixel image at spacing 2,
                    // the text wraps at 82.
                    width -= image.Width + spacing;
                }
            }

            TextDirectionKind dir = (TextDirectionKind)style.GetAttribute("Direction");
            // Vertical text is as tall as its unwrapped horizontal length, so no wrapping width is
            // applied in that case.
            int textHeight = ((int)dir == (int)TextDirectionKind.Horizontal) ?
                MeasureWrappedTextHeight(style, g, width, text) :
                MeasureTextWidth(style, g, text);

            // account for top/bottom image
            if (d == DisplayKind.ImageAndText && (IsImageTop(ai) || IsImageBottom(ai)))
            {
                // Spacing between the stacked image and text is added only when both the image and
                // the text have height.
                if (imgHeight > 0 && textHeight > 0)
                {
                    y += imgHeight + spacing + textHeight;
                }
                else
                {
                    y += Math.Max(imgHeight, textHeight);
                }
            }
            else
            {
                // A side image or an overlay shares rows with the text, so the taller of the two
                // sets the height.
                y += Math.Max(imgHeight, textHeight);
            }
            return y;
        }

        /// <summary>
        /// Applies margins and then border widths, but not padding. This is the area where DrawCell
        /// draws the background image.
        /// </summary>
        internal Rectangle GetInnerBounds(Style style, Rectangle r)
        {
            // apply margins
            Margins m = (Margins)style.GetAttribute("Margins");
            r = InnerRect(r, m, Rtl);

            // apply borders
            BorderInfo border = (BorderInfo)style.GetAttribute("Border");
            r = InnerRect(r, border.CloneMargins(), Rtl);

            return r;
        }

        /// <summary>
        /// Text beyond 32000 characters is cut before measuring. The Graphics path calls
        /// MeasureString without TextFormat, so the shared format's wrap and alignment settings do
        /// not affect this width. Casting 37.8 to int gives 37, and the extra pixel makes it 38.
        /// Any exception from MeasureString yields a fixed width of 2000.
        /// </summary>
        internal int MeasureTextWidth(Style style, Graphics g, string text)
        {
            if (string.IsNullOrEmpty(text)) return 0;

            if(text.Length > 32000)
                text = text.Substring(0, 32000);
            
            Font f = (Font)style.GetAttribute("Font");
            TextDirectionKind d = (TextDirectionKind)style.GetAttribute("Direction");
           
            if (ShouldUseTextRenderer(text, d))
            {
                Size sz = TextRenderer.MeasureText(g, text, f);
                return sz.Width;
            }
            else
            {
                SizeF sz;                
                int width;
                try
                {
                    sz = g.MeasureString(text, f);
                    width = (int)(sz.Width) + 1; // Add 1 pix for italic text
                }
                catch
                {
                    // due to overflow
                    width = 2000;
                }
                return width;
            }
        }

        /// <summary>
        /// Same rules as MeasureTextWidth but returns the unwrapped height, with a fixed fallback
        /// of 500 if MeasureString throws.
        /// </summary>
        internal int MeasureTextHeight(Style style, Graphics g, string text)
        {
            if (string.IsNullOrEmpty(text)) return 0;

            if (text.Length > 32000)
                text = text.Substring(0, 32000);

            Font f = (Font)style.GetAttribute("Font");
            TextDirectionKind d = (TextDirectionKind)style.GetAttribute("Direction");

            if (ShouldUseTextRenderer(text, d))
            {
                Size sz = TextRenderer.MeasureText(g, text, f);
                return sz.Height;
            }

            int height;
            try
            {
                height = (int)(g.MeasureString(text, f).Height) + 1;
            }
            catch
            {
                // due to overflow
                height = 500;
            }
            return height;
        }

        /// <summary>
        /// Measures the height of text wrapped to the given width. On the TextRenderer path the
        /// zero height in the proposed size leaves height unconstrained, and WordBreak is included
        /// only when Wrap is set. The Graphics path configures TextFormat as multi-line first, so
        /// its LineLimit and alignment affect the result.
        /// </summary>
        internal int MeasureWrappedTextHeight(Style style, Graphics g, int width, String text)
        {
            if (string.IsNullOrEmpty(text)) return 0;

            if(text.Length > 32000)
                text = text.Substring(0, 32000);

            Font f = (Font)style.GetAttribute("Font");
            TextDirectionKind d = (TextDirectionKind)style.GetAttribute("Direction");

            if (ShouldUseTextRenderer(text, d))
            {
                TextFormatFlags flags = GetDefaultTextRendererFlags(style, text);
                Size sz = new Size(width, 0);
                return TextRenderer.MeasureText(g, text, f, sz, flags).Height;
            }
            ConfigureStringFormat(style, text, false);
            return (int)(g.MeasureString(text, f, width, TextFormat).Height) + 1;
        }

        // draw item content, do not draw borders/padding/margins etc
        internal void DrawContent(Style style, Graphics g, Rectangle r, String text, Image image)
        {
            // check that there is something to draw
            if (r.Width <= 0 || r.Height <= 0)
                return;

            // see if we can reject image or text
            DisplayKind d = (DisplayKind)style.GetAttribute("Display");
            // DisplayKind.None stops here. Overlay and ImageAndText fall through and keep both the
            // image and the text.
            switch (d)
            {
                case DisplayKind.Text:
                    image = null;
                    break;
                case DisplayKind.Image:
                    text = null;
                    break;
                case DisplayKind.None:
                    return;
            }

            // see if there's anything to draw
            bool hasImage = image != null;
            bool hasText = text != null && text.Length > 0;
            if (!hasImage && !hasText) return;

            // draw image if any
            if (hasImage)
            {
                // The image is placed in the whole content rectangle first. Only for ImageAndText
                // is the text rectangle then reduced to what GetImageArea leaves, so with Overlay
                // the text is drawn over the image.
                DrawImage(style, g, r, image);
                if (hasImage)
                {
                    if (hasText && d == DisplayKind.ImageAndText)
                    {
                        r = GetImageArea(style, r, image);
                    }
                }
            }
            if (hasText)
            {
                DrawText(style, g, r, text);
            }
        }

        /// <summary>
        /// Uses the style's AlignImage setting; DrawCell calls DrawImageAligned directly with
        /// BackImageLayout for background images.
        /// </summary>
        internal void DrawImage(Style style, Graphics g, Rectangle r, Image image)
        {
            DrawImageAligned(style, g, r, image, (ImageAlignKind)style.GetAttribute("AlignImage"));
        }

        internal void DrawImageAligned(Style style, Graphics g, Rectangle r, Image image, ImageAlignKind ali)
        {
            // Stretch fills r regardless of aspect. Tile repeats the image. Frame uses nine-slice
            // scaling. None draws nothing. Every other alignment is placed by AlignImageBounds.
            switch (ali)
            {
                case ImageAlignKind.Stretch:
                    g.DrawImage(image, r);
                    break;
                case ImageAlignKind.Tile:
                    TextureBrush tb = new TextureBrush(image);
                    try
                    {
                        // Moves the texture origin to the rectangle's corner so tiles start at the
                        // cell's top-left rather than at the surface origin; the brush is disposed
                        // even if the fill throws.
                        tb.TranslateTransform(r.X, r.Y);
                        g.FillRectangle(tb, r);
                    }
                    finally
                    {
                        if (tb != null) tb.Dispose();
                    }
                    break;
                case ImageAlignKind.Frame:// synchronized with grid images with Frame layout option
                    DrawNineSlice(g, image, r);
                    break;
                case ImageAlignKind.None:
                    break;
                default:
                    // adjust r so image fits into it
                    Rectangle ri = AlignImageBounds(style, r, image, ali);    // image rectangle
                    if (ri.Width > 0 && ri.Height > 0)
                    {
                        // Scale draws the whole image resized into the aspect-correct rectangle
                        // from AlignImageBounds; the other alignments draw at natural size.
                        if (ali == ImageAlignKind.Scale)
                        {
                            g.DrawImage(image, ri);
                        }
                        else
                        {
                            //cut this image extensions
                            Image tmpBmp = null;
                            // A metafile larger than the target is first converted to a Bitmap,
                            // and that copy is disposed after drawing.
                            if (image is Metafile)
                            {
                                if (image.Width > ri.Width || image.Height > ri.Height)
                                {
                                    image = tmpBmp = new Bitmap(image);
                                }
                            }
                            // The source rectangle starts at the image's top-left, so an oversized
                            // image is cropped, not shrunk: a 32x32 image in a 20x20 slot shows
                            // only its top-left 20x20 pixels.
                            Rectangle src = new Rectangle(0, 0, ri.Width, ri.Height);
                            g.DrawImage(image, ri, src, GraphicsUnit.Pixel);
                            if (tmpBmp != null) tmpBmp.Dispose();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// When the target is smaller than the image in both dimensions, the whole image is simply
        /// squeezed in. Otherwise corners keep their size, edges stretch along one axis, and the
        /// center stretches both ways. Example: image 30x30 into 100x40 gives corner size
        /// min(10,33) by min(10,13), so 10x10 corners; the top edge stretches a 10-pixel strip to
        /// 80, and the center stretches 10x10 to 80x20.
        /// </summary>
        internal void DrawNineSlice(Graphics g, Image image, Rectangle rc)
        {
            if (rc.Width < image.Width && rc.Height < image.Height)
            {
                g.DrawImage(image, rc);
                return;
            }

            Size sz = new Size(Math.Min(image.Width / 3, rc.Width / 3),
                               Math.Min(image.Height / 3, rc.Height / 3));
            // Corners are copied only when both corner dimensions are non-zero.
            if (sz.Height > 0 && sz.Width > 0)
            {
                // top left
                Rectangle dest = new Rectangle(rc.Location, sz),
                          src = new Rectangle(Point.Empty, sz);
                g.DrawImage(image, dest, src, GraphicsUnit.Pixel);

                // top right
                dest.X = rc.Right - sz.Width;
                src.X = image.Width - sz.Width;
                g.DrawImage(image, dest, src, GraphicsUnit.Pixel);

                // bottom left
                dest = new Rectangle(new Point(rc.X, rc.Bottom - sz.Height), sz);
                src = new Rectangle(new Point(0, image.Height - sz.Height), sz);
                g.DrawImage(image, dest, src, GraphicsUnit.Pixel);

                // bottom right
                dest.X = rc.Right - sz.Width;
                src.X = image.Width - sz.Width;
                g.DrawImage(image, dest, src, GraphicsUnit.Pixel);
            }
            // Top and bottom edges: the middle strip of the image's top and bottom bands is
            // stretched across the width between the corners.
            if (sz.Height > 0)
            {
                // top
                Rectangle dest = new Rectangle(rc.X + sz.Width, rc.Y, rc.Width - 2 * sz.Width, sz.Height),
                          src = new Rectangle(sz.Width, 0, image.Width - 2 * sz.Width, sz.Height);
                g.DrawImage(image, dest, src, GraphicsUnit.Pixel);

                // bottom
                dest.Y = rc.Bottom - sz.Height;
                src.Y = image.Height - sz.Height;
                g.DrawImage(image, dest, src, GraphicsUnit.Pixel);
            }
            // Left and right edges: the middle strip of the image's side bands is stretched down
            // the height between the corners.
            if (sz.Width > 0)
            {
                // left
                Rectangle dest = new Rectangle(rc.X, rc.Y + sz.Height, sz.Width, rc.Height - 2 * sz.Height),
                          src = new Rectangle(0, sz.Height, sz.Width, image.Height - 2 * sz.Height);
                g.DrawImage(image, dest, src, GraphicsUnit.Pixel);

                // right
                dest.X = rc.Right - sz.Width;
                src.X = image.Width - sz.Width;
                g.DrawImage(image, dest, src, GraphicsUnit.Pixel);
            }
            // center
            {
                // The center is drawn in every case. When the corner size is 0x0, as with a 2x2
                // image in a 50x50 rectangle, this single call stretches the whole image over the
                // whole rectangle.
                Rectangle dest = new Rectangle(rc.X + sz.Width,
                                               rc.Y + sz.Height,
                                               rc.Width - 2 * sz.Width,
                                               rc.Height - 2 * sz.Height),
                          src = new Rectangle(sz.Width,
                                              sz.Height,
                                              image.Width - 2 * sz.Width,
                                              image.Height - 2 * sz.Height);
                g.DrawImage(image, dest, src, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Draws the text clipped to r using the style's font, color, effect and direction. On both
        /// paths an Emboss or Engrave copy is drawn first, one pixel off, and the real text is
        /// drawn over it: a shadow down and right for Emboss, a highlight up and left for Engrave.
        /// </summary>
        internal void DrawText(Style style, Graphics g, Rectangle r, String text)
        {
            if (text == null || text.Length == 0 || r.Width <= 0 || r.Height <= 0)
                return;

            if (text.Length > 32000)
                text = text.Substring(0, 32000);
            
            // create brush with proper forecolor
            Font f = (Font)style.GetAttribute("Font");
            Brush brush = (Brush)style.GetAttribute("ForeColor");
            TextEffectKind textEffect = (TextEffectKind)style.GetAttribute("TextEffect");
            TextDirectionKind d = (TextDirectionKind)style.GetAttribute("Direction");

            if (ShouldUseTextRenderer(text, d))
            {
                // use text renderer
                Color c = ((SolidBrush)brush).Color;
                TextFormatFlags flags = GetDefaultTextRendererFlags(style, text);
                switch (textEffect)
                {
                    case TextEffectKind.None:
                        break;
                    case TextEffectKind.Emboss:
                    case TextEffectKind.Engrave:
                        {
                            // emboss and engrave settings
                            int offset = (textEffect == TextEffectKind.Emboss) ? 1 : -1;
                            SolidBrush b = textEffect == TextEffectKind.Emboss ? ShadowBrush : HighlightBrush;
                            r.Offset(offset, offset);
                            TextRenderer.DrawText(g, text, f, r, b.Color, flags);
                            r.Offset(-offset, -offset);
                        }
                        break;
                }
                TextRenderer.DrawText(g, text, f, r, c, flags);
            }
            else
            {
                // The rectangle counts as single-line when it is no taller than one line of "A" in
                // this font. For example, a 14-pixel-high cell with a 15-pixel line height gets
                // clipping on, no line limit and top alignment.
                ConfigureStringFormat(style, text, r.Height <= g.MeasureString("A", f).Height);

                Matrix m = null;
                GraphicsState saveState = null;
                // Sets vertical text flags and, for TopToBottom, a rotation. It must run after
                // ConfigureStringFormat, because that method clears DirectionVertical at its end.
                RotateGraphicsForString(g, r, d, text, out m, out saveState);

                switch (textEffect)
                {
                    case TextEffectKind.None:
                        break;
                    case TextEffectKind.Emboss:
                    case TextEffectKind.Engrave:
                        {
                            // emboss and engrave settings
                            int offset = (textEffect == TextEffectKind.Emboss) ? 1 : -1;
                            SolidBrush b = textEffect == TextEffectKind.Emboss ? ShadowBrush : HighlightBrush;
                            r.Offset(offset, offset);
                            g.DrawString(text, f, b, r, TextFormat);
                            r.Offset(-offset, -offset);
                        }
                        break;
                }
                g.DrawString(text, f, brush, r, TextFormat);

                // Only TopToBottom saves state, so this undoes the 180-degree rotation and frees
                // its matrix.
                if (saveState != null)
                {
                    g.Restore(saveState);
                    m.Dispose();
                }

                // Clears the direction flags that rotation may have set. DirectionRightToLeft is
                // cleared even in right-to-left mode; the next ConfigureStringFormat sets it again
                // from Rtl.
                StringAttributesFormatFlip(StringFormatFlags.DirectionVertical, false);
                StringAttributesFormatFlip(StringFormatFlags.DirectionRightToLeft, false);
            }
        }

        //determines if we should use TextRenderer or Graphics.MeasureString

        private bool ShouldUseTextRenderer(string s, TextDirectionKind d)
        {
            // check whether we want to always use TextRenderer
            if (TextRendererActive && d == TextDirectionKind.Horizontal) return true;

            // .NET 2.0 seems to have problems drawing combined international characters
            if (s != null && s.IndexOfAny(_rtlControlChars) > -1) return true;

            // for now, always use Drawing2D.Graphics to support vertical text drawing
            if (d != TextDirectionKind.Horizontal) return false;

            // Net effect: TextRenderer is used for horizontal text when TextRendererActive is set,
            // and for any text containing the listed characters; all other text uses Graphics.
            return TextRendererActive;
        }

        /// <summary>
        /// Does nothing for horizontal text. For Vertical it only sets the vertical and
        /// right-to-left flags on TextFormat. For TopToBottom it also saves the graphics state and
        /// rotates 180 degrees about the rectangle's center, leaving the caller to restore the
        /// state and dispose the matrix.
        /// </summary>
        private void RotateGraphicsForString(
            Graphics g,
            Rectangle r,
            TextDirectionKind d,
            string s,
            out Matrix m,
            out GraphicsState gs)
        {
            m = null;
            gs = null;

            if (d != TextDirectionKind.Horizontal)
            {
                bool b = false;
                foreach (char c in s.ToCharArray())
                {
                    // One character from any of these code-point ranges is enough to treat the
                    // whole string this way.
                    if ((c >= '\u3000' && c <= '\u303F') ||
                        (c >= '\u3040' && c <= '\u309F') ||
                        (c >= '\u30A0' && c <= '\u30FF') ||
                        (c >= '\uFF00' && c <= '\uFFEF') ||
                        (c >= '\u4E00' && c <= '\u9FFF')
                       )
                    {
                        b = true;
                        break;
                    }
                }
                // Such text gets Vertical handling even when TopToBottom was asked for, so it is
                // not rotated.
                if (b && d == TextDirectionKind.TopToBottom) d = TextDirectionKind.Vertical;
                switch (d)
                {
                    case TextDirectionKind.TopToBottom:
                        StringAttributesFormatFlip(StringFormatFlags.DirectionVertical, true);
                        StringAttributesFormatFlip(StringFormatFlags.DirectionRightToLeft, true);
                        gs = g.Save();
                        m = new Matrix();
                            m.RotateAt(180.0f, new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
                            // Assigning Transform replaces whatever transform the Graphics had
                            // rather than composing with it, which is why the state is saved
                            // first.
                            g.Transform = m;
                        break;
                    case TextDirectionKind.Vertical:
                        StringAttributesFormatFlip(StringFormatFlags.DirectionVertical, true);
                        StringAttributesFormatFlip(StringFormatFlags.DirectionRightToLeft, true);
                        break;

                }
            }
        }

        internal Rectangle GetImageBounds(Style style, Rectangle rInner, Image image)
        {
            ImageAlignKind ai = (ImageAlignKind)style.GetAttribute("AlignImage");
            return AlignImageBounds(style, rInner, image, ai);
        }

        /// <summary>
        /// None, Stretch and Tile use the whole rectangle. Other alignments size the image to its
        /// natural size clipped to the rectangle, mirror left and right when Rtl is set, and then
        /// offset it. Example: a 16x16 image centered in (0,0,100,20) has slack of 84 by 4, so it
        /// lands at (42,2,16,16).
        /// </summary>
        internal Rectangle AlignImageBounds(Style style, Rectangle rInner, Image image, ImageAlignKind ali)
        {
            if (ali == ImageAlignKind.None || ali == ImageAlignKind.Stretch || ali == ImageAlignKind.Tile)
                return rInner;

            Rectangle r = rInner;
            Size sz = image.Size;
            if (sz.Width < r.Width) r.Width = sz.Width;
            if (sz.Height < r.Height) r.Height = sz.Height;

            // mirror horizontal alignment for right to left
            if (Rtl)
            {
                switch (ali)
                {
                    case ImageAlignKind.TopLeft:
                        ali = ImageAlignKind.TopRight;
                        break;
                    case ImageAlignKind.Left:
                        ali = ImageAlignKind.Right;
                        break;
                    case ImageAlignKind.BottomLeft:
                        ali = ImageAlignKind.BottomRight;
                        break;
                    case ImageAlignKind.TopRight:
                        ali = ImageAlignKind.TopLeft;
                        break;
                    case ImageAlignKind.Right:
                        ali = ImageAlignKind.Left;
                        break;
                    case ImageAlignKind.BottomRight:
                        ali = ImageAlignKind.BottomLeft;
                        break;
                }
            }

            // Slack measured after clamping; halves round down, so odd slack puts the extra pixel
            // after the image.
            int dHeight = rInner.Height - r.Height;
            int dWidth = rInner.Width - r.Width;
            switch (ali)
            {
                case ImageAlignKind.Left:
                    r.Offset(0, dHeight / 2);
                    break;
                case ImageAlignKind.BottomLeft:
                    r.Offset(0, dHeight);
                    break;
                case ImageAlignKind.TopRight:
                    r.Offset(dWidth, 0);
                    break;
                case ImageAlignKind.Right:
                    r.Offset(dWidth, dHeight / 2);
                    break;
                case ImageAlignKind.BottomRight:
                    r.Offset(dWidth, dHeight);
                    break;
                case ImageAlignKind.Top:
                    r.Offset(dWidth / 2, 0);
                    break;
                case ImageAlignKind.Center:
                    r.Offset(dWidth / 2, dHeight / 2);
                    break;
                case ImageAlignKind.Bottom:
                    r.Offset(dWidth / 2, dHeight);
                    break;
                case ImageAlignKind.Scale:
                    // keep aspect ratio and center
                    r = rInner;
                    // Compares aspect ratios by cross-multiplying. For a 100x20 rectangle and a
                    // 32x16 image, 1600 is greater than 640, so the height is kept and the width
                    // becomes 20*32/16 = 40. Centering then offsets it by 30.
                    if (r.Width * sz.Height > r.Height * sz.Width)
                        r.Width = r.Height * sz.Width / sz.Height;
                    else
                        r.Height = r.Width * sz.Height / sz.Width;
                    dHeight = rInner.Height - r.Height;
                    dWidth = rInner.Width - r.Width;
                    r.Offset(dWidth / 2, dHeight / 2);
                    break;
                // TopLeft and any alignment not listed keep the rectangle's top-left corner.
                case ImageAlignKind.TopLeft:
                    break;
            }
            // Keeps the result inside the rectangle passed in.
            r.Intersect(rInner);

            return r;
        }

        /// <summary>
        /// Returns the rectangle left for the text after a side, top or bottom image plus spacing
        /// is taken out. Example: rInner (0,0,100,20), a 16-pixel-wide image at spacing 2, Left
        /// gives (18,0,82,20); Right gives (0,0,82,20). Overlay, Stretch, Tile, a null image and
        /// centered alignments return the whole rectangle.
        /// </summary>
        internal Rectangle GetImageArea(Style style, Rectangle rInner, Image image)
        {
            DisplayKind d = (DisplayKind)style.GetAttribute("Display");
            if (d == DisplayKind.Overlay)
                return rInner;

            ImageAlignKind ali = (ImageAlignKind)style.GetAttribute("AlignImage");
            if (ali == ImageAlignKind.Stretch || ali == ImageAlignKind.Tile || image == null)
                return rInner;

            Rectangle r = rInner;
            int spacing = (int)style.GetAttribute("Spacing");
            int dWidth = image.Width + spacing;
            int dHeight = image.Height + spacing;

            if (IsImageLeft(ali, Rtl))
            {
                r.X += dWidth;
                r.Width -= dWidth;
            }
            else if (IsImageRight(ali, Rtl))
            {
                r.Width -= dWidth;
            }
            else if (IsImageTop(ali))
            {
                r.Y += dHeight;
                r.Height -= dHeight;
            }
            else if (IsImageBottom(ali))
            {
                r.Height -= dHeight;
            }
            // When the image plus spacing is wider or taller than the rectangle, the size goes
            // negative and the intersection comes out empty, so DrawText draws nothing.
            r.Intersect(rInner);

            return r;
        }

        /// <summary>
        /// Replaces a color whose ARGB value is zero, such as Color.Empty, with black.
        /// </summary>
        internal static Color ColorOrBlack(Color c)
        {
            if (c.ToArgb() == 0) return Color.Black;
            return c;
        }

        /// <summary>
        /// Reports the side where the image actually appears: in right-to-left mode the Right
        /// family counts as left. Top, Bottom, Center and the other modes are never side images.
        /// </summary>
        private static bool IsImageLeft(ImageAlignKind ali, bool rtl)
        {
            switch (ali)
            {
                case ImageAlignKind.Left:
                case ImageAlignKind.TopLeft:
                case ImageAlignKind.BottomLeft:
                    return !rtl;
                case ImageAlignKind.Right:
                case ImageAlignKind.TopRight:
                case ImageAlignKind.BottomRight:
                    return rtl;
                default:
                    return false;
            }
        }

        private static bool IsImageRight(ImageAlignKind ali, bool rtl)
        {
            switch (ali)
            {
                case ImageAlignKind.Right:
                case ImageAlignKind.TopRight:
                case ImageAlignKind.BottomRight:
                    return !rtl;
                case ImageAlignKind.Left:
                case ImageAlignKind.TopLeft:
                case ImageAlignKind.BottomLeft:
                    return rtl;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only the exact Top value counts as stacked; TopLeft and TopRight are side images in
        /// IsImageLeft and IsImageRight.
        /// </summary>
        private static bool IsImageTop(ImageAlignKind ali)
        {
            return ali == ImageAlignKind.Top;
        }
        private static bool IsImageBottom(ImageAlignKind ali)
        {
            return ali == ImageAlignKind.Bottom;
        }

        // generate unique name for new styles
        private string GetUniqueName()
        {
            // Keeps drawing random numbers from the shared generator until one, written in hex
            // inside braces, is not yet a key in the table.
            int count = StyleTable.Count;
            while (true)
            {
                string name = "{" + _random.Next().ToString("x") + "}";
                if (!ContainsStyle(name))
                    return name;
                count++;
            }
        }

        // convert generic style attributes into TextRenderer flags
        // to visually measure and draw the text
        private TextFormatFlags GetDefaultTextRendererFlags(Style style, string text)
        {
            // NoPrefix draws '&' literally instead of as a mnemonic underline;
            // PreserveGraphicsClipping keeps any clip region already set on the Graphics.
            TextFormatFlags ff = TextFormatFlags.NoPrefix |
                                 TextFormatFlags.TextBoxControl |
                                 TextFormatFlags.PreserveGraphicsClipping;

            // EllipsisCharacter and EllipsisWord both map to WordEllipsis; None, Character and
            // Word trimming add no flag.
            switch ((StringTrimming)style.GetAttribute("Trimming"))
            {
                case StringTrimming.EllipsisPath:
                    ff |= TextFormatFlags.PathEllipsis;
                    break;
                case StringTrimming.EllipsisCharacter:
                case StringTrimming.EllipsisWord:
                    ff |= TextFormatFlags.WordEllipsis;
                    break;
            }

            bool wrap = (bool)style.GetAttribute("Wrap");
            if (wrap)
            {
                ff |= TextFormatFlags.WordBreak;
            }


            // In right-to-left mode Left and Right are mirrored. General right-aligns text that
            // GridValues.IsNumericText accepts, and otherwise aligns to the reading side.
            HorzAlignKind ah = (HorzAlignKind)style.GetAttribute("AlignHorz");
            switch (ah)
            {
                case HorzAlignKind.Left:
                case HorzAlignKind.LeftAlways:
                    ff |= (Rtl) ? TextFormatFlags.Right : TextFormatFlags.Left;
                    break;
                case HorzAlignKind.Right:
                    ff |= (Rtl) ? TextFormatFlags.Left : TextFormatFlags.Right;
                    break;
                case HorzAlignKind.Center:
                    ff |= TextFormatFlags.HorizontalCenter;
                    break;
                case HorzAlignKind.General: // try to guess from type
                    ff |= (GridValues.IsNumericText(text)) ? TextFormatFlags.Right
                                              : (Rtl) ? TextFormatFlags.Right : TextFormatFlags.Left;
                    break;
            }

            // Numeric text is left without the RightToLeft flag so its digits keep left-to-right
            // order.
            if (Rtl && (!GridValues.IsNumericText(text)))
            {
                ff |= TextFormatFlags.RightToLeft;
            }

            // alignment
            VertAlignKind av = (VertAlignKind)style.GetAttribute("AlignVert");
            switch (av)
            {
                case VertAlignKind.Top: // growing texts can be only top-aligned...
                    // no flags to set currently
                    ff = ff;
                    break;

                case VertAlignKind.Center:
                    ff |= TextFormatFlags.VerticalCenter;
                    break;

                case VertAlignKind.Bottom:
                    ff |= TextFormatFlags.Bottom;
                    break;
            }

            return ff;
        }

        // convert generic style attributes into StringFormat
        // to visually measure and draw the text
        internal void ConfigureStringFormat(Style style, string text, bool singleLine)
        {
            // Rewrites the shared TextFormat from the style for the Graphics path; each setting
            // here overwrites what the previous call left behind.
            TextFormat.Trimming = (StringTrimming)style.GetAttribute("Trimming");

            bool wrap = (bool)style.GetAttribute("Wrap");
            // NoWrap is set exactly when the style's Wrap is false.
            StringAttributesFormatFlip(StringFormatFlags.NoWrap, !wrap);

            HorzAlignKind ah = (HorzAlignKind)style.GetAttribute("AlignHorz");
            switch (ah)
            {
                case HorzAlignKind.Left:
                case HorzAlignKind.LeftAlways:
                    TextFormat.Alignment = StringAlignment.Near;
                    break;
                case HorzAlignKind.Right:
                    TextFormat.Alignment = StringAlignment.Far;
                    break;
                // In right-to-left mode General uses Near, which the DirectionRightToLeft flag set
                // below turns into the right edge; numeric text is handled by the swap at the end.
                case HorzAlignKind.General: // try to guess from type
                    TextFormat.Alignment = (Rtl ? StringAlignment.Near :
                                            (GridValues.IsNumericText(text) ? StringAlignment.Far : StringAlignment.Near)
                                    );
                    break;
                case HorzAlignKind.Center:
                    TextFormat.Alignment = StringAlignment.Center;
                    break;
            }

            // Trailing spaces are only measured for right-aligned text that ends in a space, which
            // shifts its visible characters left of the edge.
            if (text.EndsWith(" ") && ah == HorzAlignKind.Right)
                StringAttributesFormatFlip(StringFormatFlags.MeasureTrailingSpaces, true);

            // alignment
            if (singleLine)
            {
                // Single-line layout turns clipping on and the line limit off, and pins the text
                // to the top.
                StringAttributesFormatFlip(StringFormatFlags.LineLimit, false);
                StringAttributesFormatFlip(StringFormatFlags.NoClip, false);
                TextFormat.LineAlignment = StringAlignment.Near;
            }
            else
            {
                // LineLimit shows only whole lines. Clipping is turned off whenever any trimming
                // mode is set.
                StringAttributesFormatFlip(StringFormatFlags.LineLimit, true);
                StringAttributesFormatFlip(StringFormatFlags.NoClip,
                                 (!(TextFormat.Trimming == StringTrimming.None)));
                VertAlignKind av = (VertAlignKind)style.GetAttribute("AlignVert");
                switch (av)
                {
                    case VertAlignKind.Top: // growing texts can be only top-aligned...
                        TextFormat.LineAlignment = StringAlignment.Near;
                        break;

                    case VertAlignKind.Center:
                        TextFormat.LineAlignment = StringAlignment.Center;
                        break;

                    case VertAlignKind.Bottom:
                        TextFormat.LineAlignment = StringAlignment.Far;
                        break;
                }
            }

            // Numeric text in right-to-left mode keeps left-to-right reading, and Near and Far are
            // swapped instead, so General numbers end up at Far, the right edge, and Right-aligned
            // numbers move to the left.
            if (Rtl && GridValues.IsNumericText(text))
            {
                StringAttributesFormatFlip(StringFormatFlags.DirectionRightToLeft, false);

                switch (TextFormat.Alignment)
                {
                    case StringAlignment.Near:
                        TextFormat.Alignment = StringAlignment.Far;
                        break;
                    case StringAlignment.Far:
                        TextFormat.Alignment = StringAlignment.Near;
                        break;
                }
            }
            else
            {
                StringAttributesFormatFlip(StringFormatFlags.DirectionRightToLeft, Rtl);
            }
            // Cleared here so no earlier vertical setting remains; RotateGraphicsForString sets it
            // again afterwards when the direction needs it.
            StringAttributesFormatFlip(StringFormatFlags.DirectionVertical, false);
        }

        private void StringAttributesFormatFlip(StringFormatFlags ff, bool f)
        {
            // Sets the given bits when f is true and clears them otherwise, leaving all other
            // flags as they were.
            TextFormat.FormatFlags = f ? TextFormat.FormatFlags | ff : TextFormat.FormatFlags & ~ff;
        }

        /// <summary>
        /// Performs the reverse operation of margins.
        /// </summary>
        /// <param name="r">Region in pixels to adjust.</param>
        /// <param name="m">Margins.</param>
        /// <param name="rtl">Right to left direction.</param>
        /// <returns>Corrected region.</returns>
        public static Rectangle InnerRect(Rectangle r, Margins m, bool rtl)
        {
            // The horizontal shift uses the right margin in right-to-left mode. With r =
            // (0,0,100,20) and margins left 5, right 2, top 1, bottom 1: left-to-right gives
            // (5,1,93,18), right-to-left gives (2,1,93,18). Sizes are not clamped, so they can go
            // negative, which MeasureWidth and MeasureHeight depend on.
            r.X += (rtl ? m.Right : m.Left);
            r.Y += m.Top;
            r.Width -= m.Left + m.Right;
            r.Height -= m.Top + m.Bottom;

            return r;
        }
    }
}
