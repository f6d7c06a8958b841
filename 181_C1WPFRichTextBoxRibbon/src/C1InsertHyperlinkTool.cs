using C1.WPF.RichTextBox.Documents;
using C1.WPF.RichTextBox.Ribbon.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
	/// <summary>
	/// Represents a tool that provides a button that shows a hyperlink dialog to insert a hyperlink at the selected text.
	/// </summary>
	public class C1InsertHyperlinkTool : RichTextBoxButtonTool
	{
		#region Ctors

		/// <summary>
		/// Creates a new instance of the <see cref="C1InsertHyperlinkTool"/> class.
		/// </summary>
		public C1InsertHyperlinkTool()
		{
			// Style lookup uses this exact type rather than the base tool's style.
			DefaultStyleKey = typeof(C1InsertHyperlinkTool);
			this.UpdateLabel();
		}
		#endregion

		#region implemented abstract members of ButtonTool
		/// <summary>
		/// Update the label of C1InsertHyperlinkTool when RichTextBox language changed 
		/// </summary>
		public override void UpdateLabel()
		{
			Label = Ribbon.Resources.Resources.Insert_InsertHyperlink;
			Description = Ribbon.Resources.Resources.Insert_InsertHyperlink;
		}
		#endregion

		/// <summary>
		/// Shows a hyperlink dialog allowing the user to enter a URL for a hyperlink.
		/// </summary>
		protected override void OnClick()
		{
			// The tool passes itself as the options argument. The action casts it to UIElement as
			// the owner of the error box, so it must stay a UIElement.
			C1InsertHyperlinkAction.Do(RichTextBox, TrimRuns, this);
		}

		/// <summary>
		/// Does nothing; the hyperlink is applied through the dialog shown by <see cref="OnClick"/>.
		/// </summary>
		protected override void Do(C1TextRange range)
		{
		}
	}
}
