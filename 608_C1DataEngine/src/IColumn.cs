/*
 * Describes a column store that reports its size, name, value count, count of unindexed values and
 * attached IIndex, and exposes open, close, begin and end read, and begin and end write calls.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [DoNotObfuscateType]
    [DoNotObfuscate]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal interface IColumn
    {
        long Size
        {
            get;
        }
        long Count
        {
            get;
        }
        string Name
        {
            get;
        }
        long UnindexedValues
        {
            get;
        }
        IIndex IIndex
        {
            get;
        }
        void BeginRead();
        void BeginWrite();
        void EndRead();
        void EndWrite();
        void Open();
        void Close();
    }

}
