using Microsoft.VisualStudio.DesignTools.Extensibility;
using System;
using System.Linq;
using System.Reflection;

namespace C1.Xaml.Chart.Design
{
    /// <summary>
    /// Base Initializer.
    /// </summary>
    internal class BaseInitializer : Microsoft.VisualStudio.DesignTools.Extensibility.Model.DefaultInitializer
    {
        /// <summary>
        /// Cached after the first lookup; null until C1ControlAssembly is first read.
        /// </summary>
        Assembly _c1ControlAssembly;

        /// <summary>Return the type with a given name from the C1 assembly.</summary>
        internal Type GetC1ControlType(string typeName)
        {
            // Matches on the short name only, so the first type with that name wins; returns null
            // when none matches.
            return C1ControlAssembly.DefinedTypes.FirstOrDefault(t => t.Name == typeName);
        }

        /// <summary>Holds a reference to the related C1 control assembly.</summary>
        internal Assembly C1ControlAssembly
        {
            get
            {
                // Lazy lookup: the related control assembly is found from this design assembly on
                // first use, then reused.
                if (_c1ControlAssembly == null)
                {
                    _c1ControlAssembly = ProvideAttributeTableBase.GetC1ControlAssembly(GetType().Assembly);
                }
                return _c1ControlAssembly;
            }
        }
    }
}
