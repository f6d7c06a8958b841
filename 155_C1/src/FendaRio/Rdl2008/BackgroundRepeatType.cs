/*
 * Default is zero; five repeat modes follow, Repeat 1 through Clip 5.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum BackgroundRepeatType
	{
		Default = 0,
		Repeat,
		RepeatX,
		RepeatY,
		Fit,
		Clip
	}
}
