/*
 * Unknown is zero, then DataSet 1, DataRegion 2 and Group 3.
 */
namespace C1.FendaRio.Rdl2008
{
	internal enum ScopeTypeEnum
	{
		Unknown,
		DataSet,
		DataRegion,
		Group
	}
}
