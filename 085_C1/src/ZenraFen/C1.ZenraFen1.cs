/*
 * Declares a COM interface that the runtime binds to an existing unmanaged object through
 * IUnknown. Through it the program can create streams and sub-storages in a storage, copy it, and
 * commit changes.
 */
using System.Runtime.InteropServices;

namespace C1.ZenraFen {
  /// <summary>
  /// With ComImport and an IUnknown layout, methods map to vtable slots in declaration order, so
  /// members must not be reordered, added or removed.
  /// </summary>
  [System.Runtime.InteropServices.ComImport]
  [System.Runtime.InteropServices.Guid("0000000b-0000-0000-c000-000000000046")]
  [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  /// <exclude/>
  internal interface UCOMIStorage {
    /// <summary>
    /// Names are marshalled as null-terminated UTF-16 strings, and the new stream comes back as a
    /// ComTypes.IStream.
    /// </summary>
    int CreateStream([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string name, int mode, int reserved1, int reserved2, out System.Runtime.InteropServices.ComTypes.IStream stream);
    int CreateStreamLarge([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string name, System.IntPtr reserved1, int mode, int reserved2, out System.Runtime.InteropServices.ComTypes.IStream stream);
    int CreateStorage([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string name, int mode, int reserved1, int reserved2, out UCOMIStorage storage);
    int CreateStorageLarge([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string name, System.IntPtr priority, int mode, System.IntPtr exclude, int reserved, out UCOMIStorage storage);
    /// <summary>
    /// IntPtr parameters pass raw pointers with no marshalling, so the caller manages that memory.
    /// </summary>
    int OpenStorage(int excludeCount, System.IntPtr excludeIds, System.IntPtr excludeNames, [System.Runtime.InteropServices.In] UCOMIStorage destination);
    int CopyTo([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string name, System.IntPtr destination, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string newName, int flags);
    int Commit(int flags);
  }
}
