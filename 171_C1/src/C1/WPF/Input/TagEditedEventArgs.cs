using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using C1.WPF;
using C1.WPF.Core;

namespace C1.WPF.Input
{
    /// <summary>
    /// Provides event data for the <see cref="TagEditor.TagEdited"/> event.
    /// </summary>
    public class TagEditedEventArgs : EventArgs
    {
        /// <summary>
        /// Readonly, so every handler of one event reads the same text fixed at construction.
        /// </summary>
        private readonly string _text;
        /// <summary>
        /// Initializes a new instance of the <see cref="TagEditedEventArgs"/> class.
        /// </summary>
        /// <param name="text">The edited text. This text value will be parsed to create a valid tag to add to the tag collection.</param>
        public TagEditedEventArgs(string text)
        {
            // Stored as given without checks, so Text returns null or empty input unchanged.
            _text = text;
        }
        /// <summary>
        /// Gets the tag text.
        /// </summary>
        public string Text
        {
            get { return _text; }
        }
    }
}
