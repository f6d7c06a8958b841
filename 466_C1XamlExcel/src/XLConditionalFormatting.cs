namespace C1.Xaml.Excel
{
	/// <summary>
	/// Represents conditional formatting.
	/// </summary>
	public class XLConditionalFormatting
	{
		/// <summary>
		/// Internal use.
		/// </summary>
		public XLConditionalFormatting()
		{
			this.Rules = new XLConditionalFormattingRuleCollection(this);
			this.Ranges = new XLConditionalFormattingRangeCollection(this);
		}

		/// <summary>
		/// Gets the collection of <see cref="XLConditionalFormattingRule" /> objects.
		/// </summary>
		public XLConditionalFormattingRuleCollection Rules { get; private set; }

		/// <summary>
		/// Gets a <see cref="XLRange" /> value, which defines the cells to have this Conditional Formatting.
		/// </summary>
		public XLConditionalFormattingRangeCollection Ranges { get; private set; }

		/// <summary>
		/// Creates a copy of this conditional formatting with copies of its rules and ranges.
		/// </summary>
		public XLConditionalFormatting Clone()
		{
			// Rules and ranges are rebuilt so the copy's collections point to the copy as their
			// owner; ranges are copied one by one so shifting them does not affect the source.
			XLConditionalFormatting nv = (XLConditionalFormatting)MemberwiseClone();
			nv.Rules = new XLConditionalFormattingRuleCollection(nv);
			foreach (XLConditionalFormattingRule rule in this.Rules)
				nv.Rules.Add(rule.Clone());
			nv.Ranges = new XLConditionalFormattingRangeCollection(nv);
			foreach (XLRange range in this.Ranges)
				nv.Ranges.Add(range.Clone());
			return nv;
		}
	}
}
