using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using Microsoft.LightSwitch.Model;

namespace C1.LightSwitch.FlexGrid.Metadata
{
    /// <summary>
    /// This class is used to import extension Model and Metadata.
    /// </summary>
    [ModuleDefinitionLoader("C1.LightSwitch.FlexGrid")]
    [Export(typeof(IModuleDefinitionLoader))]
    internal class ModuleLoader : IModuleDefinitionLoader
    {
        System.Resources.ResourceManager IModuleDefinitionLoader.GetModelResourceManager()
        {
            // This method should return Extension dll's string resource manager.
            // This method will be used by IDE to get Localized String for Extension Model.
            return C1.LightSwitch.FlexGrid.Resources.ModuleResources.ResourceManager;
        }

        IEnumerable<Stream> IModuleDefinitionLoader.LoadModelFragments()
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            IList<Stream> returnedValue = new List<Stream>();
            foreach (string name in thisAssembly.GetManifestResourceNames())
            {
                // Ordinal match is case-sensitive and ignores culture, so a resource ending in
                // ".LSML" is skipped.
                if (name.EndsWith(".lsml", StringComparison.Ordinal))
                {
                    // The streams are opened here but never closed here, so the caller must
                    // dispose them.
                    returnedValue.Add(thisAssembly.GetManifestResourceStream(name));
                }
            }

            // If no resource ends in ".lsml", this is an empty list, never null.
            return returnedValue;
        }
    }
}
