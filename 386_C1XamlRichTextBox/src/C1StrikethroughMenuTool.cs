using C1.Xaml.RichTextBox.Documents;
using Windows.Storage;
using Windows.UI.Xaml.Media.Imaging;
using C1.Silverlight.RichTextBox.Resources;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// A toggle toolbar tool that lets the user to change the Strikethrough state
	/// on the selected text that the user made in the C1RichTextBox.
	/// </summary>
	public class C1StrikethroughMenuTool : C1ToggleMenuTool
	{
		C1TextDecorationCollection _effectiveValue;
		/// <summary>
		/// Creates a new instance of C1StrikethroughMenuTool.
		/// </summary>
		public C1StrikethroughMenuTool() : base()
		{
			this.DefaultStyleKey = typeof(C1StrikethroughMenuTool);
		}
		/// <summary>
		/// Performs the tool's action.
		/// </summary>
		/// <param name="range">The range to apply the tool's action.</param>
		protected override void SetValue(C1TextRange range)
		{
			C1StrikethroughAction.SetValue(range,_effectiveValue);
		}
		/// <summary>
		/// Determines tool's effective value.
		/// </summary>
		protected override void SetEffectiveValue()
		{
			_effectiveValue = (this.IsChecked)
					? null
					: C1TextDecorations.Strikethrough;
		}
		/// <summary>
		/// Updates the status of the tool.
		/// </summary>
		public override void Update()
		{
			this.IsChecked = C1StrikethroughAction.Update(this.RichTextBox, null);
			SetEffectiveValue();
		}
	}
}
