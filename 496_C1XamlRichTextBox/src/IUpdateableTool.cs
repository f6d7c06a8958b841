namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Provides the Update methods that help to reflect the view of tool with change of state of RichTextBox.
    /// </summary>
    public interface IUpdateableTool
    {
        /// <summary>
        /// Called to bring the tool's checked or enabled state in line with the current editor
        /// state.
        /// </summary>
        void Update();
    }

}
