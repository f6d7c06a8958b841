/*
 * Reflection and URL helpers. One helper finds the single constructor whose first parameter
 * accepts a given type and invokes it with an IHtmlHelper followed by nulls. The other resolves
 * "~/" application-relative URLs through an IUrlHelper and trims HTML attribute whitespace from
 * URLs.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Mvc;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    internal static class ReflectUtils
    {
        public static ConstructorInfo GetConstructor(Type t, Type firstParamType, out int parsCount)
        {
            parsCount = 0;
            var bindingflags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            int count = 0;
            // SingleOrDefault returns null when no constructor matches and throws when more than
            // one does. The lambda records the parameter count of a match in count.
            var ctor = t.GetConstructors(bindingflags).SingleOrDefault(c =>
            {
                var pars = c.GetParameters();
                var tr = pars.Length > 0 && pars[0].ParameterType.IsAssignableFrom(firstParamType);
                if (tr)
                    count = pars.Length;
                return tr;
                
            });
            parsCount = count;
            return ctor;
        }

        public static object GetInstanceWithHtmlHelper(this Type objType, IHtmlHelper helper)
        {
            int pcount = 0;
            var ctor = GetConstructor(objType, typeof(IHtmlHelper), out pcount);
            var pss = new List<object>();
            pss.Add(helper);
            // Each parameter after the helper gets an explicit null, and declared defaults are not
            // used: for a constructor (IHtmlHelper, string selector = null), pcount is 2 and the
            // arguments are [helper, null].
            for (int i = 0; i < pcount - 1; i++)
            {
                pss.Add(null);
            }
            var ics = ctor.Invoke(pss.ToArray());
            return ics;
        }
    }

    #region "Url Utility"
    [DoNotObfuscateType]
    internal static class Url
    {
        public static string GetFullUrl(string relativeUrl, IUrlHelper urlHelper)
        {
            var url = relativeUrl;
            // Only values starting with "~/" are resolved; null, a single "~", and absolute or
            // relative paths are returned as they are. The urlHelper is required only in that
            // case.
            if (relativeUrl != null && relativeUrl.Length >= 2 && relativeUrl[0] == '~' && relativeUrl[1] == '/')
            {
                if (urlHelper == null)
                    throw new ArgumentNullException("urlHelper");

                url = urlHelper.Content(url);
            }

            return url;
        }

        public static string GetValidateUrl(string url)
        {
            return url.Trim(ValidAttributeWhitespaceChars);
        }

        private static readonly char[] ValidAttributeWhitespaceChars = new[] { '\t', '\n', '\u000C', '\r', ' ' };
    }
    #endregion
}
