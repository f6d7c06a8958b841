using System;

namespace C1.Win.NormeRel
{
    /// <summary>
    /// Provides the arguments for the <see cref="NormeRel.HtmlEvent"/> event.
    /// </summary>
    public class HtmlEventEventArgs : EventArgs
    {
        private Internal.HTML.IHTMLEventObj m_HTMLEventObj;
        private HtmlEventTypes m_Type;

        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlEventEventArgs"/> class.
        /// </summary>
        /// <param name="htmlEventObj">The <see cref="C1.Win.NormeRel.Internal.HTML.IHTMLEventObj"/> object.</param>
        /// <param name="type">The <see cref="HtmlEventTypes"/> object.</param>
        public HtmlEventEventArgs(Internal.HTML.IHTMLEventObj htmlEventObj, HtmlEventTypes type)
        {
            this.m_HTMLEventObj = htmlEventObj;
            this.m_Type = type;
        }

        /// <summary>
        /// Gets the <see cref="C1.Win.NormeRel.Internal.HTML.IHTMLEventObj"/> object.
        /// </summary>
        public Internal.HTML.IHTMLEventObj HTMLEventObj
        {
            get { return m_HTMLEventObj; }
        }

        /// <summary>
        /// Gets the <see cref="HtmlEventTypes"/> object.
        /// </summary>
        public HtmlEventTypes Type
        {
            get { return m_Type; }
        }
    }
}
