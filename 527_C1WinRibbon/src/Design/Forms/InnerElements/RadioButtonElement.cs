/*
 * Check button drawn as a radio. Its glyph comes from the cached images of the enclosing
 * SizeFilterPanel, so it must sit inside one. A click on an already checked item does nothing, so
 * clicking can only turn it on. Unchecking the other radios is left to the panel's CheckedChanged
 * handler.
 */
using C1.Framework;
using System;
using System.Drawing;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
    internal class RadioButtonElement : CheckButtonElement
    {
        private readonly TextElement _textElement;

        internal RadioButtonElement()
        {
            HitTestable = true;
            CheckBoxIndex = 0;
            Style = new Style()
            {
                VerticalAlignment = Alignment.Near
            };
            Children[0].Style = new Style();
            _textElement = GetTextElement(true);
            _textElement.Style = new Style()
            {
                FontPadding = true
            };
        }

        public string Label
        {
            get { return _textElement.Text; }
            set { _textElement.Text = value; }
        }

        public event EventHandler CheckedChanged;
        protected override void OnCheckedChanged()
        {
            base.OnCheckedChanged();
            CheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnClick()
        {
            if (!Checked)
                base.OnClick();
        }

        public override Image GetCheckboxImage(CheckBoxState state)
        {
            // Found by walking up the parent chain; all radios in one panel share the same glyph
            // images for each state.
            var filterPanel = (SizeFilterPanel)GetParentOfType(typeof(SizeFilterPanel));
            return filterPanel.GetRadioImage(state);
        }
    }
}
