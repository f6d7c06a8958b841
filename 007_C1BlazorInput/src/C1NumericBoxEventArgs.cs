using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;


namespace C1.Blazor.Input
{
    /// <summary>
    /// Provides details about a numeric box value change.
    /// </summary>
    public class C1NumericBoxEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the new formatted value
        /// </summary>
        public object Value { get; set; }

    }
}
