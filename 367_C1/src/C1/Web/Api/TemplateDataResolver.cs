/*
 * Supplies placeholder values for PathRouteHelper.ResolveTemplate by searching three sources in
 * order: the given dictionary, matched case-insensitively; the route values; and the request's
 * merged form and query parameters. The first source that has the key supplies the value, and null
 * means that no source has it.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace C1.Web.Api
{
    class TemplateDataResolver
    {
        IDictionary<string, object> _values;
        RouteData _routeData;
        HttpRequest _request;

        public TemplateDataResolver(
            IDictionary<string, object> values,
            RouteData routeData,
            HttpRequest request)
        {
            _values = values;
            _routeData = routeData;
            _request = request;
        }

        public object Resolve(string key)
        {
            object value;
            if(_values != null)
            {
                // case insentive
                var d = new Dictionary<string, object>(_values, StringComparer.OrdinalIgnoreCase);
                if(d.TryGetValue(key, out value))
                    return value;
            }

            if(_routeData != null)
            {
                if(_routeData.Values.TryGetValue(key, out value))
                    return value;
            }

            if(_request != null)
            {
                // case insentive
                return _request.GetParams()[key];
            }

            return null;
        }
    }
}
