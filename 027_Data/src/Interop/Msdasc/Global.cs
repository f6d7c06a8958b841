/*
 * Declares late-bound COM interfaces for prompting for and editing connection strings. Both are
 * dispatch interfaces, so each member is called through IDispatch by the DispId shown. The CoClass
 * attribute lets C# code write new IDataSourceLocator() or new IConnection() to create a
 * DataLinksClass instance.
 */
using System.Runtime.InteropServices;

// ADO til interop (IDataLinks)
namespace Interop.Msdasc
{
	[ComImport, Guid("2206CCB2-19C1-11D1-89E0-00C04FD7A829"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), CoClass(typeof(DataLinksClass))]
	public interface IDataSourceLocator
	{
		[DispId(0x60020002)]
		object PromptNew();
		/// <summary>
		/// The connection is marshaled as IDispatch and passed by reference, so the callee can read
		/// or replace it.
		/// </summary>
		[DispId(0x60020003)]
		bool PromptEdit([MarshalAs(UnmanagedType.IDispatch)] ref object ppAdoConnection);
		
		/// <summary>
		/// The get and set accessors share one DispId, as COM dispatch properties do.
		/// </summary>
		int HWnd { [DispId(0x60020000)] get; [DispId(0x60020000)] set; }
	}

	[ComImport, Guid("00000550-0000-0010-8000-00AA006D2EA4"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), CoClass(typeof(DataLinksClass))]
	public interface IConnection
	{
		/// <summary>
		/// DispId 0 makes ConnectionString the default member of this dispatch interface.
		/// </summary>
		string ConnectionString { [DispId(0)] get; [DispId(0)] set; }
	}
}
