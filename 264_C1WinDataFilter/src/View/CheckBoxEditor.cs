/*
 * Edits a boolean filter value with a check box and exposes it as an object through IValueEditor.
 * It takes its glyph styles and images from the enclosing FilterEditorNodeView instead of
 * DataFilterView.
 */
using C1.Framework;
using C1.Win.DataFilter.Styles;
using System;
using System.Drawing;

namespace C1.Win.DataFilter.View
{
    internal class CheckBoxEditor : CheckBoxElement, IValueEditor
    {
        public CheckBoxEditor() : base()
        {
            this.AutoWidth = true;
            this.AutoHeight = true;
            this.Style = new Style();
        }

        public object Value
        {
            get
            {
                return this.Checked;
            }

            set
            {
                // Anything that is not a boxed bool, null included, clears the check box.
                if (value is bool)
                {
                    this.Checked = (bool)value;
                }
                else
                {
                    this.Checked = false;
                }
            }
        }

        /// <summary>
        /// Raised from OnCheckedChanged on every change of Checked, including changes made through
        /// the Value setter.
        /// </summary>
        public event EventHandler ValueChanged;

        public void Dispose()
        {
        }

        protected override void OnCheckedChanged()
        {
            base.OnCheckedChanged();
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ApplyStyle(FilterEditorTheme theme)
        {
            theme.CheckBox.ApplyToStyle(this.Style);
            // The first child gets the glyph part of the theme, as in CheckBoxElement.
            theme.CheckBox.Glyph.ApplyToStyle(Children[0].Style);
            // Vertical centring is set after the theme, so the theme cannot override it.
            this.Style.VerticalAlignment = Alignment.Center;
        }

        /// <summary>
        /// The cast requires the theme passed in to be a FilterEditorTheme.
        /// </summary>
        public override void ApplyStyle(BaseTheme theme)
        {
            ApplyStyle((FilterEditorTheme)theme);
        }

        /// <summary>
        /// The glyph is chosen the same way as in the base class, but the image comes from the
        /// enclosing FilterEditorNodeView, so the editor works outside the filter panel.
        /// </summary>
        protected override Image GetCheckboxImage()
        {
            GetGlyphStyle(out var glyphState, out var backColor, out var borderColor, out var innerColor);
            return ((FilterEditorNodeView)GetParentOfType(typeof(FilterEditorNodeView))).GetImage(glyphState, backColor, borderColor, innerColor);
        }

        protected override void InitCheckBoxStyles(out BaseItemStyle checkedStyle, out BaseItemStyle indeterminateStyle, out BaseItemStyle uncheckedStyle)
        {
            // Overrides the source of glyph styles, which GetGlyphStyle in the base class reads.
            var theme = ((FilterEditorNodeView)GetParentOfType(typeof(FilterEditorNodeView))).Theme;
            checkedStyle = theme.CheckBox.Glyph.Checked;
            indeterminateStyle = theme.CheckBox.Glyph.Indeterminate;
            uncheckedStyle = theme.CheckBox.Glyph.Unchecked;
        }

        bool IValueEditor.Enabled 
        { 
            get => Enabled;
            set => Enabled = value;
        }
    }
}
