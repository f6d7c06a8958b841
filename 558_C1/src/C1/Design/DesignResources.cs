using System;
using System.Windows;
using System.Reflection;


namespace C1.Design
{
    /// <summary>
    /// Provides helper code for loading C1 design resources.
    /// </summary>
    public class DesignResources
    {
        /// <summary>
        /// Cached after the first load and shared by every caller.
        /// </summary>
        private static ResourceDictionary _resources;

        /// <summary>
        /// Gets C1 design resources.
        /// </summary>
        /// <param name="assembly"> The assembly where resource is located</param>
        /// <param name="resourcePath">The path to the resource</param>
        public static ResourceDictionary GetResources(Assembly assembly = null, string resourcePath= null)
        {
            // Only the first call loads anything, so the assembly and resourcePath passed on later
            // calls are ignored.
            if (_resources == null)
            {
                // With no assembly given, the name of the assembly that holds this class is used.
                var assemblyName = (assembly ?? typeof(DesignResources).Assembly).GetName().Name;
                // resourcePath is added directly after the assembly name, so it must begin with
                // ";component/".
                var resourceUri = new Uri(assemblyName + (resourcePath ?? ";component/Resources/DesignResources.xaml"), UriKind.RelativeOrAbsolute);

                // If loading from the Resources folder fails, the dictionary is looked for at the
                // assembly root instead.
                try
                {
                    _resources = (ResourceDictionary)Application.LoadComponent(resourceUri);
                }
                catch
                {
                    // If this second load also fails, the exception reaches the caller and nothing
                    // is cached, so the next call tries again.
                    _resources = (ResourceDictionary)Application.LoadComponent(new Uri(
                                                     assemblyName + ";component/DesignResources.xaml",
                                                     UriKind.RelativeOrAbsolute));
                }
            }

            return _resources;
        }
    }
}
