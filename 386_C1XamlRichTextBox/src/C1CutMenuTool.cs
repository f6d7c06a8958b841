using C1.Xaml;
using C1.Xaml.RichTextBox;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// MenuTool to cut the selected text.
	/// </summary>
	public class C1CutMenuTool : C1MenuTool
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1CutMenuTool"/> class.
		/// </summary>
		public C1CutMenuTool()
		{
			// Looks up this type's own default style, not the base tool's style.
			this.DefaultStyleKey = typeof(C1CutMenuTool);
		}

		/// <summary>
		/// Performs the operation with the specified text range.
		/// </summary>
		/// <param name="range">The specified text range.</param>
		protected override void Do(C1TextRange range)
		{
			// The range argument is ignored; the cut acts on the editor's current selection.
			C1CutAction.Do(this.RichTextBox);
		}
	}
}
