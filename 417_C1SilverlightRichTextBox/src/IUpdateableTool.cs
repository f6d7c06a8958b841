namespace C1.Silverlight.RichTextBox
{
    /// <summary>
    /// Defines an interface that should be implemented by 
    /// <see cref="C1RichTextTool"/>, that supports complex tests on applicability of some action.
    /// </summary>
    public interface IUpdateableTool
    {
        /// <summary>
        /// This methed is called when it's needed to update the visual state of the tool.
        /// The redefined method should evaluate 
        /// if the tool can do the action when the method is called
        /// and calls <see cref="C1RichTextTool.ChangeVisualState"/> passing respective value
        /// when the state of the tool should be changed.
        /// </summary>
        void Update();
    }
}
