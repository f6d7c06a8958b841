/*
 * Turns lists of integer resource keys into a short URL token and back, and answers resource
 * requests. A page builds a link with CreateWebResourcesUrl. The controller decodes the token with
 * IntsFromResourcesKey and passes the ints to GetActionResult, which looks up each key and returns
 * an empty, not-modified or content result stamped with a process-wide date. Both directions share
 * the lazily chosen key width, so encoding and decoding always agree on it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using C1.Web.Mvc.WebResources;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    internal class C1WebMvcControllerHelper
    {
        private const string _resActionName = "WebResources";
        private const string _controllerName = "C1WebMvc";
        private const string _resParamName = "r";

        private static bool? _useUshortTypeKey;
        /// <summary>
        /// Chosen once per process: if the key table has more than 256 entries, each key takes two
        /// bytes instead of one.
        /// </summary>
        private static bool UseUshortTypeKey
        {
            get 
            {
                if (!_useUshortTypeKey.HasValue)
                {
                    _useUshortTypeKey = WebResourcesHelper.ResKeyDic(typeof(C1WebMvcController).Assembly).Count() - 1 > Byte.MaxValue;
                }
                return _useUshortTypeKey.Value;
            }
        }

        private static DateTime _resourcesModificationDate = DateTime.UtcNow;
        private static Version _currentAssemblyVersion;

        #region Web Resources Url

        public static string
            CreateWebResourcesUrl(IEnumerable<int> keys, IUrlHelper urlHelper,
                string actionName = _resActionName, string controllerName = _controllerName, string paramName = _resParamName)
        {
            var resKey = IntsToResourcesKey(keys);
            if (string.IsNullOrEmpty(resKey))
            {
                return string.Empty;
            }
            return string.Format("{0}?{1}={2}", 
            urlHelper.Action(actionName, controllerName), paramName, resKey);
        }

        /// <summary>
        /// Example in byte mode: keys 3 and 7 give bytes 03 07, Base64 "Awc=", escaped "Awc%3D". In
        /// two-byte mode BitConverter uses the host byte order, so 300 becomes 2C 01 on a
        /// little-endian host.
        /// </summary>
        private static string IntsToResourcesKey(IEnumerable<int> keys)
        {
            if (keys == null || !keys.Any())
            {
                return string.Empty;
            }
            List<byte> bytesList = new List<byte>();
            if (UseUshortTypeKey)
            {
                var keysUshort = keys.Select(k => BitConverter.GetBytes((UInt16)k));
                foreach (var bytes in keysUshort)
                {
                    bytesList.AddRange(bytes);
                }
            }
            else
            {
                bytesList.AddRange(keys.Select(k => (Byte)k));
            }
            return Uri.EscapeDataString(Convert.ToBase64String(bytesList.ToArray()));
        }

        /// <summary>
        /// Expects a token already URL-decoded by the request pipeline. Invalid Base64, or an odd
        /// byte count in two-byte mode, throws inside the try and yields an empty array, as null or
        /// empty input does.
        /// </summary>
        public static int[] IntsFromResourcesKey(string resourcesKey)
        {
            if (string.IsNullOrEmpty(resourcesKey))
            {
                return new int[] {};
            }

            List<int> intsList = new List<int>();
            try
            {
                var bytes = Convert.FromBase64String(resourcesKey);
                if (UseUshortTypeKey)
                {
                    for (int i = 0, len = bytes.Length; i < len; i += 2)
                    {
                        intsList.Add((int)BitConverter.ToUInt16(bytes, i));
                    }
                }
                else
                {
                    intsList.AddRange(bytes.Select(b => (int)b));
                }
                
                return intsList.ToArray();
            }
            catch (Exception)
            {
            }

            return new int[] { };
        }

        private static IEnumerable<WebResourceInfo> GetRequestedResources(IEnumerable<int> keys)
        {
            // Keys without a registered resource are dropped.
            return keys.Select(k => WebResourcesHelper.GetResInfo(k)).Where(r => r != null);
        }

        #endregion

        #region web resources helper

        public static IActionResult GetActionResult(IEnumerable<int> keys, HttpRequest request)
        {
            var reources = GetRequestedResources(keys).ToList();
            if (!reources.Any())
            {
                return new EmptyResult();
            }

            // The 304 path needs the client's If-Modified-Since header to equal the RFC 1123 form
            // of the date exactly.
            var resDate = GetResourcesModificationDate();
            var strCurDate = request.Headers["If-Modified-Since"];
            if (resDate.ToString("R") == strCurDate)
            {
                return new StatusCodeResult(304);
            }

            // The constructor only copies the list; the content is written later in ExecuteResult,
            // outside this try.
            try
            {
                return new WebResourcesResult(reources, resDate);
            }
            catch (Exception)
            {
                return new StatusCodeResult(500);
            }
        }

        /// <summary>
        /// The cached version starts null, so the first call sets the date; later calls keep it
        /// unless the version differs, giving one date per process.
        /// </summary>
        public static DateTime GetResourcesModificationDate()
        {
            var version = WebResourcesHelper.Assembly.GetName().Version;
            if (_currentAssemblyVersion != version)
            {
                _currentAssemblyVersion = version;
                _resourcesModificationDate = DateTime.UtcNow;
            }
            return _resourcesModificationDate;
        }

        #endregion
    }
}
