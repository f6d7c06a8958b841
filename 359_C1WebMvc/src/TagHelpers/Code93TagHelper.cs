using System;
using C1.Web.Mvc.Barcode;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// TagHelper for Code93 control.
    /// </summary>
    [HtmlTargetElement("c1-code93")]
    public class Code93TagHelper : BarcodeBaseTagHelper<Code93>
    {
        /// <summary>
        /// Gets or sets a value indicating whether make the image size smallest.
        /// </summary>
        /// <remarks>If this property is specified as True, the ratio of width height will be keeped and image size will be smallest.
        /// If this property is specified as False, the size of image will be keeped, and width height will be fitted into size.</remarks>
        public virtual Boolean AutoWidth
        {
            get { return TObject.AutoWidth; }
            set { TObject.AutoWidth = value; }
        }

        /// <summary>
        /// Gets or sets the multiples of AutoWidth.
        /// </summary>
        public virtual Int32 AutoWidthZoom
        {
            get { return TObject.AutoWidthZoom; }
            set { TObject.AutoWidthZoom = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether display label.
        /// </summary>
        public virtual Boolean ShowLabel
        {
            get { return TObject.ShowLabel; }
            set { TObject.ShowLabel = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether has checkdigit.
        /// </summary>
        public virtual Boolean CheckDigit
        {
            get { return TObject.CheckDigit; }
            set { TObject.CheckDigit = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether has Full Ascii.
        /// </summary>
        public virtual Boolean FullAscii
        {
            get { return TObject.FullAscii; }
            set { TObject.FullAscii = value; }
        }

        /// <summary>
        /// Gets or sets the position of label.
        /// </summary>
        public virtual C1.Web.Mvc.Barcode.LabelPosition LabelPosition
        {
            get { return TObject.LabelPosition; }
            set { TObject.LabelPosition = value; }
        }
    }
}
