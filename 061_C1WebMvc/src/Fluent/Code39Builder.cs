namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the builder for <see cref="Code39"/> MVC component.
    /// </summary>
    public class Code39Builder : BarcodeBaseBuilder<Code39, Code39Builder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Code39Builder"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        public Code39Builder(Code39 component) : base(component) { }

        /// <summary>
        /// Configures the component to auto width render - control will calculate width to pack barcode tightly.
        /// </summary>
        /// <returns>Code39Builder object.</returns>
        public virtual Code39Builder AutoWidth(bool value)
        {
          // The flag is stored as given.
          this.Object.AutoWidth = value;
          return this;
        }

        /// <summary>
        /// Gets or sets the value that multiplies the calculated minimum barcode width when auto width render is used.
        /// </summary>
        /// <value>
        /// The width multiplier.
        /// </value>
        public virtual Code39Builder AutoWidthZoom(int value)
        {
          this.Object.AutoWidthZoom = value;
          return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether barcode value should appear in the human readable text.
        /// </summary>
        /// <value>
        ///   <c>true</c> if barcode value should appear in the human readable text; otherwise, <c>false</c>.
        /// </value>
        public virtual Code39Builder ShowLabel(bool value)
        {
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
        public virtual Code39Builder CheckDigit(bool value)
        {
          // CheckDigit is stored independently of FullAscii.
          this.Object.CheckDigit = value;
          return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the barcode allows encoding characters not defined in standard Code 39 specification.
        /// </summary>
        /// <value>
        ///   <c>true</c> if barcode can contain full ASCII characters; otherwise, <c>false</c>.
        /// </value>
        public virtual Code39Builder FullAscii(bool value)
        {
          // This is stored separately from CheckDigit, and the two may be combined.
          this.Object.FullAscii = value;
          return this;
        }

        /// <summary>
        /// Sets the label position.
        /// </summary>
        /// <param name="value">The position of the label (placed on top of or below of the bar code).</param>
        /// <returns>Code39Builder object.</returns>
        public virtual Code39Builder LabelPosition(C1.Web.Mvc.Barcode.LabelPosition value)
        {
          // The type is fully qualified to avoid clashing with the method name.
          this.Object.LabelPosition = value;
          return this;
        }

        /// <summary>
        /// Gets or sets the width of the "narrow" element, relative to the "wide" element. 
        /// </summary>
        /// <value>
        /// The narrow-wide ratio.
        /// </value>
        public virtual Code39Builder NwRatio(NarrowWideRatio value)
        {
          // Only values of the NarrowWideRatio enum can be set.
          this.Object.NwRatio = value;
          return this;
        }

        /// <summary>
        /// If set to true, the human readable text will include optional start/end characters "*" as specified by standard; otherwise, the optional characters will be omitted.
        /// </summary>
        /// <value>
        ///   <c>true</c> to include start/stop characters in the human readable text; otherwise, <c>false</c>.
        /// </value>
        public virtual Code39Builder LabelWithStartAndStopCharacter(bool value)
        {
          // The setting is stored as given.
          this.Object.LabelWithStartAndStopCharacter = value;
          return this;
        }
    }
}
