/*
 * Public interface giving four read-only default RdlColor values: border, color, background and
 * gradient end.
 */
namespace C1.FendaRio.Rdl2008
{
	public interface IStyleOwner
	{
		RdlColor DefBorderColor { get; }
		RdlColor DefColor { get; }
		RdlColor DefBackgroundColor { get; }
		RdlColor DefBackgroundGradientEndColor { get; }
	}
}
