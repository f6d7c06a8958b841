using C1.Web.Mvc.Barcode;
using C1.Web.Mvc.Localization;
using C1.JsonNet;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Renders the MicroPDF417 barcode.
    /// </summary>
    public class MicroPdf417 : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MicroPdf417"/> class.
        /// </summary>
        /// <param name="helper">
        /// All controls derive from the <see cref="Component"/> class, which 
        /// requires an HTML helper instance to be passed as an argument.
        /// </param>
        /// <param name="selector">
        /// The template string which contains the encoded characters. 
        /// If ommited, you must use the <see cref="BindingManagerExtension.ControlBinding{T}(System.Collections.Generic.IList{T},Expression{Func{Component,IEnumerable}},string)">Binding</see> 
        /// extension method to define the content to encode.
        /// </param>
        public MicroPdf417(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // The structured-append fields default to zero and are only relevant when
            // StructuredAppend is true.
            Initialize();
        }

        private void Initialize()
        {
            // ColumnPriority is the default fill strategy, and it must match the DefaultValue
            // attribute.
            Dimensions = MicroPdfDimensions.ColumnPriority;
            CompactionMode = MicroPdfCompactionMode.Auto;
            StructuredAppend = false;
            SegmentIndex = 0;
            FileId = 0;
        }

        #region Options

        /// <summary>
        /// Gets or sets a value indicating how the symbol attempts to fill its minimum height and width constraints.
        /// </summary>
        [DefaultValue(MicroPdfDimensions.ColumnPriority)]
        [Json(true)]
        public virtual MicroPdfDimensions Dimensions
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets how the input data is expected to be compacted for text compaction to occur.
        /// </summary>
        [DefaultValue(MicroPdfCompactionMode.Auto)]
        [Json(true)]
        public virtual MicroPdfCompactionMode CompactionMode
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the data is capable of being arranged into a Structured Append sequence.
        /// </summary>
        [DefaultValue(false)]
        [Json(true)]
        public virtual bool StructuredAppend
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the segment index in a structured append symbol.
        /// </summary>
        [DefaultValue(0)]
        [Json(true)]
        public virtual int SegmentIndex
        {
            // This is the segment position within a structured append sequence; zero by default.
            get; set;
        }

        /// <summary>
        /// Gets or sets the file id for a structured append code.
        /// </summary>
        [DefaultValue(0)]
        [Json(true)]
        public virtual int FileId
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the optional fields.
        /// </summary>
        [Json(true)]
        public virtual IOptionalFields OptionalFields
        {
            // When this is null no optional fields are sent; no default object is created.
            get; set;
        }
        #endregion Options
    }
}
