/*
 * Declares the COM IStorage interface by its well-known IID so compound-file storages can be
 * driven from managed code: creating and opening streams and substorages, copying, moving elements
 * and committing. Members must keep this order, because a ComImport interface binds each method to
 * a vtable slot by position.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace C1.ZenraFen
{
    /// <summary>
    /// Defines an interface maintained by .NET providing Component Object Model (COM) compatibility.
    /// </summary>
    [ComImport]
    [Guid("0000000b-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface UCOMIStorage
    {
        /// <summary>
        /// Element names marshal as null-terminated UTF-16 strings, and the new stream comes back
        /// through the out parameter.
        /// </summary>
        int CreateStream(
            [MarshalAs(UnmanagedType.LPWStr)] string wcsName,
            int grfMode,
            int reserved1,
            int reserved2,
            out IStream stream);

        int OpenStream(
            [MarshalAs(UnmanagedType.LPWStr)] string wcsName,
            System.IntPtr reserved1,
            int grfMode,
            int reserved2,
            out IStream stream);

        int CreateStorage(
            [MarshalAs(UnmanagedType.LPWStr)] string wcsName,
            int grfMode,
            int reserved1,
            int reserved2,
            out UCOMIStorage stg);

        int OpenStorage(
            [MarshalAs(UnmanagedType.LPWStr)] string wcsName,
            System.IntPtr prty,
            int grfMode,
            System.IntPtr snbExclude,
            int reserved,
            out UCOMIStorage stg);

        /// <summary>
        /// The exclusion lists and the name block are passed as raw pointers, while the target is
        /// the typed interface.
        /// </summary>
        int CopyTo(
            int ciidExclude,
            System.IntPtr rgiidExclude,
            System.IntPtr snbExclude,
            UCOMIStorage stg);

        int MoveElementTo(
            [MarshalAs(UnmanagedType.LPWStr)] string wcsName,
            System.IntPtr pstgDest,
            [MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName,
            int grfFlags);

        int Commit(int grfCommitFlags);
    }
}
