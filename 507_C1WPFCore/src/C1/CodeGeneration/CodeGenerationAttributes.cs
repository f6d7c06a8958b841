// The marks the controls' source files carry for the code generator that wrote their dependency properties,
// static constructors, template parts and visual states (the generated members stand in the files beside
// them). No part declares these marks; they are written from their uses and hold what each names.
using System;

namespace C1.CodeGeneration
{
    /// <summary>
    /// Marks a field as the backing of a generated dependency property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class C1DependencyPropertyAttribute : Attribute
    {
        public string OnChanged { get; set; }
        public string OnChangedCallback { get; set; }
        public bool OnChangedNeedsValues { get; set; }
        public bool OnChangedEvent { get; set; }
        public string OnChangingCallback { get; set; }
        public bool OnChangingNeedsValues { get; set; }
        public string ValidationCallback { get; set; }
        public bool TwoWayBindingByDefault { get; set; }
    }

    /// <summary>
    /// Marks a control class whose common members (static constructor, theme, licence check) were generated.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class C1ControlAttribute : Attribute
    {
        public bool CheckLicense { get; set; } = true;
        public bool SetDefaultStyleKey { get; set; } = true;
        public bool GenerateTheme { get; set; }
        public bool GenerateCommonApi { get; set; }
        public bool NeedsInitializeStatic { get; set; }
    }

    /// <summary>
    /// Names a template part of a control.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class C1TemplatePartAttribute : Attribute
    {
        public string Name { get; set; }
        public Type Type { get; set; }
    }

    /// <summary>
    /// Names a visual state of a control, its group and the condition under which the control is in it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class C1VisualStateAttribute : Attribute
    {
        public string Name { get; set; }
        public string GroupName { get; set; }
        public string Condition { get; set; }
    }

    /// <summary>
    /// Names the string converter that the generated code converts a property's XAML or designer text with.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class StringConverterAttribute : Attribute
    {
        public StringConverterAttribute(Type converterType)
        {
            ConverterType = converterType;
        }

        public Type ConverterType { get; }
    }
}
