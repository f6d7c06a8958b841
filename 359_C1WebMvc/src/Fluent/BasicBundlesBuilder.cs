using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Contains a fluent API to register basic script bundles.
    /// </summary>
    public class BasicBundlesBuilder : BundlesBuilder
    {
        internal BasicBundlesBuilder(Scripts scripts) : base(scripts)
        {
        }

        /// <summary>
        /// Registers the chart scripts.
        /// </summary>
        /// <param name="build">Delegate for setting which chart extension scripts should be registered.</param>
        /// <returns>The current <see cref="BasicBundlesBuilder"/> object.</returns>
        public BasicBundlesBuilder Chart(Action<ChartExtensionBundlesBuilder> build = null)
        {
            // The Chart type is registered before the callback runs, so the base chart bundle is
            // present even when build is null or registers no extensions.
            Scripts.OwnerTypes.Add(typeof(C1.Web.Mvc.WebResources.Definitions.Chart));
            // Passing no callback is allowed and means only the base chart scripts are registered.
            if (build != null)
            {
                build(new ChartExtensionBundlesBuilder(Scripts));
            }
            return this;
        }

        /// <summary>
        /// Registers the grid scripts.
        /// </summary>
        /// <param name="build">Delegate for setting which grid extension scripts should be registered.</param>
        /// <returns>The current <see cref="BasicBundlesBuilder"/> object.</returns>
        public BasicBundlesBuilder Grid(Action<GridExtensionBundlesBuilder> build = null)
        {
            // The Grid type is registered unconditionally. Extensions from the callback are added
            // after it, in the order they are called.
            Scripts.OwnerTypes.Add(typeof(C1.Web.Mvc.WebResources.Definitions.Grid));
            // When build is null, only the base grid scripts are registered.
            if (build != null)
            {
                build(new GridExtensionBundlesBuilder(Scripts));
            }
            return this;
        }

        /// <summary>
        /// Registers the input scripts.
        /// </summary>
        /// <returns>The current <see cref="BasicBundlesBuilder"/> object.</returns>
        public BasicBundlesBuilder Input()
        {
            // Input, Gauge and CollectionView take no callback and each just appends its type.
            // Calling one of them twice appends its type twice.
            Scripts.OwnerTypes.Add(typeof(C1.Web.Mvc.WebResources.Definitions.Input));
            return this;
        }

        /// <summary>
        /// Registers the gauge scripts.
        /// </summary>
        /// <returns>The current <see cref="BasicBundlesBuilder"/> object.</returns>
        public BasicBundlesBuilder Gauge()
        {
            Scripts.OwnerTypes.Add(typeof(C1.Web.Mvc.WebResources.Definitions.Gauge));
            return this;
        }

        /// <summary>
        /// Registers the collection view scripts.
        /// </summary>
        /// <returns>The current <see cref="BasicBundlesBuilder"/> object.</returns>
        public BasicBundlesBuilder CollectionView()
        {
            Scripts.OwnerTypes.Add(typeof(C1.Web.Mvc.WebResources.Definitions.CollectionView));
            return this;
        }
    }
}
