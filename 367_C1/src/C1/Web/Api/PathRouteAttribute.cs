/*
 * Routes a request by path pattern in two stages. For MVC routing it registers only the shared
 * catch-all template, which captures the whole remaining path into a single route value. As an
 * action constraint, it accepts the action only when that captured path matches this attribute's
 * own Template and contains none of the ExcludingKeywords. The Template is compiled to a regex on
 * the first Accept call and reused afterwards. A successful match also writes each named segment
 * into the route values.
 */
using Microsoft.AspNetCore.Mvc.ActionConstraints;
using Microsoft.AspNetCore.Mvc.Routing;
using SmartAssembly.Attributes;
using System;
using System.Collections.Generic;

namespace C1.Web.Api
{
    [DoNotObfuscateType]
    class PathRouteAttribute : Attribute, IActionConstraint, IRouteTemplateProvider
    {
        int? _order;
        readonly string _routeTemplate;

        string _routeRegex;
        IReadOnlyList<string> _routeValueNames;

        public PathRouteAttribute(string template)
        {
            Template = template;
            // Every attribute registers the same catch-all template; the constructor's template is
            // used only inside Accept.
            _routeTemplate = PathRouteHelper.RouteTemplate;
        }

        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Reads as 0 when unset, while the explicit IRouteTemplateProvider.Order returns null, so
        /// routing sees the order as unspecified.
        /// </summary>
        public int Order
        {
            get
            {
                return _order.HasValue ? _order.Value : 0;
            }
            set
            {
                _order = value;
            }
        }

        /// <summary>
        /// Path segments that veto a match; the comparison is made in PathRouteHelper.Match, whole
        /// segment and case-insensitive.
        /// </summary>
        public string[] ExcludingKeywords
        {
            get;
            set;
        }

        public string Template
        {
            get;
            private set;
        }

        string IRouteTemplateProvider.Template
        {
            get
            {
                return _routeTemplate;
            }
        }

        int? IRouteTemplateProvider.Order
        {
            get
            {
                return _order;
            }
        }

        public bool Accept(ActionConstraintContext context)
        {
            var values = context.RouteContext.RouteData.Values;
            // The regex and its group names are built once per attribute instance and then cached
            // in these fields.
            _routeRegex = _routeRegex ?? PathRouteHelper.ToRegex(Template, out _routeValueNames);
            return PathRouteHelper.Match(values, _routeRegex, _routeValueNames, ExcludingKeywords);
        }
    }
}
