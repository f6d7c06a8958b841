using C1.Web.Mvc.Barcode;
using C1.Web.Mvc.Localization;
// ReSharper disable RedundantUsingDirective
using System;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Abstract BarCode TagHelper
    /// </summary>
    /// <typeparam name="TControl"></typeparam>
    public abstract class BarcodeBaseTagHelper<TControl> : ControlTagHelper<TControl>
        where TControl : BarcodeBase
    {
        /// <summary>
        /// Gets or sets the value of Barcode.
        /// </summary>
        public virtual string Value
        {
            // Checking Value against the symbology is not done here; the client reports validity
            // through IsValidChanged.
            get { return TObject.Value; }
            set { TObject.Value = value; }
        }

        /// <summary>
        /// Gets or sets the quiet zone of Barcode.
        /// The default value is instance of <see cref="C1.Web.Mvc.QuietZone"/>.
        /// <para>If quiet zone is not specified, then barcode renderer adds 0 quiet zone, 
        /// but some readers cannot decode a barcode without quiet zone.
        /// When the quiet zone is specified as its default value, the renderer adds at least 1 module wide quiet zone.</para>
        /// <para>If the user specifies the value as <see cref="C1.Web.Mvc.Zero"/>, 
        /// the reader cannot decode a barcode without quiet zone (for most barcode).
        /// In such case, the user should notify that the barcode cannot be decoded.</para>
        /// <para>If the user wants to specify quiet zone for the barcode, use <see cref="C1.Web.Mvc.Quiet"/> instead.</para>
        /// <remarks>See also the ISO/IEC for appropriate quiet zone for each barcode.</remarks>
        /// </summary>
        public virtual IQuietZone QuietZone
        {
            // Setting this to null is not the same as the default instance; the summary describes
            // zero-width behaviour.
            get { return TObject.QuietZone; }
            set { TObject.QuietZone = value; }
        }

        /// <summary>
        /// Gets or sets the render type of barcode control.
        /// The default value is <see cref="C1.Web.Mvc.RenderType.Canvas"/>.
        /// </summary>
        public virtual RenderType RenderType
        {
            get { return TObject.RenderType; }
            set { TObject.RenderType = value; }
        }

        /// <summary>
        /// Gets or sets the render color of barcode control.
        /// The default color is "Black".
        /// <remarks>Any string parameter containing such a color name or a valid 
        /// 6-digit hex value with leading "#" (ex. "#ccddee") can be passed as a value for this property.</remarks>
        /// </summary>
        public virtual string Color
        {
            get { return TObject.Color; }
            set { TObject.Color = value; }
        }

        /// <summary>
        /// Gets or sets the background color of barcode control.
        /// The default color is "Transparent".
        /// <remarks>Any string parameter containing such a color name or a valid 
        /// 6-digit hex value with leading "#" (ex. "#ccddee") can be passed as a value for this property.</remarks>
        /// </summary>
        public virtual string BackgroundColor
        {
            get { return TObject.BackgroundColor; }
            set { TObject.BackgroundColor = value; }
        }

        /// <summary>
        /// Gets or sets "Hide the extra checksum in the label."
        /// </summary>
        public virtual Boolean HideExtraChecksum
        {
            get { return TObject.HideExtraChecksum; }
            set { TObject.HideExtraChecksum = value; }
        }

        /// <summary>
        /// Gets or sets the Font of barcode control.
        /// The default Font is an instance of Font class with Family = "'Franklin Gothic', Arial, sans-serif", Size = 16, and different Styles and Weights for different subclasses.
        /// </summary>
        public virtual IBarcodeFont Font
        {
            get { return TObject.Font; }
            set { TObject.Font = value; }
        }

        /// <summary>
        /// Gets or sets the function that will be called when the validity of the value has changed.
        /// </summary>
        public string IsValidChanged
        {
            // Names a client-side callback; the server never evaluates this string.
            get { return TObject.OnClientIsValidChanged; }
            set { TObject.OnClientIsValidChanged = value; }
        }
    }
}
