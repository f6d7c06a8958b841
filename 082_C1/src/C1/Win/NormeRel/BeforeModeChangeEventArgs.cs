/*
 * Event data for a pending switch to another editor mode, carrying the new EditorMode and an HTML
 * string; both properties have setters, so a handler can overwrite either value in the event data.
 */
using System;
namespace C1.Win.NormeRel
{
    public class BeforeModeChangeEventArgs : EventArgs
    {
        private EditorMode newMode;
        private string htmlString;

        public BeforeModeChangeEventArgs ( EditorMode newMode, string htmlString ) {
            this.newMode = newMode;
            this.htmlString = htmlString;
        }

        public EditorMode NewMode {
            get {
                return this.newMode;
            }
            set {
                this.newMode = value;
            }
        }

        public string HtmlString {
            get {
                return this.htmlString;
            }
            set {
                this.htmlString = value;
            }
        }
    }
}
