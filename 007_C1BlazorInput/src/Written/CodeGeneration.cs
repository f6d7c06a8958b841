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

    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class C1ControlAttribute : Attribute
    {
        public bool GenerateTheme { get; set; }
        public bool CheckLicense { get; set; } = true;
    }
}
