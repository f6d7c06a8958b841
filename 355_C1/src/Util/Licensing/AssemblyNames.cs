using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Security;
using System.Runtime.Versioning;


namespace C1.Util.Licensing
{
    /// <summary>
    /// Hidden from IntelliSense and the property grid; it only holds constants for assembly
    /// attributes.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    static class AssemblyNames
    {
        /// <summary>
        /// Use this constant in the Assembly's Title attribute.
        /// </summary>
        public const string Title = "C1.Win.FlexViewer";
        
        /// <summary>
        /// Same rules as for <see cref="AssemblyNames.Title"/>. Use it in the AssemblyDescription attribute.
        /// </summary>
        public const string Desc = "C1FlexViewer for .NET";
    }
}
