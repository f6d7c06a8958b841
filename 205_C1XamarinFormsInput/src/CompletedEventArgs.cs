using System;

namespace C1.Xamarin.Forms.Input
{
    /// <summary>
    ///  Provides data for the <see cref="MaskEdit.Completed"/> Event
    /// </summary>
    public class CompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets value string. 
        /// </summary>
        public string value { get; private set; }

        /// <summary>
        /// Constructor that takes value
        /// </summary>
        /// <param name="value"></param>
        public CompletedEventArgs(string value)
        {
            // The lowercase property name is part of the public surface, so renaming it would
            // break callers.
            this.value = value;
        }
    }
}
