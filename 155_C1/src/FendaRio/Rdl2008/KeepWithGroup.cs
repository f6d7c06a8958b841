/*
 * None is zero and so the default; Before is 1 and After is 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum KeepWithGroup
	{
		None = 0,
		Before,
		After
	}
}
