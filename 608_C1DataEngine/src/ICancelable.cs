/*
 * Contract for objects that offer one parameterless Cancel operation; IIndex extends it.
 */
namespace C1.DataEngine
{
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using SmartAssembly.Attributes; 
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal interface ICancelable
    {
         void Cancel();
    }
}
