namespace C1.Util
{
    using System;

    /// <summary>
    /// Used to hash font name into subsets.
    /// </summary>
    internal class FontKey
    {
        /// <summary>
        /// Bold flag.
        /// </summary>
        public const byte c_flgBold = 1;
        /// <summary>
        /// Italic flag.
        /// </summary>
        public const byte c_flgItalic = 2;
        /// <summary>
        /// Flags.
        /// </summary>
        byte _flags;
        /// <summary>
        /// Font name.
        /// </summary>
        string _name;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Font name.</param>
        /// <param name="flags">binary flags (1 = bold, 2 = italic).</param>
        public FontKey(string name, byte flags)
        {
            this._name = name;
            this._flags = flags;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="bold"></param>
        /// <param name="italic"></param>
        public FontKey(string name, bool bold, bool italic) : this(name, (byte)((bold ? c_flgBold : 0) | (italic ? c_flgItalic : 0)))
        {
        }

        /// <summary>
        /// The name hash is XORed with the flags (0–3). A null name hashes as 0. Equal keys share
        /// the same name and flags, so they always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;
            if (_name != null)
            {
                hash = _name.GetHashCode();
            }
            hash = hash ^ _flags;
            return hash;
        }
        public override bool Equals(object obj)
        {
            // The is check rejects null and other types before the operator is called.
            return obj is FontKey && (this == (FontKey)obj);
        }

        /// <summary>
        /// Read-only font name.
        /// </summary>
        public string Name { get { return _name; } }

        /// <summary>
        /// Read-only binary flags (1 = bold, 2 = italic).
        /// </summary>
        public byte Flags { get { return _flags; } }

        /// <summary>
        /// Returns True if the font is bold.
        /// </summary>
        public bool Bold { get { return ((_flags & c_flgBold) != 0); } }

        /// <summary>
        /// Returns True if the font is italic.
        /// </summary>
        public bool Italic { get { return ((_flags & c_flgItalic) != 0); } }

        /// <summary>
        /// Get the style of the subfont identified by this key.
        /// </summary>
        public byte Style { get { return (byte)_flags; } }

        /// <summary>
        /// Compares two objects for equality.
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static bool operator ==(FontKey v1, FontKey v2)
        {
            // Both operands must be non-null, because their fields are read without a check. Names
            // compare ordinally and case-sensitively, so "Arial" and "arial" are different keys.
            return v1._flags == v2._flags && v1._name == v2._name;
        }

        /// <summary>
        /// Compares two objects for non-equality.
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <returns></returns>
        public static bool operator !=(FontKey v1, FontKey v2)
        {
            // This must stay the exact negation of ==.
            return v1._flags != v2._flags || v1._name != v2._name;
        }
    }
}
