using System;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using C1.Web.Mvc.Fluent;
using C1.Web.Mvc.WebResources;
using C1.Web.Mvc.Viewer.WebResources;

namespace C1.Web.Mvc.Viewer.Fluent
{
	/// <summary>
	/// Extension methods for <see cref="ControlBuilderFactory"/> class.
    /// These methods simplify the creation of wrappers.
	/// </summary>
	public static class ControlBuilderFactoryExtension
	{
		/// <summary>
		/// Creates configuration object for <see cref="ReportViewer"/> control.
		/// </summary>
		/// <param name="controlBuilderFactory">A reference to the object that creates control builders.</param>
		/// <param name="selector">The jQuery selector to search the target elements.</param>
		/// <returns>A new <see cref="ReportViewerBuilder"/> instance that can be used to configure the <see cref="ReportViewer"/> instance.</returns>
		public static ReportViewerBuilder ReportViewer(this ControlBuilderFactory controlBuilderFactory, string selector = null)
		{
			// Each call creates a new component and builder around the factory's HtmlHelper.
			// Nothing is cached between calls.
			return new ReportViewerBuilder(
				new ReportViewer(controlBuilderFactory._helper, selector));
		}
		/// <summary>
		/// Creates configuration object for <see cref="PdfViewer"/> control.
		/// </summary>
		/// <param name="controlBuilderFactory">A reference to the object that creates control builders.</param>
		/// <param name="selector">The jQuery selector to search the target elements.</param>
		/// <returns>A new <see cref="PdfViewerBuilder"/> instance that can be used to configure the <see cref="PdfViewer"/> instance.</returns>
		public static PdfViewerBuilder PdfViewer(this ControlBuilderFactory controlBuilderFactory, string selector = null)
		{
			// Each call creates a new PdfViewer and builder around the factory's HtmlHelper.
			return new PdfViewerBuilder(
				new PdfViewer(controlBuilderFactory._helper, selector));
		}

        /// <summary>
        /// Outputs &lt;link/&gt; and &lt;script/&gt; elements with the corresponding urls.
        /// </summary>
        /// <param name="controlBuilderFactory">A reference to the object that creates control builders.</param>
        /// <param name="controlTypes">Control types you are using in current view.
        /// It's used to output &lt;script/&gt; elements in HEAD section.</param>
        /// <returns>A string that is identical with the corresponding &lt;script/&gt; elements.</returns>
        /// <remarks>Call this method in HEAD section or call <see cref="ControlBuilderFactory.Scripts()"/> on template.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Please use Scripts method instead.")]
        public static IHtmlString FlexViewerResources(this ControlBuilderFactory controlBuilderFactory, params System.Type[] controlTypes)
        {
            //Setup resources
            var viewerResMgr = new ViewerWebResourcesManager(controlBuilderFactory._helper);
            // Called with no types, the params array is empty and nothing is added. An explicit
            // null array makes ToList throw ArgumentNullException.
            controlTypes.ToList().ForEach(ct => viewerResMgr.ControlTypes.Add(ct));
            // The manager itself is returned as the IHtmlString, so its markup is produced when
            // the view renders it.
            return viewerResMgr;
        }
    }
}
