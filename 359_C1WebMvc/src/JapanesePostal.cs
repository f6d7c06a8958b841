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
    /// Renders the Japanese postal barcode.
    /// </summary>
    public class JapanesePostal : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JapanesePostal"/> class.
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
        public JapanesePostal(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Only the label options are set; every other display setting comes from BarcodeBase.
            Initialize();
        }

        private void Initialize()
        {
            ShowLabel = true;
            // This must match the DefaultValue attribute on LabelPosition below.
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
