/*
 * AutoSize is zero; Fit is 1, FitProportional 2 and Clip 3.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum ImageSizing
	{
		AutoSize,
		Fit,
		FitProportional,
		Clip
	}
}
