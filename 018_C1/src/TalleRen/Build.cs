/*
 * Splits dotted build strings into five integer parts and orders them part by part.
 * ParseFromString expects exactly four dot-separated parts and splits the third into a
 * four-character year and a trailing version; Compare then ranks two builds by major, minor, year,
 * version and build number, in that order.
 */
using System;

namespace C1.TalleRen
{
    public partial class TalleRen
    {
        /// <summary>
        /// Gets and parses build number string to build elements.
        /// </summary>
        class Build
        {
            private int _major;
            private int _minor;
            private int _year;
            private int _version;
            private int _buildnum;

            /// <summary>
            /// Returns defValue when s is not a valid integer, so a malformed part such as "x"
            /// becomes 0 rather than throwing.
            /// </summary>
            public static int IntParse(string s, int defValue)
            {
                int val;
                if (int.TryParse(s, out val))
                    return val;
                return defValue;
            }

            public static Build ParseFromString(string buildString)
            {
                // string in format "0.0.20152.60"
                string[] ss = buildString.Split('.');
                // Substring(0, 4) and Substring(4) need at least five characters in the third
                // part; anything shorter, or any count other than four parts, yields null.
                if (ss.Length != 4 || ss[2].Length < 5)
                    return null;
                // For "0.0.20152.60": year 2015, version 2, build number 60.
                return new Build()
                {
                    _major = IntParse(ss[0], 0),
                    _minor = IntParse(ss[1], 0),
                    _year = IntParse(ss[2].Substring(0, 4), 0),
                    _version = IntParse(ss[2].Substring(4), 0), 
                    _buildnum = IntParse(ss[3], 0),
                }; 
            }

            /// <summary>
            /// The first differing part decides the sign; comparing version 1 with version 2
            /// returns -1.
            /// </summary>
            public static int Compare(Build a, Build b)
            {
                int ret = a._major - b._major;
                if (ret != 0)
                    return ret;
                ret = a._minor - b._minor;
                if (ret != 0)
                    return ret;
                ret = a._year - b._year;
                if (ret != 0)
                    return ret;
                ret = a._version - b._version;
                if (ret != 0)
                    return ret;
                return a._buildnum - b._buildnum;
            }

            public override string ToString()
            {
                // Year and version are written back to back, so the example above formats as
                // "0.0.20152.60" again.
                return string.Format("{0}.{1}.{2}{3}.{4}", _major, _minor, _year, _version, _buildnum);
            }

            public int Major { get { return _major; } internal set { _major = value; } }
            public int Minor { get { return _minor; } internal set { _minor = value; } }
            public int Year { get { return _year; } }
            public int Version { get { return _version; } }
            public int Buildnum { get { return _buildnum; } }
        }
    }
}
