/*
 * Check box used by the filter panel. Its glyph is a generated image whose shape and colours
 * follow the check state and the pressed or hot state. GetGlyphStyle picks the glyph and colours
 * from the three styles given by the overridable InitCheckBoxStyles, and GetCheckboxImage asks the
 * enclosing view to draw them. Subclasses change where styles and images come from by overriding
 * those two methods. Check-state changes are passed on through the CheckedChanged event.
 */
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Styles;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DataFilter.View
{
    internal class CheckBoxElement : CheckButtonElement
    {
        private TextElement _textElement;

        public CheckBoxElement() : base()
        {
            this.HitTestable = true;
            this.CheckBoxIndex = 0;
            this.Style = new Style();
            // Children[0] is the element that receives the glyph style here and in ApplyStyle.
            this.Children[0].Style = new Style();
            _textElement = GetTextElement(true);
            // FontPadding is set again in ApplyStyle.
            _textElement.Style = new Style() { FontPadding = true };
        }

        /// <summary>
        /// A get-only auto-property with no setter or initialiser, so it is false here; an override
        /// makes GetGlyphStyle pick radio glyphs.
        /// </summary>
        public virtual bool IsRadio { get; }

        /// <summary>
        /// Casts HostControl to XView to bring the focused check box into view.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            ((XView)HostControl).ScrollIntoView(this);
        }

        protected override Image GetCheckboxImage()
        {
            GetGlyphStyle(out var glyphState, out var backColor, out var borderColor, out var innerColor);
            return ((DataFilterView)GetParentOfType(typeof(DataFilterView))).GetImage(glyphState, backColor, borderColor, innerColor);
        }

        public event EventHandler CheckedChanged;
        protected override void OnCheckedChanged()
        {
            base.OnCheckedChanged();
            CheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The check box and glyph parts of the theme go onto this element and its first child.
        /// Vertical centring is forced after the theme, and SetDirty asks for a new layout.
        /// </summary>
        public virtual void ApplyStyle(BaseTheme theme)
        {
            var dataFilterTheme = (theme as DataFilterTheme);
            dataFilterTheme.CheckBox.ApplyToStyle(this.Style);
            dataFilterTheme.CheckBox.Glyph.ApplyToStyle(Children[0].Style);
            this.Style.VerticalAlignment = Alignment.Center;
            _textElement.Style.FontPadding = true;
            SetDirty(true);
        }


        /// <summary>
        /// Reads the glyph styles from the enclosing DataFilterView's theme; subclasses point this
        /// at another view.
        /// </summary>
        protected virtual void InitCheckBoxStyles(out BaseItemStyle checkedStyle, out BaseItemStyle indeterminateStyle, out BaseItemStyle uncheckedStyle)
        {
            var theme = ((DataFilterView)GetParentOfType(typeof(DataFilterView))).Theme;
            checkedStyle = theme.CheckBox.Glyph.Checked;
            indeterminateStyle = theme.CheckBox.Glyph.Indeterminate;
            uncheckedStyle = theme.CheckBox.Glyph.Unchecked;
        }


        /// <summary>
        /// Example: a checked box under the mouse but not pressed takes checkedStyle.Hot and
        /// Glyphs.CheckBoxCheckedHot, or RadioCheckedHot when IsRadio is true. Pressed is tested
        /// before hot.
        /// </summary>
        protected void GetGlyphStyle(out Glyphs glyphState, out Color backColor, out Color borderColor, out Color innerColor)
        {
            Style glyphStyle;
            InitCheckBoxStyles(out var checkedStyle, out var indeterminateStyle, out var uncheckedStyle);
            switch (this.CheckState)
            {
                case CheckState.Checked:
                {
                    if (IsPressed) { glyphStyle = checkedStyle.Pressed.GetStyle(); glyphState = IsRadio ? Glyphs.RadioCheckedPressed : Glyphs.CheckBoxCheckedPressed; }
                    else if (IsHot) { glyphStyle = checkedStyle.Hot.GetStyle(); glyphState = IsRadio ? Glyphs.RadioCheckedHot : Glyphs.CheckBoxCheckedHot; }
                    else { glyphStyle = checkedStyle.GetStyle(); glyphState = IsRadio ? Glyphs.RadioChecked : Glyphs.CheckBoxChecked; }
                }
                break;
                // The indeterminate state has no radio variant, so radio elements also get the
                // check-box glyphs in this state.
                case CheckState.Indeterminate:
                {
                    if (IsPressed) { glyphStyle = indeterminateStyle.Pressed.GetStyle(); glyphState = Glyphs.CheckBoxIndeterminatePressed; }
                    else if (IsHot) { glyphStyle = indeterminateStyle.Hot.GetStyle(); glyphState = Glyphs.CheckBoxIndeterminateHot; }
                    else { glyphStyle = indeterminateStyle.GetStyle(); glyphState = Glyphs.CheckBoxIndeterminate; }
                }
                break;
                // Every state other than Checked or Indeterminate is drawn as unchecked.
                default: // unchecked
                {
                    if (IsPressed) { glyphStyle = uncheckedStyle.Pressed.GetStyle(); glyphState = IsRadio ? Glyphs.RadioUncheckedPressed : Glyphs.CheckBoxUncheckedPressed; }
                    else if (IsHot) { glyphStyle = uncheckedStyle.Hot.GetStyle(); glyphState = IsRadio ? Glyphs.RadioUncheckedHot : Glyphs.CheckBoxUncheckedHot; }
                    else { glyphStyle = uncheckedStyle.GetStyle(); glyphState = IsRadio ? Glyphs.RadioUnchecked : Glyphs.CheckBoxUnchecked; }
                }
                break;
            }
            backColor = glyphStyle.BackColor;
            borderColor = glyphStyle.BorderColor;
            // The chosen style's fore colour becomes the colour of the inner mark.
            innerColor = glyphStyle.ForeColor;
        }
    }
}
