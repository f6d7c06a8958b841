/*
 * Supplies the LightSwitch model loader, which finds this class through its MEF export, with this
 * assembly's resource manager and with a stream for each embedded resource whose name ends in
 * .lsml.
 */
using Microsoft.LightSwitch.Model;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Reflection;
using System;
using System.IO;

namespace C1.LightSwitch.Schedule.Metadata
{
    [ModuleDefinitionLoader("C1.LightSwitch.Schedule")]
    [Export(typeof(IModuleDefinitionLoader))]
    class ModuleLoader : IModuleDefinitionLoader
    {
        System.Resources.ResourceManager IModuleDefinitionLoader.GetModelResourceManager()
        {
            return Resources.ModuleResources.ResourceManager;
        }

        IEnumerable<Stream> IModuleDefinitionLoader.LoadModelFragments()
        {
            var thisAssembly = Assembly.GetExecutingAssembly();
            var lsmlStreams = new List<Stream>();
            foreach (var name in thisAssembly.GetManifestResourceNames())
            {
                // Ordinal comparison makes the suffix check case-sensitive, so a resource ending
                // in .LSML is skipped.
                if (name.EndsWith(".lsml", StringComparison.Ordinal))
                {
                    lsmlStreams.Add(thisAssembly.GetManifestResourceStream(name));
                }
            }
            // The streams are returned open, and nothing here closes them.
            return lsmlStreams;
        }
    }
}
