using C1.Xaml.RichTextBox.Documents;
using System;
using System.Linq;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Represents a toggle menu tool to manage alignment of inserted text.
	/// </summary>
	public class C1JustifyMenuTool : C1ToggleMenuTool
	{
		/// <summary>
		/// Null until the first SetEffectiveValue call; SetValue writes it to the range as is.
		/// </summary>
		private C1TextAlignment? _effectiveValue = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1JustifyMenuTool"/> class.
		/// </summary>
		public C1JustifyMenuTool()
		{
			this.DefaultStyleKey = typeof(C1JustifyMenuTool);
		}

		/// <summary>
		/// Perform action in RichTextBox on tool click.
		/// </summary>
		/// <param name="range">The range on which the tool is to perform.</param>
		protected override void SetValue(C1TextRange range)
		{
			range.TextAlignment = this._effectiveValue;
		}

		/// <summary>
		/// Set effective value to use in application logic.
		/// </summary>
		protected override void SetEffectiveValue()
		{
			// A checked tool falls back to left alignment and an unchecked one applies justify, so
			// each click toggles.
			_effectiveValue = this.IsChecked ? C1TextAlignment.Left : C1TextAlignment.Justify;
		}

		/// <summary>
		/// Update state on some selection change.
		/// </summary>
		public override void Update()
		{
			if (this.RichTextBox != null)
			{
				// Checked only when every edit range is justified; mixed alignment shows
				// unchecked, so a click justifies all of it.
				this.IsChecked = this.RichTextBox.EditRanges.All(r => C1TextAlignment.Justify.Equals(r.TextAlignment));
			}
		}
	}
}
