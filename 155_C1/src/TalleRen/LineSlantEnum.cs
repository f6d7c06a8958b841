/*
 * NoLine is zero and so the default; NoSlant is 1, Down 2 and Up 3.
 */
namespace C1.TalleRen
{
	public enum LineSlantEnum
	{
		NoLine,
		NoSlant,
		Down,
		Up
	}
}
