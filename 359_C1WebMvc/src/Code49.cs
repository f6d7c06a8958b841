using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;
using C1.Web.Mvc.Localization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Renders the Code49 barcode.
    /// </summary>
    public class Code49 : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Code49"/> class.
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
        public Code49(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // The defaults are assigned in the constructor as well as declared in DefaultValue,
            // and the two must be kept in step.
            Initialize();
        }

        private void Initialize()
        {
            ShowLabel = true;
            Grouping = false;
            // GroupIndex only has an effect when Grouping is true. A value past the group count
            // wraps, by the remainder, on the client.
            GroupIndex = 0;
            LabelPosition = LabelPosition.Bottom;
        }

        #region Options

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
        /// Gets or sets a value indicating whether to divide the value into multi groups separated by a slash.
        /// </summary>
        [DefaultValue(false)]
        [Json(true)]
        public virtual bool Grouping
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the index of the group to display.
        /// </summary>
        /// <remarks>
        /// The value should not be a negative number, the remainder of the value and group count will be used.
        /// </remarks>
        [DefaultValue(0)]
        [Json(true)]
        public virtual int GroupIndex
        {
            // No check is made here for negative values; the value is passed through to the client
            // as it is.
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
