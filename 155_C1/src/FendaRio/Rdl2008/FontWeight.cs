/*
 * Default is zero; nine weights follow, Thin 1 through Heavy 9, in declared order.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum FontWeight
	{
		Default = 0,
		Thin,
		ExtraLight,
		Light,
		Normal,
		Medium,
		SemiBold,
		Bold,
		ExtraBold,
		Heavy
	}
}
