using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the builder for <see cref="DataMatrixEcc200"/> MVC component.
    /// </summary>
    public class DataMatrixEcc200Builder : DataMatrixBaseBuilder<DataMatrixEcc200, DataMatrixEcc200Builder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataMatrixEcc200Builder"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        public DataMatrixEcc200Builder(DataMatrixEcc200 component)
          : base(component)
        {
        }

        /// <summary>
        /// Sets the symbol size.
        /// </summary>
        /// <param name="value">The symbol size.</param>
        /// <returns>DataMatrixEcc200Builder.</returns>
        public virtual DataMatrixEcc200Builder SymbolSize(Ecc200SymbolSize value)
        {
          // Only Ecc200SymbolSize values can be set.
          this.Object.SymbolSize = value;
          return this;
        }

        /// <summary>
        /// Sets the encoding mode
        /// </summary>
        /// <param name="value">The encoding mode.</param>
        /// <returns>DataMatrixEcc200Builder object</returns>
        public virtual DataMatrixEcc200Builder EncodingMode(Ecc200EncodingMode value)
        {
          // Only Ecc200EncodingMode values can be set.
          this.Object.EncodingMode = value;
          return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether a Structured Append sequence will be added.
        /// </summary>
        /// <value>
        ///   <c>true</c> if a Structured Append sequence will be added; otherwise, <c>false</c>.
        /// </value>
        public virtual DataMatrixEcc200Builder StructuredAppend(bool value)
        {
          // StructuredAppend, StructureNumber and FileIdentifier are stored separately, and no
          // link between them is enforced here.
          this.Object.StructuredAppend = value;
          return this;
        }

        /// <summary>
        /// Gets or sets the structure number.
        /// </summary>
        /// <value>
        /// The structure number.
        /// </value>
        public virtual DataMatrixEcc200Builder StructureNumber(int value)
        {
          // The number is not range-checked.
          this.Object.StructureNumber = value;
          return this;
        }

        /// <summary>
        /// Gets or sets the file identifier (2 bytes).
        /// </summary>
        /// <value>
        /// The file identifier.
        /// </value>
        public virtual DataMatrixEcc200Builder FileIdentifier(int value)
        {
          // The int is stored as given and is not limited to two bytes here, so a value above
          // 65535 is passed on.
          this.Object.FileIdentifier = value;
          return this;
        }
    }
}
