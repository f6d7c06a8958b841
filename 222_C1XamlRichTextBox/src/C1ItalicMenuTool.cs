using C1.Xaml.RichTextBox.Documents;
using System;
using System.Linq;
using Windows.UI.Text;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Represents a toggle menu tool to manage italic in document.
	/// </summary>
	public class C1ItalicMenuTool : C1ToggleMenuTool
	{
		/// <summary>
		/// Null until the first SetEffectiveValue call; SetValue writes it to the range as is.
		/// </summary>
		private FontStyle? _effectiveValue = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ItalicMenuTool"/> class.
		/// </summary>
		public C1ItalicMenuTool()
		{
			this.DefaultStyleKey = typeof(C1ItalicMenuTool);
		}

		/// <summary>
		/// Set effective value to use in application logic.
		/// </summary>
		protected override void SetEffectiveValue() 
		{
			// A checked tool turns italic off and an unchecked one turns it on, so each click
			// toggles the style.
			_effectiveValue = this.IsChecked ? FontStyle.Normal : FontStyle.Italic;
		}

		/// <summary>
		/// Perform action in RichTextBox on tool click.
		/// </summary>
		/// <param name="range">The range on which the tool is to perform.</param>
		protected override void SetValue(C1TextRange range)
		{
			range.FontStyle = this._effectiveValue;
		}

		/// <summary>
		/// Update state on some selection change.
		/// </summary>
		public override void Update()
		{
			if (this.RichTextBox != null)
			{
				// Checked only when every edit range is italic; a mixed selection shows unchecked,
				// so the next click makes all of it italic.
				this.IsChecked = this.RichTextBox.EditRanges.All(r => FontStyle.Italic.Equals(r.FontStyle));
			}
		}
	}
}
