using C1.Xaml.RichTextBox.Documents;
using Windows.System;

namespace C1.Xaml.RichTextBox
{
    ///  <summary>
    ///  Represents the main menu menu tool, for underlining text.
    ///  </summary>
    public class C1UnderlineMenuTool : C1ToggleMenuTool
    {
        /// <summary>
        /// Holds the decoration the next click applies: null when the selection is already
        /// underlined, so a click removes it, otherwise Underline.
        /// </summary>
        C1TextDecorationCollection _effectiveValue;

        ///  <summary>
        ///  Initializes the new instance of <see cref="C1UnderlineMenuTool"/>.
        ///  </summary>
        public C1UnderlineMenuTool()
        {
            DefaultStyleKey = typeof(C1UnderlineMenuTool);
        }

        /// <inheritdoc cref="C1ToggleMenuTool.SetValue(C1TextRange)"/>
        protected override void SetValue(C1TextRange range)
        {
            C1UnderlineAction.SetValue(range, _effectiveValue);
        }

        /// <inheritdoc cref="C1ToggleMenuTool.SetEffectiveValue()"/>
        protected override void SetEffectiveValue()
        {
            // Inverts the current state, so a click toggles. The value must be recomputed whenever
            // IsChecked changes, or SetValue applies a stale decoration.
            if (IsChecked == true)
            {
                _effectiveValue = null;
            }
            else
            {
                _effectiveValue = C1TextDecorations.Underline;
            }
        }

        /// <summary>
        /// Updates the state of menu tools.
        /// </summary>
        public override void Update()
        {
            // Reads the underline state of the selection first, then derives the value to apply
            // from it; swapping these two steps would base the toggle on the previous state.
            IsChecked = C1UnderlineAction.Update(RichTextBox, null);
            SetEffectiveValue();
        }
    }
}
