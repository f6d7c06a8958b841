/*
 * Declares a font description attribute for properties, holding family, size, bold and italic
 * settings, a prefix, comment text and a Default flag. Only one is allowed per property, and it is
 * not inherited.
 */
using System;

namespace C1.WPF.Core
{
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    internal sealed class C1FontAttribute : Attribute
    {
        public bool Default { get; set; }
        public string Prefix { get; set; }
        public string Family { get; set; }
        public double Size { get; set; }
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }
        public string TextForComment { get; set; }

        public C1FontAttribute()
        {
            this.Default = false;
        }
    }
}
