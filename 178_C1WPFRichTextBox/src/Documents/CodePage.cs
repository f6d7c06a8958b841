// Written from its callers (the RTF import's \ansicpg and its default, 1252): the characters of a code page's
// upper half, which RTF's \'hh escapes name by byte. It stands in no part. Null for a code page that is not
// known here; the caller then keeps the byte as it is.
// 373_C1 (UWP) links this file too: what differs there stands under WINDOWS_UWP.
using System.Collections.Generic;
using System.Text;

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
    internal static class CodePage
    {
        private static readonly Dictionary<string, Dictionary<int, char>> _pages = new Dictionary<string, Dictionary<int, char>>();
#if WINDOWS_UWP

        // on .NET (UWP's build) the runtime knows no code page but Unicode's until they are registered
        static CodePage()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
#endif

        public static Dictionary<int, char> GetCodePage(string name)
        {
            lock (_pages)
            {
                Dictionary<int, char> page;
                if (_pages.TryGetValue(name, out page)) return page;
                int number;
                if (int.TryParse(name, out number))
                {
                    try
                    {
                        var encoding = Encoding.GetEncoding(number);
                        if (encoding.IsSingleByte)
                        {
                            page = new Dictionary<int, char>();
                            for (int b = 128; b < 256; b++)
                            {
                                var chars = encoding.GetChars(new[] { (byte)b });
                                if (chars.Length == 1) page[b] = chars[0];
                            }
                        }
                    }
                    catch (System.ArgumentException) { }
                    catch (System.NotSupportedException) { }
                }
                _pages[name] = page;
                return page;
            }
        }
    }
}
