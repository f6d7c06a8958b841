/*
 * Draws control parts with the current visual style when Application.RenderWithVisualStyles is on,
 * and otherwise falls back to ControlPaint or, for glyphs, returns null. The glyph creators return
 * new bitmaps that the caller owns. The checkbox and tree glyph sizes are measured once on a
 * throwaway 1x1 bitmap and cached in static fields, where a width of -1 means not yet measured.
 * The Draw methods paint straight onto the supplied Graphics.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Util.Win;
using C1.Win.BrateTra;

  internal static class ThemeDrawing
  {
    /// <summary>
    /// Shared by all calls; the first measurement replaces the -1 size and later calls reuse it.
    /// </summary>
    private static Size checkBoxGlyphSize = new Size(-1, -1);
    private static Size treeGlyphSize = new Size(-1, -1);

    public static bool VisualStylesEnabled
    {
      get { return Application.RenderWithVisualStyles; }
    }

    public static Image CreateCheckBoxGlyph(GlyphEnum glyph)
    {
      if (VisualStylesEnabled)
      {
        if (checkBoxGlyphSize.Width < 0)
        {
          // Default size until the renderer reports the real glyph size.
          checkBoxGlyphSize = new Size(13, 13);
          if (VisualStylesEnabled)
          {
            using (Bitmap measureBitmap = new Bitmap(1, 1))
            {
              using (Graphics measureGraphics = Graphics.FromImage(measureBitmap))
              {
                checkBoxGlyphSize = CheckBoxRenderer.GetGlyphSize(measureGraphics, CheckBoxState.CheckedNormal);
              }
            }
          }
        }
        Bitmap bitmap = new Bitmap(checkBoxGlyphSize.Width, checkBoxGlyphSize.Height);
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
          // Glyph values other than Checked, Unchecked and Grayed leave the new bitmap blank.
          switch (glyph)
          {
            case GlyphEnum.Checked:
              CheckBoxRenderer.DrawCheckBox(graphics, Point.Empty, CheckBoxState.CheckedNormal);
              break;
            case GlyphEnum.Unchecked:
              CheckBoxRenderer.DrawCheckBox(graphics, Point.Empty, CheckBoxState.UncheckedNormal);
              break;
            case GlyphEnum.Grayed:
              CheckBoxRenderer.DrawCheckBox(graphics, Point.Empty, CheckBoxState.MixedNormal);
              break;
          }
        }
        return bitmap;
      }
      return null;
    }

    public static Image CreateTreeGlyph(GlyphEnum glyph)
    {
      if (VisualStylesEnabled)
      {
        // Collapsed draws the closed glyph and every other value draws the opened one; if the
        // theme lacks the element, null is returned.
        VisualStyleElement element = glyph == GlyphEnum.Collapsed
          ? VisualStyleElement.TreeView.Glyph.Closed
          : VisualStyleElement.TreeView.Glyph.Opened;
        if (VisualStyleRenderer.IsElementDefined(element))
        {
          VisualStyleRenderer renderer = new VisualStyleRenderer(element);
          // Measured from whichever element is asked for first, then reused for both glyphs.
          if (treeGlyphSize.Width < 0)
          {
            using (Bitmap measureBitmap = new Bitmap(1, 1))
            {
              using (Graphics measureGraphics = Graphics.FromImage(measureBitmap))
              {
                Size partSize = renderer.GetPartSize(measureGraphics, ThemeSizeType.True);
                treeGlyphSize = new Size(partSize.Width, partSize.Height);
              }
            }
          }
          Bitmap bitmap = new Bitmap(treeGlyphSize.Width, treeGlyphSize.Height);
          using (Graphics graphics = Graphics.FromImage(bitmap))
          {
            Rectangle bounds = new Rectangle(Point.Empty, treeGlyphSize);
            renderer.DrawBackground(graphics, bounds, bounds);
          }
          return bitmap;
        }
      }
      return null;
    }

    public static void DrawComboButton(Graphics graphics, Rectangle bounds, ButtonState state)
    {
      // Themed drop-down buttons are always drawn in the Normal state; state only affects the
      // classic ControlPaint path.
      if (VisualStylesEnabled && ComboBoxRenderer.IsSupported)
      {
        ComboBoxRenderer.DrawDropDownButton(graphics, bounds, ComboBoxState.Normal);
        return;
      }
      ControlPaint.DrawComboButton(graphics, bounds, state);
    }

    public static void DrawPushButton(Graphics graphics, Rectangle bounds, ButtonState state)
    {
      // Themed buttons always use PushButtonState.Default; state only matters without visual
      // styles.
      if (VisualStylesEnabled)
      {
        ButtonRenderer.DrawButton(graphics, bounds, PushButtonState.Default);
        return;
      }
      ControlPaint.DrawButton(graphics, bounds, state);
    }

    public static void DrawHeaderItem(Graphics graphics, Rectangle bounds, Brush background, Border3DStyle borderStyle, int state,
        bool flipped, bool drawEdge = false)
    {
      // state encodes orientation and look: a negative value means a vertical header, and its
      // magnitude picks the element, 3 pressed, 2 hot, anything else normal. Example: -2 draws a
      // hot header laid out vertically.
      bool vertical = false;
      if (state < 0)
      {
        vertical = true;
        state = -state;
      }
      // On OS version 6.2 or later the normal header also gets a line in the theme's edge fill
      // color, plus a second edge line when drawEdge is set.
      bool isWindows8OrLater = Environment.OSVersion.Version >= new Version(6, 2);
      if (VisualStylesEnabled)
      {
        VisualStyleElement element;
        switch (state)
        {
          case 3:
            element = VisualStyleElement.Header.Item.Pressed;
            break;
          case 2:
            element = VisualStyleElement.Header.Item.Hot;
            break;
          default:
            element = VisualStyleElement.Header.Item.Normal;
            break;
        }
        if (VisualStyleRenderer.IsElementDefined(element))
        {
          VisualStyleRenderer renderer = new VisualStyleRenderer(element);
          bool isNormal = element == VisualStyleElement.Header.Item.Normal;
          if (vertical)
          {
            // Rendered into a bitmap with width and height swapped, then rotated 90 degrees (270
            // when flipped) with a horizontal flip, so the image fits bounds when drawn at its
            // location.
            using (Bitmap bitmap = new Bitmap(bounds.Height, bounds.Width))
            {
              using (Graphics bitmapGraphics = Graphics.FromImage(bitmap))
              {
                renderer.DrawBackground(bitmapGraphics, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                if (isNormal && isWindows8OrLater)
                {
                  using (Pen pen = new Pen(renderer.GetColor(ColorProperty.EdgeFillColor)))
                  {
                    bitmapGraphics.DrawLine(pen, new Point(0, bitmap.Height - 1), new Point(bitmap.Width - 2, bitmap.Height - 1));
                    if (drawEdge)
                    {
                      bitmapGraphics.DrawLine(pen, new Point(0, 0), new Point(0, bitmap.Height - 1));
                    }
                  }
                }
              }
              bitmap.RotateFlip(flipped ? RotateFlipType.Rotate270FlipX : RotateFlipType.Rotate90FlipX);
              graphics.DrawImage(bitmap, bounds.Location);
            }
          }
          else
          {
            // Horizontal headers draw directly, clipped to the Graphics object's current clip
            // bounds.
            renderer.DrawBackground(graphics, bounds, Rectangle.Truncate(graphics.ClipBounds));
            if (isNormal && isWindows8OrLater)
            {
              using (Pen pen = new Pen(renderer.GetColor(ColorProperty.EdgeFillColor)))
              {
                graphics.DrawLine(pen, new Point(bounds.X, bounds.Y + bounds.Height - 1), new Point(bounds.X + bounds.Width - 2, bounds.Y + bounds.Height - 1));
                if (drawEdge)
                {
                  graphics.DrawLine(pen, new Point(bounds.X, bounds.Y), new Point(bounds.X + bounds.Width - 2, bounds.Y));
                }
              }
            }
          }
        }
      }
      else
      {
        // Classic look: an optional background fill, then a 3D border unless borderStyle is Adjust
        // or zero.
        if (background != null)
        {
          graphics.FillRectangle(background, bounds);
        }
        if (borderStyle != Border3DStyle.Adjust && borderStyle != 0)
        {
          ControlPaint.DrawBorder3D(graphics, bounds, borderStyle);
        }
      }
    }

    public static void DrawTextBoxBorder(Graphics graphics, Rectangle bounds, bool enabled)
    {
      // The themed border takes the TextEdit normal or disabled border color, and nothing is drawn
      // if the theme lacks that element. Without visual styles the border is always the
      // window-frame system color, whatever enabled is.
      if (VisualStylesEnabled)
      {
        VisualStyleElement element = enabled
          ? VisualStyleElement.TextBox.TextEdit.Normal
          : VisualStyleElement.TextBox.TextEdit.Disabled;
        if (VisualStyleRenderer.IsElementDefined(element))
        {
          Color borderColor = new VisualStyleRenderer(element).GetColor(ColorProperty.BorderColor);
          ControlPaint.DrawBorder(graphics, bounds, borderColor, ButtonBorderStyle.Solid);
        }
      }
      else
      {
        ControlPaint.DrawBorder(graphics, bounds, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
      }
    }
  }
