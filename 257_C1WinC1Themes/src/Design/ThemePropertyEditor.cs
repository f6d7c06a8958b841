/*
 * Fills and owner-draws the list of theme names offered by the theme property editor. AddTheme
 * builds the rows from the controller's global theme registry, putting themes without the
 * FromProject flag before project themes and marking the first row of each group with a caption.
 * GetItemHeight and MeasureItem make captioned rows taller, DrawItem paints the caption band and
 * the indented name, and GetString and FindString map between row index and theme name.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.C1Themes;
using C1.Win.Localization;
using System.Security.Permissions;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Design
{
    /// <summary>
    /// One row of the theme list; GroupName is set only on the first row of each group and makes
    /// that row draw a caption above its name.
    /// </summary>
    class ThemeInfoObject
    {
        public string GroupName;
        public string Name;
    }

    
    static class List
    {
        private const int _margWidth = 1;
        private const int _margHeight = 1;
        private const int _clipWidth = 5;
        private const int _clipHeight = 2;
        private const int _clipThemeItemHeight = 14;
        private const string _defTag = "012ABC";

        /// <summary>
        /// Refills the list: "(none)" first, "(default)" only when showDefault is true, then
        /// registered themes not flagged FromProject, then those that are; a group with no themes
        /// adds no caption.
        /// </summary>
        public static void AddTheme(IList toAdd, bool showDefault)
        {
            toAdd.Clear();
            toAdd.Add(new ThemeInfoObject { Name = "(none)" });
            if (showDefault)
            {
                toAdd.Add(new ThemeInfoObject { Name = "(default)" });
            }
            
            // Reads the shared registry under the same lock FetchThemes holds while changing it.
            lock (C1ThemeController.ThemesLock)
            {
                bool first = true;
                foreach (C1ThemeController.ThemeInfo pg in C1ThemeController.Themes)
                {
                    if (pg.FromProject) continue;
                    ThemeInfoObject ti = new ThemeInfoObject { Name = pg.Name };
                    if (first)
                    {
                        ti.GroupName = DesignStrings.BuiltinThemes;
                    }
                    toAdd.Add(ti);
                    first = false;
                }
                first = true;
                foreach (C1ThemeController.ThemeInfo pg in C1ThemeController.Themes)
                {
                    if (!pg.FromProject) continue;
                    ThemeInfoObject ti = new ThemeInfoObject { Name = pg.Name };
                    if (first)
                    {
                        ti.GroupName = DesignStrings.UserThemes;
                    }
                    toAdd.Add(ti);
                    first = false;
                }
            }
        }

        /// <summary>
        /// A row is the font height plus 2, plus the font height plus 4 more for a caption; with a
        /// 13-pixel font a captioned row is 32 pixels and a plain row 15.
        /// </summary>
        public static int GetItemHeight(ThemeInfoObject groupTheme, Font font)
        {
            int h = 0;
            if (!string.IsNullOrEmpty(groupTheme.GroupName))
            {
                h += 4 + font.Height;
            }
            h += 1 + font.Height + 1;
            return h;
        }

        public static void MeasureItem(IList items, Font font, MeasureItemEventArgs e)
        {
            e.ItemHeight = GetItemHeight((ThemeInfoObject)items[e.Index], font);
        }

        public static void DrawItem(IList items, Font font, DrawItemEventArgs e)
        {
            // An index of -1 has no item to draw, so only the background and focus rectangle are
            // painted.
            ThemeInfoObject groupTheme = e.Index == -1 ? null : (ThemeInfoObject)items[e.Index];
            if (groupTheme == null)
            {
                e.DrawBackground();
                if ((e.State & DrawItemState.Focus) != 0)
                    System.Windows.Forms.ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
                return;
            }
            Rectangle rect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, 0);
            Rectangle bndGroup = Rectangle.Empty;
            // The caption band is drawn only in the drop-down list, not in the combo's edit area;
            // its area is then excluded from the clip so the background and text drawn later
            // cannot paint over it.
            if ((e.State & DrawItemState.ComboBoxEdit) == 0 && groupTheme != null && !string.IsNullOrEmpty(groupTheme.GroupName))
            {
                rect.Height = 4 + font.Height;
                e.Graphics.FillRectangle(SystemBrushes.Control, rect);
                bndGroup = Rectangle.Inflate(rect, 2, 2);
                using (Font boldFont = new Font(font, FontStyle.Bold))
                {   

                    TextRenderer.DrawText(e.Graphics, groupTheme.GroupName, boldFont, bndGroup, 
                        SystemColors.ControlText, TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | 
                        TextFormatFlags.VerticalCenter);
                }
                e.Graphics.ExcludeClip(rect);
            }

            Rectangle bounds = new Rectangle();
            bounds.X = e.Bounds.X;
            bounds.Y = rect.Bottom;
            bounds.Width = e.Bounds.Width;
            bounds.Height = e.Bounds.Height - rect.Height;
            // In the list, names are indented 5 pixels and that strip is clipped out, leaving it
            // unpainted by the selection background.
            if ((e.State & DrawItemState.ComboBoxEdit) == 0)
            {
                bounds.X += 5;
                bounds.Width -= 5;
                e.Graphics.ExcludeClip(new Rectangle(e.Bounds.X, rect.Bottom, 5, 
                    e.Bounds.Height - rect.Height));
            }
            e.DrawBackground();

            TextRenderer.DrawText(e.Graphics, groupTheme.Name, font, bounds, 
                (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : SystemColors.ControlText,
                TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);

            if ((e.State & DrawItemState.Focus) != 0)
                System.Windows.Forms.ControlPaint.DrawFocusRectangle(e.Graphics, bounds);
        }

        /// <summary>
        /// Returns null for an index outside the list.
        /// </summary>
        public static string GetString(IList items, int index)
        {
            if (index >= 0 && index < items.Count)
                return ((ThemeInfoObject)items[index]).Name;
            return null;
        }

        /// <summary>
        /// Case-sensitive exact match on Name; returns -1 for a null or empty string or when no row
        /// matches.
        /// </summary>
        public static int FindString(IList items, string s)
        {
            if (!string.IsNullOrEmpty(s))
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (string.Compare(((ThemeInfoObject)items[i]).Name, s) == 0)
                        return i;
                }
            }
            return -1;
        }
    }
}
