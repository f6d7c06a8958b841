/*
 * Supports the obsolete FlexViewerResources call. That call creates one manager from the current
 * HtmlHelper, adds the requested control types, and returns the manager as HTML, while the
 * overrides below supply the full type list and license detector.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using C1.Web.Mvc.WebResources;
using C1.Web.Mvc.Viewer.WebResources;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using System.Web.Mvc;

namespace C1.Web.Mvc.Viewer
{
	/// <summary>
	/// Provides a way to include JavaScript and CSS resources for wijmo widgets etc.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Obsolete("Please use Scripts control instead.")]
	internal sealed class ViewerWebResourcesManager : WebResourcesManagerBase
	{
		/// <summary>
		/// The only entry is the obsolete C1Viewer, whose Scripts attribute names the viewer script
		/// definitions.
		/// </summary>
		internal static readonly IList<Type> AllControlTypes = new List<Type> { typeof(C1Viewer) };

		public ViewerWebResourcesManager(HtmlHelper helper) : base(helper) { }

		internal override IList<Type> GetAllControlTypes()
		{
			return AllControlTypes;
		}

		internal override Type LicenseDetectorType
		{
			get { return typeof(LicenseDetector); }
		}
	}
}
