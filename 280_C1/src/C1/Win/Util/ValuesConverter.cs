/*
 * Converts between .NET values and CSS text. It turns colours to and from hex strings, wraps and
 * unwraps url(...) values, and strips quotes from font family names. Null or empty inputs are
 * passed through or mapped to empty values rather than rejected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Globalization;

namespace C1.Win.Util
{
    internal static class ValuesConverter
    {
        /// <summary>
        /// Null or empty input gives Color.Empty. Other text is parsed by ColorTranslator.FromHtml,
        /// which accepts forms such as "#ff0000" and named colours.
        /// </summary>
        public static Color ToColor(string cssColor)
        {
            Color color = Color.Empty; 
            if (!String.IsNullOrEmpty(cssColor))
            {
                color = ColorTranslator.FromHtml(cssColor);
            }
            return color;
        }

        public static string ToCSSString(Nullable<Color> color)
        {
            if (!color.HasValue)
                return string.Empty;

            return ToCSSString(color.Value);
        }

      
        /// <summary>
        /// Alpha is discarded and lowercase hex is produced. For example, R 255, G 10, B 200 gives
        /// "#ff0ac8". An empty colour gives "".
        /// </summary>
        public static string ToCSSString(Color color)
        {
            if (color.IsEmpty)
                return "";
            string colorRedHex = GetByteInToHexNumber(color.R);
            string colorGreenHex = GetByteInToHexNumber(color.G);
            string colorBlueHex = GetByteInToHexNumber(color.B);
            string result = string.Format("#{0}{1}{2}", colorRedHex, colorGreenHex, colorBlueHex);
            return result;
        }           

        /// <summary>
        /// Convert.ToString in base 16 yields one or two lowercase digits, so single digits are
        /// zero-padded, for example 10 becomes "0a".
        /// </summary>
        private static string GetByteInToHexNumber(byte b)
        {
            string result = Convert.ToString(b, 16);
            if (result.Length == 1)
                result = "0" + result;
            return result;
        }        

        /// <summary>
        /// Null or empty input is returned unchanged. Otherwise the text is wrapped, for example
        /// "img/a.png" becomes "url('img/a.png')".
        /// </summary>
        public static string UrlToCssUrl(string url)
        {
            if (String.IsNullOrEmpty(url))
                return url;
            Uri uri = new Uri(url, UriKind.RelativeOrAbsolute);
            return "url('"+ uri.ToString() +"')";
        }
        /// <summary>
        /// The prefix check ignores case. Removing the first three characters leaves "(...)", and
        /// trimming then strips brackets and single quotes from both ends. For example,
        /// "url('a.png')" becomes "('a.png')" and then "a.png". Double quotes are kept.
        /// </summary>
        public static string UrlFromCssUrl(string cssUrl)
        {
            string url = cssUrl;
            if (!String.IsNullOrEmpty(url))
            {
                if (url.StartsWith("url(", true, CultureInfo.InvariantCulture) &&
                     url.EndsWith(")", true, CultureInfo.InvariantCulture))
                {
                    url = url.Remove(0, 3);
                    url = url.Trim('(', ')', '\'');
                }
            }
            return url;
        }
        /// <summary>
        /// Every double quote is removed wherever it appears, so "\"Times New Roman\"" becomes
        /// Times New Roman.
        /// </summary>
        public static string ClearFontFamilyName(string fontFamilyName)
        {
            if (!String.IsNullOrEmpty(fontFamilyName))
            {
                while (fontFamilyName.Contains("\""))
                {
                    fontFamilyName = fontFamilyName.Remove(fontFamilyName.IndexOf("\""), 1);
                }
            }
            return fontFamilyName;
        }
    }
}
