/*
 * Redeclares the style library's image alignment values here; each member takes its counterpart's
 * number, so casting between the two enums keeps the meaning.
 */
namespace C1.Win.DorviRo
{
	/// <summary>
	/// Defines the positions for image alignment.
	/// </summary>
	public enum AlignImageEnum {
		
		/// <summary>
		/// Hide is zero, so a zero-initialized value of this enum is Hide.
		/// </summary>
		Hide = C1.Util.Styles.AlignImageEnum.Hide,
		Left = C1.Util.Styles.AlignImageEnum.Left,
		Right = C1.Util.Styles.AlignImageEnum.Right,
		Top = C1.Util.Styles.AlignImageEnum.Top,
		Bottom = C1.Util.Styles.AlignImageEnum.Bottom,
		Center = C1.Util.Styles.AlignImageEnum.Center,
		Scale = C1.Util.Styles.AlignImageEnum.Scale,
		Stretch = C1.Util.Styles.AlignImageEnum.Stretch,
		Tile = C1.Util.Styles.AlignImageEnum.Tile,
    }
}
