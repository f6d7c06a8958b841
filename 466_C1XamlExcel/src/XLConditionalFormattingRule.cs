using System;
using W = Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Excel
{
	/// <summary>
	/// Determines the type of information an <see cref="XLConditionalFormatting" /> holds.
	/// </summary>
	public class XLConditionalFormattingRule
	{
		/// <summary>
		/// Internal use.
		/// </summary>
		public XLConditionalFormattingRule()
		{
			// New rules default to the CellIs type.
			this.Type = XLConditionalFormattingType.CellIs;
		}

		/// <summary>
		/// Gets or sets the type of condition indicated by this <see cref="XLConditionalFormattingRule" />.
		/// </summary>
		public XLConditionalFormattingType Type { get; set; }

		/// <summary>
		/// Gets or sets the operator value used in this <see cref="XLConditionalFormattingRule" />.
		/// </summary>
		public XLConditionalFormattingOperator Operator { get; set; }

		/// <summary>
		/// Gets or sets the relative priority of this <see cref="XLConditionalFormattingRule" /> to other rules,
		/// among those associated with the same <see cref="XLConditionalFormatting" />.
		/// </summary>
		public int Priority { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="XLFontFormatting" /> value to apply when this condition is true.
		/// </summary>
		public XLFontFormatting Font { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="XLBorderFormatting" /> value to apply when this condition true.
		/// </summary>
		public XLBorderFormatting Border { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="XLPatternFormatting" /> to apply when this condition is true.
		/// </summary>
		public XLPatternFormatting Pattern { get; set; }

		/// <summary>
		/// Gets or sets the primary formula to evaluate for this condition.
		/// </summary>
		public string FirstFormula { get; set; }

		/// <summary>
		/// Gets or sets the secondary formula to evaluate for this condition.
		/// </summary>
		public string SecondFormula { get; set; }

		/// <summary>
		/// Gets or sets the paramenters of the this <see cref="XLConditionalFormattingRule" />.
		/// </summary>
		public object Parameter { get; set; }

		/// <summary>
		/// for internal use
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// A rule counts as empty only when it has no font, border or pattern formatting at
				// all.
				return this.Font == null && this.Border == null && this.Pattern == null;
			}
		}

		/// <summary>
		/// for internal use
		/// </summary>
		/// <returns>A copy of this rule.</returns>
		public XLConditionalFormattingRule Clone()
		{
			// Shallow copy: the clone shares Font, Border, Pattern and Parameter objects with this
			// rule.
			return (XLConditionalFormattingRule)MemberwiseClone();
		}
	}
}
