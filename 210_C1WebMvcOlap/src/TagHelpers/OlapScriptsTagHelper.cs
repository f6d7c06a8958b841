using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System;
using System.Collections.Generic;

namespace C1.Web.Mvc.Olap.TagHelpers
{
    /// <summary>
    /// Registers the script bundles of the olap controls.
    /// </summary>
    [HtmlTargetElement("c1-olap-scripts")]
    public class OlapScriptsTagHelper : BundlesTagHelper
    {
        /// <summary>
        /// The full name of the Definitions type is computed once per instance and used as the
        /// prefix of the olap owner types.
        /// </summary>
        private readonly string _ownerTypePrefix = typeof(C1.Web.Mvc.Olap.WebResources.Definitions).FullName;

        /// <summary>
        /// This setting should not be used.
        /// </summary>
        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override string Bundles
        {
            get
            {
                // The bundle list is not bound from markup. The owner types come from
                // InitOwnerTypes instead.
                return base.Bundles;
            }
            set
            {
                base.Bundles = value;
            }
        }

        /// <summary>
        /// Gets the types which own the scripts.
        /// </summary>
        protected override IEnumerable<Type> InitOwnerTypes
        {
            get
            {
                // Reading Value on the shared lazy list builds it on first use only.
                return OlapWebResourcesHelper.AllScriptOwnerTypes.Value;
            }
        }

        /// <summary>
        /// Gets the prefix of the owner types.
        /// </summary>
        protected override string OwnerTypePrefix
        {
            get
            {
                return _ownerTypePrefix;
            }
        }
    }
}
