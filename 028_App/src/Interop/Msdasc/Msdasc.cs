/*
 * Declares COM interop for two IDispatch interfaces of the OLE DB data links coclass. IConnection
 * carries a connection string, and IDataSourceLocator opens the data link prompts to create or
 * edit a connection under a given parent window handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Interop.Msdasc
{
    [ComImport]
    [CoClass(typeof(DataLinksClass))]
    [Guid("00000550-0000-0010-8000-00AA006D2EA4")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IConnection
    {
        /// <summary>
        /// DispId 0 makes ConnectionString the default member for late-bound callers.
        /// </summary>
        [DispId(0)]
        string ConnectionString { get; set; }
    }

    [ComImport]
    [Guid("2206CCB2-19C1-11D1-89E0-00C04FD7A829")]
    [CoClass(typeof(DataLinksClass))]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IDataSourceLocator
    {
        [DispId(0x60020002)]
        object PromptNew();
        [DispId(0x60020003)]
        bool PromptEdit([MarshalAs(UnmanagedType.IDispatch)] ref object ppAdoConnection);
        [DispId(0x60020000)]
        int HWnd { get; set; }
    }
}
