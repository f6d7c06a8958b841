/*
 * Default is zero; twelve calendars follow, numbered 1 to 12, with Gregorian first and
 * ThaiBuddhist last.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum Calendar
	{
		Default = 0,
		Gregorian,
		GregorianArabic,
		GregorianMiddleEastFrench,
		GregorianTransliteratedEnglish,
		GregorianTransliteratedFrench,
		GregorianUSEnglish,
		Hebrew,
		Hijri,
		Japanese,
		Korean,
		Taiwan,
		ThaiBuddhist
	}
}
