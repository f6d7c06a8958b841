using System.Resources;

namespace C1.Scaffolder.Localization
{
    /// <summary>
    /// The scaffolder's strings (written from their callers: the models' descriptions read them by key from
    /// Resources.resx beside this file).
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager _resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                return _resourceManager ?? (_resourceManager = new ResourceManager("C1.Scaffolder.Localization.Resources", typeof(Resources).Assembly));
            }
        }
    }
}
