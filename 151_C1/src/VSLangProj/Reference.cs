/*
 * COM-imported, type-equivalent view of a single project reference that exposes only its name.
 */
using System;
namespace VSLangProj
{
    /// <summary>Reference interface.</summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("35D6FB50-35B6-4C81-B91C-3930B0D95386")]
    [System.Runtime.InteropServices.TypeIdentifier]
    public interface Reference
    {
        /// <summary>
        /// Read-only name at dispatch id 5, marshaled as a BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispId(5)]
        string Name { [System.Runtime.InteropServices.DispId(5), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; }
    }
}
