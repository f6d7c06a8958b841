using System.ComponentModel;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.ChartExDefinitions;

namespace C1.Web.Mvc
{
    ///<summary>
    /// Provides configuration options for a collection of annotations
    /// that will be shown as an overlay in a chart.
    ///</summary>
    [Scripts(typeof(Annotation))]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Obsolete("Please use ScriptsBuilder instead.")]
    public abstract class C1AnnotationLayer
    {
        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected C1AnnotationLayer()
        {
        }
    }
}
