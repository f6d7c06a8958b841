using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// The masked text box's element: a Windows Forms MaskedTextBox hosted in the panel, under the name its
    /// component (InputMaskedTextBox) gives it. Written from that caller.
    /// </summary>
    internal class MaskedTextBoxElement : XInputElement
    {
        private ControlHostElement _hostElement;
        private MaskedTextBox _maskedTextBox;

        internal MaskedTextBoxElement(InputMaskedTextBox inputMaskedTextBox)
            : base(inputMaskedTextBox)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _maskedTextBox = new MaskedTextBox();
            _maskedTextBox.BorderStyle = BorderStyle.None;
            _hostElement = new ControlHostElement(_maskedTextBox);
            Children.Add(_hostElement);
        }

        /// <summary>The hosted control.</summary>
        internal MaskedTextBox MaskedTextBox
        {
            get { return _maskedTextBox; }
        }

        internal override Element ContentElement
        {
            get { return _hostElement; }
        }

        internal string Text
        {
            get { return _maskedTextBox.Text; }
            set { _maskedTextBox.Text = value; }
        }

        internal HorizontalAlignment TextAlign
        {
            get { return _maskedTextBox.TextAlign; }
            set { _maskedTextBox.TextAlign = value; }
        }

        internal override void OnReadOnlyChanged()
        {
            base.OnReadOnlyChanged();
            _maskedTextBox.ReadOnly = ReadOnly;
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            CustomMode = true;
            UpdateHW();
            CustomStyle cs = InputComponent.Style;
            Style = cs.GetElementStyle(this, xss[XCoreStyles.BoxElement]);
            _hostElement.Style = cs.GetTextStyle(xss[XElementStyles.TextBoxElement], true);
        }

        internal override void ApplyTheme(InputTheme.StyleSet tss)
        {
            CustomMode = false;
            UpdateHW();
            CustomStyle cs = InputComponent.Style;
            Style = cs.CustomizeStyle(tss[CoreStyles.OuterElement]);
            _hostElement.Style = cs.GetTextStyle(tss[CoreStyles.TextBoxElement], true);
        }
    }
}
