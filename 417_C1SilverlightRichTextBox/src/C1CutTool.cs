using C1.Silverlight.RichTextBox.Resources;

namespace C1.Silverlight.RichTextBox
{
	/// <summary>
	/// Button that cuts the selection, or only copies it when the editor is read-only.
	/// </summary>
	public class C1CutTool : C1ButtonTool
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public C1CutTool()
			: base()
		{
			DefaultStyleKey = typeof(C1CutTool);
            this.SetToolTip(C1_Silverlight_RichTextBox_Toolbar.Tools_Cut);
		}

        /// <summary>
        /// Performs the action of the tool on the text range.
        /// </summary>
        /// <param name="range">Range on which the changes are performed.</param>
        protected override void Do(Documents.C1TextRange range)
        {
            // A read-only editor must keep its text, so the click falls back to a copy.
            if (RichTextBox.IsReadOnly)
                RichTextBox.ClipboardCopy();
			else
				RichTextBox.ClipboardCut();
        }
	}
}
