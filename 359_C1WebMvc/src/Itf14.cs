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
    /// Renders the ITF-14 barcode.
    /// </summary>
    public class Itf14 : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Itf14"/> class.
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
        public Itf14(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Unlike Interleaved2of5, this class has no AutoWidth, so NwRatio always applies.
            Initialize();
        }

        private void Initialize()
        {
            ShowLabel = true;
            NwRatio = NarrowWideRatio.OneToThree;
            // Bearer bars are off by default; when turned on, they draw rectangles above and below
            // the bars.
            BearerBar = false;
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
        /// Gets or sets the width ratio of the narrow and the wide bar/space.
        /// </summary>
        [DefaultValue(NarrowWideRatio.OneToThree)]
        [Json(true)]
        public virtual NarrowWideRatio NwRatio
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to add a rectangle above and below the barcode.
        /// </summary>
        [DefaultValue(false)]
        [Json(true)]
        public virtual bool BearerBar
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
