using System;

namespace C1.Xaml.InputPanel
{
    /// <summary>
    /// Specifies the mask of a data field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class GaldaZoPanelMaskAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the mask for the data field.
        /// </summary>
        public string Mask { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GaldaZoPanelMaskAttribute"/> class.
        /// </summary>
        /// <param name="mask">The mask for a data field.</param>
        public GaldaZoPanelMaskAttribute(string mask)
        {
            // A null or empty mask makes string properties fall back to a plain text box.
            this.Mask = mask;
        }
    }
}
