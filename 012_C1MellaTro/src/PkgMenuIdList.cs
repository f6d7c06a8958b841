/*
 * Holds one menu ID, 0x2000, above every command ID (highest 0x0162).
 */
namespace C1.MellaTro
{
	#region PkgMenuIDList

	static class PkgMenuIDList
	{
		public const int idTaskListMenu					= 0x2000;
	}

	#endregion PkgMenuIDList
}
