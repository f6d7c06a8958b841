using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
    /// <summary>
    /// Specifies styles for borders and lines for <see cref="C1TreeView"/>.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal enum TreeViewBorderStyleEnum
    {
        /// <summary>
        /// Specifies column headers only.
        /// </summary>
        ColumnsHeaderOnly,

        /// <summary>
        /// Specifies no border or lines.
        /// </summary>
        None,

        /// <summary>
        /// Specifies column header and line separators only.
        /// </summary>
        ColumnsLineOnly,

        /// <summary>
        /// Specifies border, line separators, and column header.
        /// </summary>
        Full
    }
}
