namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the builder for <see cref="Codabar"/> MVC component.
    /// </summary>
    public class CodabarBuilder : BarcodeBaseBuilder<Codabar, CodabarBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CodabarBuilder"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        public CodabarBuilder(Codabar component)
          : base(component)
        {
        }

        /// <summary>
        /// Configures the component to auto width render - control will calculate width to pack barcode tightly.
        /// </summary>
        /// <returns>CodabarBuilder object.</returns>
        public virtual CodabarBuilder AutoWidth(bool value)
        {
            // The flag is stored as given; the width calculation is done by the control.
            this.Object.AutoWidth = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the value that multiplies the calculated minimum barcode width when auto width render is used.
        /// </summary>
        /// <value>
        /// The width multiplier.
        /// </value>
        public virtual CodabarBuilder AutoWidthZoom(int value)
        {
            // The multiplier is applied to the minimum width only when AutoWidth is in effect.
            this.Object.AutoWidthZoom = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether barcode value should appear in the human readable text.
        /// </summary>
        /// <value>
        ///   <c>true</c> if barcode value should appear in the human readable text; otherwise, <c>false</c>.
        /// </value>
        public virtual CodabarBuilder ShowLabel(bool value)
        {
            // Label visibility is stored separately from LabelPosition.
            this.Object.ShowLabel = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether checksum as part of the Code 39 specification should be included. 
        /// If this option is used together with full ASCII then check digit is calculated according to full ASCII barcode value.
        /// </summary>
        /// <value>
        ///   <c>true</c> if check digit as part of the Code 39 specification is included; otherwise, <c>false</c>.
        /// </value>
        public virtual CodabarBuilder CheckDigit(bool value)
        {
            this.Object.CheckDigit = value;
            return this;
        }

        /// <summary>
        /// Sets the label position.
        /// </summary>
        /// <param name="value">The position of the label (placed on top of or below of the bar code).</param>
        /// <returns>CodabarBuilder object.</returns>
        public virtual CodabarBuilder LabelPosition(C1.Web.Mvc.Barcode.LabelPosition value)
        {
            // The type is fully qualified so it does not clash with the LabelPosition method name.
            this.Object.LabelPosition = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the width of the "narrow" element, relative to the "wide" element. 
        /// </summary>
        /// <value>
        /// The narrow-wide ratio.
        /// </value>
        public virtual CodabarBuilder NwRatio(NarrowWideRatio value)
        {
            // Only values of the NarrowWideRatio enum can be set.
            this.Object.NwRatio = value;
            return this;
        }
    }
}
