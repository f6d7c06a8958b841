using System.Collections.Generic;
using System.IO;
using Microsoft.AspNetCore.Http;

namespace C1.Web.Mvc
{
    using System;

    internal static partial class HttpExtension
    {
        /// <summary>
        /// Gets the value of the specified context item converted to the specified type. 
        /// </summary>
        /// <typeparam name="T">The type of the item. </typeparam>
        /// <param name="context">The HTTP context.</param>
        /// <param name="key">The key of the item to get.</param>
        /// <returns>The value of the specified item converted to the specified value;
        /// or null, if the item cannot be converted to the specified type.</returns>
        public static T GetContextItem<T>(this HttpContext context, object key) where T : class
        {
            // Returns null both when the key is absent and when the stored value is not a T.
            return context.Items[key] as T;
        }

        /// <summary>
        /// Gets the value of the specified context item.
        /// </summary>
        /// <param name="context">The HTTP context.</param>
        /// <param name="key">The key of the item to get.</param>
        /// <returns>The value of the specified item. If the item does not exist, 
        /// the method returns null.</returns>
        public static object GetContextItem(this HttpContext context, object key)
        {
            return context.Items[key];
        }

        /// <summary>
        /// Sets the value of the specified context item.
        /// </summary>
        /// <param name="context">The HTTP context. </param>
        /// <param name="key">The key of the item to set.</param>
        /// <param name="value">The value of the item to set.</param>
        public static void SetContextItem(this HttpContext context, object key, object value)
        {
            // Overwrites any existing value for the key.
            context.Items[key] = value;
        }

        /// <summary>
        /// Removes the specified context item.
        /// </summary>
        /// <param name="context">The HTTP context. </param>
        /// <param name="key">The key of the item to remove.</param>
        public static void RemoveContextItem(this HttpContext context, object key)
        {
            context.Items.Remove(key);
        }

        /// <summary>
        /// Determines whether the specified context item exists.
        /// </summary>
        /// <param name="context">The HTTP context.</param>
        /// <param name="key">The key of the item to check.</param>
        /// <returns>True if the specified item exists; otherwise, false.</returns>
        public static bool ContainsContextItem(this HttpContext context, object key)
        {
            return context.Items.ContainsKey(key);
        }

        public static void RenderBeginTag(this TextWriter tw, string tag, System.Action<TextWriter> addAttrs)
        {
            // Writes the tag open but unclosed so attribute writers can append before the closing
            // bracket.
            tw.Write("<{0}", tag);
            if (addAttrs != null)
                addAttrs(tw);
            // Each begin tag ends with a carriage return and line feed.
            tw.Write(">\r\n");
        }

        public static void RenderBeginTag(this TextWriter tw, string tag, IDictionary<string, string> attrs)
        {
            Action<TextWriter> act = null;
            if (attrs != null)
            {
                // Null attrs gives a null action, so the tag is written with no attributes.
                act = (w) =>
                    {
                        foreach (var attr in attrs)
                        {
                            // Attribute values are written as given, without encoding.
                            w.AddAttribute(attr.Key, attr.Value);
                        }
                    };
            }
            tw.RenderBeginTag(tag, act);
        }

        public static void RenderBeginTag(this TextWriter tw, string tag, string key, string value)
        {
            tw.RenderBeginTag(tag, new Dictionary<string, string>
            {
                {key, value}
            });
        }

        public static void RenderEndTag(this TextWriter tw, string tag)
        {
            tw.WriteLine("</{0}>", tag);
        }

        public static T GetService<T>(this System.IServiceProvider sp)
        {
            // A null provider gives default(T) instead of throwing.
            if (sp == null) return default(T);
            // The cast throws if the service found is not a T; a missing service gives null.
            return (T)sp.GetService(typeof(T));
        }

        public static string MapPath(this Microsoft.AspNetCore.Hosting.IHostingEnvironment host, string path)
        {
            // Both slash kinds become the platform separator, so "~/a\b" works on any OS.
            path = path.Replace('/', System.IO.Path.DirectorySeparatorChar)
                        .Replace('\\', System.IO.Path.DirectorySeparatorChar);

            // Leading "~" then one separator are removed so Combine joins under WebRootPath, e.g.
            // "~/css/x.css" becomes "css/x.css".
            if (path.StartsWith("~"))
                path = path.Substring(1);
            if (path.StartsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                path = path.Substring(1);
            return System.IO.Path.Combine(host.WebRootPath, path);
        }

        public static void AddAttribute(this TextWriter tw, string name, string value)
        {
            // Value is written inside double quotes without escaping.
            tw.Write(" {0}=\"{1}\"", name, value);
        }

        public static void RenderBeginTag(this TextWriter tw, string tag)
        {
            tw.RenderBeginTag(tag, (Action<TextWriter>)null);
        }

        public static void Write(this HttpResponse response, string s)
        {
            // Disposing the writer also disposes the response body, so it is only good for a
            // single write.
            using (var sw = new StreamWriter(response.Body))
                sw.Write(s);
        }

        public static void Clear(this HttpResponse response)
        {
            // The old body is disposed and swapped for an in-memory stream; later writes go to
            // memory, not to the client.
            response.Body.Dispose();
            response.Body = new MemoryStream();
        }

        public static void End(this HttpResponse response)
        {
            // Aborts the connection outright instead of finishing the response.
            response.HttpContext.Abort();
        }
    }
}
