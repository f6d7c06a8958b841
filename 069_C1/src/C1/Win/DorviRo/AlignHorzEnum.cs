/*
 * Mirrors the style library's horizontal alignment values, so casts between both enums keep
 * meaning.
 */
namespace C1.Win.DorviRo
{
	public enum AlignHorzEnum {

		General = C1.Util.Styles.AlignHorzEnum.General,
		Near = C1.Util.Styles.AlignHorzEnum.Near,
		Center = C1.Util.Styles.AlignHorzEnum.Center,
		Far = C1.Util.Styles.AlignHorzEnum.Far,
		Justify = C1.Util.Styles.AlignHorzEnum.Justify
	}
}
