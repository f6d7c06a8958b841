/*
 * Gives the LightSwitch model loader, found through the MEF export and loader attribute, a
 * resource manager for model strings and open streams over every embedded resource of this
 * assembly whose name ends in .lsml; when none match, an empty list is returned.
 */
using System;
using System.Resources;
using C1.LightSwitch.PdfViewer.Resources;
using Microsoft.LightSwitch.Model;
using System.Reflection;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.IO;

namespace C1.LightSwitch.PdfViewer.Metadata
{
    [ModuleDefinitionLoader("C1.LightSwitch.PdfViewer")]
    [Export(typeof(IModuleDefinitionLoader))]
    internal class ModuleLoader : IModuleDefinitionLoader
    {
        ResourceManager IModuleDefinitionLoader.GetModelResourceManager()
        {
            return ModuleResources.ResourceManager;
        }

        IEnumerable<Stream> IModuleDefinitionLoader.LoadModelFragments()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            IList<Stream> fragments = new List<Stream>();

            foreach (string name in assembly.GetManifestResourceNames())
            {
                // Ordinal comparison makes the suffix match case-sensitive, so a resource named
                // with ".LSML" would be skipped.
                if (name.EndsWith(".lsml", StringComparison.Ordinal))
                {
                    // Streams are opened here and returned without being read or closed.
                    fragments.Add(assembly.GetManifestResourceStream(name));
                }
            }

            return fragments;
        }
    }
}
