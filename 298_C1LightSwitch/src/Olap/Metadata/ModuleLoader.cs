/*
 * Provides a LightSwitch module definition loader, exported through MEF, that gives the host the
 * module's resource manager and every embedded resource in this assembly whose name ends in .lsml,
 * each as an open stream.
 */
using System;
using System.Collections.Generic;
using Microsoft.LightSwitch.Model;
using System.ComponentModel.Composition;
using System.Reflection;
using System.IO;

namespace C1.LightSwitch.Olap.Metadata
{
    [ModuleDefinitionLoader("C1.LightSwitch.Olap")]
    [Export(typeof(IModuleDefinitionLoader))]
    internal class ModuleLoader : IModuleDefinitionLoader
    {
       
        System.Resources.ResourceManager IModuleDefinitionLoader.GetModelResourceManager()
        {
            return C1.LightSwitch.Olap.Resources.ModuleResources.ResourceManager;

        }

        System.Collections.Generic.IEnumerable<System.IO.Stream> IModuleDefinitionLoader.LoadModelFragments()
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();

            IList<Stream> fragments = new List<Stream>();
            foreach (string resource in executingAssembly.GetManifestResourceNames())
            {
                // Ordinal comparison makes the suffix check case-sensitive, so a resource named
                // with .LSML or .Lsml is skipped.
                if (resource.EndsWith(".lsml", StringComparison.Ordinal))
                {
                    // Each stream is opened here and not closed, so it stays readable after the
                    // list is returned.
                    fragments.Add(executingAssembly.GetManifestResourceStream(resource));
                }
            }
            return fragments;
        }
    }
}
