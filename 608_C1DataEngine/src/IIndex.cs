/*
 * Cancelable index contract that reports its name, read-only state, and row and column counts. It
 * also offers open and close, grouping creation, and an Exec overload with no arguments and one
 * with a count.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal partial interface IIndex: ICancelable
    {
        bool ReadOnly { get; }
        string Name { get; }
        long Count { get; }
        int ColumnsCount { get; }
        void Close();
        void Open();
        void CreateGrouping();
        void Exec();
        void Exec(long count);
    }
}
