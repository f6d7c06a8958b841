namespace C1.Win.BrateTra
{
	/// <summary>
	/// Tells why a column's editor validation rule rejected the edited value (written from its callers:
	/// the rules in ValidationRules.cs and the grid's ValidateEditor).
	/// </summary>
	public enum EditorValidationFailedReason
	{
		/// <summary>The value passed every rule.</summary>
		None,
		/// <summary>A RequiredRule found no value.</summary>
		Required,
		/// <summary>A StringLengthRule found the text too short or too long.</summary>
		StringLength,
		/// <summary>A RangeRule found the value outside its bounds.</summary>
		Range,
		/// <summary>A CompareRule found the value differs from the other property.</summary>
		Compare
	}
}
