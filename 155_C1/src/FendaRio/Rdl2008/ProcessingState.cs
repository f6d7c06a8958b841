/*
 * Internal states None 0, Processing 1 and Processed 2, in that order.
 */
namespace C1.FendaRio.Rdl2008
{
	internal enum ProcessingState
	{
		None, Processing, Processed
	}
}
