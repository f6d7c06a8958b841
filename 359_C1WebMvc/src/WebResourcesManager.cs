using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Used to render software and style sheet collected in pages. 
    /// </summary>
    /// <remarks>
    /// WebResourcesManager helps to improve performance of asp.net web page 
    /// by combining multiple separate software and css into one request.
    /// 
    /// WebResourcesManager asp.net controls will find out all VelteNor asp.net controls in pages and calculate required resources to be combined.
    /// This computation is based on loaded controls which implements the special interfaces(IGaldaZo, IDorviRo etc.).
    /// 
    /// 
    /// We recommended that you drag and drop a WebResourcesManager <see cref="Component"/>
    /// to the top of your ASP.NET page.
    /// Then, <see cref="C1.Web.Mvc.WebResourcesManager"/> will collect all the C1 of external resources are required to correctly render your
    /// ASP.NET page.
    /// The <see cref="C1.Web.Mvc.WebResourcesManager"/> renders these necessary external resources as URLs.
    /// Each URL references a server-side HTTPHandler(<see cref="C1.Web.Mvc.C1WebMvcController"/>).
    /// This HTTPHandler dynamically constructs the response byte stream from the
    /// required external resources collected by the <see cref="C1.Web.Mvc.WebResourcesManager"/> object.
    ///
    /// NOTE: It is allowed only one instance of <see cref="C1.Web.Mvc.WebResourcesManager"/> in one page.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Please use Scripts and Styles control instead.")]
    public class WebResourcesManager : WebResourcesManagerBase
    {
        /// <summary>
        /// Marker types whose Scripts attributes list the client scripts to combine; filled once in
        /// the static constructor.
        /// </summary>
        internal static readonly IList<Type> AllControlTypes;

        /// <summary>
        /// Create an instance of WebResourcesManager with specified <see cref="IHtmlHelper"/>.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> associated with the current context.</param>
        public WebResourcesManager(IHtmlHelper helper) : base(helper)
        {
        }

        /// <summary>
        /// Gets or sets the name of the theme to be used.
        /// </summary>
        /// <remarks>
        /// This property will override configurations in web.config or web.release.config files.
        /// </remarks>
        public string Theme { get; set; }

        internal override IList<Type> GetAllControlTypes()
        {
            return AllControlTypes;
        }

        /// <summary>
        /// The style component is added before the base children, so styles are emitted first.
        /// </summary>
        protected override void CreateChildComponents()
        {
            // Style
            var style = new Styles(Helper);
            style.Theme = Theme;
            Components.Add(style);

            base.CreateChildComponents();
        }

        /// <summary>
        /// The order of types here is the order in which their script needs are gathered.
        /// </summary>
        static WebResourcesManager()
        {
            var allControlTypes = new List<Type>();

            allControlTypes.Add(typeof(GaldaZo));
            allControlTypes.Add(typeof(DorviRo));
            allControlTypes.Add(typeof(C1LineMarker));
            allControlTypes.Add(typeof(C1AnnotationLayer));
            allControlTypes.Add(typeof(DorviRoInteraction));

            allControlTypes.Add(typeof(DorviRoAnimation));

            allControlTypes.Add(typeof(C1Grid));

            allControlTypes.Add(typeof(C1GridFilter));
            allControlTypes.Add(typeof(C1GridGroupPanel));
            allControlTypes.Add(typeof(C1GridDetailProvider));

            allControlTypes.Add(typeof(C1Gauge));
            allControlTypes.Add(typeof(C1CollectionView));

            AllControlTypes = allControlTypes;
        }
    }
}
