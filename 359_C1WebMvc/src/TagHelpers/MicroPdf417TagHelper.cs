using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents <c>c1-micro-pdf417</c> custom tag helper.
    /// </summary>
    [HtmlTargetElement("c1-micro-pdf417")]
    public class MicroPdf417TagHelper : BarcodeBaseTagHelper<MicroPdf417>
    {
        /// <summary>
        /// Gets or sets the dimensions of the code.
        /// </summary>
        /// <remarks>
        /// Values between 64 and 126 correspond to specific dimensions.
        /// Uses public getter and setter to enable serialization.
        /// </remarks>
        public virtual MicroPdfDimensions Dimensions
        {
            get
            {
                // Per the remarks, only values between 64 and 126 stand for specific dimensions;
                // this setter does not check the range.
                return this.TObject.Dimensions;
            }
            set
            {
                this.TObject.Dimensions = value;
            }
        }

        /// <summary>
        /// Gets or sets the compaction mode of the code.
        /// </summary>
        public virtual MicroPdfCompactionMode CompactionMode
        {
            get
            {
                return this.TObject.CompactionMode;
            }
            set
            {
                this.TObject.CompactionMode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to enable structured append.
        /// </summary>
        /// <remarks>
        /// Uses public getter to enable serialization.
        /// </remarks>
        public virtual bool StructuredAppend
        {
            get
            {
                return this.TObject.StructuredAppend;
            }
            set
            {
                this.TObject.StructuredAppend = value;
            }
        }

        /// <summary>
        /// Gets or sets the code index of the code if structured append is enabled.
        /// </summary>
        /// <remarks>
        /// Uses public getter to enable serialization.
        /// </remarks>
        public virtual int SegmentIndex
        {
            get
            {
                // The segment index only matters when StructuredAppend is true; it is stored
                // either way.
                return this.TObject.SegmentIndex;
            }
            set
            {
                this.TObject.SegmentIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the file identifier of the code if structured append is enabled.
        /// </summary>
        /// <remarks>
        /// Uses public getter to enable serialization.
        /// </remarks>
        public virtual int FileId
        {
            get
            {
                return this.TObject.FileId;
            }
            set
            {
                this.TObject.FileId = value;
            }
        }

        /// <summary>
        /// Gets or sets the optional fields (File ID, Segment Count, Timestamp, Sender, Addressee, 
        /// File Name, File Size, Check Sum) of the code if structured append is enabled.
        /// </summary>
        /// <remarks>
        /// Uses public getter to enable serialization.
        /// </remarks>
        public virtual IOptionalFields OptionalFields
        {
            get
            {
                // The optional fields object is handed to the control as given; a null reaches the
                // control unchanged.
                return this.TObject.OptionalFields;
            }
            set
            {
                this.TObject.OptionalFields = value;
            }
        }
    }
}
