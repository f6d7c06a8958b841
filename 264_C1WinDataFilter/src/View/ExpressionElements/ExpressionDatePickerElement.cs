/*
 * Adapts the date picker to the expression editor, exposing Value and Enabled through IValueEditor
 * and applying the filter editor theme. Theme, arrow glyph and calendar settings all come from the
 * nearest FilterEditorNodeView ancestor, so the element has to sit under one before styling,
 * theming or opening the calendar. The selectable date range is the full range of DateTime.
 */
using C1.DataFilter;
using C1.Framework;
using C1.Win.DataFilter.Styles;
using System;
using System.Drawing;

namespace C1.Win.DataFilter.View.ExpressionElements
{
    /// <summary>
    /// Wrapper around <see cref="DatePickerElement"/> for using in expression editor that implements <see cref="IValueEditor"/> and <see cref="IElementWithTheme"/> interfaces.
    /// </summary>
    internal class ExpressionDatePickerElement : DatePickerElement, IValueEditor, IElementWithTheme
    {
        /// <summary>
        /// Creates an instance of <see cref="ExpressionDatePickerElement"/> class.
        /// </summary>
        public ExpressionDatePickerElement() : base("")
        { }

        /// <summary>
        /// <see cref="Styles.FilterEditorTheme"/> object that was applied to the editor.
        /// </summary>
        protected FilterEditorTheme Theme
        {
            get
            {
                // Looked up from the nearest FilterEditorNodeView ancestor on every read rather
                // than stored.
                return (FilterEditorTheme)((FilterEditorNodeView)GetParentOfType(typeof(FilterEditorNodeView))).Theme;
            }
        }

        #region IValueEditor implementation

        object IValueEditor.Value
        {
            get
            {
                return this.Value;
            }
            set
            {
                // Any value that is not a DateTime, including null, is replaced by the current
                // date and time.
                if (value is DateTime)
                {
                    this.Value = (DateTime)value;
                }
                else
                {
                    this.Value = DateTime.Now;
                }
            }
        }

        #endregion IValueEditor implementation

        #region InputElement overrides

        // 1. Update style - update arrows
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            // Arrow colours come from the target element's state; only the style named
            // "DropDownButton" gets the spin-arrow glyph and reports itself handled, all others go
            // to the base class.
            GetArrowStyle(targetElement, out Color backColor, out Color borderColor, out Color innerColor);
            if (ds.Name == "DropDownButton")
            {
                var view = (FilterEditorNodeView)GetParentOfType(typeof(FilterEditorNodeView));
                ds.BackImage = view.GetImage(Glyphs.SpinArrowDown, backColor, borderColor, innerColor, GlyphSize.Small);

                return true;
            }

            return base.UpdateStyle(ds, targetElement);
        }

        private void GetArrowStyle(Element arrow, out Color backColor, out Color borderColor, out Color innerColor)
        {
            // Pressed wins over hot, so an arrow that is both pressed and hovered gets the Pressed
            // style.
            Style style;
            // update
            if (arrow.IsPressed)
            {
                style = Theme.Editor.Arrow.Pressed.GetStyle();
            }
            else if (arrow.IsHot)
            {
                style = Theme.Editor.Arrow.Hot.GetStyle();
            }
            else
            {
                style = Theme.Editor.Arrow.GetStyle();
            }
            // Back, border and fore colours of the style become the glyph's back, border and inner
            // colours.
            backColor = style.BackColor;
            borderColor = style.BorderColor;
            innerColor = style.ForeColor;
        }

        #endregion InputElement overrides

        #region IElementWithTheme implementation

        public void ApplyStyle(FilterEditorTheme theme)
        {
            // Each state style gets the base Editor settings first and its state settings second,
            // so state values override; missing state styles are created first.
            theme.Editor.ApplyToStyle(Style);
            if (Style.Hot == null)
            {
                Style.Hot = new Style();
            }
            theme.Editor.ApplyToStyle(Style.Hot);
            theme.Editor.Hot.ApplyToStyle(Style.Hot);

            if (Style.Pressed == null)
            {
                Style.Pressed = new Style();
            }
            theme.Editor.ApplyToStyle(Style.Pressed);
            theme.Editor.Selected.ApplyToStyle(Style.Pressed);

            if (Style.HotPressed == null)
            {
                Style.HotPressed = new Style();
            }
            theme.Editor.ApplyToStyle(Style.HotPressed);
            theme.Editor.HotSelected.ApplyToStyle(Style.HotPressed);

            if (Style.Disabled == null)
            {
                Style.Disabled = new Style();
            }
            theme.Editor.ApplyToStyle(Style.Disabled);
            theme.Editor.Disabled.ApplyToStyle(Style.Disabled);

            // The base theming runs only after all state styles are filled in.
            base.ApplyStyle(theme);
        }

        public override void ApplyStyle(C1.Win.C1Themes.BaseTheme baseTheme)
        {
            // The base theme must be a FilterEditorTheme; the direct cast throws
            // InvalidCastException for any other type.
            ApplyStyle((FilterEditorTheme)baseTheme);
        }
        #endregion IElementWithTheme implementation

        protected override void ReapplyTheme()
        {
            // Re-theming uses the provider of the theme found on the ancestor node view.
            ApplyTheme(Theme.GetThemeProvider());
        }

        // create CalendarPopup
        protected override CalendarSettings GetCalendarSettings()
        {
            // Calendar settings come from the ancestor node view.
            return ((FilterEditorNodeView)GetParentOfType(typeof(FilterEditorNodeView))).GetCalendarSettings();
        }

        protected override DateTime GetMaxDate()
        {
            return DateTime.MaxValue; 
        }

        protected override DateTime GetMinDate()
        {
            return DateTime.MinValue;
        }

        #region IValueEditor Members

        /// <summary>
        /// Explicit interface pass-through to the element's own Enabled.
        /// </summary>
        bool IValueEditor.Enabled
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }

        #endregion
    }
}
