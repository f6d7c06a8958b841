using C1.Xaml.RichTextBox.Documents;
using System;
using System.Linq;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Represents a toggle menu tool to manage alignment of inserted text.
	/// </summary>
	public class C1LeftAlignMenuTool : C1ToggleMenuTool
	{
		/// <summary>
		/// Null until the first SetEffectiveValue call; SetValue writes it to the range as is.
		/// </summary>
		private C1TextAlignment? _effectiveValue = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1LeftAlignMenuTool"/> class.
		/// </summary>
		public C1LeftAlignMenuTool()
		{
			this.DefaultStyleKey = typeof(C1LeftAlignMenuTool);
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
			// A checked tool switches to center alignment and an unchecked one applies left
			// alignment.
			_effectiveValue = this.IsChecked ? C1TextAlignment.Center : C1TextAlignment.Left;
		}

		/// <summary>
		/// Update state on some selection change.
		/// </summary>
		public override void Update()
		{
			if (this.RichTextBox != null)
			{
				// Checked only when every edit range is left aligned; mixed alignment shows
				// unchecked, so a click aligns all of it left.
				this.IsChecked = this.RichTextBox.EditRanges.All(r => C1TextAlignment.Left.Equals(r.TextAlignment));
			}
		}
	}
}
