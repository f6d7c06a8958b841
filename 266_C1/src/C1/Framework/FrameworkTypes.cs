using System;

namespace C1.Framework
{
    /// <summary>
    /// Names of the assemblies that hold the framework's design-time classes.
    /// </summary>
    internal static class Licensing
    {
        internal const string ASSEMBLY_FW_DESIGN = "C1.Win.4.Design";
    }

    /// <summary>
    /// Implemented by controls that show super tooltips (XView).
    /// </summary>
    public interface ISupportSuperTooltip
    {
    }

    /// <summary>
    /// Marks a class whose strings the localizer leaves alone.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    internal sealed class SkipLocalizationAttribute : Attribute
    {
    }
}
