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
    /// Renders the PDF417 barcode.
    /// </summary>
    public class Pdf417 : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf417"/> class.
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
        public Pdf417(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Only AutoWidth, AutoWidthZoom and Compact get defaults; Columns, Rows and
            // ErrorCorrectionLevel stay at 0.
            Initialize();
        }

        private void Initialize()
        {
            // With AutoWidth true, the width comes from density, columns and rows rather than from
            // Width.
            AutoWidth = true;
            AutoWidthZoom = 1;
            Compact = false;
        }

        #region Options

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="BarcodeBase.Width"/> 
        /// property will be ignored and the width is calculated from dense, columns and rows.
        /// </summary>
        [DefaultValue(true)]
        [Json(true)]
        public virtual bool AutoWidth
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the zoom of the barcode's width.
        /// </summary>
        /// <remarks>
        /// The value should be 1-10. 3 can be good recommended value.
        /// </remarks>
        [DefaultValue(1)]
        [Json(true)]
        public virtual int AutoWidthZoom
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the error correction level.
        /// </summary>
        /// <remarks>
        /// If error correction mode is chosen,the minimum set is six error correction codewords. 
        /// 2, 4, or 6 may indicate that data correction words of 2^2, 2^4, or 2^6 are used. 
        /// </remarks>
        [Json(true)]
        public virtual int ErrorCorrectionLevel
        {
            // This has no DefaultValue, so 0 is always serialized unless a skip-defaults rule
            // treats the int default as omitted.
            get; set;
        }

        /// <summary>
        /// Gets or sets the columns count.
        /// </summary>
        /// <remarks>
        /// An PDF 417 barcode has to have at least 1 columns and 3 rows. 
        /// If one of the parameters columns or rows is set to 0, 
        /// it will be calculated so that a good barcode height results, 
        /// except the barcode would be wider than 30 columns. 
        /// The maximum number is 30. 
        /// For best results a square barcode should be used, 
        /// so this parameter can help to find good parameters if the rows parameter is 0. 
        /// For small PDF417 barcodes,pass row and column is necessary. 
        /// </remarks>
        [Json(true)]
        public virtual int Columns
        {
            // Zero means the value is calculated. For example, Columns 0 with Rows 10 lets the
            // client pick a column count of 30 or fewer.
            get; set;
        }

        /// <summary>
        /// Gets or sets the rows count.
        /// </summary>
        /// <remarks>
        /// An PDF 417 barcode has to have at least 1 columns and 3 rows. 
        /// If one of the parameters columns or rows is set to 0, 
        /// it will be calculated so that a good barcode height results, 
        /// except the barcode would be wider than 30 columns. 
        /// The maximum number is 30. 
        /// For best results a square barcode should be used, 
        /// so this parameter can help to find good parameters if the rows parameter is 0. 
        /// For small PDF417 barcodes,pass row and column is necessary. 
        /// </remarks>
        [Json(true)]
        public virtual int Rows
        {
            // At least 3 rows are needed, so 1 or 2 is below the documented minimum.
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use compact mode. 
        /// </summary>
        /// <remarks>
        /// In compact mode, the stop pattern is truncated, this enables the maximum data capacity, 
        /// but the symbology need a post-processing to create a valid PDF417.
        /// </remarks>
        [DefaultValue(false)]
        [Json(true)]
        public virtual bool Compact
        {
            // Compact mode truncates the stop pattern and needs post-processing to become a valid
            // PDF417.
            get; set;
        }
        #endregion Options
    }
}
