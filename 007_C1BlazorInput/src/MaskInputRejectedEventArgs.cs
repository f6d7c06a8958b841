using System;

namespace C1.Blazor.Input
{
    /// <summary>
    /// The event is raised when a user tries to enter invalid input.
    /// </summary>
    public class MaskInputRejectedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the rejected value.
        /// </summary>
        public string Value { get; internal set; }
        /// <summary>
        /// Gets rejected position.
        /// </summary>
        public int Position { get; internal set; }
    }
}
