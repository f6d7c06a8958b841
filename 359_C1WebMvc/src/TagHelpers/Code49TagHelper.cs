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
    /// TagHelper for Code49 control.
    /// </summary>
    [HtmlTargetElement("c1-code49")]
    public class Code49TagHelper : BarcodeBaseTagHelper<Code49>
    {
        /// <summary>
        /// Gets or sets a value indicating whether display label.
        /// </summary>
        public virtual Boolean ShowLabel
        {
            get { return TObject.ShowLabel; }
            set { TObject.ShowLabel = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether has grouping.
        /// </summary>
        public virtual Boolean Grouping
        {
            get { return TObject.Grouping; }
            set { TObject.Grouping = value; }
        }

        /// <summary>
        /// Gets or sets the group index.
        /// </summary>
        public virtual Int32 GroupIndex
        {
            get { return TObject.GroupIndex; }
            set { TObject.GroupIndex = value; }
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
