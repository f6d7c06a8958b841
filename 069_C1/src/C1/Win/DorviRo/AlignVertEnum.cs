namespace C1.Win.DorviRo
{
	/// <summary>
	/// Instructs the Style/Attribute system where a style should be rendered vertically.
	/// </summary>
	public enum AlignVertEnum {
		/// <summary>
		/// Values mirror the style-layer enum so that casts between the two keep the same member.
		/// </summary>
		Top = C1.Util.Styles.AlignVertEnum.Top,
		Center = C1.Util.Styles.AlignVertEnum.Center,
		Bottom = C1.Util.Styles.AlignVertEnum.Bottom
	}
}
