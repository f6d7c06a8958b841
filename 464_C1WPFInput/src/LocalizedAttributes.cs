// Written from their callers (464's C1MultiSelect, C1NumericBox, C1Popup): the property grid's category and
// description of C1.WPF.Input's properties, named by a resource key and read from the assembly's strings; a key
// with no string shows as itself.
using System;
using System.ComponentModel;

namespace C1.WPF.Input
{
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class C1DescriptionAttribute : DescriptionAttribute
    {
        public C1DescriptionAttribute(string key) : base(key)
        {
        }

        public override string Description => Resources.Resources.ResourceManager.GetString(DescriptionValue) ?? DescriptionValue;
    }

    [AttributeUsage(AttributeTargets.All)]
    internal sealed class C1CategoryAttribute : CategoryAttribute
    {
        public C1CategoryAttribute(string key) : base(key)
        {
        }

        protected override string GetLocalizedString(string value) => Resources.Resources.ResourceManager.GetString(value) ?? value;
    }
}
