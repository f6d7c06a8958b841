/*
 * Reads the internal streams of a compiled help file opened through the COM structured-storage
 * interfaces. The constructor opens the storage once, and the other members share that handle:
 * GetHHCFilename finds the contents stream, ReadToEnd decodes a stream as text, and ReadContextIds
 * joins numeric ids to URLs from two binary streams. ReadBytesToEnd feeds both readers, and the
 * three stream readers return empty results instead of throwing. Dispose releases the handle, so
 * every read must come before it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace C1.Win.C1DynamicHelp.Providers
{
    // chm helper APIs
    internal class ChmStorage : IDisposable
    {
        IStorage _stg;

        public ChmStorage(string fileName)
        {
            // The storage is opened with read access and a deny-write share mode, so other readers
            // can still open the file while this object holds it.
            ITStorage stg = new UCOMITStorage();
            _stg = stg.StgOpenStorage(fileName,
                System.IntPtr.Zero,
                (int)STGM.READ | (int)STGM.SHARE_DENY_WRITE,
                System.IntPtr.Zero, 0);
        }
        #region IDisposable Members

        void IDisposable.Dispose()
        {
            if (_stg != null)
            {
                // Releasing every wrapper reference and nulling the field makes a second Dispose
                // do nothing.
                Marshal.FinalReleaseComObject(_stg);
                _stg = null;
            }
        }

        #endregion

        // read string contents from CHM stream
        public string ReadToEnd(string streamName)
        {
            try
            {
                string s = null;
                byte[] b = ReadBytesToEnd(streamName);

                using (MemoryStream memStream = new MemoryStream(b))
                using (StreamReader st = new StreamReader(memStream))
                {
                    // The first pass uses StreamReader's default decoding; it is kept unless a
                    // meta tag names a charset.
                    s = st.ReadToEnd();
                }
                // Splitting on angle brackets turns each tag into one array entry. For example,
                // content="text/html; charset=windows-1252" yields charset=windows-1252", then
                // =windows-1252", and stripping quotes and equals signs leaves windows-1252.
                string[] tags = s.Split(new char[] { '<', '>' });
                for (var i = 0; i < tags.Length; i++)
                {
                    if (tags[i].StartsWith("meta", StringComparison.InvariantCultureIgnoreCase))
                    {
                        RegexOptions opts = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
                        Regex rgxCharSet = new Regex("charset[\\s\\t]*=[\\s\\t]*\"?([^\"]*)\"", opts);
                        Regex rgxValueClean = new Regex("=(.*)\"");
                        Match m = rgxCharSet.Match(tags[i]);
                        Match m2 = m.Success ? rgxValueClean.Match(m.Value) : m;
                        if (m2.Success)
                        {
                            // An unknown charset name keeps the text decoded with the default encoding.
                            Encoding enc;
                            try { enc = Encoding.GetEncoding(m2.Value.Replace("\"", "").Replace("=", "")); }
                            catch (ArgumentException) { break; }
                            using (MemoryStream memStream = new MemoryStream(b))
                            using (StreamReader st = new StreamReader(memStream, enc))
                            {
                                s = st.ReadToEnd();
                            }
                            break;
                        }

                    }
                }
                return s;
            }
            catch
            {
                // An empty string gives the topic parser no list tags, so the table of contents
                // comes out empty.
                return string.Empty;
            }
        }

        // read bytes from CHM stream
        public byte[] ReadBytesToEnd(string streamName)
        {
            try
            {
                // The stream is opened exclusively and released right after the copy.
                System.Runtime.InteropServices.ComTypes.IStream strm = _stg.OpenStream(streamName, System.IntPtr.Zero, (int)STGM.READ | (int)STGM.SHARE_EXCLUSIVE, 0);
                System.Runtime.InteropServices.ComTypes.STATSTG statstg;
                strm.Stat(out statstg, 1);

                // copy to byte array
                var bt = new byte[statstg.cbSize];
                strm.Read(bt, bt.Length, IntPtr.Zero);
                Marshal.FinalReleaseComObject(strm);

                return bt;
            }
            catch
            {
                // Callers treat the empty array as "no such stream"; ReadContextIds stops early
                // when it gets one.
                return new byte[0];
            }
        }

        // read map between context ids and urls
        public Dictionary<int, HelpTopic> ReadContextIds(Dictionary<string, HelpTopic> urlMap)
        {
            var map = new Dictionary<int, HelpTopic>();

            try
            {
                var bStrings = ReadBytesToEnd("#STRINGS");

                var bidTextPairs = ReadBytesToEnd("#IVB");
                if (bidTextPairs == null || bidTextPairs.Length == 0)
                {
                    return map;
                }

                using (MemoryStream memStream = new MemoryStream(bidTextPairs))
                using (BinaryReader reader = new BinaryReader(memStream))
                {
                    // The first integer is the byte length of the pair data, and each pair takes
                    // eight bytes, so a value of 24 gives three pairs.
                    var numPairs = reader.ReadInt32() / 8;
                    for (var pair = 0; pair < numPairs; pair++)
                    {
                        // get pair
                        int id = reader.ReadInt32();
                        int off = reader.ReadInt32();

                        // get text
                        int nul = 0;
                        string url;
                        // The offset points into the strings stream, and the URL runs to the next
                        // zero byte; offset 10 followed by "a.htm" and a zero gives a length of 5.
                        for (int i = off; i < bStrings.Length && bStrings[i] != 0; i++)
                        {
                            nul++;
                        }
                        url = Encoding.Default.GetString(bStrings, off, nul);

                        // When an id appears twice, the first pair wins.
                        if (!map.ContainsKey(id))
                        {
                            HelpTopic topic;
                            if (!urlMap.ContainsKey(url))
                            {
                                // create a dummy topic for ids that don't appear in the TOC
                                topic = new HelpTopic(url, url);
                            }
                            else
                            {
                                topic = urlMap[url];
                            }
                            // A topic found in the table of contents gets the id on that same
                            // object, so the URL map and the id map share it.
                            topic.SetCtxtId(id);
                            
                            map.Add(id, topic);
                        }
                    }
                }
            }
            catch { }

            // An exception part way through still returns the pairs added before it.
            return map;
        }

        public string GetHHCFilename()
        {
            // Returns hhc file
            IEnumSTATSTG enumStat;
            _stg.EnumElements(0, System.IntPtr.Zero, 0, out enumStat);
            System.Runtime.InteropServices.ComTypes.STATSTG statstg;
            int fetched = 1;
            // Next sets fetched to 0 once the enumeration ends. The first stream whose name ends
            // in .hhc is returned, and null is returned if there is none.
            while (fetched == 1)
            {
                enumStat.Next(1, out statstg, out fetched);
                if (statstg.type == (int)STGTYC.STGTY_STREAM && statstg.pwcsName.EndsWith(".hhc", StringComparison.InvariantCultureIgnoreCase))
                {
                    return statstg.pwcsName;
                }
            }
            return null;
        }
    }
}
