/*
 * Converts between character-set web names and numeric code pages for the bar code encoders.
 * GetCodePage maps a fixed set of names to Windows code page numbers, while GetEncoding returns
 * UTF-8 whatever number it receives.
 */
using System;
using System.Text;

namespace C1.Xaml.BarCode {
    internal static class BarCodeUtil {
        /// <summary>
        /// The codePage argument is not read, so the value GetCodePage produces has no effect on
        /// the Encoding returned here.
        /// </summary>
        public static System.Text.Encoding GetEncoding(int codePage) {
            return Encoding.UTF8;
        }
        /// <summary>
        /// Names are compared with ordinal, case-sensitive Equals, so "Big5" does not match "big5";
        /// a null name throws NullReferenceException.
        /// </summary>
        public static int GetCodePage(string webName) {
            if (webName.Equals("windows-874")) {
                return 874;
            }
            if (webName.Equals("shift_jis")) {
                return 932;
            }
            if (webName.Equals("gb2312")) {
                return 936;
            }
            if (webName.Equals("ks_c_5601-1987")) {
                return 949;
            }
            if (webName.Equals("big5")) {
                return 950;
            }
            if (webName.Equals("windows-1250")) {
                return 1250;
            }
            if (webName.Equals("windows-1251")) {
                return 1251;
            }
            if (webName.Equals("windows-1253")) {
                return 1253;
            }
            if (webName.Equals("windows-1254")) {
                return 1254;
            }
            if (webName.Equals("windows-1255")) {
                return 1255;
            }
            if (webName.Equals("windows-1256")) {
                return 1256;
            }
            if (webName.Equals("windows-1257")) {
                return 1257;
            }
            if (webName.Equals("windows-1258")) {
                return 1258;
            }
            if (webName.Equals("Johab")) {
                return 1361;
            }
            // Any name not listed above falls back to 932, the same value as "shift_jis".
            return 932;
        }
    }
}
