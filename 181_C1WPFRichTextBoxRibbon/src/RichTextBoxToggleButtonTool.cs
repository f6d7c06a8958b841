using C1.WPF.RichTextBox.Documents;
using C1.WPF.Ribbon;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Base class for toggle button tool to perform a set of actions to the RichTextBox.<br/>
    /// The tool's IsChecked property indicates the state of the RichTextBox selection.<br/>
    /// When the tool is clicked, when the tool is checked, the RichTextBox selection
    /// will be set to some value, or if the tool is unchecked, the RichTextBox selection
    /// will be set to a different value.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class RichTextBoxToggleButtonTool<T> : C1ToggleButtonTool, IUpdateableTool
    {
        /// <summary>
        /// The value which when this tool is checked make the RichTextBox selection 
        /// look like. 
        /// </summary>
        protected abstract T CheckedValue { get; }

        /// <summary>
        /// The value which when this tool is unchecked, the RichTextBox selection 
        /// look like. 
        /// </summary>
        protected abstract T UnCheckedValue { get; }

        /// <summary>
        /// Gets or sets a value whether the tool is used to set RichTextElement's HorizontalAlignment and VerticalAlignment property or not.
        /// </summary>
        protected bool IsAlignTool { get; set; }

        /// <inheritdoc/>
        protected override void OnClick()
        {
            base.OnClick();
            // IsChecked already holds the state after the click, so a checked tool applies
            // CheckedValue and an unchecked one applies UnCheckedValue.
            ToggleButtonAction<T>.OnToggleButtonClick(RichTextBox, IsChecked.GetValueOrDefault() ? CheckedValue : UnCheckedValue, IsAlignTool, SetValue);
        }

        //abstract sets
        /// <summary>
        /// Sets the range's corresponding property (e.g. CharacterFormat) to the passed in value.
        /// </summary>
        protected abstract void SetValue(C1TextRange range, T value);

        //abstract gets
        /// <summary>
        /// Gets the run value from the passed in range, which is corresponding to the tool.
        /// </summary>
        /// <param name="range">The range to be operated.</param>
        /// <returns>The value of the tool's corresponding property.</returns>
        protected abstract T GetValue(C1TextRange range);

        /// <inheritdoc/>
        public virtual void Update()
        {
            // The tool is checked only when the helper finds CheckedValue in the selection. Any
            // other value, UnCheckedValue included, leaves it unchecked.
            IsChecked = ToggleButtonAction<T>.Update(RichTextBox, CheckedValue, IsAlignTool, GetValue);
        }

        /// <summary>
        /// Gets the RichTextBox that contains the tool.
        /// </summary>
        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxTool.RichTextBoxProperty); }
        }
    }
}
