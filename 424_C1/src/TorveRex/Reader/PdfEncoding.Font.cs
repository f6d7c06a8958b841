// The construction of PdfEncoding from a font dictionary, which stood in no part of this library: written from the
// fields PdfEncoding.CMapReadingAndDecoding.cs decodes with (names, the base encoding's text encoding, /Differences in mapList, the
// ToUnicode CMaps read by Readbfchar) and those PdfFont reads (nameFontEncoding, Differences).
using System.Collections.Generic;
using System.IO;

namespace C1.TorveRex.Reader
{
    partial class PdfEncoding
    {
        internal PdfEncoding(PdfObject fontObject)
        {
            baseFont = fontObject.GetString("/BaseFont") ?? string.Empty;
            object value = PdfObject.Dereference(fontObject.GetValue("/Encoding"));
            string baseName = value as string;
            var dict = value as Dictionary<string, object>;
            if (dict != null)
            {
                object b;
                if (dict.TryGetValue("/BaseEncoding", out b))
                    baseName = PdfObject.Dereference(b) as string;
                object diffs;
                if (dict.TryGetValue("/Differences", out diffs) && PdfObject.Dereference(diffs) is List<object> list)
                {
                    // [code name name … code name …]: each name takes the code after the one before
                    mapList = new Dictionary<int, string>();
                    int code = 0;
                    foreach (object item in list)
                    {
                        object v = PdfObject.Dereference(item);
                        var name = v as string;
                        if (name != null && name.StartsWith("/"))
                            mapList[code++] = name.Substring(1);
                        else
                            code = (int)Font.Util.ParseDouble(v);
                    }
                }
            }
            fontEncoding = nameFontEncoding = baseName;
            if (baseName != null)
                Readbaseencoding(baseName);
            else if (mapList == null && !IsSymbol)
                encoding = Encoding.Default;

            names = (PredefinedEncoding.GetPredefinedEncoding(baseName) ?? PredefinedEncoding.StandardEncoding).GetNames();
            if (mapList != null)
            {
                foreach (var pair in mapList)
                    if (pair.Key >= 0 && pair.Key < names.Length)
                        names[pair.Key] = pair.Value;
                differences = mapList;
            }
            dictionary = new Dictionary<string, byte>();
            for (int i = names.Length - 1; i >= 0; i--)
                dictionary[names[i]] = (byte)i;

            PdfObject toUnicode = fontObject.GetPdfObject("/ToUnicode");
            byte[] data = toUnicode != null ? toUnicode.GetStreamData() : null;
            if (data != null && data.Length > 0)
            {
                cmaps = new List<ToUnicode>();
                Readbfchar(new MemoryStream(data));
            }
        }
    }
}
