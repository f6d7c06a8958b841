using System;
using System.ComponentModel;

namespace C1.FenleVelClient.Serialization
{
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [TypeConverter(typeof(C1FormatVersion.TypeConverter))]
    internal class C1FormatVersion
    {
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : C1.FenleVelClient.TypeConverterBase
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected override object ObjFromString(ITypeDescriptorContext context, string str)
            {
                // Passing true makes an unparsable string raise an exception instead of producing
                // a null value.
                return Parse(str, true);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            protected override string StringFromObj(ITypeDescriptorContext context, object o)
            {
                // A direct cast, so a value of any other type throws InvalidCastException here.
                C1FormatVersion fv = (C1FormatVersion)o;
                return fv.ToString();
            }
        }

        private Version _formatVersion;
        private Version _assemblyVersion;

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1FormatVersion(string formatVersion, string minAssemblyVersion)
        {
            // System.Version needs two to four dot-separated numeric parts, so "1" or "a.b" throws
            // here; Parse relies on this to reject bad parts.
            this._formatVersion = new Version(formatVersion);
            this._assemblyVersion = new Version(minAssemblyVersion);
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        override public string ToString()
        {
            return String.Format("{0} {1}", _formatVersion.ToString(), _assemblyVersion.ToString());
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Version FormatVersion
        {
            get { return this._formatVersion; }
            set { this._formatVersion = value; }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Version AssemblyVersion
        {
            get { return this._assemblyVersion; }
            set { this._assemblyVersion = value; }
        }

        /// <summary>
        /// Converts the specified string representation of a format version to its
        /// C1FormatVersion equivalent. Returns null if the conversion fails and
        /// throwException is false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static C1FormatVersion Parse(string s, bool throwException)
        {
            // Repeated or leading spaces produce extra, possibly empty, parts and so fail the
            // two-part check.
            string[] parts = s.Split(new char[] { ' ' });
            if (parts.Length == 2)
            {
                try
                {
                    // The empty catch below sends any constructor failure down the same path as a
                    // wrong part count.
                    return new C1FormatVersion(parts[0], parts[1]);
                }
                catch
                {
                }
            }

            // Reached both when there are not exactly two parts and when either part is not a
            // valid version.
            if (throwException)
            {
                throw new Exception(String.Format("String [{0}] does not represent an instance of type [{1}].",
                    s, typeof(C1FormatVersion).Name));
            }

            return null;
        }
    }
}
