using System;
using System.Text;

using C1.BarCode;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.BarCode
{
    internal static class BarCodeUtil
  {
    /// <summary>
    /// Provide convert Windows codepage to .NET Encoding.
    /// </summary>
    /// <param name="codePage">Windows codepage</param>
    /// <returns>.NET Encoding</returns>
    /// <remarks>Implement as static function to avoid multiple instance</remarks>
    public static System.Text.Encoding GetEncoding(Int32 codePage)
    {
      // Each name must be known to the platform's Encoding.GetEncoding, which throws for an
      // unsupported name.
      switch (codePage)
      {
        // 874 -> windows-874
        case 874:
          return System.Text.Encoding.GetEncoding("windows-874");
        // 932 -> Shift-JIS
        case 932:
          return System.Text.Encoding.GetEncoding("Shift-JIS");
        // 936 -> gb2312
        case 936:
          return System.Text.Encoding.GetEncoding("gb2312");
        // 949 -> ks_c_5601-1987
        case 949:
          return System.Text.Encoding.GetEncoding("ks_c_5601-1987");
        // 950 -> big5
        case 950:
          return System.Text.Encoding.GetEncoding("big5");
        // 1250 -> windows-1250
        case 1250:
          return System.Text.Encoding.GetEncoding("windows-1250");
        // 1251 -> windows-1251
        case 1251:
          return System.Text.Encoding.GetEncoding("windows-1251");
        // 1253 -> windows-1253
        case 1253:
          return System.Text.Encoding.GetEncoding("windows-1253");
        // 1254 -> windows-1254
        case 1254:
          return System.Text.Encoding.GetEncoding("windows-1254");
        // 1255 -> windows-1255
        case 1255:
          return System.Text.Encoding.GetEncoding("windows-1255");
        // 1256 -> windows-1256
        case 1256:
          return System.Text.Encoding.GetEncoding("windows-1256");
        // 1257 -> windows-1257
        case 1257:
          return System.Text.Encoding.GetEncoding("windows-1257");
        // 1258 -> windows-1258
        case 1258:
          return System.Text.Encoding.GetEncoding("windows-1258");
        // 1361 -> Johab
        case 1361:
          return System.Text.Encoding.GetEncoding("Johab");
        // 1252 or default -> Shift-JIS
        case 1252:
        default:
          return System.Text.Encoding.GetEncoding("Shift-JIS");
      }
    }

    /// <summary>
    /// Provide convert .NET Encoding web name to Windows codepage.
    /// </summary>
    /// <param name="webName">.NET Encoding web name</param>
    /// <returns>Windows codepage id</returns>
    /// <remarks>Implement as function to avoid multiple instance</remarks>
    public static Int32 GetCodePage(string webName)
    {
      // Matching is exact and case-sensitive, so "Shift_JIS" falls through to the 932 default. A
      // null webName throws NullReferenceException.
      if (webName.Equals("windows-874")) return 874;
      else if (webName.Equals("shift_jis")) return 932; // Shift-JIS
      else if (webName.Equals("gb2312")) return 936; // gb2312
      else if (webName.Equals("ks_c_5601-1987")) return 949; // ks_c_5601-1987
      else if (webName.Equals("big5")) return 950; // big5
      else if (webName.Equals("windows-1250")) return 1250;
      else if (webName.Equals("windows-1251")) return 1251;
      else if (webName.Equals("windows-1253")) return 1253;
      else if (webName.Equals("windows-1254")) return 1254;
      else if (webName.Equals("windows-1255")) return 1255;
      else if (webName.Equals("windows-1256")) return 1256;
      else if (webName.Equals("windows-1257")) return 1257;
      else if (webName.Equals("windows-1258")) return 1258;
      else if (webName.Equals("Johab")) return 1361;
      else return 932; // Shift-JIS
    }
  }
}
