namespace C1.Win.DorviRo
{
	public enum BorderStyleEnum {
		/// <summary>
		/// Every member takes its value from the borders enum so that a cast in either direction
		/// keeps the same style. NotSet is 0 and so is the default value.
		/// </summary>
		NotSet = C1.Util.Styles.Borders.BorderStyleEnum.NotSet,
		None = C1.Util.Styles.Borders.BorderStyleEnum.None,
		Empty = C1.Util.Styles.Borders.BorderStyleEnum.Empty,
		Solid = C1.Util.Styles.Borders.BorderStyleEnum.Solid,
		Raised = C1.Util.Styles.Borders.BorderStyleEnum.Raised,
		Inset = C1.Util.Styles.Borders.BorderStyleEnum.Inset,
		RaisedBevel = C1.Util.Styles.Borders.BorderStyleEnum.RaisedBevel,
		InsetBevel = C1.Util.Styles.Borders.BorderStyleEnum.InsetBevel,
		Groove = C1.Util.Styles.Borders.BorderStyleEnum.Groove,
		Fillet = C1.Util.Styles.Borders.BorderStyleEnum.Fillet,
		Double = C1.Util.Styles.Borders.BorderStyleEnum.Double,
		Dashed = C1.Util.Styles.Borders.BorderStyleEnum.Dashed,
		/// <summary>
		/// A border of none of the styles above (the border picker's form leaves it out of its list).
		/// </summary>
		Custom
   }
}
