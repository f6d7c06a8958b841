// Written from its callers (500's ChmReader and INativeHelpIndex, 593's IStorageProvider): Windows' structured
// storage interface, which no part declares and .NET's ComTypes lack. Windows' ITS server (ItsStorageClass) hands it
// out for a compiled help file; on other systems nothing creates it.
using System;
using System.Runtime.InteropServices;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;
using IStream = System.Runtime.InteropServices.ComTypes.IStream;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace C1.Win.C1DynamicHelp.Providers
{
    /// <summary>
    /// A storage of named streams and sub-storages. The members keep the native vtable order.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("0000000b-0000-0000-C000-000000000046")]
    internal interface IStorage
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        IStream CreateStream([MarshalAs(UnmanagedType.BStr)] string name, int mode, int reserved1, int reserved2);

        [return: MarshalAs(UnmanagedType.Interface)]
        IStream OpenStream([MarshalAs(UnmanagedType.BStr)] string name, IntPtr reserved1, int mode, int reserved2);

        [return: MarshalAs(UnmanagedType.Interface)]
        IStorage CreateStorage([MarshalAs(UnmanagedType.BStr)] string name, int mode, int reserved1, int reserved2);

        [return: MarshalAs(UnmanagedType.Interface)]
        IStorage OpenStorage([MarshalAs(UnmanagedType.BStr)] string name, IntPtr priority, int mode, IntPtr exclude, int reserved);

        void CopyTo(int excludeCount, [MarshalAs(UnmanagedType.LPArray)] Guid[] exclude, IntPtr snbExclude, [MarshalAs(UnmanagedType.Interface)] IStorage destination);

        void MoveElementTo([MarshalAs(UnmanagedType.BStr)] string name, [MarshalAs(UnmanagedType.Interface)] IStorage destination, [MarshalAs(UnmanagedType.BStr)] string newName, int flags);

        void Commit(int commitFlags);

        void Revert();

        void EnumElements(int reserved1, IntPtr reserved2, int reserved3, [MarshalAs(UnmanagedType.Interface)] out IEnumStatStorage enumerator);

        void DestroyElement([MarshalAs(UnmanagedType.BStr)] string name);

        void RenameElement([MarshalAs(UnmanagedType.BStr)] string oldName, [MarshalAs(UnmanagedType.BStr)] string newName);

        void SetElementTimes([MarshalAs(UnmanagedType.BStr)] string name, FILETIME created, FILETIME accessed, FILETIME modified);

        void SetClass(ref Guid clsid);

        void SetStateBits(int stateBits, int mask);

        void Stat(out STATSTG statStg, int statFlag);
    }

    /// <summary>
    /// Windows' ITS storage server, which opens compiled HTML help files (INativeHelpIndex, alias IStorageProvider).
    /// </summary>
    [ComImport]
    [Guid("5d02926a-212e-11d0-9df9-00a0c922e6ec")]
    internal class ItsStorageClass
    {
    }
}
