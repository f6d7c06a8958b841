/*
 * Converts slash-separated path templates with {name} and {*name} placeholders into anchored
 * regular expressions, matches them against the catch-all route value, and fills placeholders from
 * a resolver. ToRegex and Match work as a pair: the names list returned by ToRegex holds the group
 * names that Match copies into the route values after a successful match.
 */
using Microsoft.AspNetCore.Routing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace C1.Web.Api
{
    static class PathRouteHelper
    {
        /// <summary>
        /// Expands to "{*__c1res}", a catch-all route parameter whose value is the path that Match
        /// later reads.
        /// </summary>
        public const string RouteTemplate = "{*" + _routeValueKey + "}";

        const string _regexStart = "^";    // start 
        const string _regexEnd = "$";      // end

        const string _pathSeparator = "/";
        const string _routeValueKey = "__c1res";
        const string _wildcard = "*";
        const string _routeValueStart = "{";
        const string _routeValueEnd = "}";
        const string _wildcardRouteValueStart = _routeValueStart + _wildcard;

        /// <summary>
        /// Literal segments become an escaped "/seg", {name} becomes "/(?&lt;name&gt;[^/]+)", and
        /// {*name} becomes "(?&lt;name&gt;.*)" with no leading slash, so the wildcard can span
        /// slashes; "a/{id}/{*rest}" gives "^/a/(?&lt;id&gt;[^/]+)(?&lt;rest&gt;.*)$" with names id
        /// and rest.
        /// </summary>
        public static string ToRegex(string pathTemplate, out IReadOnlyList<string> names)
        {
            if (string.IsNullOrEmpty(pathTemplate))
            {
                names = new string[0];
                return string.Empty;
            }
            var allName = new List<string>();
            var segments = pathTemplate.Split(_pathSeparator.ToCharArray());
            var regex = _regexStart;
            bool allWildcard = false;
            for (int i = 0, count = segments.Length; i < count; i++)
            {
                var s = segments[i];
                if (s.StartsWith(_routeValueStart) && s.EndsWith(_routeValueEnd))
                {
                    // After a wildcard, only a literal segment may follow; any placeholder before
                    // such a literal throws.
                    if (allWildcard)
                        throw new InvalidOperationException(string.Format("Cannot use '{0}' as path route.", pathTemplate));

                    var name = s.Substring(_routeValueStart.Length, s.Length - _routeValueStart.Length - _routeValueEnd.Length);
                    if (s.StartsWith(_wildcardRouteValueStart))
                    {
                        name = name.Substring(_wildcard.Length);
                        regex = regex + "(?<" + name + ">.*)";
                        allName.Add(name);
                        allWildcard = true;
                    }
                    else
                    {
                        regex = regex + "/(?<" + name + ">[^/]+)";
                        allName.Add(name);
                        allWildcard = false;
                    }
                }
                else
                {
                    if (allWildcard)
                    {
                        // The lookbehind stops the wildcard's capture from ending in "/seg";
                        // "{*p}/edit" gives "^(?<p>.*)(?<!/edit)/edit$", so "x/edit/edit" fails to
                        // match.
                        regex = regex + "(?<!/" + Regex.Escape(s) + ")";
                        allWildcard = false;
                    }
                    regex += Regex.Escape(_pathSeparator + s);
                }
            }
            names = allName.AsReadOnly();
            return regex + _regexEnd;
        }

        /// <summary>
        /// Replaces each placeholder segment with the resolver's value as a string; "files/{id}"
        /// with id 5 gives "files/5", and a placeholder whose value is null is kept as written.
        /// </summary>
        public static string ResolveTemplate(string pathTemplate, TemplateDataResolver resolver)
        {
            if (string.IsNullOrEmpty(pathTemplate))
                return string.Empty;

            var segments = pathTemplate.Split(_pathSeparator.ToCharArray());
            for (int i = 0, count = segments.Length; i < count; i++)
            {
                var s = segments[i];
                if (s.StartsWith(_routeValueStart) && s.EndsWith(_routeValueEnd))
                {
                    var name = s.Substring(_routeValueStart.Length, s.Length - _routeValueStart.Length - _routeValueEnd.Length);
                    if (s.StartsWith(_wildcardRouteValueStart))
                        name = name.Substring(_wildcard.Length);
                    var value = resolver.Resolve(name);
                    if (value != null)
                        segments[i] = value.ToString();
                }
            }
            return string.Join(_pathSeparator, segments);
        }

        public static bool Match(IDictionary<string, object> values, string regex, IReadOnlyList<string> names, string[] excludes)
        {
            // A template with no placeholders produces no names and therefore never matches, as
            // does an empty regex or a missing catch-all value.
            if (values == null || !values.ContainsKey(_routeValueKey) || string.IsNullOrEmpty(regex) || names == null || !names.Any())
                return false;

            var res = ((string)values[_routeValueKey]) ?? string.Empty;
            if (excludes != null)
            {
                // The path is wrapped in slashes so that each keyword matches only a whole
                // segment; "a/edit/b" becomes "/a/edit/b/", which contains "/edit/", so the
                // request is rejected.
                var resWithSlash = res.EndsWith("/") ? res : res + "/";
                if (!resWithSlash.StartsWith("/"))
                    resWithSlash = "/" + resWithSlash;
                var accepted = !excludes.Any(s =>
                {
                    return resWithSlash.IndexOf("/" + s + "/", StringComparison.InvariantCultureIgnoreCase) > -1;
                });
                if (!accepted)
                    return false;
            }
            var m = Regex.Match(res, regex, RegexOptions.IgnoreCase);
            if (!m.Success)
                return false;

            // Each captured group is written into the route values, overwriting any existing entry
            // with the same key.
            foreach (var kv in names)
            {
                var group = m.Groups[kv];
                values[kv] = group == null ? null : group.Value;
            }
            return true;

        }
    }
}
