using System;
using System.Web;
using System.Web.Helpers;
using System.Web.Mvc;
using System.Web.UI;
using System.Web.WebPages;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary> Validates that C1 has requested an anti-forgery token. </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class C1AntiForgeryTokenAttribute : FilterAttribute, IAuthorizationFilter
    {
        /// <summary> Validates the AJAX request of C1 control that is related to forgery. </summary>
        /// <param name="filterContext">The context to use for authorization.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="filterContext"/> is <c>null</c>.</exception>
        public void OnAuthorization(AuthorizationContext filterContext)
        {
            if (filterContext == null)
            {
                throw new ArgumentNullException(Resources.ArgumentNullException);
            }

            // The token is read from a request header rather than a form field, so the client AJAX
            // call must send it under this exact header name.
            var httpContext = filterContext.HttpContext;
            // A missing cookie yields a null value, and Validate then rejects the request instead
            // of this code throwing.
            var cookie = httpContext.Request.Cookies[AntiForgeryConfig.CookieName];
            var cookieValue = cookie != null ? cookie.Value : null;
            var httpTokenValue = httpContext.Request.Headers["RequestVerificationToken"];

            // Throws when the cookie and header tokens are missing or do not match, which stops
            // the action from running.
            AntiForgery.Validate(cookieValue, httpTokenValue);
        }
    }
}
