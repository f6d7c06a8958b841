namespace C1.Util
{
    using System;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents code range which will be used for new TrueType subset font fonts. 
    /// </summary>
    internal class CodeRange
    {
        /// <summary>
        /// Character code of first character in the range
        /// </summary>
        [XmlAttribute("First")]
        [DefaultValue(0)]
        internal ushort _first;

        /// <summary>
        /// Character code of last character in the range
        /// </summary>
        [XmlAttribute("Last")]
        [DefaultValue(0)]
        internal ushort _last;

        /// <summary>
        /// Both bounds stay 0, so this range holds only code 0.
        /// </summary>
        internal CodeRange()
        {
        }

        /// <summary>
        /// The first code must not exceed the last, otherwise ArgumentException is thrown. A single
        /// character gives first == last.
        /// </summary>
        internal CodeRange(ushort first, ushort last)
        {
            if (first > last)
            {
                throw new ArgumentException();
            }
            _first = first;
            _last = last;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ch">Codepoint for a single character.</param>
        public CodeRange(char ch) : this(ch, ch)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="first">First character codepoint.</param>
        /// <param name="last">Last character codepoint.</param>
        public CodeRange(char first, char last) : this((ushort)first, (ushort)last)
        {
        }

        /// <summary>
        /// Clone function
        /// </summary>
        /// <returns></returns>
        public CodeRange Clone()
        {
            return new CodeRange(_first, _last);
        }

        /// <summary>
        /// Check to see if this CodeRange contains the CodeRange passed in.
        /// </summary>
        /// <param name="cr"></param>
        /// <returns></returns>
        public bool Contains(CodeRange cr)
        {
            // Both bounds are inclusive. For example, 65–90 contains 69–72 but not 64–69.
            return cr._first >= _first && cr._last <= _last;
        }

        /// <summary>
        /// Gets code point for the first character in the range.
        /// </summary>
        public int First
        {
            get { return _first; }
        }

        /// <summary>
        /// Gets code point for the last character in the range.
        /// </summary>
        public int Last
        {
            get { return _last; }
        }
    }
}
