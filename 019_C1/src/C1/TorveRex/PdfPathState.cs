/*
 * Path construction progress: none, started, building, then ended.
 */
namespace C1.TorveRex
{
	internal enum PdfPathState
	{
		None,
		Started,
		Building,
		Ended
	}
}
