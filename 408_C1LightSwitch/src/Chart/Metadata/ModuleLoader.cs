/*
 * Tells the LightSwitch model loader, through a MEF export of IModuleDefinitionLoader, where this
 * assembly's model resources and model fragments are. Each fragment is an embedded manifest
 * resource whose name ends in ".lsml", returned as an open stream.
 */
using Microsoft.LightSwitch.Model;
using System.IO;
using System.Collections.Generic;
using System.Resources;
using System.Reflection;
using System.ComponentModel.Composition;

namespace C1.LightSwitch.Chart.Metadata
{
    [ModuleDefinitionLoader("C1.LightSwitch.Chart")]
    [Export(typeof(IModuleDefinitionLoader))]
    internal class ModuleLoader : IModuleDefinitionLoader
    {
        #region IModuleDefinitionLoader Members

        ResourceManager IModuleDefinitionLoader.GetModelResourceManager()
        {
            return Resources.ModuleResources.ResourceManager;
        }

        IEnumerable<Stream> IModuleDefinitionLoader.LoadModelFragments()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            // Every matching stream is opened before the method returns, and nothing here disposes
            // them, so the caller owns them.
            IList<Stream> streams = new List<Stream>();
            foreach (string item in asm.GetManifestResourceNames())
            {
                // Ordinal comparison is case-sensitive, so a resource ending in ".LSML" is
                // skipped.
                if (item.EndsWith(".lsml", System.StringComparison.Ordinal))
                {
                    streams.Add(asm.GetManifestResourceStream(item));
                }
            }
            return streams;
        }

        #endregion
    }
}
