/*
 * Maps a 16-bit character code to a CID using a compact list of ranges held in a string, plus a
 * 256-row index by high byte so a lookup starts near its range instead of scanning from the start;
 * the shared Japan1 table is built lazily once.
 */
using System;

namespace C1.TorveRex
{
    internal partial class AdobeCmap
    {
        public class AdobeCmapBase
        {
            /// <summary>
            /// Per high byte: column 0 is the running code before that range's gap is added, column
            /// 1 the string index of the range's pair.
            /// </summary>
            protected UInt16[,] m_Address;
            protected string m_MapData;

            internal AdobeCmapBase(string cmap)
            {
                m_MapData = cmap;
                this.m_Address = new UInt16[256, 2];

                int etn = 0;
                int prv = 0xffff;

                // Each pair is one range: the first char's high byte is the gap after the previous
                // range's end plus one, its low byte the extent minus one; the second char is the
                // first CID.
                for (int i = 0; i < m_MapData.Length; i += 2)
                {
                    int prv_etn = etn;

                    int mv = (int)m_MapData[i] >> 8;
                    int eh = (int)m_MapData[i] & 0xff;

                    etn += mv;
                    int ci = etn >> 8;

                    // Only the first range starting in or running into each high byte is recorded.
                    // Rows never reached stay 0, so a lookup on them scans from the start.
                    if (ci != (prv >> 8))
                    {
                        m_Address[ci, 0] = (UInt16)prv_etn;
                        m_Address[ci, 1] = (UInt16)i;
                        prv = etn;
                    }

                    // A range that crosses into a later high byte is also indexed under that row,
                    // if the row is within the table.
                    int ce = (etn + eh) >> 8;
                    if (ce != ci && ce <= 0xff)
                    {
                        m_Address[ce, 0] = (UInt16)prv_etn;
                        m_Address[ce, 1] = (UInt16)i;
                        prv = etn + eh;
                    }

                    etn += (eh + 1);
                }
            }

            public int GetCode(UInt16 c)
            {
                int res = 0;
                int ci = (int)c >> 8;

                int etn = m_Address[ci, 0];

                // Example: a pair with gap 0x20, extent 0x5E and CID 1 covers 0x20..0x7E, so 0x41
                // gives 1 + 0x21 = 34.
                for (int i = m_Address[ci, 1]; i < m_MapData.Length; i += 2)
                {
                    int mv = (int)m_MapData[i] >> 8;
                    int eh = (int)m_MapData[i] & 0xff;
                    int cc = m_MapData[i + 1];

                    etn += mv;

                    // Range starts only grow, so once c falls below one, no later range holds it
                    // and 0 is returned; a CID of 0 also yields 0.
                    if (c < etn) { break; }

                    if ((cc != 0) && (c >= etn) && (c <= (etn + eh)))
                    {
                        res = cc + (int)(c - etn);
                        break;
                    }

                    etn += (eh + 1);
                }

                return res;
            }
        }

        private static AdobeCmapBase _Japan1;
        private static object gate = new object();

        public static AdobeCmapBase Japan1
        {
            get
            {
                // The lock makes concurrent first callers share one instance.
                lock (gate)
                {
                    if (_Japan1 == null)
                    {
                        _Japan1 = new AdobeCmapJapan1();
                    }
                }
                return _Japan1;
            }
        }
    }
}
