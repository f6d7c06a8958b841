/*
 * Event data pairing an HTML event object with its HtmlEventTypes value; both are set by the
 * constructor and exposed read-only.
 */
using System;
using C1.Win.NormeRel.Internal.HTML;
namespace C1.Win.NormeRel
{
    public class HtmlEventEventArgs : EventArgs
    {
        private IHTMLEventObj htmlEventObj;
        private HtmlEventTypes type;

        public HtmlEventEventArgs ( IHTMLEventObj htmlEventObj, HtmlEventTypes type ) {
            this.htmlEventObj = htmlEventObj;
            this.type = type;
        }

        public IHTMLEventObj HTMLEventObj {
            get {
                return this.htmlEventObj;
            }
        }

        public HtmlEventTypes Type {
            get {
                return this.type;
            }
        }
    }
}
