/*
 * Wraps a run of text as an RTF attribute element that reports the TextAttribute type and returns
 * its stored string from both Text and ToString.
 */
namespace C1.C1Rtf
{
    using System;

    internal class RtfTextElement : RtfAttributeElement
    {
        // Fields
        private string _value;

        // Methods
        public RtfTextElement(string value)
        {
            // The string is stored as given with no check, so a null value makes Text and ToString
            // return null.
            _value = value;
        }

        public override string ToString()
        {
            return _value;
        }

        // Properties
        public string Text
        {
            get
            {
                return _value;
            }
        }

        public override RtfElementType Type
        {
            get
            {
                return RtfElementType.TextAttribute;
            }
        }
    }
}
