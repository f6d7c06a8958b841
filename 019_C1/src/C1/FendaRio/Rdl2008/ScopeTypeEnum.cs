/*
 * Kinds of data scope; Unknown is first and so the zero default.
 */
#region Imported NameSpaces
#endregion Imported NameSpaces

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
