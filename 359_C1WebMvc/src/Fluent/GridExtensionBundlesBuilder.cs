namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Contains a fluent API to register grid extension script bundles.
    /// </summary>
    public sealed class GridExtensionBundlesBuilder : BundlesBuilder
    {
        internal GridExtensionBundlesBuilder(Scripts scripts) : base(scripts)
        {
        }

        /// <summary>
        /// Registers the detail scripts.
        /// </summary>
        /// <returns>The current <see cref="GridExtensionBundlesBuilder"/> object.</returns>
        public GridExtensionBundlesBuilder Detail()
        {
            // Only the extension type is added. Grid itself is registered by
            // BasicBundlesBuilder.Grid before this builder is handed out.
            Scripts.OwnerTypes.Add(typeof(C1.Web.Mvc.WebResources.GridExDefinitions.Detail));
            return this;
        }

        /// <summary>
        /// Registers the filter scripts.
        /// </summary>
        /// <returns>The current <see cref="GridExtensionBundlesBuilder"/> object.</returns>
        public GridExtensionBundlesBuilder Filter()
        {
            Scripts.OwnerTypes.Add(typeof(C1.Web.Mvc.WebResources.GridExDefinitions.Filter));
            return this;
        }

        /// <summary>
        /// Registers the group panel scripts.
        /// </summary>
        /// <returns>The current <see cref="GridExtensionBundlesBuilder"/> object.</returns>
        public GridExtensionBundlesBuilder GroupPanel()
        {
            Scripts.OwnerTypes.Add(typeof(C1.Web.Mvc.WebResources.GridExDefinitions.GroupPanel));
            return this;
        }
    }
}
