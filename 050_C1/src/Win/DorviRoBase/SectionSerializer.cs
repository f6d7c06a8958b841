/*
 * Turns images into base64 text inside an XML "images" document and back again. It also picks one
 * XML document out of a string that holds several in a row. CreateXmlImages encodes each image
 * through SerializeImage, optionally breaks the text into indented 80-character lines, and writes
 * one "image" element per entry with its name in an imagename attribute; an optional background
 * image goes first under a reserved name. CreateImagesFromXml reads those elements back, strips
 * the layout whitespace, decodes each entry through DeserializeImage and sets the background entry
 * apart by its name. GetSectionByRootName cuts the input at each XML declaration and returns the
 * piece whose root element has the requested name. All members are static and share no state.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Xml;
using System;
using System.Runtime.InteropServices;

namespace C1.Win.DorviRoBase
{
    internal class SectionSerializer
    {
        const string xmlHeaderString = "<?xml version";

        /// <summary>
        /// Reserved name that marks the first entry as the background image rather than one of the
        /// named images.
        /// </summary>
        private const string ChartBackgroundImageName = "Chart-BackgroundImage";

        [DllImport("GDI32.DLL", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern uint GetEnhMetaFileBits(IntPtr hEnf,
                               uint bufsize,
                               byte[] buffer
		);

        [DllImport("GDI32.DLL", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern uint DeleteEnhMetaFile(IntPtr hEnf);

        #region Image helper functions
        private static string SerializeImage(Image img)
        {
            byte[] buffer = null;
            // Metafiles are copied as raw EMF bytes through GDI; other images are saved in the
            // format they were loaded from.
            if (img is Metafile)
            {
                try
                {
                    // The handle is taken from a clone, which GetHenhmetafile leaves unusable.
                    Metafile copy = (img as Metafile).Clone() as Metafile;
                    IntPtr hEnf = copy.GetHenhmetafile();
                    // The first call, with no buffer, only reports the byte count; the second
                    // fills a buffer of exactly that size.
                    uint size = GetEnhMetaFileBits(hEnf, 0, null);
                    buffer = new byte[size];
                    size = GetEnhMetaFileBits(hEnf, size, buffer);
                    DeleteEnhMetaFile(hEnf);
                    copy.Dispose();
                }
                catch
                {
                    buffer = null;
                }
            }
            else
            {
                try
                {
                    MemoryStream ms = new MemoryStream();
                    img.Save(ms, img.RawFormat);
                    buffer = new byte[ms.Length];
                    ms.Seek(0, SeekOrigin.Begin);
                    ms.Read(buffer, 0, (int)ms.Length);
                    ms.Close();
                }
                catch
                {
                    buffer = null;
                }
            }
            // A failed save or an empty buffer gives null, which CreateXmlImages writes as an
            // image element with no text.
            if (buffer == null || buffer.Length == 0)
            {
                return null;
            }
            return Convert.ToBase64String(buffer);
        }

        private static Image DeserializeImage(string imgstr)
        {
            byte[] buffer = null;
            Image img = null;

            try
            {
                // Bad base64 or unreadable image data ends in the catch and yields null rather
                // than an exception.
                buffer = Convert.FromBase64String(imgstr);
                if (buffer != null)
                {
                    // The stream stays open because Image.FromStream needs it for as long as the
                    // image is in use.
                    MemoryStream ms = new MemoryStream();

                    ms.Write(buffer, 0, buffer.Length);
                    buffer = null;
                    ms.Seek(0, SeekOrigin.Begin);
                    img = Image.FromStream(ms);
                }
            }
            catch
            {
                buffer = null;
            }
            return img;
        }

        private static string FormatLongString(string str)
        {
            System.Text.StringBuilder sb = new StringBuilder();
            // A 170-character string yields lines of 80, 80 and 10 characters, each indented by
            // four spaces and ending in a newline.
            for (int i = 0; i < str.Length; i += 80)
            {
                int size = i + 80 < str.Length ? 80 : str.Length - i;
                sb.AppendLine("    " + str.Substring(i, size));
            }
            return sb.ToString();
        }

        private static string CombineLongStrings(string str)
        {
            StringBuilder sb = new StringBuilder(str);
            // Base64 text contains none of these characters, so removing them restores the exact
            // encoded string after FormatLongString and the XML indenting.
            str = sb.Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\n", "").Replace("\f", "").ToString();
            return str;
        }

        public static string CreateXmlImages(Image backImage, string[] names, Image[] images, bool withFormat)
        {
            // Missing or mismatched names and images make the method return null only when there
            // is no background image either.
            if (names == null || names.Length == 0 || images == null || images.Length != names.Length)
            {
                if (backImage == null)
                {
                    return null;
                }
            }

            int backImageCount = (backImage == null) ? 0 : 1;
            // Slot 0 holds the background image when there is one, and the named images follow
            // shifted by one: with a background and two images, images[1] lands in slot 2.
            string[] imageStrings = new string[((images == null) ? 0 : images.Length) + backImageCount];
            for (int i = 0; i < imageStrings.Length; i++)
            {
                string imageStr = SerializeImage(i < backImageCount ? backImage : images[i - backImageCount]);
                if (imageStr != null && withFormat)
                {
                    imageStr = FormatLongString(imageStr);
                }
                imageStrings[i] = imageStr;
            }

            StringBuilder sb = new StringBuilder();
            // With default settings the writer starts its output with an XML declaration, which is
            // the marker GetSectionByRootName searches for.
            XmlWriter xmlWriter = XmlWriter.Create(sb);

            // These whitespace calls only add newlines and indents to the layout;
            // CreateImagesFromXml strips them again before decoding.
            if (withFormat)
            {
                xmlWriter.WriteWhitespace("\r\n");
            }
            xmlWriter.WriteStartElement("images");

            for (int i = 0; i < imageStrings.Length; i++)
            {
                if (withFormat)
                {
                    xmlWriter.WriteWhitespace("\r\n  ");
                }
                xmlWriter.WriteStartElement("image");
                string imgname = i < backImageCount ? ChartBackgroundImageName : names[i - backImageCount];
                xmlWriter.WriteAttributeString("imagename", imgname);
                if (withFormat)
                {
                    xmlWriter.WriteWhitespace("\r\n");
                }
                // An image that could not be serialized still gets an element carrying its name,
                // so names and positions stay aligned.
                if (imageStrings[i] != null)
                {
                    xmlWriter.WriteString(imageStrings[i]);
                }
                if (withFormat)
                {
                    xmlWriter.WriteWhitespace("  ");
                }
                xmlWriter.WriteEndElement();
            }

            if (withFormat)
            {
                xmlWriter.WriteWhitespace("\r\n");
            }
            xmlWriter.WriteEndElement();
            if (withFormat)
            {
                xmlWriter.WriteWhitespace("\r\n");
            }
            xmlWriter.Close();

            return sb.ToString();
        }

        public static bool CreateImagesFromXml(string xmlData, out Image backImage, out string[] names, out Image[] images)
        {
            backImage = null;
            // Null or empty input counts as success, with both arrays set to null.
            if (xmlData == null || xmlData.Length == 0)
            {
                names = null;
                images = null;
                return true;
            }

            MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(xmlData));
            XmlReader xmlReader = XmlReader.Create(ms);
            List<string> imageStrings = new List<string>();
            List<string> names1 = new List<string>();

            // ReadStartElement consumes the root's start tag, so the loop begins at the first
            // child.
            xmlReader.ReadStartElement("images");
            do
            {
                if (xmlReader.IsStartElement() && xmlReader.Name == "image")
                {
                    string name = xmlReader.GetAttribute("imagename");
                    // ReadInnerXml returns the element's text and moves the reader past its end
                    // tag, so the loop goes on to the next sibling until no start element follows.
                    string imgstr = xmlReader.ReadInnerXml();
                    imageStrings.Add(imgstr);
                    names1.Add(name);
                    xmlReader.MoveToElement();
                }
            } while (xmlReader.IsStartElement());
            xmlReader.Close();
            ms.Close();

            int backImageCount = 0;
            // Only the first entry is checked for the reserved name; removing it here keeps names
            // aligned with images, which is then one entry shorter.
            if (names1[0] == ChartBackgroundImageName)
            {
                backImageCount = 1;
                names1.RemoveAt(0);
            }
            names = names1.ToArray();

            images = new Image[imageStrings.Count - backImageCount];
            for (int i = 0; i < imageStrings.Count; i++)
            {
                string istr = imageStrings[i];
                if (istr != null && istr.Length > 0)
                {
                    // A space appears only in formatted output, whose lines start with four
                    // spaces; unformatted base64 is decoded as it is.
                    if (istr.IndexOf(' ') >= 0)
                    {
                        istr = CombineLongStrings(imageStrings[i]);
                    }
                }
                Image img = (istr == null || istr.Length == 0) ? null : DeserializeImage(istr);
                // When entry 0 was the reserved one it becomes backImage, and each later entry i
                // goes to images[i - 1].
                if (i < backImageCount)
                {
                    backImage = img;
                }
                else
                {
                    images[i - backImageCount] = img;
                }
            }

            return true;
        }
        #endregion

        #region Section helper functions in XML format
        /// <summary>
        /// Each section runs from one "&lt;?xml version" declaration, matched case-insensitively,
        /// up to the next declaration or the end of the string.
        /// </summary>
        public static string GetSectionByRootName(string xmlData, string rootName)
        {
            string result = null;

            if (xmlData != null && xmlData.Length > 0)
            {
                int pos = 0;
                do
                {
                    pos = xmlData.IndexOf(xmlHeaderString, pos, System.StringComparison.OrdinalIgnoreCase);
                    if (pos < 0)
                    {
                        break;
                    }
                    int pos2 = xmlData.IndexOf(xmlHeaderString, pos + xmlHeaderString.Length, System.StringComparison.OrdinalIgnoreCase);
                    if (pos2 < 0)
                    {
                        pos2 = xmlData.Length;
                    }
                    int pos1 = xmlData.IndexOf("?>", pos + xmlHeaderString.Length);
                    if (pos1 >= 0)
                    {
                        pos1 = xmlData.IndexOf("<", pos1);
                        if (pos1 >= 0)
                        {
                            // The root's name must match case-insensitively and be followed by
                            // whitespace or '>': rootName "image" does not match "<images>"
                            // because the next character is 's'.
                            if (pos1 + 1 + rootName.Length < xmlData.Length && string.Compare(xmlData.Substring(pos1 + 1, rootName.Length), rootName, true) == 0)
                            {
                                char cc = xmlData[pos1 + 1 + rootName.Length];
                                if (Char.IsWhiteSpace(cc) || cc == '>')
                                {
                                    // The returned piece includes its own declaration, for example
                                    // "<?xml version=\"1.0\"?><images>...</images>" for rootName
                                    // "images".
                                    result = xmlData.Substring(pos, pos2 - pos);
                                }
                            }
                        }
                    }
                    // The search goes on from the next declaration, whether or not a '<' follows
                    // this one.
                    pos = pos2;
                } while (result == null && pos < xmlData.Length);
            }

            // Null comes back for null or empty input, or when no section's root element matches.
            return result;
        }
        #endregion
    }
}
