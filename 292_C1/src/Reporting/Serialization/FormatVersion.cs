/*
 * Holds a pair of System.Version values and converts them between three forms: a tagged binary
 * stream through ObjectWriter and ReaderBase, a space-separated string through ToString and Parse,
 * and design-time text through the nested PairConverter, which delegates to those two. Writing
 * emits each non-null version under its own tag, while reading loops over tagged fields and
 * assigns each by tag. The ILayoutChangeTarget members only route to WriteFields and ReadFields.
 */
namespace Reporting.Serialization
{
    using App.Serialization;
    using System;
    using System.ComponentModel;
    using System.Security.Permissions;
    using System.Windows.Forms;

    [TypeConverter(typeof(FormatVersion.PairConverter)), EditorBrowsable(EditorBrowsableState.Never)]
    internal class FormatVersion : ILayoutChangeTarget
    {
        private System.Version firstVersion;
        private System.Version secondVersion;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int FirstFieldTag = 1;
        /// <summary>
        /// WriteFields and ReadField must agree on these tags, so changing either one stops
        /// previously written data from reading back into the right field.
        /// </summary>
        private const int FirstVersionTag = 1;
        private const int SecondVersionTag = 2;

        internal FormatVersion()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public FormatVersion(string str1, string str2)
        {
            // System.Version throws on malformed text such as "1.x", which Parse relies on to
            // reject bad input.
            this.firstVersion = new System.Version(str1);
            this.secondVersion = new System.Version(str2);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public FormatVersion(System.Version ver1, System.Version ver2)
        {
            this.firstVersion = ver1;
            this.secondVersion = ver2;
        }

        internal virtual void WriteFields(ObjectWriter writer)
        {
            // Null versions are skipped, so an instance made by the parameterless constructor
            // writes neither field.
            writer.WriteFieldIfNotNull(FirstVersionTag, (object)this.firstVersion, VersionSerializer.Instance, false, false, false);
            writer.WriteFieldIfNotNull(SecondVersionTag, (object)this.secondVersion, VersionSerializer.Instance, false, false, false);
        }

        internal virtual void ReadFields(ReaderBase reader)
        {
            // Keeps reading fields as long as ReadBool returns true, so the versions can come in
            // any order and any that are absent keep their current value.
            while (reader.ReadBool())
            {
                this.ReadField(reader);
            }
        }

        internal virtual void ReadField(ReaderBase reader)
        {
            // Tags other than 1 and 2 match no case and assign nothing.
            switch (reader.Flags())
            {
                case FirstVersionTag:
                    this.firstVersion = (System.Version)reader.ReadTypedObject(null, VersionSerializer.Instance, null);
                    return;
                case SecondVersionTag:
                    this.secondVersion = (System.Version)reader.ReadTypedObject(null, VersionSerializer.Instance, null);
                    return;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ToString()
        {
            // Produces text such as "1.2 3.4", the exact shape Parse splits back into two
            // versions.
            return string.Format("{0} {1}", this.firstVersion.ToString(), this.secondVersion.ToString());
        }

        public System.Version FirstVersion
        {
            get { return this.firstVersion; }
            set { this.firstVersion = value; }
        }

        public System.Version SecondVersion
        {
            get { return this.secondVersion; }
            set { this.secondVersion = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static FormatVersion Parse(string str, bool b)
        {
            // "1.0 2.5" gives two parts and versions 1.0 and 2.5, while "1.0" or "1.0  2.5" (the
            // double space yields three parts) fails the length check.
            string[] s = str.Split(new char[] { ' ' });
            if (s.Length == 2)
            {
                try
                {
                    return new FormatVersion(s[0], s[1]);
                }
                catch
                {
                }
            }
            // The flag picks between throwing and returning null on failure.
            if (b)
                throw new System.Exception(string.Format("String [{0}] does not represent an instance of type [{1}].", str, typeof(FormatVersion).Name));
            return null;
        }

        void ILayoutChangeTarget.Serialize(ObjectWriter writer)
        {
            this.WriteFields(writer);
        }

        void ILayoutChangeTarget.Deserialize(ReaderBase reader)
        {
            this.ReadFields(reader);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class PairConverter : C1.FenleVelClient.TypeConverterBase
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            protected override object ObjFromString(ITypeDescriptorContext context, string value)
            {
                // Passing true makes invalid text throw instead of producing a null value.
                return FormatVersion.Parse(value, true);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            protected override string StringFromObj(ITypeDescriptorContext context, object value)
            {
                return ((FormatVersion)value).ToString();
            }
        }
    }
}
