/*
 * A pair of 16-bit major and minor numbers that cannot change after construction and prints as
 * "major.minor", so new Version(1, 0) prints "1.0" and a default instance prints "0.0".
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

        public override string ToString()
        {
            return MajorVersion + "." + MinorVersion;
        }
    }
}
