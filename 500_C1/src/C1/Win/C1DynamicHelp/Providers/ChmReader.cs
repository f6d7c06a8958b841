using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace C1.Win.C1DynamicHelp.Providers
{
    /// <summary>
    /// Reads named streams from a compiled HTML help file through the ITS storage COM object. The
    /// instance owns that storage and releases it in Dispose.
    /// </summary>
    internal class ChmReader : IDisposable
    {
        #region private field
        private IStorage _storage;
        #endregion

        #region ctor
        public ChmReader(String filepath)
        {
            INativeHelpIndex cStore = (INativeHelpIndex)new ItsStorageClass();
            // STGM_SHARE_DENY_WRITE opens the file for reading and stops other openers from
            // writing to it while this reader holds it.
            _storage = cStore.CreateStream(
            filepath, // Path to open
            IntPtr.Zero,
            0x00000020  /*STGM_SHARE_DENY_WRITE*/,
            IntPtr.Zero,
            0);
        }
        #endregion

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            if (_storage != null)
            {
                // FinalReleaseComObject drops every runtime wrapper reference at once. Nulling the
                // field makes a second Dispose do nothing.
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(_storage);
                _storage = null;
            }
        }

        #endregion

        #region Static Method
        /// <summary>
        /// Reads the page once with StreamReader's default decoding. If a meta tag declares a
        /// charset, it rereads the same bytes in that encoding; an unknown charset name keeps the
        /// first decoding. Any other exception gives an empty string.
        /// </summary>
        public String GetPageText(string filename)
        {
            try
            {
                String retStr = null;
                Byte[] _stream = ReadFileBytes(filename);
                using (MemoryStream ms = new MemoryStream(_stream))
                {
                    using (StreamReader iStream = new System.IO.StreamReader(ms))
                    {
                        retStr = iStream.ReadToEnd();
                    }
                }
                // Splitting on both angle brackets leaves each tag's inner text as its own piece,
                // so a piece starting with "meta" is a meta tag.
                string[] arrReportSections = retStr.Split(new char[] { '<', '>' });
                for (int i = 0; i < arrReportSections.Length; i++)
                {
                    if (arrReportSections[i].StartsWith("meta", StringComparison.InvariantCultureIgnoreCase))
                    {
                        RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
                        // The value runs to the next quote after an optional opening quote. push2 then keeps the
                        // text from the first '=' to that quote. For content="text/html;
                        // charset=windows-1252", push gives charset=windows-1252" and push2 gives
                        // =windows-1252". Removing quotes and '=' leaves windows-1252. For <meta
                        // charset="utf-8"> the result is utf-8.
                        var push = new Regex("charset[\\s\\t]*=[\\s\\t]*\"?([^\"]*)\"", options);
                        var push2 = new Regex("=(.*)\"");
                        Match match = push.Match(arrReportSections[i]);
                        match = match.Success ? push2.Match(match.Value) : match;

                        if (match.Success)
                        {
                            // An unknown charset name keeps the text decoded with the default encoding.
                            System.Text.Encoding encode;
                            try { encode = System.Text.Encoding.GetEncoding(match.Value.Replace("\"", "").Replace("=", "")); }
                            catch (ArgumentException) { break; }
                            using (MemoryStream ms = new MemoryStream(_stream))
                            {
                                using (StreamReader iStream = new System.IO.StreamReader(ms, encode))
                                {
                                    retStr = iStream.ReadToEnd();
                                }
                            }
                            // Only the first meta tag whose charset decodes is used.
                            break;
                        }
                    }
                }
                return retStr;
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Returns the whole stream by name, or an empty array when the stream is missing or any
        /// COM call fails. Callers treat an empty result as "absent".
        /// </summary>
        public Byte[] ReadFileBytes(String filename)
        {
            try
            {
                IStream cStream = _storage.OpenStream(filename,
                    IntPtr.Zero, 0x00000010 /*STGM_SHARE_EXCLUSIVE*/,
                    0);

                STATSTG stat;
                // Flag 1 skips filling in the element name; only cbSize is needed.
                cStream.Stat(out stat, 1);
                Byte[] _streambyte = new Byte[stat.cbSize];
                cStream.Read(_streambyte, _streambyte.Length, IntPtr.Zero);
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(cStream);
                return _streambyte;               
            }
            catch
            {
                return new byte[0];
            }
        }

        /// <summary>
        /// #IVB starts with a 32-bit byte count, followed by 8-byte (contextID, offset) pairs. Each
        /// offset points to a zero-terminated file name in #STRINGS. For example, a leading 24
        /// means 3 pairs. A missing or empty #IVB gives an empty map. Any exception, such as a
        /// truncated stream or an offset past the end of #STRINGS, stops the loop and returns the
        /// pairs mapped so far.
        /// </summary>
        public Dictionary<int, HelpTopic> MapContextIds(Dictionary<string, HelpTopic> retDic)
        {
            Dictionary<int, HelpTopic> ctxtIds = new Dictionary<int, HelpTopic>();
            try
            {
                Byte[] strs = ReadFileBytes("#STRINGS");
                Byte[] ivbs = ReadFileBytes("#IVB");
                if (ivbs == null || ivbs.Length == 0)
                {
                    return ctxtIds;
                }

                using (MemoryStream ms = new MemoryStream(ivbs))
                {
                    using (BinaryReader iStream = new System.IO.BinaryReader(ms))
                    {
                        int ivbCount = iStream.ReadInt32() / 8;
                        for (int i = 0; i < ivbCount; i++)
                        {
                            /* Each Tuple is structured as follows:
                             *      typedef struct tuple_s
                             *      {
                             *        unsigned int contextID; // The context number corresponding to a HTML file
                             *        unsigned int offset; // The topic file in #STRINGS stream
                             *      }
                             **/
                            int contextID = iStream.ReadInt32();
                            int offset = iStream.ReadInt32();
                            int length = 0;
                            int temp = offset;
                            // Scans to the terminating zero. It also stops at the end of #STRINGS,
                            // so an unterminated last name is still read.
                            while (temp < strs.Length && strs[temp] != 0)
                            {
                                temp++;
                                length++;
                            }
                            // Encoding.Default is the system ANSI code page. Non-ASCII names
                            // decode by that machine's setting.
                            string value = Encoding.Default.GetString(strs, offset, length);

                            // When a context ID repeats, the first mapping wins.
                            if (!ctxtIds.ContainsKey(contextID))
                            {
                                HelpTopic perTopic;
                                //  when there is htm file but not in the hhc file
                                //  first "if" section is  added  solve this problem
                                if (!retDic.ContainsKey(value))
                                {
                                    // The file name serves for both constructor arguments when the
                                    // topic is missing from the table of contents.
                                    perTopic = new HelpTopic(value, value);
                                }
                                else
                                {
                                    perTopic = retDic[value];
                                }

                                // A topic taken from retDic is the same object, so the caller's
                                // dictionary sees the context ID too.
                                perTopic.SetCtxtId(contextID);

                                ctxtIds.Add(contextID, perTopic);
                            }
                        }
                    }
                }
            }
            catch { }
            return ctxtIds;
        }

        /// <summary>
        /// Returns the name of the first top-level stream (type 2) ending in .hhc, or null if there
        /// is none. The loop ends once Next fetches fewer than one element.
        /// </summary>
        public String FindTocFileName()
        {
            IEnumStatStorage enumstat;
            _storage.EnumElements(0, IntPtr.Zero, 0, out enumstat);
            STATSTG tstat;
            int count = 1;
            while (count == 1)
            {
                enumstat.Next(1, out tstat, out count);
                if (tstat.type == 2 && tstat.pwcsName.EndsWith(".hhc", StringComparison.InvariantCultureIgnoreCase))
                {
                    return tstat.pwcsName;
                }
            }
            return null;
        }
        #endregion
    }
}
