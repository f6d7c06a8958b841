// Taken across from the WPF copy (178_C1WPFRichTextBox/src/Documents/CodePage.cs): no UWP part holds this class. The namespace and the WPF usings were
// changed to UWP's (Windows.UI.Xaml); on .NET the code pages are registered first (CodePagesEncodingProvider), as
// the runtime knows none but Unicode's without them.
// Written from its callers (the RTF import's \ansicpg and its default, 1252): the characters of a code page's
// upper half, which RTF's \'hh escapes name by byte. It stands in no part. Null for a code page that is not
// known here; the caller then keeps the byte as it is.
using System.Collections.Generic;
using System.Text;

namespace C1.Xaml.RichTextBox.Documents
{
    internal static class CodePage
    {
        private static readonly Dictionary<string, Dictionary<int, char>> _pages = new Dictionary<string, Dictionary<int, char>>();

        static CodePage()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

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
