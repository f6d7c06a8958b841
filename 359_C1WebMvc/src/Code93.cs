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
    /// Renders the Code93 barcode.
    /// </summary>
    public class Code93 : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Code93"/> class.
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
        public Code93(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Defaults here must match the DefaultValue attributes, or the serialized options
            // would differ from what the client assumes.
            Initialize();
        }

        private void Initialize()
        {
            // With AutoWidth on by default, any Width set on the base class is ignored until this
            // is turned off.
            AutoWidth = true;
            AutoWidthZoom = 1;
            ShowLabel = true;
            CheckDigit = false;
            FullAscii = false;
            LabelPosition = LabelPosition.Bottom;
        }

        #region Options

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="BarcodeBase.Width"/> 
        /// property will be ignored and the width is automatically determined by scanner density.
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
            // The 1-10 range is documented but not enforced here; a value outside it is still
            // serialized.
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display the text of the encoded characters below the barcode.
        /// </summary>
        [DefaultValue(true)]
        [Json(true)]
        public virtual bool ShowLabel
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether add a mod 47 check digit at the end of the barcode.
        /// </summary>
        [DefaultValue(false)]
        [Json(true)]
        public virtual bool CheckDigit
        {
            // This is a mod 47 check digit and is added only when this is true; it is off by
            // default.
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to support full ASCII.
        /// </summary>
        [DefaultValue(false)]
        [Json(true)]
        public virtual bool FullAscii
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the label position.
        /// </summary>
        [DefaultValue(LabelPosition.Bottom)]
        [Json(true)]
        public virtual LabelPosition LabelPosition
        {
            get; set;
        }
        #endregion Options
    }
}
