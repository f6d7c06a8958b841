using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Barcode;

using JsonNet = C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Settings for a Japanese postal barcode. It exposes only the label options.
    /// </summary>
    public class JapanesePostal : BarcodeBase
    {
        /// <summary>
        /// Creates new instance of <see cref="JapanesePostal" /> class
        /// </summary>
        public JapanesePostal()
        {
            // Runs after the base constructor. The values set mirror the DefaultValue attributes.
            Initialize();
        }
        private void Initialize()
        {
            this.ShowLabel = true;
            this.LabelPosition = C1.Web.Mvc.Barcode.LabelPosition.Bottom;

        }

        /// <summary>
        /// Gets or sets a value indicating whether the text value should be shown below the barcode.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(true)]
        public virtual bool ShowLabel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the position of the barcode label.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(C1.Web.Mvc.Barcode.LabelPosition.Bottom)]
        public virtual LabelPosition LabelPosition { get; set; }
    }
}
