using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the builder for <see cref="DataMatrixEcc000"/> MVC component.
    /// </summary>
    public class DataMatrixEcc000Builder : DataMatrixBaseBuilder<DataMatrixEcc000, DataMatrixEcc000Builder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataMatrixEcc000Builder"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        public DataMatrixEcc000Builder(DataMatrixEcc000 component)
          : base(component)
        {
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public virtual DataMatrixEcc000Builder Version(DataMatrixVersion value)
        {
          // Only values of the DataMatrixVersion enum can be set.
          this.Object.Version = value;
          return this;
        }

        /// <summary>
        /// Sets the symbol size.
        /// </summary>
        /// <param name="value">The size.</param>
        /// <returns>DataMatrixEcc000Builder object.</returns>
        public virtual DataMatrixEcc000Builder SymbolSize(Ecc000_140SymbolSize value)
        {
          // The enum type limits this to Ecc000_140 sizes.
          this.Object.SymbolSize = value;
          return this;
        }
    }
}
