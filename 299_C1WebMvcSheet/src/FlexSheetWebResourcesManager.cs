using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Util.Licensing;
using C1.Web.Mvc.Sheet.WebResources.ResourceDefinitions;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Defines Definition types of C1.AspNetCore.Mvc.FlexSheet. This class is for internal use only.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use Scripts control instead.")]
    public sealed class FlexSheetWebResourcesManager : WebResourcesManagerBase
    {      
        /// <summary>
        ///     Initializes a new instance of the <see cref="FlexSheetWebResourcesManager"/> class.
        /// </summary>
        /// <param name="helper">
        ///     Instance of IHtmlHelper (used to render the control on your page) can be access from the System.Web.Mvc.WebViewPage.Helper 
        ///     or from System.Web.Mvc.ViewPage.Helper.
        /// </param>
        public FlexSheetWebResourcesManager(IHtmlHelper helper)
            : base(helper)
        {
        }
        internal override Type LicenseDetectorType
        {
            get
            {
                // This manager checks the license with the same detector as the FlexSheet control.
                return typeof(LicenseDetector);
            }
        }

        internal override IList<Type> GetAllControlTypes()
        {
            // Returns the shared static list, so a change made through the return value affects
            // every instance.
            return AllControlTypes;
        }

        /// <summary>
        ///     Gets all types of C1.AspNetCore.Mvc.FlexSheet controls.
        /// </summary>
        internal static readonly IList<Type> AllControlTypes = new List<Type>()
            {
                typeof(C1FlexSheet),
                typeof(C1FormulaBar)
            };

    }

    namespace WebResources
    {
        namespace ResourceDefinitions
        {

            /// <summary>
            ///  Define and get javascript and CSS resources.
            /// </summary>
            /// <remarks>
            ///     Every class existed in Definition should implement the <see cref="IWebResourcesDefinition"/> 
            ///     which get Scripts and Styles path strings. It is preferable to 
            ///     define them ordered by depending from high-level classes to lower-level classes.
            /// </remarks>
            [WebResource(FlexSheetWebResourcesHelper.ROOT + "FlexSheet.js")]
            [WebResource(FlexSheetWebResourcesHelper.ROOT + "FlexSheet.css")]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public class FlexSheet : IWebResourcesDefinition
            {
                /// <summary>
                /// Gets all embedded javascript and CSS stylesheet resources needed by the declarative part <see cref="C1FlexSheet"/>.
                /// </summary>
                /// <returns>An enumerable list of resource paths.</returns>
                public IEnumerable<string> GetScripts()
                {
                    // The CSS path is returned from GetStyles only, so callers of
                    // both get the stylesheet once.
                    return new[]{
                        
                        FlexSheetWebResourcesHelper.ROOT + "FlexSheet.js"
                    };
                }
                /// <summary>
                /// Gets all embedded javascript and CSS stylesheet resources needed by the programming object <see cref="C1.Web.Mvc.Sheet.FlexSheet"/>.
                /// </summary>
                /// <returns>An enumerable list of resource paths.</returns>
                public IEnumerable<string> GetStyles()
                {
                    // The resource names must match the WebResource attributes on this class.
                    return new[]{
                        
                        FlexSheetWebResourcesHelper.ROOT + "FlexSheet.css"
                    };
                }
            }

            /// <summary>
            ///  Define and get javascript and CSS resources.
            /// </summary>
            /// <remarks>
            ///     Every class existed in Definition should implement the <see cref="IWebResourcesDefinition"/> 
            ///     which get Scripts and Styles path strings. It is preferable to 
            ///     define them ordered by depending from high-level classes to lower-level classes.
            /// </remarks>
            [WebResource(FlexSheetWebResourcesHelper.ROOT + "FormulaBar.js")]
            [WebResource(FlexSheetWebResourcesHelper.ROOT + "FormulaBar.css")]
            [EditorBrowsable(EditorBrowsableState.Never)]
            public class FormulaBar : IWebResourcesDefinition
            {
                /// <summary>
                /// Gets all embedded javascript and CSS stylesheet resources needed by the declarative part <see cref="C1FormulaBar"/>.
                /// </summary>
                /// <returns>An enumerable list of resource paths.</returns>
                public IEnumerable<string> GetScripts()
                {
                    // As with FlexSheet, the stylesheet is listed among the styles only.
                    return new[]{
                        
                        FlexSheetWebResourcesHelper.ROOT + "FormulaBar.js"
                    };
                }
                /// <summary>
                /// Gets all embedded javascript and CSS stylesheet resources needed by the programming object <see cref="C1.Web.Mvc.Sheet.FormulaBar"/>.
                /// </summary>
                /// <returns>An enumerable list of resource paths.</returns>
                public IEnumerable<string> GetStyles()
                {
                    // The resource names must match the WebResource attributes on this class.
                    return new[]{
                        
                        FlexSheetWebResourcesHelper.ROOT + "FormulaBar.css"
                    };
                }
            }
        }
    }

}
