using C1.Silverlight.RichTextBox.Resources;

namespace C1.Silverlight.RichTextBox
{
	/// <summary>
	/// Button that copies the current selection to the clipboard.
	/// </summary>
	public class C1CopyTool : C1ButtonTool
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public C1CopyTool()
			: base()
		{
			DefaultStyleKey = typeof(C1CopyTool);
            this.SetToolTip(C1_Silverlight_RichTextBox_Toolbar.Tools_Copy);
		}

        /// <summary>
        /// Performs the action of the tool on the text range.
        /// </summary>
        /// <param name="range">Range on which the changes are performed.</param>
        protected override void Do(Documents.C1TextRange range)
        {
            // Copies the editor's own selection; the range argument is not used.
            RichTextBox.ClipboardCopy();
        }
	}
}
