using C1.Silverlight.RichTextBox.Resources;

namespace C1.Silverlight.RichTextBox
{
	/// <summary>
	/// Button that pastes clipboard content into the editor.
	/// </summary>
	public class C1PasteTool : C1ButtonTool
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public C1PasteTool()
			: base()
		{
			DefaultStyleKey = typeof(C1PasteTool);
            this.SetToolTip(C1_Silverlight_RichTextBox_Toolbar.Tools_Paste);
		}
        /// <summary>
        /// Performs the action of the tool on the text range.
        /// </summary>
        /// <param name="range">Range on which the changes are performed.</param>
        protected override void Do(Documents.C1TextRange range)
        {
			// Pasting into a read-only editor is skipped, and the click then does nothing.
			if(!RichTextBox.IsReadOnly)
				RichTextBox.ClipboardPaste();
        }
	}
}
