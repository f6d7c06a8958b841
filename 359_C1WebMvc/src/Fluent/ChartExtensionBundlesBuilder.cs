namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Contains a fluent API to register chart extension script bundles.
    /// </summary>
    public sealed class ChartExtensionBundlesBuilder : BundlesBuilder
    {
        internal ChartExtensionBundlesBuilder(Scripts scripts) : base(scripts)
        {
        }

        /// <summary>
        /// Registers the annotation scripts.
        /// </summary>
        /// <returns>The current <see cref="ChartExtensionBundlesBuilder"/> object.</returns>
        public ChartExtensionBundlesBuilder Annotation()
        {
            // Only the extension type is added. The base Chart type is added by
            // BasicBundlesBuilder.Chart, which is the normal route to this builder.
            Scripts.OwnerTypes.Add(typeof(C1.Web.Mvc.WebResources.ChartExDefinitions.Annotation));
            return this;
        }

        /// <summary>
        /// Registers the line marker scripts.
        /// </summary>
        /// <returns>The current <see cref="ChartExtensionBundlesBuilder"/> object.</returns>
        public ChartExtensionBundlesBuilder LineMarker()
        {
            Scripts.OwnerTypes.Add(typeof(C1.Web.Mvc.WebResources.ChartExDefinitions.LineMarker));
            return this;
        }

        /// <summary>
        /// Registers the animation scripts.
        /// </summary>
        /// <returns>The current <see cref="ChartExtensionBundlesBuilder"/> object.</returns>
        public ChartExtensionBundlesBuilder Animation()
        {
            Scripts.OwnerTypes.Add(typeof(C1.Web.Mvc.WebResources.ChartExDefinitions.Animation));
            return this;
        }
    }
}
