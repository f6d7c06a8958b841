// Written from the callers (no part holds them): the markers of the fields whose dependency properties the files
// write out beside them ([C1DependencyProperty]) and of the control classes ([C1Control]); they only mark.
namespace C1.CodeGeneration
{
    using System;

    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class C1DependencyPropertyAttribute : Attribute
    {
        public string OnChangedCallback { get; set; }
        public bool OnChangedEvent { get; set; }
        public bool OnChangedNeedsValues { get; set; }
    }

    // a partial control marks each of its parts
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    internal sealed class C1ControlAttribute : Attribute
    {
        public bool GenerateTheme { get; set; }
        public bool CheckLicense { get; set; } = true;
    }

    internal static class C1CodeGeneration
    {
        /// <summary>
        /// Marks a [C1DependencyProperty] field whose property the control writes out itself.
        /// </summary>
        [AttributeUsage(AttributeTargets.Field)]
        internal sealed class IgnoreAttribute : Attribute
        {
        }
    }
}
