using System.IO;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;

namespace Presentation.Win.Xhtml
{
    /// <summary>
    /// Provide methods for loading and saving xml files and for detecting their encoding.
    /// </summary>
    internal class XmlFileHelper
    {
        /// <summary>
        /// Open a file as xml document, detect the encoding from the file content;
        /// </summary>
        /// <param name="filefullname"></param>
        /// <returns></returns>
        public static XmlDocument LoadXmlFile(string filefullname)
        {
            return LoadXmlFileWithEncoding(filefullname, DetectFileEncoding(filefullname));
        }

        /// <summary>
        /// Open a file as XmlDocument using the given file encoding;
        /// </summary>
        /// <param name="filefullname"></param>
        /// <param name="fileEncoding"></param>
        /// <returns></returns>
        public static XmlDocument LoadXmlFileWithEncoding(string filefullname, Encoding fileEncoding)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // A null encoding falls back to detecting it from the file's META charset tag.
            LoadXmlInto(xmlDoc, filefullname, fileEncoding ?? DetectFileEncoding(filefullname));
            return xmlDoc;
        }

        /// <summary>
        /// Load a file into a given xml document;
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="filefullname"></param>
        public static void SaveXmlFile(XmlDocument xmlDoc, string filefullname)
        {
            // Despite the name this loads the file into xmlDoc; it does not save anything.
            LoadXmlInto(xmlDoc, filefullname, DetectFileEncoding(filefullname));
        }

        /// <summary>
        /// Load a file into a given xml document using the fileEncoding as the file encoding;
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="filefullname"></param>
        /// <param name="fileEncoding"></param>
        public static void LoadXmlInto(XmlDocument xmlDoc, string filefullname, Encoding fileEncoding)
        {
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(filefullname, fileEncoding);
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(sr);
                sr.Close();
                sr = null;
            }
            catch
            {
                throw;
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }
        }

        /// <summary>
        /// Save a XmlDocument to a file, writing the xml declaration only if the document has one
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="targetFilename"></param>
        /// <param name="fileEncoding"></param>
        /// <returns></returns>
        public static bool SaveXmlFileWithEncoding(XmlDocument xmlDoc, string targetFilename, Encoding fileEncoding)
        {
            // The declaration is written only when the document's first node is one, so saving
            // keeps the document as it was loaded.
            bool hasXmlDeclaration = (xmlDoc != null && xmlDoc.FirstChild != null && xmlDoc.FirstChild.NodeType == XmlNodeType.XmlDeclaration);
            return SaveXmlFileWriter(xmlDoc, targetFilename, fileEncoding, hasXmlDeclaration);
        }

        /// <summary>
        /// Save a XmlDocument to a file using the given encoding
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="targetFilename"></param>
        /// <param name="fileEncoding"></param>
        /// <param name="toAddXmlDeclaration"></param>
        /// <returns></returns>
        public static bool SaveXmlFileWriter(XmlDocument xmlDoc, string targetFilename, Encoding fileEncoding, bool toAddXmlDeclaration)
        {
            XhtmlWriter xtw = new XhtmlWriter(targetFilename, fileEncoding);
            xtw.SetSuppressDeclaration(!toAddXmlDeclaration);
            bool ret = false;

            try
            {
                xmlDoc.Save(xtw);
                xtw.Flush();
                // Only reached when Save and Flush both succeed; an exception propagates after the
                // writer is closed, so false is never returned.
                ret = true;
            }
            finally
            {
                xtw.Close();
            }

            return ret;
        }

        public static Encoding DetectFileEncoding(string filefullname)
        {
            // Returned unchanged when the file has no recognisable META charset.
            Encoding encoding = Encoding.Default;

            StreamReader sr = null;
            // Read the file to find the encoding specification in the META charset
            try
            {
                // The file is first read with the system default encoding just to find the charset
                // in the META tag; a non-ASCII-compatible file may not be readable this way.
                sr = new StreamReader(filefullname, Encoding.Default);
                string s = sr.ReadToEnd();
                sr.Close();
                sr = null;
                encoding = DetectHtmlEncoding(s);
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }

            return encoding;
        }

        public static Encoding DetectHtmlEncoding(string content)
        {
            return DetectHtmlEncodingFromMeta(content, false);
        }

        public static Encoding DetectHtmlEncodingFromMeta(string content, bool ReplaceUTF8WithoutPreamble)
        {
            Encoding encoding = Encoding.Default;

            // Only matches a META tag whose content attribute is double-quoted and holds a charset
            // value ending in ';' or '"', e.g. content="text/html; charset=utf-8".
            Regex r = new Regex("<META\\s*[^>]{1,}content\\s*=\\s*\"[^>]{1,}charset\\s*=(?<charset>[^;\"]{1,})[;\"][^>]*>",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Match ma = r.Match(content);

            if (ma.Success)
            {
                try
                {
                    int codePage = Encoding.GetEncoding(ma.Groups["charset"].Captures[0].Value).CodePage;

                    // Code page 65001 is UTF-8; with the flag set, a UTF-8 encoding that writes no
                    // byte-order mark is used instead.
                    if ((codePage == 65001) & ReplaceUTF8WithoutPreamble) // UTF8
                    {
                        encoding = new UTF8Encoding(false); // UTF8, without BOM
                    }
                    else
                    {
                        encoding = CodePageResolver.GetEncodingWithFallback(codePage);
                    }
                }
                catch
                {
                }
            }

            return encoding;
        }
    }
}
