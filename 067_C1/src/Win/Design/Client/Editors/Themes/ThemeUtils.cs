/*
 * Builds and paints the items of a theme list. GetThemeItems fixes their order, GetItemHeight and
 * OnMeasureItem size each item, and OnDrawItem renders it, with a bold caption band above the
 * first built-in and the first user theme. The two selection helpers map between an item index and
 * a theme name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Design.Protocol.Endpoints.Themes;

namespace C1.Win.Design.Client.Editors.Themes
{
  internal static class ThemeUtils
  {
    private const int _fontTopOffset = 1;
    private const int _fontBottomOffset = 1;
    /// <summary>
    /// Left indent, in pixels, of the theme name and its highlight when drawing inside the list
    /// rather than a combo edit area.
    /// </summary>
    private const int _fontLeftOffset = 5;
    private const int _captionOffset = 2;
    private const int _fontSize = 14;
    private const string _symbolFontPreviewText = "012ABC";

    public static IEnumerable<ThemeListItem> GetThemeItems(GetThemeNamesResponse themeInfos, bool showDefault)
    {
      var result = new List<ThemeListItem>();
      // Order is no-theme, optional default, built-ins, then user themes; with built-ins A, B,
      // user U and showDefault true, the list is None, Default, A (captioned), B, U (captioned).
      result.Add(new ThemeListItem(themeInfos.NoThemeName, null));
      if (showDefault)
        result.Add(new ThemeListItem(themeInfos.DefaultThemeName, null));
      if (themeInfos.BuiltinThemes == null || themeInfos.BuiltinThemes.Length == 0)
        return result;
      result.Add(new ThemeListItem(themeInfos.BuiltinThemes[0], themeInfos.BuiltinThemeCaption));
      for (int i = 1; i < themeInfos.BuiltinThemes.Length; i++)
        result.Add(new ThemeListItem(themeInfos.BuiltinThemes[i], null));
      // User themes are reached only when at least one built-in theme exists.
      if (themeInfos.UserThemes == null || themeInfos.UserThemes.Length == 0)
        return result;
      result.Add(new ThemeListItem(themeInfos.UserThemes[0], themeInfos.UserThemeCaption));
      for (int i = 1; i < themeInfos.UserThemes.Length; i++)
        result.Add(new ThemeListItem(themeInfos.UserThemes[i], null));
      return result;
    }

    /// <summary>
    /// With a font height of 15, a plain item is 1 + 15 + 1 = 17 pixels, and a captioned one adds 4
    /// + 15 for 36.
    /// </summary>
    public static int GetItemHeight(ThemeListItem item, Font font)
    {
      int result = 0;
      if (!string.IsNullOrEmpty(item.Caption))
        result += 4 + font.Height;
      result += 1 + font.Height + 1;
      return result;
    }

    public static void OnMeasureItem(IList items, Font font, MeasureItemEventArgs e)
    {
      e.ItemHeight = GetItemHeight((ThemeListItem)items[e.Index], font);
    }

    public static void OnDrawItem(IList items, Font font, DrawItemEventArgs e)
    {
      // Index -1 arrives when there is no item to draw, so only the background and focus rectangle
      // are painted.
      ThemeListItem item = e.Index == -1 ? null : (ThemeListItem)items[e.Index];

      if (item == null)
      {
        e.DrawBackground();
        if ((e.State & DrawItemState.Focus) != 0)
          ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
        return;
      }
      Rectangle captionBounds = Rectangle.Empty;
      Rectangle captionRectangle = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, 0);
      // The caption band is skipped in a combo box edit area, where the item height leaves no room
      // for it.
      if ((e.State & DrawItemState.ComboBoxEdit) == 0 && item != null && !string.IsNullOrEmpty(item.Caption))
      {
        captionRectangle.Height = 4 + font.Height;
        e.Graphics.FillRectangle(SystemBrushes.Control, captionRectangle);
        captionBounds = Rectangle.Inflate(captionRectangle, 2, 2);
        using (var ft = new Font(font, FontStyle.Bold))
          TextRenderer.DrawText(e.Graphics, item.Caption, ft, captionBounds, SystemColors.ControlText, TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
        // Clipping out the caption keeps the later DrawBackground from painting over it.
        e.Graphics.ExcludeClip(captionRectangle);
      }

      Rectangle symbolBounds = new Rectangle();
      symbolBounds.X = e.Bounds.X;
      symbolBounds.Y = captionRectangle.Bottom;
      symbolBounds.Width = e.Bounds.Width;
      // With no caption, captionRectangle has zero height, so the name fills the whole item
      // bounds.
      symbolBounds.Height = e.Bounds.Height - captionRectangle.Height;
      if ((e.State & DrawItemState.ComboBoxEdit) == 0)
      {
        symbolBounds.X += _fontLeftOffset;
        symbolBounds.Width -= _fontLeftOffset;
        // The indent strip is clipped out so the selection highlight starts at the text, not at
        // the item edge.
        e.Graphics.ExcludeClip(new Rectangle(e.Bounds.X, captionRectangle.Bottom, _fontLeftOffset, e.Bounds.Height - captionRectangle.Height));
      }
      e.DrawBackground();
      TextRenderer.DrawText(e.Graphics, item.ThemeName, font, symbolBounds,
          ((e.State & DrawItemState.Selected) != 0) ? SystemColors.HighlightText : SystemColors.ControlText,
          TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
      if ((e.State & DrawItemState.Focus) != 0)
        ControlPaint.DrawFocusRectangle(e.Graphics, symbolBounds);
    }

    public static string GetSelectedThemeName(IList items, int selectedIndex)
    {
      if (selectedIndex >= 0 && selectedIndex < items.Count)
        return ((ThemeListItem)items[selectedIndex]).ThemeName;
      else
        return null;
    }

    /// <summary>
    /// Returns the first exact, case-sensitive match, or -1 for a null or empty name or no match.
    /// </summary>
    public static int SetSelectedThemeName(IList items, string value)
    {
      if (!string.IsNullOrEmpty(value))
        for (int i = 0; i < items.Count; i++)
          if (string.Compare(((ThemeListItem)items[i]).ThemeName, value) == 0)
            return i;
      return -1;
    }
  }
}
