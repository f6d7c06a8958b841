/*
 * Declares a local COM interop view of a project object that exposes only its collection of
 * references, read through a getter the runtime implements and marshals as a COM interface.
 */
using System.Windows.Forms;

#pragma warning disable 436
namespace VSLangProj
{
    #region VSProject
    /// <summary>
    /// ComImport with TypeIdentifier makes this interface type-equivalent to any same-GUID
    /// interface, so the GUID must stay unchanged.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.GuidAttribute("2CFB826F-F6BF-480D-A546-95A0381CC411")]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface VSProject
    {
        /// <summary>
        /// Late-bound calls find this property by dispatch ID 1.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        VSLangProj.References References { [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        get;
        }
    }
    #endregion
}
