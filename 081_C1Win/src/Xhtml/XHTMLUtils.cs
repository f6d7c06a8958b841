/*
 * Loads and saves XmlDocument files, choosing the text encoding from an HTML META charset
 * declaration when none is given. GetEncoding reads the whole file with the system default
 * encoding only to search it for that declaration, and LoadDocument then reopens the file with the
 * result. SaveDocument writes through XmlTextWriterExt and asks it to omit the declaration unless
 * the document starts with one.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace C1.Win.Xhtml
{
    internal class XHTMLUtils
    {
        public static XmlDocument LoadDocument(string fileName)
        {
            return LoadDocument(fileName, GetEncoding(fileName));
        }

        public static XmlDocument LoadDocument(string fileName, Encoding encoding)
        {
            XmlDocument doc = new XmlDocument();
            // A null encoding falls back to detection from the file's own contents.
            LoadDocument(doc, fileName, encoding ?? GetEncoding(fileName));
            return doc;
        }

        public static void LoadDocument(XmlDocument doc, string fileName)
        {
            LoadDocument(doc, fileName, GetEncoding(fileName));
        }

        public static void LoadDocument(XmlDocument doc, string fileName, Encoding encoding)
        {
            StreamReader sr = null;
            try
            {
                // Any failure to open or parse is passed on to the caller.
                sr = new StreamReader(fileName, encoding);
                doc.Load(sr);
                sr.Close();
                // Clearing the reader after closing it keeps the finally block from closing it
                // again.
                sr = null;
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }
        }

        public static bool SaveDocument(XmlDocument doc, string fileName, Encoding encoding)
        {
            bool addXmlTag = doc != null && doc.FirstChild != null && doc.FirstChild.NodeType == XmlNodeType.XmlDeclaration;
            return SaveDocument(doc, fileName, encoding, addXmlTag);
        }

        public static bool SaveDocument(XmlDocument doc, string fileName, Encoding encoding, bool needXmlTag)
        {
            XmlTextWriterExt wr = new XmlTextWriterExt(fileName, encoding);
            // The extended writer skips WriteStartDocument calls while this flag is set.
            wr.OmitXmlDeclaration = !needXmlTag;
            bool res = false;
            try
            {
                doc.Save(wr);
                wr.Flush();
                // True is set only after saving and flushing both succeed; on failure the
                // exception propagates once the writer is closed.
                res = true;
            }
            finally
            {
                wr.Close();
            }
            return res;
        }

        public static Encoding GetEncoding(string fileName)
        {
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(fileName, System.Text.Encoding.Default);
                string text = sr.ReadToEnd();
                sr.Close(); sr = null;
                return GetEncodingFromText(text);
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }
        }

        public static Encoding GetEncodingFromText(string text)
        {
            return GetEncodingFromText(text, false);
        }

        public static Encoding GetEncodingFromText(string text, bool ignoreBOM)
        {
            // The system default is the result when no META tag matches or its charset name is
            // rejected.
            Encoding enc = System.Text.Encoding.Default;
            // Takes the text after charset= up to ';' or a quote, so content="text/html;
            // charset=windows-1251" yields windows-1251.
            Regex r5 = new Regex(@"<META\s*[^>]{1,}content\s*=\s*""[^>]{1,}charset\s*=(?<charset>[^;""]{1,})[;""][^>]*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Match m5 = r5.Match(text);
            if (m5.Success)
            {
                try
                {
                    // An unknown charset name makes Encoding.GetEncoding throw, and the empty
                    // catch keeps the default.
                    int codePage = Encoding.GetEncoding(m5.Groups["charset"].Captures[0].Value).CodePage;
                    // Code page 65001 is UTF-8; with ignoreBOM an encoder that emits no byte order
                    // mark is used.
                    if (codePage == 65001 & ignoreBOM)
                        enc = new UTF8Encoding(false);
                    else
                        enc = NumberEntityEncoderFallback.GetEncoding(codePage);
                }
                catch
                {
                }
            }
            return enc;
        }
    }
}
