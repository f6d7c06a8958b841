/*
 * Turns Style property tables into GDI+ drawing and measuring of cells, and keeps the table of
 * named styles. A cell rectangle is shrunk in a fixed order: outer Margins, then the border, then
 * Padding. MeasureWidth and MeasureHeight find those same insets and add them around the measured
 * content. Text goes through one shared StringFormat that UpdateStringFormat reconfigures before
 * use, or through a lazily created RtfTextBox when the style asks for RTF or justified text. Style
 * calls NotifyStyleChanged after its edits, and that raises StyleChanged.
 */
namespace C1.Win.TalleRen.Util.Styles
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.Windows.Forms;

    internal partial class StyleContext
    {
        /// <summary>
        /// Every Style.GetProperty lookup ends here, so InitDefaultStyle must give it each key the
        /// drawing code casts.
        /// </summary>
        internal Style DefaultStyle;
        /// <summary>
        /// Named styles keyed by name. A style's name field must match its key, which RenameStyle
        /// keeps in step.
        /// </summary>
        private Hashtable styles;
        /// <summary>
        /// One StringFormat reused by all plain-text measuring and drawing. Its flags persist
        /// between calls, so each path sets the ones it relies on.
        /// </summary>
        private StringFormat stringFormat;
        private RtfTextBox rtfTextBox;
        private static Brush darkShadowBrush = new SolidBrush(Color.FromArgb(90, Color.Black));
        private static Brush lightShadowBrush = new SolidBrush(Color.FromArgb(90, Color.White));
        /// <summary>
        /// DrawCell compares BackColor to this brush by reference and skips the background fill
        /// when they are the same object.
        /// </summary>
        private Brush noFillBrush;

        private event StyleChangedHandler StyleChanged;

        internal StyleContext() : this(StringFormat.GenericDefault)
        {
        }

        private Brush NoFillBrush
        {
            set
            {
                this.noFillBrush = value;
            }
        }

        /// <summary>
        /// Built on first use, so a context that never meets RTF or justified text never creates
        /// the control.
        /// </summary>
        private RtfTextBox RtfBox
        {
            get
            {
                if (this.rtfTextBox == null)
                {
                    this.rtfTextBox = new RtfTextBox();
                }
                return this.rtfTextBox;
            }
        }

        /// <summary>
        /// Skips the call when no handler is attached.
        /// </summary>
        private void OnStyleChanged(StyleEventArgs args)
        {
            if (this.StyleChanged != null)
            {
                this.StyleChanged(this, args);
            }
        }

        /// <summary>
        /// Height of the text wrapped to width, plus one pixel after truncating the float, so a
        /// measured 15.7 gives 16. Null or empty text gives zero. The plain path measures from
        /// start with the style's font and the shared format set up for multi-line text.
        /// </summary>
        private int MeasureTextHeight(Style style, Graphics graphics, int width, string text, int start)
        {
            if ((text == null) || (text.Length == 0))
            {
                return 0;
            }
            SizeF size = SizeF.Empty;
            if (this.UsesRtf(style))
            {
                size = this.RtfBox.MeasureSize(graphics, style, text, start, (float) width);
            }
            else
            {
                Font font = (Font) style.GetProperty("Font");
                text = text.Substring(start);
                this.UpdateStringFormat(style, text, false);
                size = graphics.MeasureString(text, font, width, this.stringFormat);
            }
            return (((int) size.Height) + 1);
        }

        /// <summary>
        /// Unwrapped height with no width limit and no extra pixel. MeasureWidth uses it for
        /// vertical text, whose height on the page is its width.
        /// </summary>
        private int MeasureTextHeight(Style style, Graphics graphics, string text, int start)
        {
            if ((text == null) || (text.Length == 0))
            {
                return 0;
            }
            SizeF size = SizeF.Empty;
            if (this.UsesRtf(style))
            {
                size = this.RtfBox.MeasureSize(graphics, style, text, start);
            }
            else
            {
                Font font = (Font) style.GetProperty("Font");
                text = text.Substring(start);
                size = graphics.MeasureString(text, font);
            }
            return (int) size.Height;
        }

        /// <summary>
        /// Returns 0 and leaves bounds untouched when start is at or past the end. Otherwise
        /// extraHeight holds the insets: a bounds height of 100 with a padded inner height of 90
        /// gives 10, and a measured text height of 40.2 then sets bounds.Height to 51 through
        /// Math.Ceiling.
        /// </summary>
        internal int MeasureTextFit(Style style, Graphics graphics, string text, int start, ref Rectangle bounds)
        {
            if (text.Length <= start)
            {
                return 0;
            }
            Rectangle rectangle = this.GetInnerRectangle(style, bounds);
            Margins margins = (Margins) style.GetProperty("Padding");
            rectangle = ApplyMargins(rectangle, margins);
            int extraHeight = bounds.Height - rectangle.Height;
            if (this.UsesRtf(style))
            {
                int fitted = this.RtfBox.FitTextHeight(graphics, style, text, start, ref rectangle);
                bounds.Height = rectangle.Height + extraHeight;
                return fitted;
            }
            Font font = (Font) style.GetProperty("Font");
            text = text.Substring(start);
            rectangle.Width -= 2;
            int charactersFitted = 0, linesFilled = 0;
            // Uses GenericTypographic rather than the shared format, so Trimming, Wrap and
            // alignment do not affect the fit.
            SizeF size = graphics.MeasureString(text, font, (SizeF) rectangle.Size, StringFormat.GenericTypographic, out charactersFitted, out linesFilled);
            bounds.Height = (int) Math.Ceiling((double) (size.Height + extraHeight));
            return charactersFitted;
        }

        /// <summary>
        /// Total cell height for content wrapped to the given total width. The insets come from
        /// shrinking a zero-height rectangle: with no Margins, border margins of 1 top and bottom
        /// and Padding of 2 top and bottom, its height ends at -6, so height starts at 6. Width is
        /// reduced the same way before the text is wrapped.
        /// </summary>
        internal int MeasureHeight(Style style, Graphics graphics, int width, string text, int start, Image image)
        {
            Rectangle layoutRectangle = new Rectangle(0, 0, width, 0);
            layoutRectangle = this.GetInnerRectangle(style, layoutRectangle);
            Margins margins = (Margins) style.GetProperty("Padding");
            layoutRectangle = ApplyMargins(layoutRectangle, margins);
            int height = -layoutRectangle.Height;
            width = layoutRectangle.Width;
            FillKind display = (FillKind) style.GetProperty("Display");
            switch (display)
            {
                case FillKind.None:
                    text = null;
                    image = null;
                    break;

                case FillKind.ImageOnly:
                    text = null;
                    break;

                case FillKind.TextOnly:
                    image = null;
                    break;
            }
            ShadowKind direction = (ShadowKind) style.GetProperty("Direction");
            // For any Direction other than Normal, the text's unwrapped width is its height in the
            // cell.
            int textHeight = ((direction == ShadowKind.Normal) ? this.MeasureTextHeight(style, graphics, width, text, start) : this.MeasureTextWidth(style, graphics, text, start));
            height += textHeight;
            if (image != null)
            {
                // Only Clip draws the image at its own size, so only then can the image add
                // height; other modes fit it to the cell.
                TextAlign scaleImage = (TextAlign) style.GetProperty("ScaleImage");
                if (scaleImage == TextAlign.Clip)
                {
                    ImageAlign alignImage = (ImageAlign) style.GetProperty("AlignImage");
                    // An image centered above or below the text stacks with it and adds its height
                    // plus Spacing. Otherwise it sits beside the text and adds only its excess
                    // over the text height: a 20-pixel image beside 14-pixel text adds 6.
                    if ((display == FillKind.TextAndImage) && ((this.IsTopCenter(alignImage) || this.IsBottomCenter(alignImage))))
                    {
                        height += image.Height + ((int) style.GetProperty("Spacing"));
                    }
                    else if (image.Height > textHeight)
                    {
                        height += image.Height - textHeight;
                    }
                }
            }
            return height;
        }

        /// <summary>
        /// Total cell width: the insets found by negating a shrunk zero-width rectangle, plus the
        /// unwrapped text width, plus the image when Clip keeps it at its own size. Measurement
        /// always starts at character 0.
        /// </summary>
        internal int MeasureWidth(Style style, Graphics graphics, string text, Image image)
        {
            Rectangle layoutRectangle = new Rectangle(0, 0, 0, 0);
            layoutRectangle = this.GetInnerRectangle(style, layoutRectangle);
            Margins margins = (Margins) style.GetProperty("Padding");
            layoutRectangle = ApplyMargins(layoutRectangle, margins);
            int width = -layoutRectangle.Width;
            FillKind display = (FillKind) style.GetProperty("Display");
            switch (display)
            {
                // None drops both text and image, so only the frame width is returned.
                case FillKind.None:
                    text = null;
                    image = null;
                    break;

                case FillKind.ImageOnly:
                    text = null;
                    break;

                case FillKind.TextOnly:
                    image = null;
                    break;
            }
            ShadowKind direction = (ShadowKind) style.GetProperty("Direction");
            // Vertical text takes its unwrapped height as its width.
            int textWidth = ((direction == ShadowKind.Normal) ? this.MeasureTextWidth(style, graphics, text, 0) : this.MeasureTextHeight(style, graphics, text, 0));
            width += textWidth;
            if (image != null)
            {
                TextAlign scaleImage = (TextAlign) style.GetProperty("ScaleImage");
                if (scaleImage == TextAlign.Clip)
                {
                    ImageAlign alignImage = (ImageAlign) style.GetProperty("AlignImage");
                    // Images to the left or right of the text add their width plus Spacing. Other
                    // alignments add only the amount by which the image is wider than the text.
                    if ((display == FillKind.TextAndImage) && ((this.IsLeftAligned(alignImage) || this.IsRightAligned(alignImage))))
                    {
                        width += image.Width + ((int) style.GetProperty("Spacing"));
                    }
                    else if (image.Width > textWidth)
                    {
                        width += image.Width - textWidth;
                    }
                }
            }
            return width;
        }

        /// <summary>
        /// Seeds every key the drawing and measuring code reads, with the types those readers cast
        /// to. BackColor and ForeColor are brushes, Margins and Padding are Margins, and Spacing is
        /// an int. Hashtable.Add throws on an existing key, so this must run on an empty table.
        /// </summary>
        private void InitDefaultStyle()
        {
            Hashtable table = this.DefaultStyle.properties;
            table.Add("BackColor", SystemBrushes.Window);
            table.Add("ForeColor", SystemBrushes.WindowText);
            table.Add("Opaque", true);
            table.Add("Font", Control.DefaultFont);
            table.Add("Trimming", StringTrimming.None);
            table.Add("Wrap", true);
            table.Add("Margins", new Margins(0, 0, 0, 0));
            table.Add("Padding", new Margins(0, 0, 0, 0));
            table.Add("Border", new CellBorder());
            table.Add("AlignHorz", LineKind.General);
            table.Add("AlignVert", BorderKind.Top);
            table.Add("AlignImage", ImageAlign.MiddleLeft);
            table.Add("ScaleImage", TextAlign.Clip);
            table.Add("Spacing", 2);
            table.Add("Display", FillKind.TextAndImage);
            table.Add("Direction", ShadowKind.Normal);
            table.Add("Rtf", false);
        }

        private bool UsesRtf(Style style)
        {
            // Justify also selects RTF, because StringFormat offers only near, center and far
            // alignment; UpdateStringFormat maps Justify to Near on the plain path.
            return (((bool) style.GetProperty("Rtf")) || (((LineKind) style.GetProperty("AlignHorz")) == LineKind.Justify));
        }

        /// <summary>
        /// Counts up from the current style count until a free braced number turns up: with three
        /// styles it tries {3}, then {4} if {3} is taken.
        /// </summary>
        private string GetUniqueName()
        {
            int count = this.styles.Count;
            while (true)
            {
                string key = '{' + count.ToString(CultureInfo.InvariantCulture) + '}';
                if (!this.HasStyle(key))
                {
                    return key;
                }
                count++;
            }
        }

        /// <summary>
        /// Paints in layers. The background covers the full bounds, content goes inside Margins,
        /// border and Padding, and the border is drawn last on top. Each layer needs its StyleFlags
        /// bit, and the background also needs Opaque.
        /// </summary>
        internal void DrawCell(Style style, Graphics graphics, Rectangle bounds, string text, int start, Image image, StyleFlags flags)
        {
            if (((flags & StyleFlags.Background) != 0) && ((bool) style.GetProperty("Opaque")))
            {
                Brush brush = (Brush) style.GetProperty("BackColor");
                if (brush != this.noFillBrush)
                {
                    graphics.FillRectangle(brush, bounds);
                }
            }
            Margins margins = (Margins) style.GetProperty("Margins");
            bounds = ApplyMargins(bounds, margins);
            // The border is drawn at this rectangle, inside Margins but outside the border's own
            // inner area.
            Rectangle borderBounds = bounds;
            CellBorder border = (CellBorder) style.GetProperty("Border");
            bounds = border.GetInnerRectangle(bounds);
            margins = (Margins) style.GetProperty("Padding");
            bounds = ApplyMargins(bounds, margins);
            if ((flags & StyleFlags.Content) != 0)
            {
                this.DrawTextAndImage(style, graphics, bounds, text, start, image);
            }
            if ((flags & StyleFlags.Border) != 0)
            {
                border.Draw(graphics, borderBounds);
            }
        }

        internal void DrawTextAndImage(Style style, Graphics graphics, Rectangle bounds, string text, int start, Image image)
        {
            // Empty or negative areas draw nothing.
            if ((bounds.Width > 0) && (bounds.Height > 0))
            {
                FillKind display = (FillKind) style.GetProperty("Display");
                switch (display)
                {
                    case FillKind.None:
                        text = null;
                        image = null;
                        break;

                    case FillKind.ImageOnly:
                        text = null;
                        break;

                    case FillKind.TextOnly:
                        image = null;
                        break;
                }
                bool hasImage = image != null;
                bool hasText = (text != null) && (text.Length > 0);
                if (hasImage || hasText)
                {
                    if (hasImage)
                    {
                        this.DrawImage(style, graphics, bounds, image);
                    }
                    // Only TextAndImage moves the text off the image. In other modes, such as
                    // Overlay, the text is drawn over the image in the same bounds.
                    if (((hasText && (display == FillKind.TextAndImage)) && hasImage))
                    {
                        bounds = this.GetImageBounds(style, bounds, image);
                    }
                    if (hasText)
                    {
                        this.DrawText(style, graphics, bounds, text, start);
                    }
                }
            }
        }

        /// <summary>
        /// Hide draws nothing, Stretch fills bounds and Tile repeats the image from the corner of
        /// bounds. The remaining modes draw one copy, sized by DPI or by Scale's fit factor and
        /// placed by AlignImage.
        /// </summary>
        private void DrawImage(Style style, Graphics graphics, Rectangle bounds, Image image)
        {
            Rectangle imageRect;
            TextAlign scaleImage = (TextAlign) style.GetProperty("ScaleImage");
            ImageAlign alignImage = (ImageAlign) style.GetProperty("AlignImage");
            if (scaleImage == TextAlign.Hide)
            {
                return;
            }
            if ((image is Metafile) && (Environment.OSVersion.Platform < PlatformID.Win32NT))
            {
                image = new Bitmap(image);
            }
            if (scaleImage == TextAlign.Stretch)
            {
                graphics.DrawImage(image, bounds);
            }
            else
            {
                // Converts image DPI to device DPI so the image keeps its physical size: a 96 dpi
                // image on a 120 dpi surface gets 1.25. A zero resolution keeps 1.
                float scaleX = (image.HorizontalResolution > 0f) ? (graphics.DpiX / image.HorizontalResolution) : 1f;
                float scaleY = (image.VerticalResolution > 0f) ? (graphics.DpiY / image.VerticalResolution) : 1f;
                if (scaleImage == TextAlign.Tile)
                {
                    using (TextureBrush brush = new TextureBrush(image, WrapMode.Tile))
                    {
                        // Translating the brush anchors the tile pattern at the corner of bounds
                        // rather than at the surface origin.
                        brush.TranslateTransform((float) bounds.X, (float) bounds.Y);
                        brush.ScaleTransform(scaleX, scaleY);
                        graphics.FillRectangle(brush, bounds);
                    }
                }
                else
                {
                    // Scale uses the smaller of the two fit ratios on both axes, keeping the
                    // aspect ratio: bounds of 100x50 and a 40x40 image give 1.25 and a 50x50
                    // result. A zero-sized image keeps the DPI factors.
                    if (scaleImage == TextAlign.Scale)
                    {
                        Size size = image.Size;
                        if ((size.Width > 0) && (size.Height > 0))
                        {
                            scaleX = scaleY = Math.Min(((float) bounds.Width) / ((float) size.Width), ((float) bounds.Height) / ((float) size.Height));
                        }
                    }
                    imageRect = bounds;
                    // Adding 0.5 before the int cast rounds to nearest, so 37.6 becomes 38.
                    imageRect.Width = (int) ((image.Width * scaleX) + 0.5f);
                    imageRect.Height = (int) ((image.Height * scaleY) + 0.5f);
                    imageRect = this.AlignRectangle(bounds, imageRect, alignImage);
                    // An image that overflows bounds is drawn under a clip so it stays inside the
                    // cell, and the saved state restores the clip afterwards.
                    if (bounds.Contains(imageRect))
                    {
                        graphics.DrawImage(image, imageRect);
                    }
                    else
                    {
                        Bitmap bitmap = null;
                        // Metafiles are rasterized for the clipped draw, and the temporary bitmap
                        // is disposed after use.
                        if (image is Metafile)
                        {
                            bitmap = new Bitmap(image);
                            image = bitmap;
                        }
                        GraphicsState state = graphics.Save();
                        graphics.IntersectClip(bounds);
                        graphics.DrawImage(image, imageRect);
                        graphics.Restore(state);
                        if (bitmap != null)
                        {
                            bitmap.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves rectangle within bounds by the spare space dx and dy, halved with integer division
        /// for centered cases, so a spare 7 moves 3. The offset is relative, so rectangle must
        /// start at the origin of bounds, as DrawImage ensures. Negative spare space moves an
        /// oversized image up or left. TopLeft and any unlisted value leave it in place.
        /// </summary>
        private Rectangle AlignRectangle(Rectangle bounds, Rectangle rectangle, ImageAlign align)
        {
            int dx = bounds.Width - rectangle.Width;
            int dy = bounds.Height - rectangle.Height;
            switch (align)
            {
                case ImageAlign.TopRight:
                    rectangle.Offset(dx, 0);
                    break;

                case ImageAlign.TopCenter:
                    rectangle.Offset(dx / 2, 0);
                    break;

                case ImageAlign.MiddleLeft:
                    rectangle.Offset(0, dy / 2);
                    break;

                case ImageAlign.MiddleRight:
                    rectangle.Offset(dx, dy / 2);
                    break;

                case ImageAlign.MiddleCenter:
                    rectangle.Offset(dx / 2, dy / 2);
                    break;

                case ImageAlign.BottomLeft:
                    rectangle.Offset(0, dy);
                    break;

                case ImageAlign.BottomRight:
                    rectangle.Offset(dx, dy);
                    break;

                case ImageAlign.BottomCenter:
                    rectangle.Offset(dx / 2, dy);
                    break;

                case ImageAlign.TopLeft:
                    break;
            }
            return rectangle;
        }

        /// <summary>
        /// Unwrapped width from start plus one pixel after truncation; null or empty text gives
        /// zero.
        /// </summary>
        private int MeasureTextWidth(Style style, Graphics graphics, string text, int start)
        {
            if ((text == null) || (text.Length == 0))
            {
                return 0;
            }
            SizeF size = SizeF.Empty;
            if (this.UsesRtf(style))
            {
                size = this.RtfBox.MeasureSize(graphics, style, text, start);
            }
            else
            {
                Font font = (Font) style.GetProperty("Font");
                text = text.Substring(start);
                size = graphics.MeasureString(text, font);
            }
            return (((int) size.Width) + 1);
        }

        /// <summary>
        /// Up sets vertical right-to-left layout and rotates 180 degrees about the center of
        /// bounds. Down uses the same layout without rotation, and other directions clear both
        /// flags.
        /// </summary>
        private void DrawText(Style style, Graphics graphics, Rectangle bounds, string text, int start)
        {
            if (((text.Length != 0) && (bounds.Width > 0)) && (bounds.Height > 0))
            {
                Font font = (Font) style.GetProperty("Font");
                Brush brush = (Brush) style.GetProperty("ForeColor");
                // Bounds no taller than one line of this font make UpdateStringFormat use
                // single-line layout.
                bool singleLine = bounds.Height <= graphics.MeasureString("A", font).Height;
                this.UpdateStringFormat(style, text, singleLine);
                ShadowKind direction = (ShadowKind) style.GetProperty("Direction");
                Matrix matrix = null;
                GraphicsState state = null;
                switch (direction)
                {
                    case ShadowKind.Up:
                        this.SetFormatFlag(StringFormatFlags.DirectionVertical, true);
                        this.SetFormatFlag(StringFormatFlags.DirectionRightToLeft, true);
                        state = graphics.Save();
                        // Graphics.Transform returns a copy, so the rotated matrix has to be
                        // assigned back.
                        matrix = graphics.Transform;
                        matrix.RotateAt(180f, new Point(bounds.X + (bounds.Width / 2), bounds.Y + (bounds.Height / 2)));
                        graphics.Transform = matrix;
                        break;

                    case ShadowKind.Down:
                        this.SetFormatFlag(StringFormatFlags.DirectionVertical, true);
                        this.SetFormatFlag(StringFormatFlags.DirectionRightToLeft, true);
                        break;

                    default:
                        this.SetFormatFlag(StringFormatFlags.DirectionVertical, false);
                        this.SetFormatFlag(StringFormatFlags.DirectionRightToLeft, false);
                        break;
                }
                if (this.UsesRtf(style))
                {
                    this.RtfBox.DrawText(graphics, style, text, start, bounds);
                }
                else
                {
                    text = text.Substring(start);
                    if (this.stringFormat.Alignment == StringAlignment.Far)
                    {
                        text = text + '\n';
                    }
                    graphics.DrawString(text, font, brush, bounds, this.stringFormat);
                }
                // Restoring the saved state undoes the rotation, after which the copied matrix is
                // disposed.
                if (state != null)
                {
                    graphics.Restore(state);
                    matrix.Dispose();
                }
                // The format keeps its flags between calls, so the direction flags are cleared
                // before any later measure or draw.
                this.SetFormatFlag(StringFormatFlags.DirectionVertical, false);
                this.SetFormatFlag(StringFormatFlags.DirectionRightToLeft, false);
            }
        }

        /// <summary>
        /// Removes outer Margins and then the border's margins. Callers apply Padding themselves.
        /// </summary>
        internal Rectangle GetInnerRectangle(Style style, Rectangle bounds)
        {
            Margins margins = (Margins) style.GetProperty("Margins");
            bounds = ApplyMargins(bounds, margins);
            CellBorder border = (CellBorder) style.GetProperty("Border");
            margins = border.GetMargins();
            return ApplyMargins(bounds, margins);
        }

        /// <summary>
        /// Returns the area left for text beside a Clip-mode image by cutting the image size plus
        /// Spacing from the image's side. Bounds at x 0 and width 100 with a 16-pixel image and
        /// Spacing 2 aligned left give x 18 and width 82. Right alignment only narrows, TopCenter
        /// shifts down, BottomCenter only shortens, and MiddleCenter leaves bounds whole. Overlay,
        /// non-Clip modes and a null image return bounds unchanged.
        /// </summary>
        internal Rectangle GetImageBounds(Style style, Rectangle bounds, Image image)
        {
            FillKind display = (FillKind) style.GetProperty("Display");
            if (display == FillKind.Overlay)
            {
                return bounds;
            }
            TextAlign scaleImage = (TextAlign) style.GetProperty("ScaleImage");
            ImageAlign alignImage = (ImageAlign) style.GetProperty("AlignImage");
            if ((scaleImage != TextAlign.Clip) || (image == null))
            {
                return bounds;
            }
            int spacing = (int) style.GetProperty("Spacing");
            int width = image.Width + spacing;
            int height = image.Height + spacing;
            if (this.IsLeftAligned(alignImage))
            {
                bounds.X += width;
                bounds.Width -= width;
            }
            else if (this.IsRightAligned(alignImage))
            {
                bounds.Width -= width;
            }
            else if (this.IsTopCenter(alignImage))
            {
                bounds.Y += height;
                bounds.Height -= height;
            }
            else if (this.IsBottomCenter(alignImage))
            {
                bounds.Height -= height;
            }
            return bounds;
        }

        /// <summary>
        /// RemoveStyle and Clear pass null here.
        /// </summary>
        internal void NotifyStyleChanged(Style style)
        {
            this.OnStyleChanged(new StyleEventArgs(style));
        }

        /// <summary>
        /// A null name gets a generated one. The Style constructor rejects empty or taken names,
        /// and parents from another context, before anything is added to the table.
        /// </summary>
        internal Style CreateStyle(string name, Style parentStyle)
        {
            if (name == null)
            {
                name = this.GetUniqueName();
            }
            Style style = new Style(this, name, parentStyle);
            this.styles.Add(name, style);
            return style;
        }

        internal Style CreateStyle(string name, string parentName)
        {
            // GetStyle throws if parentName is not registered.
            return this.CreateStyle(name, this.GetStyle(parentName));
        }

        internal Style CreateStyle(string name)
        {
            return this.CreateStyle(name, (Style) null);
        }

        internal Style CreateStyle()
        {
            return this.CreateStyle((string) null, (Style) null);
        }

        internal void RemoveStyle(string name)
        {
            this.RemoveStyle(this.GetStyle(name));
        }

        /// <summary>
        /// Children of the removed style are re-parented to its parent so their lookups still
        /// resolve. Each SetParent raises its own notification, and one more with null follows the
        /// removal.
        /// </summary>
        internal void RemoveStyle(Style style)
        {
            Style parentStyle = style.GetParent();
            foreach (Style child in this.GetStyles())
            {
                if (child.GetParent() == style)
                {
                    child.SetParent(parentStyle);
                }
            }
            this.styles.Remove(style.GetName());
            this.NotifyStyleChanged(null);
        }

        /// <summary>
        /// Returns false only when a different style owns the name; renaming to the current name
        /// succeeds. The entry is re-keyed and the field updated together, and no change event is
        /// raised.
        /// </summary>
        internal bool RenameStyle(Style style, string name)
        {
            Style existing = (Style) this.styles[name];
            if ((existing != null) && (existing != style))
            {
                return false;
            }
            this.styles.Remove(style.GetName());
            style.name = name;
            this.styles.Add(name, style);
            return true;
        }

        /// <summary>
        /// Empties the named-style table and notifies with null.
        /// </summary>
        internal void Clear()
        {
            this.styles.Clear();
            this.NotifyStyleChanged(null);
        }

        internal int GetStyleCount()
        {
            return this.styles.Count;
        }

        internal Style GetDefaultStyle()
        {
            return this.DefaultStyle;
        }

        /// <summary>
        /// Throws an ArgumentException naming the missing style instead of returning null.
        /// </summary>
        internal Style GetStyle(string name)
        {
            Style style = (Style) this.styles[name];
            if (style == null)
            {
                throw new ArgumentException("Style '" + name + "' not defined");
            }
            return (Style) this.styles[name];
        }

        internal bool HasStyle(string name)
        {
            return this.styles.Contains(name);
        }

        /// <summary>
        /// Live values collection of the table. Adding or removing styles during enumeration
        /// invalidates the enumerator.
        /// </summary>
        internal ICollection GetStyles()
        {
            return this.styles.Values;
        }

        /// <summary>
        /// Maps a color whose ARGB value is zero to opaque black and returns any other color
        /// unchanged.
        /// </summary>
        internal static Color ColorOrBlack(Color color)
        {
            if (color.ToArgb() == 0)
            {
                return Color.Black;
            }
            return color;
        }

        /// <summary>
        /// Groups the three ImageAlign values on each side. The centered top and bottom positions
        /// have their own single-value tests below.
        /// </summary>
        private bool IsLeftAligned(ImageAlign align)
        {
            switch (align)
            {
                case ImageAlign.TopLeft:
                case ImageAlign.MiddleLeft:
                case ImageAlign.BottomLeft:
                    return true;

                default:
                    return false;
            }
        }

        private bool IsRightAligned(ImageAlign align)
        {
            switch (align)
            {
                case ImageAlign.TopRight:
                case ImageAlign.MiddleRight:
                case ImageAlign.BottomRight:
                    return true;

                default:
                    return false;
            }
        }

        private bool IsTopCenter(ImageAlign align)
        {
            return (align == ImageAlign.TopCenter);
        }

        private bool IsBottomCenter(ImageAlign align)
        {
            return (align == ImageAlign.BottomCenter);
        }

        /// <summary>
        /// Loads the shared format from the style: Trimming, NoWrap as the inverse of Wrap, and
        /// horizontal alignment, where General right-aligns numeric text and left-aligns the rest.
        /// Single-line cells clear LineLimit and NoClip and align to the top. Multi-line cells show
        /// only whole lines, follow AlignVert and set NoClip whenever trimming is on.
        /// </summary>
        private void UpdateStringFormat(Style style, string text, bool singleLine)
        {
            this.stringFormat.Trimming = (StringTrimming) style.GetProperty("Trimming");
            this.SetFormatFlag(StringFormatFlags.NoWrap, !((bool) style.GetProperty("Wrap")));
            LineKind alignHorz = (LineKind) style.GetProperty("AlignHorz");
            switch (alignHorz)
            {
                case LineKind.Left:
                    this.stringFormat.Alignment = StringAlignment.Near;
                    break;

                case LineKind.Right:
                    this.stringFormat.Alignment = StringAlignment.Far;
                    break;

                case LineKind.Center:
                    this.stringFormat.Alignment = StringAlignment.Center;
                    break;

                case LineKind.Justify:
                    this.stringFormat.Alignment = StringAlignment.Near;
                    break;

                case LineKind.General:
                    this.stringFormat.Alignment = this.GetGeneralAlignment(text);
                    break;
            }
            if (singleLine)
            {
                this.SetFormatFlag(StringFormatFlags.LineLimit, false);
                this.SetFormatFlag(StringFormatFlags.NoClip, false);
                this.stringFormat.LineAlignment = StringAlignment.Near;
            }
            else
            {
                this.SetFormatFlag(StringFormatFlags.LineLimit, true);
                this.SetFormatFlag(StringFormatFlags.NoClip, this.stringFormat.Trimming != StringTrimming.None);
                BorderKind alignVert = (BorderKind) style.GetProperty("AlignVert");
                switch (alignVert)
                {
                    case BorderKind.Top:
                        this.stringFormat.LineAlignment = StringAlignment.Near;
                        break;

                    case BorderKind.Center:
                        this.stringFormat.LineAlignment = StringAlignment.Center;
                        break;

                    case BorderKind.Bottom:
                        this.stringFormat.LineAlignment = StringAlignment.Far;
                        break;
                }
            }
        }

        /// <summary>
        /// Sets or clears one bit of the shared format's flags and leaves the others as they are.
        /// </summary>
        private void SetFormatFlag(StringFormatFlags flag, bool value)
        {
            if (value)
            {
                this.stringFormat.FormatFlags |= flag;
            }
            else
            {
                this.stringFormat.FormatFlags &= ~flag;
            }
        }

        /// <summary>
        /// Right-aligns text that ValueConverter.IsNumericString accepts, and aligns all other text
        /// near.
        /// </summary>
        private StringAlignment GetGeneralAlignment(string text)
        {
            if (!C1.Win.TalleRen.Util.ValueConverter.IsNumericString(text))
            {
                return StringAlignment.Near;
            }
            return StringAlignment.Far;
        }

        /// <summary>
        /// Shrinks bounds by each margin without checking the result. A 100x40 rectangle at (0,0)
        /// with margins of 2 all round becomes 96x36 at (2,2). Margins larger than the bounds give
        /// negative sizes.
        /// </summary>
        public static Rectangle ApplyMargins(Rectangle bounds, Margins margins)
        {
            bounds.X += margins.Left;
            bounds.Y += margins.Top;
            bounds.Width -= margins.Left + margins.Right;
            bounds.Height -= margins.Top + margins.Bottom;
            return bounds;
        }
    }
}
