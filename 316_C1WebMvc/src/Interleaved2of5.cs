using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Barcode;

using JsonNet = C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Settings for an Interleaved 2 of 5 barcode. Each default set here matches the property's
    /// DefaultValue attribute.
    /// </summary>
    public class Interleaved2of5 : BarcodeBase
    {
        /// <summary>
        /// Creates new instance of <see cref="Interleaved2of5" /> class
        /// </summary>
        public Interleaved2of5()
        {
            // Runs after BarcodeBase's constructor, so these values override the base ones.
            Initialize();
        }
        private void Initialize()
        {
            this.AutoWidth = true;
            // 1 matches DefaultValue(1). Any other starting value would be serialized as a change.
            this.AutoWidthZoom = 1;
            this.ShowLabel = true;
            // Keep this in step with DefaultValue(NarrowWideRatio.OneToThree). Otherwise an
            // untouched control serializes a ratio.
            this.NwRatio = NarrowWideRatio.OneToThree;
            this.BearerBar = false;
            this.LabelPosition = C1.Web.Mvc.Barcode.LabelPosition.Bottom;
            // The check digit is off by default, matching DefaultValue(false).
            this.CheckCharacter = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the barcode will be stretched to the control width.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(true)]
        public virtual bool AutoWidth { get; set; }

        /// <summary>
        /// Gets or sets the value of the autoWidthZoom property.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(1)]
        public virtual int AutoWidthZoom { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the text value should be shown below the barcode.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(true)]
        public virtual bool ShowLabel { get; set; }

        /// <summary>
        /// Gets or sets the ratio of widths of wide to narrow bars.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(NarrowWideRatio.OneToThree)]
        public virtual NarrowWideRatio NwRatio { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to draw bearer bars above and below the barcode. The width of bearer bars is equal to one-tenth of the total barcode width.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(false)]
        public virtual bool BearerBar { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the position of the barcode label.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(C1.Web.Mvc.Barcode.LabelPosition.Bottom)]
        public virtual LabelPosition LabelPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to draw the Modulo10 based check-digit at the end of the barcode.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(false)]
        public virtual bool CheckCharacter { get; set; }
    }
}
