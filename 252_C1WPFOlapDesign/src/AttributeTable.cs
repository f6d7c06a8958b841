/*
 * Defines an internal version string constant and an empty public class with a parameterless
 * constructor.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20221.764";
}

namespace C1.WPF.Olap.Design
{
    public class ProvideAttributeTable
    {
        public ProvideAttributeTable() { }
    }
}
