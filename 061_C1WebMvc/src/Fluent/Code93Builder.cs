namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the builder for <see cref="Code93"/> MVC component.
    /// </summary>
    public class Code93Builder : BarcodeBaseBuilder<Code93, Code93Builder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Code93Builder"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        public Code93Builder(Code93 component) : base(component) { }

        /// <summary>
        /// Configures the component to auto width render - control will calculate width to pack barcode tightly.
        /// </summary>
        /// <returns>Code93Builder object.</returns>
        public virtual Code93Builder AutoWidth(bool value)
        {
          this.Object.AutoWidth = value;
          return this;
        }

        /// <summary>
        /// Gets or sets the value that multiplies the calculated minimum barcode width when auto width render is used.
        /// </summary>
        /// <value>
        /// The width multiplier.
        /// </value>
        public virtual Code93Builder AutoWidthZoom(int value)
        {
          // The multiplier is an integer.
          this.Object.AutoWidthZoom = value;
          return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether barcode value should appear in the human readable text.
        /// </summary>
        /// <value>
        ///   <c>true</c> if barcode value should appear in the human readable text; otherwise, <c>false</c>.
        /// </value>
        public virtual Code93Builder ShowLabel(bool value)
        {
          this.Object.ShowLabel = value;
          return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether checksum as part of the Code 93 specification should be included.
        /// </summary>
        /// <value>
        ///   <c>true</c> if check digit as part of the Code 93 specification is included; otherwise, <c>false</c>.
        /// </value>
        public virtual Code93Builder CheckDigit(bool value)
        {
          // CheckDigit and FullAscii are set independently.
          this.Object.CheckDigit = value;
          return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the barcode allows encoding characters not defined in standard Code 93 specification.
        /// </summary>
        /// <value>
        ///   <c>true</c> if barcode can contain full ASCII characters; otherwise, <c>false</c>.
        /// </value>
        public virtual Code93Builder FullAscii(bool value)
        {
          this.Object.FullAscii = value;
          return this;
        }

        /// <summary>
        /// Sets the label position.
        /// </summary>
        /// <param name="value">The position of the label (placed on top of or below of the bar code).</param>
        /// <returns>Code93Builder object.</returns>
        public virtual Code93Builder LabelPosition(C1.Web.Mvc.Barcode.LabelPosition value)
        {
          // The type is fully qualified to avoid clashing with the method name.
          this.Object.LabelPosition = value;
          return this;
        }
    }
}
