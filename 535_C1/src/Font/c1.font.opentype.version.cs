/*
 * An immutable major/minor version pair, readable only through its getters, that prints as the two
 * numbers joined by a dot.
 */
using System;

namespace C1.Font
{
	internal struct Version
    {
        private ushort _MajorVersion;
        private ushort _MinorVersion;

        public Version(ushort major, ushort minor)
        {
            _MajorVersion = major;
            _MinorVersion = minor;
        }

        public ushort MajorVersion
        {
            get
            {
                return _MajorVersion;
            }
        }

        public ushort MinorVersion
        {
            get
            {
                return _MinorVersion;
            }
        }

        /// <summary>
        /// For example, major 1 and minor 5 give "1.5", and a zero minor gives "1.0".
        /// </summary>
        public override string ToString()
        {
            return MajorVersion + "." + MinorVersion;
        }
    }
}
