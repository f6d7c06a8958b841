using System.Drawing;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// The element of a combo box's option in the drop-down list: a text cell (InputOptionElement) that the
    /// popup form hit-tests, highlights and picks. Written from its callers (XInputComboBox, ComboBoxPopupForm).
    /// </summary>
    internal class XInputOption : XInputElement
    {
        private InputOptionElement _optionElement;

        internal XInputOption(InputOption inputOption)
            : base(inputOption)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _optionElement = new InputOptionElement(this);
            Children.Add(_optionElement);
        }

        internal override Element ContentElement
        {
            get { return _optionElement; }
        }

        /// <summary>The option's text (its component's).</summary>
        internal string Text
        {
            get { return InputComponent.Text; }
        }

        /// <summary>Shows the option highlighted (the list's current option) or not.</summary>
        internal void SetHighlighted(bool highlighted)
        {
            _optionElement.IsHot = highlighted;
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            CustomStyle cs = InputComponent.Style;
            Style = cs.GetElementStyle(this, xss[XCoreStyles.SpreadContents]);
            _optionElement.Style = cs.GetTextStyle(xss[XElementStyles.OptionElement], true);
            _optionElement.Text = Text;
        }

        internal override void ApplyTheme(InputTheme.StyleSet tss)
        {
            CustomStyle cs = InputComponent.Style;
            Style = cs.CustomizeStyle(tss[ComboBoxStyles.OptionOuter]);
            _optionElement.Style = cs.GetTextStyle(tss[ComboBoxStyles.OptionElement], true);
            _optionElement.Text = Text;
        }
    }

    /// <summary>The hit-testable text cell of an option in the drop-down list.</summary>
    internal class InputOptionElement : TextElement
    {
        private readonly XInputOption _owner;

        internal InputOptionElement(XInputOption owner)
        {
            _owner = owner;
            HitTestable = true;
        }

        /// <summary>The option the cell shows.</summary>
        internal XInputOption Owner
        {
            get { return _owner; }
        }
    }
}
