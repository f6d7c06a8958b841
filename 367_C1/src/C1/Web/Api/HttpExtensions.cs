/*
 * Chooses a CultureInfo for the request from its Accept-Language header. Each header value is
 * split on commas, and each entry is parsed into a language name and a quality weight. The entries
 * are then tried from highest to lowest weight, and the first name that CultureInfo can construct
 * is returned. The result is null when the header is absent or no entry names a culture that can
 * be built.
 */
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using SmartAssembly.Attributes;
using System;
using System.Linq;

namespace C1.Web.Api
{
    [DoNotObfuscateType]
    internal static class HttpExtensions
    {
        public static System.Globalization.CultureInfo GetAcceptCulture(this HttpRequest request)
        {
            Microsoft.Extensions.Primitives.StringValues strAccpet;
            // A request without the header yields null rather than a default culture.
            if (!request.Headers.TryGetValue("Accept-Language", out strAccpet))
                return null;
            var languagesWithQuality = strAccpet.SelectMany(val =>
            {
                if (!string.IsNullOrEmpty(val))
                    return val.Trim().Split(',').Select(lan => LanguageWithQuality.Parse(lan.Trim()));
                return Enumerable.Empty<LanguageWithQuality>();
            });
            System.Globalization.CultureInfo result = null;
            // OrderByDescending is a stable sort, so entries with equal weight keep their header
            // order; for "fr;q=0.5, en, de;q=0.8" the order tried is en (1.0), de (0.8), fr (0.5).
            foreach (var lan in languagesWithQuality.OrderByDescending(lan => lan.Quality))
            {
                // A name that CultureInfo rejects throws, and the empty catch moves on to the next
                // candidate.
                try
                {
                    result = new System.Globalization.CultureInfo(lan.Name);
                    break;
                }
                catch
                {
                }
            }
            return result;
        }

        private class LanguageWithQuality
        {
            public string Name { get; private set; }
            public double Quality { get; private set; }

            public LanguageWithQuality(string name, double? quality)
            {
                Name = name;
                Quality = quality.HasValue ? quality.Value : 1.0;
            }

            /// <summary>
            /// Text before ';' is the name, and text after it may have a "q=" prefix, which is
            /// stripped; "de;q=0.8" gives de with 0.8, while an unparsable weight such as "de;q=x"
            /// leaves 0.0, so that entry is tried last.
            /// </summary>
            public static LanguageWithQuality Parse(string s)
            {
                var delim = s.IndexOf(';');
                if (delim > -1)
                {
                    string name = s.Substring(0, delim).Trim();
                    string ws = s.Substring(delim + 1).Trim();
                    if (ws.StartsWith("q=", StringComparison.InvariantCultureIgnoreCase))
                        ws = ws.Substring(2);

                    double w = 0.0;
                    double.TryParse(ws, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out w);
                    return new LanguageWithQuality(name, w);
                }

                return new LanguageWithQuality(s, 1.0);
            }

            public override string ToString()
            {
                return string.Format("{0};{1}", Name, Quality);
            }
        }
    }
}
