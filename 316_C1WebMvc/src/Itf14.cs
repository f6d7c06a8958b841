using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Barcode;

using JsonNet = C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Settings for an ITF-14 barcode. It has the same label and bar options as Interleaved2of5,
    /// but no auto-width or check-character options.
    /// </summary>
    public class Itf14 : BarcodeBase
    {
        /// <summary>
        /// Creates new instance of <see cref="Itf14" /> class
        /// </summary>
        public Itf14()
        {
            // Runs after the BarcodeBase constructor and sets each default to match its
            // DefaultValue attribute.
            Initialize();
        }
        private void Initialize()
        {
            this.ShowLabel = true;
            // Must equal the DefaultValue on NwRatio so the default ratio is not emitted.
            this.NwRatio = NarrowWideRatio.OneToThree;
            this.BearerBar = false;
            this.LabelPosition = C1.Web.Mvc.Barcode.LabelPosition.Bottom;
        }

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
    }
}
