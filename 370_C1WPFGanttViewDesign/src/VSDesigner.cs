/// <summary>
/// Defines an internal version constant and an empty public class in the design namespace.
/// </summary>
class VersionInfo
{
    internal const string Version = "20221.764";
}

namespace C1.WPF.GanttView.Design
{
    using System;
    using Microsoft.Win32;
    using System.Windows;
    using Microsoft.Windows.Design.Metadata;
    using Microsoft.Windows.Design.PropertyEditing;

    /// <summary>
    /// Has no members, so it carries no behavior of its own.
    /// </summary>
    public class ProvideAttributeTable
    {
    }
}
