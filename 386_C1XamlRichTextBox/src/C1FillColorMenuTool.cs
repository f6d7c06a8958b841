using C1.Xaml.RichTextBox.Documents;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using C1.Silverlight.RichTextBox.Resources;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// A toolbar command that lets the user to set background of selected text.
	/// </summary>
	public class C1FillColorMenuTool : C1ApplyColorMenuTool
	{
		/// <summary>
		/// Creates new instance of C1FillColorMenuTool.
		/// </summary>
		public C1FillColorMenuTool()
		{
			this.DefaultStyleKey = typeof(C1FillColorMenuTool);
			this.Tag = new SolidColorBrush(Colors.Blue);
			this.Header = new C1ApplyColorMenuToolHeader()
			{
				Text = C1Localizer.GetString(Windows.ApplicationModel.Resources.Core.ResourceManager.Current.MainResourceMap.GetSubtree("C1_Silverlight_RichTextBox_Toolbar"), "Tools_FillColor_Header", C1.Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_FillColor_Header),
				Color = this.Tag as Brush,
			};
		}
		/// <summary>
		/// Perform the tool's action on the given range.
		/// </summary>
		/// <param name="range">Text range.</param>
		/// <param name="brush">Brush to use.</param>
		protected override void SetValue(C1TextRange range, Brush brush)
		{
			C1ParagraphColorAction.Do(range, brush);
		}
	}
}
