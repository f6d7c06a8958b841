/*
 * Carries the details of a style attribute change: the style, the attribute name, and its old and
 * new values. The shorter constructors leave every field they are not given null.
 */
using System;

namespace C1.Util.Styles
{
    internal class StyleEventArgs: EventArgs
    {
        public readonly Style style;
        public readonly string attName;
        public readonly object oldValue;
        public readonly object newValue;

        public StyleEventArgs(Style style, string attName, object oldValue, object newValue)
        {
            this.style = style;
            this.attName = attName;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        public StyleEventArgs()
        {
            style = null;
            attName = null;
            oldValue = null;
            newValue = null;
        }

        /// <summary>
        /// Only the attribute name is set; the style and both values stay null.
        /// </summary>
        public StyleEventArgs(string attName)
        {
            style = null;
            this.attName = attName;
            oldValue = null;
            newValue = null;
        }
    }
}
