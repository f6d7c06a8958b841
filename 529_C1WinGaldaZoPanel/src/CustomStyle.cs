/*
 * Holds per-component overrides for font, font padding, fore color and alignment, and layers them
 * onto shared C1.Framework styles without changing the originals. The Get and Customize methods
 * clone the incoming style before writing to it. GetTextStyle is the exception: it returns its
 * input unchanged when nothing needs overriding and forceClone is false. Fonts are rescaled by the
 * panel's FontZoomFactor and cached per zoom value. Setting a property on a live instance makes
 * the owning component's element reapply its theme and mark itself dirty, while copies made by
 * Clone skip that notification.
 */
using System;
using C1.Framework;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.GaldaZoPanel
{
    internal class CustomStyle
    {
        InputComponent _component;
        Font _font;
        /// <summary>
        /// Color.Empty means no override, so GetForeColor and the Customize methods fall back to
        /// the caller's, panel's or theme's color.
        /// </summary>
        Color _foreColor = Color.Empty;
        /// <summary>
        /// NotSet on either axis leaves the base style's alignment untouched.
        /// </summary>
        InputContentAlignment _alignHorz, _alignVert;
        bool _fontPadding;

        /// <summary>
        /// Font built for _cachedFontZoom; it is reused only while that zoom equals the panel's
        /// current FontZoomFactor.
        /// </summary>
        private Font _cachedFont;
        /// <summary>
        /// Zero means no usable cache; the Font setter resets it so the next GetScaledFont rebuilds
        /// from the new font.
        /// </summary>
        private float _cachedFontZoom;

        /// <summary>
        /// Set only on copies made by Clone, so property changes on them never call back into the
        /// component.
        /// </summary>
        private bool _clonned;

        internal CustomStyle(InputComponent component)
        {
            _component = component;
        }

        #region Public Properties

        internal Font Font
        {
            get { return _font; }
            set
            {
                // An unchanged value returns early, so assigning it again neither clears the cache
                // nor reapplies the theme.
                if (value != Font)
                {
                    _font = value;
                    _cachedFontZoom = 0;
                    OnCustomStyleChanged();
                }
            }
        }

        internal bool FontPadding
        {
            get { return _fontPadding; }
            set
            {
                if (value != FontPadding)
                {
                    _fontPadding = value;
                    OnCustomStyleChanged();
                }
            }
        }

        internal Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                if (value != ForeColor)
                {
                    _foreColor = value;
                    OnCustomStyleChanged();
                }
            }
        }

        internal InputContentAlignment HorizontalAlign
        {
            get { return _alignHorz; }
            set
            {
                if (value != HorizontalAlign)
                {
                    _alignHorz = value;
                    OnCustomStyleChanged();
                }
            }
        }

        internal InputContentAlignment VerticalAlign
        {
            get { return _alignVert; }
            set
            {
                if (value != VerticalAlign)
                {
                    _alignVert = value;
                    OnCustomStyleChanged();
                }
            }
        }

        #endregion

        #region Internal Methods

        internal C1.Framework.Style GetElementStyle(XInputElement inputElement, C1.Framework.Style s)
        {
            // Cloned first so the shared style passed in is never modified.
            s = s.Clone();

            Padding pad = inputElement.InputComponent.Padding;
            // The component's WinForms Padding is copied field by field into the framework's
            // Thickness.
            s.Padding = new Thickness(pad.Left, pad.Top, pad.Right, pad.Bottom);

            if (HorizontalAlign != InputContentAlignment.NotSet)
                s.HorizontalAlignment = (C1.Framework.Alignment)HorizontalAlign;

            if (VerticalAlign != InputContentAlignment.NotSet)
                s.VerticalAlignment = (C1.Framework.Alignment)VerticalAlign;

            return s;
        }

        internal C1.Framework.Style GetTextStyle(C1.Framework.Style s, bool forceClone)
        {
            // Tracks whether s is already a private copy, so at most one clone is made however
            // many overrides apply; with no override and no forceClone the caller gets the
            // original instance back and must not modify it.
            bool clonned = false;

            if (forceClone)
            {
                s = s.Clone();
                clonned = true;
            }

            // font
            if (Font != null)
            {
                // do not touch the original style, clone
                if (!clonned)
                {
                    s = s.Clone();
                    clonned = true;
                }

                s.Font = GetScaledFont();
            }

            // font padding
            if (FontPadding)
            {
                // do not touch the original style, clone
                if (!clonned)
                {
                    s = s.Clone();
                    clonned = true;
                }

                s.FontPadding = true;
            }

            return s;
        }

        internal Color GetForeColor(Color foreColor)
        {
            // An empty override defers to the color the caller passes in.
            if (ForeColor.IsEmpty)
                return foreColor;

            return ForeColor;
        }

        /// <summary>
        /// Returns a clone of s with all Font and ForeColor properties set.
        /// </summary>
        internal C1.Framework.Style CustomizeStyle(C1.Framework.Style s)
        {
            s = s.Clone();

            // The base style and each state sub-style get the same overrides; CustomizeElements
            // skips sub-styles that are null.
            CustomizeElements(s);
            CustomizeElements(s.Hot);
            CustomizeElements(s.Pressed);
            CustomizeElements(s.HotPressed);
            CustomizeElements(s.Disabled);

            return s;
        }

        private void CustomizeElements(C1.Framework.Style s)
        {
            if (s != null)
            {
                if (Font != null)
                {
                    s.Font = GetScaledFont();
                }

                if (!ForeColor.IsEmpty)
                {
                    s.ForeColor = ForeColor;
                }

                if (FontPadding)
                {
                    s.FontPadding = true;
                }

                if (HorizontalAlign != InputContentAlignment.NotSet)
                {
                    s.HorizontalAlignment = (C1.Framework.Alignment)HorizontalAlign;
                }

                if (VerticalAlign != InputContentAlignment.NotSet)
                {
                    s.VerticalAlignment = (C1.Framework.Alignment)VerticalAlign;
                }
            }
        }

        internal C1.Framework.Style CustomizeTextStyle(InputTheme.StyleSet tss, XInputElement element, bool outer)
        {
            // outer selects the OuterText theme style, otherwise InnerText; the variable keeps the
            // outer name in both cases.
            C1.Framework.Style outerTextStyle = outer ? tss[CoreStyles.OuterText] : tss[CoreStyles.InnerText];
            outerTextStyle = outerTextStyle.Clone();

            // font
            if (Font != null)
            {
                Font font = GetScaledFont();

                outerTextStyle.Font = font;

                if (outerTextStyle.Disabled != null)
                {
                    // The disabled state gets the same font, so text keeps its size when the
                    // element is disabled.
                    outerTextStyle.Disabled.Font = font;
                }
            }

            // font padding
            if (FontPadding)
            {
                outerTextStyle.FontPadding = true;

                if (outerTextStyle.Disabled != null)
                {
                    outerTextStyle.Disabled.FontPadding = true;
                }
            }

            // color
            if (!ForeColor.IsEmpty)
            {
                // Color precedence is this override, then the panel's non-empty ForeColor,
                // otherwise the theme style's own color stays.
                outerTextStyle.ForeColor = this.ForeColor;
            }
            else
            {
                GaldaZoPanel panel = element.InputComponent.InputPanel;
                if (panel != null)
                {
                    if (!panel.ForeColor.IsEmpty)
                    {
                        outerTextStyle.ForeColor = panel.ForeColor;
                    }
                }
            }

            return outerTextStyle;
        }

        #endregion

        #region Cloning

        internal CustomStyle Clone()
        {
            // MemberwiseClone is shallow: the clone shares the component and Font instances and
            // starts with the same font cache.
            CustomStyle clone = (CustomStyle)this.MemberwiseClone();
            clone._clonned = true;
            return clone;
        }

        #endregion

        #region Private Methods

        private Font GetScaledFont()
        {
            // The unscaled font is returned when there is no panel, or when the zoom is 1 within
            // 1e-05 and no cache entry matches.
            Font font = _font;

            GaldaZoPanel panel = _component.InputPanel;
            if (panel != null)
            {
                float zoomFactor = panel.FontZoomFactor;

                // A cache hit needs an exact float match with the zoom used last time.
                if (_cachedFontZoom == zoomFactor)
                {
                    font = _cachedFont;
                }
                else if (Math.Abs(zoomFactor - 1.0f) > 1e-05f)
                {
                    // Size is rounded to three decimals; for example 9pt at zoom 1.333333 gives
                    // 11.999997, which rounds to 12.
                    float size = (float)(Math.Round(font.Size * zoomFactor * 1000) / 1000);
                    // Family, style, unit, character set and vertical flag are kept, and only the
                    // size changes.
                    font = new Font(font.FontFamily, size, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
                    _cachedFont = font;
                    _cachedFontZoom = zoomFactor;
                }
            }

            return font;
        }

        private void OnCustomStyleChanged()
        {
            if (!_clonned)
            {
                // The theme is reapplied before the element is marked dirty, so the new values are
                // already in its styles.
                _component.XInputElement.ReapplyTheme();
                _component.XInputElement.SetDirty();
            }
        }

        #endregion
    }
}
