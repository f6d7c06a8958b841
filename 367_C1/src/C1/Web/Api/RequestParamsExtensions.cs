/*
 * Collects a request's form and query-string values into one NameValueCollection whose keys
 * compare case-insensitively. The Add overloads reshape each supported key/value sequence into the
 * IEnumerable<string> form, which adds every value separately so that values under one key
 * accumulate.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using SmartAssembly.Attributes;

namespace C1.Web.Api
{
    [DoNotObfuscateType]
    static class RequestParamsExtensions
    {
        public static NameValueCollection Create()
        {
            // Why should we ignore case?
            // because asp.net framework treats query string key case insensitive
            return new NameValueCollection(StringComparer.OrdinalIgnoreCase);
        }

        public static NameValueCollection GetParams(this HttpRequest request)
        {
            var nv = Create();
            if (request == null)
                return nv;

            // Form values are added before query values, so a key present in both lists its form
            // values first when the indexer joins them with commas.
            if (request.HasFormContentType && request.Form != null)
                nv.Add(request.Form);

            if (request.Query != null)
                nv.Add(request.Query);
            return nv;
        }

        public static void Add(this NameValueCollection source, IEnumerable<KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues>> other)
        {
            source.Add(other.Select(i => new KeyValuePair<string, IEnumerable<string>>(i.Key, i.Value)));
        }

        public static void Add(this NameValueCollection source, IEnumerable<KeyValuePair<string, string[]>> other)
        {
            source.Add(other.Select(i => new KeyValuePair<string, IEnumerable<string>>(i.Key, i.Value)));
        }

        public static void Add(this NameValueCollection source, IEnumerable<KeyValuePair<string, string>> other)
        {
            source.Add(other.Select(i => new KeyValuePair<string, IEnumerable<string>>(i.Key, new string[] { i.Value })));
        }

        /// <summary>
        /// The sequence is copied into a list before it is enumerated, and each value is added
        /// separately under its key.
        /// </summary>
        public static void Add(this NameValueCollection source, IEnumerable<KeyValuePair<string, IEnumerable<string>>> other)
        {
            other.ToList().ForEach(item =>
            {
                var values = item.Value == null ? new string[] { } : item.Value.ToArray();
                // A key with a null or empty value list is still added, with a null value, so that
                // the key is present in the collection.
                if (!values.Any())
                    source.Add(item.Key, null);
                foreach (var value in values)
                    source.Add(item.Key, value);
            });
        }
    }
}
