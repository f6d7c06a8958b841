using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Abstract class for TagHelpers for <see cref="EanBase"/> controls.
    /// </summary>
    /// <typeparam name="TControl">
    /// Type of Wijmo EAN control which uses this TagHelper.
    /// </typeparam>
    public abstract class EanBaseTagHelper<TControl> : BarcodeBaseTagHelper<TControl> where TControl : EanBase
    {
        #region object model
        /// <summary>
        /// Gets or sets a value indicating whether to show the label.
        /// </summary>
        public virtual bool ShowLabel
        {
            // Label visibility and position are shared by all EAN barcodes.
            get { return TObject.ShowLabel; }
            set { TObject.ShowLabel = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating position of label in relation to barcode.
        /// </summary>
        public virtual C1.Web.Mvc.Barcode.LabelPosition LabelPosition
        {
            // Sets where the digits sit relative to the bars. Ean13 has a separate position for
            // its add-on.
            get { return TObject.LabelPosition; }
            set { TObject.LabelPosition = value; }
        }
        #endregion object model
    }
}
