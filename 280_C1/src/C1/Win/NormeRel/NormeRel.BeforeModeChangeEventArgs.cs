using System;

namespace C1.Win.NormeRel
{
    /// <summary>
    /// Provides the arguments for the <see cref="NormeRel.BeforeModeChange"/> event.
    /// </summary>
    public class BeforeModeChangeEventArgs : EventArgs
    {
        private EditorMode newMode;
        private string htmlString;

        /// <summary>
        /// Initializes a new instance of the <see cref="BeforeModeChangeEventArgs"/> class.
        /// </summary>
        /// <param name="newMode">The new mode.</param>
        /// <param name="htmlString">The new html string. When this parameter is set by the event handler, this string will apply for the new mode.</param>
        public BeforeModeChangeEventArgs(EditorMode newMode, string htmlString)
        {
            this.newMode = newMode;
            this.htmlString = htmlString;
        }

        /// <summary>
        /// Gets or sets a new mode.
        /// </summary>
        public EditorMode NewMode
        {
            get { return newMode; }
            set { this.newMode = value; }
        }

        /// <summary>
        /// Gets or sets a new html string. When this property is set by the event handler, this string will apply for the new mode.
        /// </summary>
        public string HtmlString
        {
            get { return htmlString; }
            set { this.htmlString = value; }
        }
    }
}
