/*
 * Holds an exception type that carries only a message, and a glyph store that finds the image for
 * each tree or check glyph. A lookup tries the instance's own custom images first, then a static
 * table of visual-style images, then a static table of images loaded from PNG resources named
 * after the enum value. Every instance shares both static tables, and each table is filled on
 * first request; custom images belong to one instance. Setting a glyph changes only the custom
 * table and notifies the model's views. UpdateGlyphs drops the theme table so the next lookup
 * rebuilds it.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using C1.Win.BrateTra.Util;

// disable "obsolete" warnings
#pragma warning disable 618

namespace C1.Win.BrateTra
{
    public class ExpressionException : Exception
    {
        public ExpressionException(string message) : base(message)
        { }
    }
    #region Glyphs

    /// <summary>
    /// Provides members for getting and setting glyphs used on tree and check
    /// buttons in the <see cref="BrateTraBase"/> control.
    /// </summary>
    public class GridGlyphs
    {
        private GridModel _gridModel;
        private static Hashtable _sharedGlyphs = new Hashtable();
        private static Hashtable _sharedThemeGlyphs = null;
        private Hashtable _customGlyphs = null;
        private object _thisLock = new object();

        internal GridGlyphs(GridModel gridModel)
        {
            _gridModel = gridModel;
        }

        /// <summary>
        /// Gets or sets an image glyph that used for the <paramref name="glyph"/> value.
        /// </summary>
        public Image this[GlyphEnum glyph]
        {
            get
            {
                return GetGlyph(glyph);
            }
            set
            {
                SetGlyph(glyph, value);
            }
        }

        /// <summary>
        /// A null from one level falls through to the next, so a custom image overrides a theme
        /// image, which overrides the resource image.
        /// </summary>
        private Image GetGlyph(GlyphEnum glyph)
        {
            Image img = GetCustomGlyph(glyph);
            if (img != null) return img;

            img = GetSharedThemeGlyph(glyph);
            if (img != null) return img;

            return GetSharedGlyph(glyph);
        }

        internal Image GetCustomGlyph(GlyphEnum glyph)
        {
            var h = _customGlyphs;
            if (h == null) return null;

            if (!h.Contains(glyph)) return null;

            return h[glyph] as Image;
        }

        private Image GetSharedThemeGlyph(GlyphEnum glyph)
        {
            BuildSharedThemeGlyphsIfNeeded();

            var h = _sharedThemeGlyphs;
            if (h == null) return null;

            if (!h.Contains(glyph)) return null;

            return h[glyph] as Image;
        }

        /// <summary>
        /// While the model or its view is missing, the table stays null and lookups fall through to
        /// resource images. The second null check inside the lock stops a second build after a wait
        /// on the lock. With visual styles off, the table is left empty, so every theme lookup
        /// returns null.
        /// </summary>
        private void BuildSharedThemeGlyphsIfNeeded()
        {
            if (_gridModel == null || _gridModel.View == null)
                return;

            if (_sharedThemeGlyphs != null)
                return;

            lock (_thisLock)
            {
                if (_sharedThemeGlyphs != null)
                    return;

                _sharedThemeGlyphs = new Hashtable();

                if (!Application.RenderWithVisualStyles)
                    return;

                var h = _sharedThemeGlyphs;
                h[GlyphEnum.Checked] = XpTheme.GetCheckboxGlyph(GlyphEnum.Checked);
                h[GlyphEnum.Unchecked] = XpTheme.GetCheckboxGlyph(GlyphEnum.Unchecked);
                h[GlyphEnum.Grayed] = XpTheme.GetCheckboxGlyph(GlyphEnum.Grayed);
                h[GlyphEnum.Collapsed] = XpTheme.GetTreeGlyph(GlyphEnum.Collapsed);
                h[GlyphEnum.Expanded] = XpTheme.GetTreeGlyph(GlyphEnum.Expanded);
            }
        }

        private Image GetSharedGlyph(GlyphEnum glyph)
        {
            Image img = null;
            Hashtable h = _sharedGlyphs;
            if (h != null && h.Contains(glyph))
            {
                img = h[glyph] as Image;
                if (img != null)
                    return img;
            }

            lock (_thisLock)
            {
                if (h != null)
                {
                    if (h.Contains(glyph))
                    {
                        img = h[glyph] as Image;
                        if (img != null)
                            return img;
                    }

                    // Loads the image on first request, e.g. GlyphEnum.Expanded reads
                    // "Expanded.png", and caches it so later calls return it before taking the
                    // lock.
                    img = new Bitmap(GridModel.GetResourceStream(glyph.ToString() + ".png"));
                    h[glyph] = img;
                }
            }

            return img;
        }

        /// <summary>
        /// The custom table is created only when a non-null image is stored; passing null removes
        /// the entry so the glyph reverts to the theme or resource image.
        /// </summary>
        internal void SetGlyph(GlyphEnum glyph, Image img)
        {
            if (_customGlyphs == null && img != null)
                _customGlyphs = new Hashtable();

            var h = _customGlyphs;
            if (img != null)
            {
                h[glyph] = img;
            }
            else if (h != null)
            {
                if (h.Contains(glyph))
                    h.Remove(glyph);
            }

            if (_gridModel != null)
            {
                _gridModel.NotifyViews(GridChangedTypeEnum.GridChanged);
            }
        }

        /// <summary>
        /// The next theme lookup rebuilds the table from the current visual style setting.
        /// </summary>
        internal void UpdateGlyphs()
        {
            lock (_thisLock)
            {
                _sharedThemeGlyphs = null;
            }
        }
    }
    #endregion
}
