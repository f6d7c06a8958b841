/*
 * COM-imported view of the automation Project object; TypeIdentifier makes it type-equivalent, so
 * it binds through the GUID rather than a referenced interop assembly.
 */
using System;
namespace EnvDTE
{
    /// <summary>Project interface.</summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("866311E6-C887-4143-9833-645F5B93F6F1")]
    [System.Reflection.DefaultMember("Name")]
    [System.Runtime.InteropServices.TypeIdentifier]
    public interface Project
    {
        /// <summary>
        /// Name is the default member, at dispatch id 0, and is read and written as a BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0)]
        string Name { [System.Runtime.InteropServices.DispId(0), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [System.Runtime.InteropServices.DispId(0), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }

        /// <summary>
        /// Read-only, late-bound object marshaled as IDispatch, so callers cast or use dynamic
        /// dispatch to reach project-specific members.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0xcd)]
        object Object { [System.Runtime.InteropServices.DispId(0xcd), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] get; }
    }
}
