/*
 * Contract that returns runtime support information as a single string.
 */
namespace C1.Win
{
    using System.Diagnostics.CodeAnalysis;

    internal interface IRuntimeInfo
    {
        string GetRuntimeSupportInfo();
    }
}
