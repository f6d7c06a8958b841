/*
 * COM-imported, type-equivalent collection of project references, bound by GUID, with Item as the
 * default member. Callers index it, enumerate it with foreach, or add a reference by path, and
 * each call returns Reference objects.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace VSLangProj
{
    /// <summary>References interface.</summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("B8758EE4-0553-4BC9-8432-440449D35C14")]
    [System.Reflection.DefaultMember("Item")]
    [System.Runtime.InteropServices.TypeIdentifier]
    public interface References : IEnumerable
    {
        /// <summary>
        /// Item takes a VARIANT index. GetEnumerator uses dispatch id -4, the standard new-enum id,
        /// and a custom marshaler that wraps the COM enumerator as a .NET IEnumerator, so foreach
        /// works over the collection.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Reference Item([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object index); [System.Runtime.InteropServices.DispId(-4), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")] new System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// Adds a reference from the given path string, passed as a BSTR, and returns the new entry
        /// as a Reference.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(6)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Reference Add([System.Runtime.InteropServices.In, System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrPath); 
    }
}
