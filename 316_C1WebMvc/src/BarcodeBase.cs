using System.Linq;
using C1.JsonNet;
using System.ComponentModel;

#if ASPNETCORE
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Mvc;
#else
using System.Web.Mvc;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebResourcesManager = System.Web.UI.WebControls.WebResourcesManager;
#endif

namespace C1.Web.Mvc
{
    /// <summary>
    /// An abstract base class for barcode controls.
    /// </summary>
    public abstract class BarcodeBase : Control
    {
        /// <summary>
        /// Initializes the <see cref="BarcodeBase"/> class.
        /// </summary>
        protected BarcodeBase()
        {
            Initialize();
        }

        private void Initialize()
        {
            this.RenderType = C1.Web.Mvc.RenderType.Canvas;
            HideExtraChecksum = false;
        }

        /// <summary>
        /// Gets or sets the text to be encoded and displayed in the barcode.
        /// </summary>
        [Json(1)]
        public virtual string Value { get; set; }

        /// <summary>
        /// Gets or sets the quiet zone object for barcode.
        /// </summary>
        [Json(1)]
        public virtual IQuietZone QuietZone { get; set; }

        /// <summary>
        /// Gets or sets the rendering type of the barcode either SVG or Canvas. default is <see cref="C1.Web.Mvc.RenderType.Canvas"/>
        /// </summary>
        [Json(1)]
        [DefaultValue(RenderType.Canvas)]
        public virtual RenderType RenderType { get; set; }

        /// <summary>
        /// Gets or sets the foreground or color of the barcode.
        /// </summary>
        [Json(1)]
        public virtual string Color { get; set; }

        /// <summary>
        /// Gets or sets the background color of the barcode.
        /// </summary>
        [Json(1)]
        public virtual string BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the flag for hiding the checksum digits from the barcode.
        /// </summary>
        [Json(1)]
        [DefaultValue(false)]
        public virtual bool HideExtraChecksum { get; set; }

        /// <summary>
        /// Gets or sets the options to ghow the encoding value or not.
        /// </summary>
        [Json(1)]
        public virtual IBarcodeFont Font { get; set; }
    }
}
