/*
 * COM-imported, type-equivalent view of a project item that exposes only its name and the project
 * that contains it, matched by GUID.
 */
using System;
namespace EnvDTE
{
    /// <summary>ProjectItem interface.</summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Reflection.DefaultMember("Name")]
    [System.Runtime.InteropServices.Guid("0B48100A-473E-433C-AB8F-66B9739AB620")]
    [System.Runtime.InteropServices.TypeIdentifier]
    public interface ProjectItem
    {
        /// <summary>
        /// Default member at dispatch id 0, read and written as a BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0)]
        string Name { [System.Runtime.InteropServices.DispId(0), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [System.Runtime.InteropServices.DispId(0), System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [param: System.Runtime.InteropServices.In] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }

        /// <summary>
        /// Returns the containing project through the Project interface declared beside it,
        /// marshaled as an interface pointer, which gives a path from an item to its project.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0x79)]
        Project ContainingProject { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(0x79)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] get; }
    }
}
