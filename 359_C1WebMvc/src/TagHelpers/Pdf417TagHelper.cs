using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Linq;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents <c>c1-pdf417</c> custom tag helper.
    /// </summary>
    [HtmlTargetElement("c1-pdf417")]
    public class Pdf417TagHelper : BarcodeBaseTagHelper<Pdf417>
    {
        /// <summary>
        /// Gets or sets a value that indicates whether the width is calculated from the height,
        /// or the height is calculated from the width respectively.
        /// </summary>
        public virtual bool AutoWidth
        {
            get
            {
                // Per the summary, true derives one dimension from the other, and AutoWidthZoom
                // then sets the scale.
                return TObject.AutoWidth;
            }
            set
            {
                TObject.AutoWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the zoom value of the code when the automatic calculation of the width or height is enabled.
        /// </summary>
        public virtual int AutoWidthZoom
        {
            get
            {
                return TObject.AutoWidthZoom;
            }
            set
            {
                TObject.AutoWidthZoom = value;
            }
        }

        /// <summary>
        /// Gets or sets the error correction level of the code.
        /// </summary>
        public virtual int ErrorCorrectionLevel
        {
            get
            {
                return TObject.ErrorCorrectionLevel;
            }
            set
            {
                TObject.ErrorCorrectionLevel = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of columns of the code when the auto adjustment is disabled.
        /// </summary>
        public virtual int Columns
        {
            get
            {
                // Columns and Rows only apply when automatic adjustment is off.
                return TObject.Columns;
            }
            set
            {
                TObject.Columns = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of row of the code when the auto adjustment is disabled.
        /// </summary>
        public virtual int Rows
        {
            get
            {
                return TObject.Rows;
            }
            set
            {
                TObject.Rows = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to use the compact version of the code.
        /// </summary>
        public virtual bool Compact
        {
            get
            {
                return TObject.Compact;
            }
            set
            {
                TObject.Compact = value;
            }
        }
    }
}
