namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the builder for <see cref="Code49"/> MVC component.
    /// </summary>
    public class Code49Builder : BarcodeBaseBuilder<Code49, Code49Builder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Code49Builder"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        public Code49Builder(Code49 component) : base(component){}

        /// <summary>
        /// Gets or sets a value indicating whether barcode value should appear in the human readable text.
        /// </summary>
        /// <value>
        ///   <c>true</c> if barcode value should appear in the human readable text; otherwise, <c>false</c>.
        /// </value>
        public virtual Code49Builder ShowLabel(bool value)
        {
          this.Object.ShowLabel = value;
          return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether barcode value should be divive into group and rasterized on two lines in Interleaved mode.
        /// </summary>
        /// <value>
        ///   <c>true</c> if barcode value should be grouped; otherwise, <c>false</c>.
        /// </value>
        public virtual Code49Builder Grouping(bool value)
        {
          // Grouping and GroupIndex are stored separately.
          this.Object.Grouping = value;
          return this;
        }

        /// <summary>
        /// Gets or sets the group index.
        /// </summary>
        /// <value>
        /// The index of the group.
        /// </value>
        public virtual Code49Builder GroupIndex(int value)
        {
          // The index is not range-checked.
          this.Object.GroupIndex = value;
          return this;
        }

        /// <summary>
        /// Sets the label position.
        /// </summary>
        /// <param name="value">The position of the label (placed on top of or below of the bar code).</param>
        /// <returns>Code49Builder object.</returns>
        public virtual Code49Builder LabelPosition(C1.Web.Mvc.Barcode.LabelPosition value)
        {
          // The type is fully qualified to avoid clashing with the method name.
          this.Object.LabelPosition = value;
          return this;
        }
    }
}
