/*
 * Explicit values make None (0) the default for an unset field.
 */
namespace C1.FendaRio.Rdl2008
{
	internal enum ProcessingState
	{
		None = 0,
		Processing = 1,
		Processed = 2
	}
}
