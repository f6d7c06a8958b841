namespace C1.Web.Mvc.Fluent
{
    using C1.Web.Mvc.Barcode;

    /// <summary>
    /// Represents the builder for <see cref="BarcodeBase"/> control.
    /// </summary>
    /// <typeparam name="TControl">Type of the control to build.</typeparam>
    /// <typeparam name="TBuilder">Type of the builder.</typeparam>
    public abstract class BarcodeBaseBuilder<TControl, TBuilder> : ControlBuilder<TControl, TBuilder>
          where TControl : BarcodeBase
          where TBuilder : BarcodeBaseBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BarcodeBaseBuilder{TControl,TBuilder}"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        protected BarcodeBaseBuilder(TControl component)
          : base(component)
        {
        }

        /// <summary>
        /// Gets or sets the value to encode to barcode.
        /// </summary>
        /// <value>
        /// The value to encode to barcode.
        /// </value>
        public virtual TBuilder Value(string value)
        {
          // A null or empty value is stored as given.
          this.Object.Value = value;
          return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the "quiet zone" properties to surround the barcode.
        /// </summary>
        /// <value>
        /// The "quiet zone" sizes to surround the barcode.
        /// </value>
        public virtual TBuilder QuietZone(IQuietZone value)
        {
          // The builder keeps a reference to the passed object and does not copy it.
          this.Object.QuietZone = value;
          return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the render type of barcode.
        /// </summary>
        /// <value>
        /// The render type of barcode.
        /// </value>
        public virtual TBuilder RenderType(RenderType value)
        {
          this.Object.RenderType = value;
          return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the foreground color for barcode and label text.
        /// </summary>
        /// <value>
        /// The foreground color for barcode and label text.
        /// </value>
        public virtual TBuilder Color(string value)
        {
          this.Object.Color = value;
          return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <value>
        /// The background color.
        /// </value>
        public virtual TBuilder BackgroundColor(string value)
        {
          this.Object.BackgroundColor = value;
          return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets a value indicating whether checksum should appear in the human readable text.
        /// </summary>
        /// <value>
        ///   <c>true</c> if checksum should appear in human readable text; otherwise, <c>false</c>.
        /// </value>
        public virtual TBuilder HideExtraChecksum(bool value)
        {
          this.Object.HideExtraChecksum = value;
          // Note the naming: true sets HideExtraChecksum on the control.
          return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets the properties of the font for barcode.
        /// </summary>
        /// <value>
        /// The font properties.
        /// </value>
        public virtual TBuilder Font(IBarcodeFont value)
        {
          // The font object is stored by reference.
          this.Object.Font = value;
          return this as TBuilder;
        }
    }
}
