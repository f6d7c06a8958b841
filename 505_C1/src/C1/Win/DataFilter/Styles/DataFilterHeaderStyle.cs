namespace C1.Win.DataFilter.Styles
{
    using System.ComponentModel;
    using Localization;

    /// <summary>
    /// Gets an instance of the <see cref="DataFilterHeaderStyle"/> class representing
    /// the style of header field in <see cref="DataFilterEditor"/> control.
    /// </summary>
    public class DataFilterHeaderStyle : BaseTextElementStyle
    {
        /// <summary>
        /// An inner belongs class constructor.
        /// </summary>
        internal DataFilterHeaderStyle() : base()
        {
            // False here matches the default passed in ResetWordWrap. If the two values diverged,
            // a reset property would still be written out by the designer.
            this.WordWrap = false;
        }


        /// <summary>
        /// Gets or sets whether text should be allowed to wrap.
        /// </summary>        
        [C1Description("Style.WordWrap", "Gets or sets whether text should be allowed to wrap.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool WordWrap
        {
            get { return (bool)this.GetProperty("WordWrap"); }
            // The value is unboxed to bool in the getter. The slot must therefore always hold a
            // bool, never null.
            set { this.SetProperty(value, "WordWrap"); }
        }

        #region Hide VS properties

        /// <summary>
        /// A method that should return true whenever the <see cref="WordWrap"/>
        /// property should be serialized.
        /// </summary>
        /// <returns>True in case the property should be serialized, false otherwise</returns>
        protected bool ShouldSerializeWordWrap() { return !this.IsDefaultProperty("WordWrap"); }

        /// <summary>
        /// Resets <see cref="WordWrap"/> property.
        /// </summary>
        protected void ResetWordWrap() { this.ResetProperty("WordWrap", false); }

        #endregion Hide VS properties
    }
}
