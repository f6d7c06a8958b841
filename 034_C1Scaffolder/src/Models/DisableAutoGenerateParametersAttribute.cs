using System;

namespace C1.Scaffolder.Models
{
    /// <summary>
    /// Disables the default behavior of auto-generating fields for model properties
    /// and the ability to add filter settings to these fields.
    /// Typically this attribute should be placed on <see cref="ToolbarOptionsModel.ControlName"/>
    /// and <see cref="InputOptionsModel.ControlName"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class DisableAutoGenerateParametersAttribute : Attribute
    {
    }
}
