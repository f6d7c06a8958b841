namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the builder for <see cref="Brisaren28"/> MVC component.
    /// </summary>
    public class Brisaren28Builder : BarcodeBaseBuilder<Brisaren28, Brisaren28Builder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Brisaren28Builder"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        public Brisaren28Builder(Brisaren28 component) : base(component) { }

        /// <summary>
        /// Configures the component to auto width render - control will calculate width to pack barcode tightly.
        /// </summary>
        /// <returns>Brisaren28Builder object.</returns>
        public virtual Brisaren28Builder AutoWidth(bool value)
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
        public virtual Brisaren28Builder AutoWidthZoom(int value)
        {
          // The multiplier is an integer, so only whole-number scaling is possible.
          this.Object.AutoWidthZoom = value;
          return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether barcode value should appear in the human readable text.
        /// </summary>
        /// <value>
        ///   <c>true</c> if barcode value should appear in the human readable text; otherwise, <c>false</c>.
        /// </value>
        public virtual Brisaren28Builder ShowLabel(bool value)
        {
          this.Object.ShowLabel = value;
          return this;
        }

        /// <summary>
        /// Gets or sets the code set.
        /// </summary>
        /// <value>
        /// The code set.
        /// </value>
        public virtual Brisaren28Builder CodeSet(Brisaren28CodeSet value)
        {
          // Only values of the Brisaren28CodeSet enum can be set.
          this.Object.CodeSet = value;
          return this;
        }

        /// <summary>
        /// Sets the label position.
        /// </summary>
        /// <param name="value">The position of the label (placed on top of or below of the bar code).</param>
        /// <returns>Brisaren28Builder object.</returns>
        public virtual Brisaren28Builder LabelPosition(C1.Web.Mvc.Barcode.LabelPosition value)
        {
          // The type is fully qualified to avoid clashing with the method name.
          this.Object.LabelPosition = value;
          return this;
        }
    }
}
