/*
 * Writes a set of web resources into one response with long-lived caching headers. The controller
 * helper builds it with the resources it found and the shared modification date. ExecuteResult
 * then writes each resource's content to the body in list order.
 */
using C1.Web.Mvc.WebResources;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace C1.Web.Mvc
{
    /// <summary>
    /// <see cref="IActionResult"/> that contains a collection of <see cref="WebResourceInfo"/>.
    /// </summary>
    internal class WebResourcesResult : ActionResult
    {
        /// <summary>
        /// Always non-null; the constructor copies the given sequence into it.
        /// </summary>
        private readonly List<WebResourceInfo> _resources;
        private DateTime? _resourcesModificationDate;

        /// <summary>
        /// Create WebResourcesResult with specified resources and resources modification date.
        /// </summary>
        /// <param name="resources">The collection of <see cref="WebResourceInfo"/>.</param>
        /// <param name="resourcesModificationDate">The last modification date for resources.</param>
        public WebResourcesResult(IEnumerable<WebResourceInfo> resources = null, DateTime? resourcesModificationDate = null) 
        {
            _resources = new List<WebResourceInfo>();
            if (resources != null)
            {
                _resources.AddRange(resources);
            }
            _resourcesModificationDate = resourcesModificationDate;
        }

        /// <summary>
        /// Gets the collection of <see cref="WebResourceInfo"/>.
        /// </summary>
        public IList<WebResourceInfo> Resources
        {
            get
            {
                return _resources;
            }
        }

        /// <summary>
        /// Gets or sets resources modification date.
        /// </summary>
        public DateTime ResourcesModificationDate
        {
            // When no date was given, the helper's process-wide date is fetched once and cached
            // here.
            get
            {
                return _resourcesModificationDate ?? (_resourcesModificationDate = C1WebMvcControllerHelper.GetResourcesModificationDate()).Value;
            }
            set
            {
                _resourcesModificationDate = value;
            }
        }

        public override void ExecuteResult(ActionContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            // With no resources, nothing is written and no headers are set.
            if (!Resources.Any())
            {
                return;
            }

            var response = context.HttpContext.Response;

            // Expires is one year after the modification date, and max-age is 365 days, 365 ×
            // 86,400 = 31,536,000 seconds. A new date after a restart changes Last-Modified, which
            // the helper compares against If-Modified-Since.
            response.Headers["Last-Modified"] = ResourcesModificationDate.ToString("R", DateTimeFormatInfo.InvariantInfo);
            response.Headers["Expires"] = ResourcesModificationDate.AddDays(365).ToString("R", DateTimeFormatInfo.InvariantInfo);
            var ts = TimeSpan.FromDays(365);
            response.Headers["Cache-Control"] = string.Format("public,max-age={0}", (long)ts.TotalSeconds);

            // The content type comes from the first resource alone, so a mixed list is sent under
            // that one type.
            response.ContentType = Resources.First().ContentType;
            foreach (var res in Resources)
            {
                res.WriteContent(response.Body);
            }
        }
    }
}
