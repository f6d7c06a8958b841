/*
 * Packs integer resource keys into a URL-escaped Base64 query value for a resource action URL and
 * unpacks such a value back into integers. Each key takes one byte, or two when the assembly's
 * resource key dictionary has too many entries for a byte; that choice is computed once and shared
 * by encoding and decoding so both agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.Mvc.WebResources;


namespace C1.Web.Mvc.Utils
{
    internal class C1WebMvcControllerHelper
    {
        static private bool? _useUshortTypeKey;
        static private bool UseUshortTypeKey
        {
            get
            {
                if (!_useUshortTypeKey.HasValue)
                {
                    // Example: 257 entries gives 256 > 255, so two-byte keys; 256 entries gives
                    // 255, so one byte still suffices.
                    _useUshortTypeKey = (WebResourcesHelper.ResKeyDic(typeof(C1WebMvcControllerHelper).Assembly).Count()-1 > Byte.MaxValue);
                }
                return _useUshortTypeKey.Value;
            }
        }

        static internal string CreateWebResourcesUrl(int[] keys, UrlHelper urlHelper, string actionName, string controllerName, string paramName)
        {
            var res = IntsToResourcesKey(keys);
            // Null or empty key lists yield an empty URL, not a bare action link.
            if (string.IsNullOrEmpty(res))
                return string.Empty;
            return string.Format("{0}?{1}={2}", urlHelper.Action(actionName, controllerName, new { req = string.Empty }), paramName, res);
        }

        static private string IntsToResourcesKey(int[] keys)
        {
            if (keys == null || !keys.Any())
                return string.Empty;
            var allKeys = new List<byte>();
            if (UseUshortTypeKey)
            {
                // Keys above 65535 keep only their low 16 bits; byte order matches
                // BitConverter.ToUInt16 on decoding.
                var lostBytes = keys.Select((k) => BitConverter.GetBytes((ushort)k));

                foreach (var kBytes in lostBytes)
                    allKeys.AddRange(kBytes);
            }
            else
            {
                // Here keys above 255 keep only their low byte, e.g. 300 becomes 44.
                allKeys.AddRange(keys.Select((k) => (byte)k));
            }
            var id64Base = Convert.ToBase64String(allKeys.ToArray());
            // Escapes the Base64 characters '+', '/' and '=' so the value survives in a query
            // string.
            var id64Esc = Uri.EscapeDataString(id64Base);
            return id64Esc;
        }

        static internal int[] IntsFromResourcesKey(string resourcesKey)
        {
            if (string.IsNullOrEmpty(resourcesKey))
                return new int[] { };

            var res = new List<int>();

            // Expects plain Base64, so the escaping added on encoding must already be removed.
            var allKeys = Convert.FromBase64String(resourcesKey);

            if (UseUshortTypeKey)
            {
                // Reads two bytes per key; an odd-length input makes the last ToUInt16 call throw.
                for (int i = 0, l = allKeys.Length; i < l; i += 2)
                    res.Add(BitConverter.ToUInt16(allKeys, i));
            }
            else
            {
                res.AddRange(allKeys.Select((b) => (int)b));
            }

            return res.ToArray();
        }
    }
}
