/*
 * Default is zero; None, Shadow, Emboss, Embed and Frame are 1 to 5.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum TextEffect
	{
		Default = 0,
		None,
		Shadow,
		Emboss,
		Embed,
		Frame
	}
}
