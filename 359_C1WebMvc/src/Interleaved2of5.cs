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
    /// Renders the Interleaved2of5 barcode.
    /// </summary>
    public class Interleaved2of5 : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Interleaved2of5"/> class.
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
        public Interleaved2of5(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // The defaults below run after the BarcodeBase constructor and must stay equal to the
            // DefaultValue attributes.
            Initialize();
        }

        private void Initialize()
        {
            AutoWidth = true;
            AutoWidthZoom = 1;
            ShowLabel = true;
            // This default is one to three. It only matters when AutoWidth is false, because the
            // remark on NwRatio says it is ignored otherwise.
            NwRatio = NarrowWideRatio.OneToThree;
            BearerBar = false;
            LabelPosition = LabelPosition.Bottom;
            CheckCharacter = false;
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
            // When this is true, Width and NwRatio both give way to the width worked out from
            // scanner density.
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
        /// <remarks>
        /// It will be ignored if the <see cref="AutoWidth"/> is true.
        /// </remarks>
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

        /// <summary>
        /// Gets or sets a value indicating whether add a a checksum character at the end of the barcode.
        /// </summary>
        [DefaultValue(false)]
        [Json(true)]
        public virtual bool CheckCharacter
        {
            // This is a checksum character appended at the end of the barcode, and it is off by
            // default.
            get; set;
        }
        #endregion Options
    }
}
