using C1.Xaml.RichTextBox.Documents;
using System;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Represents a tool to apply decimal list style to the selected paragraph of text in a <see cref="C1RichTextBox" />.
	/// </summary>
	public class C1NumberingMenuTool : C1ListMenuTool
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1NumberingMenuTool"/> class.
		/// </summary>
		public C1NumberingMenuTool()
		{
			this.DefaultStyleKey = typeof(C1NumberingMenuTool);
			// Only the marker style differs from the base list tool; decimal markers give a
			// numbered list.
			this.MarkerStyle = TextMarkerStyle.Decimal;
		}
	}
}
