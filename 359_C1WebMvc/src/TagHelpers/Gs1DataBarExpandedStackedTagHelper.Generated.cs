using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="Gs1DataBarExpandedStacked"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("c1-gs1-data-bar-expanded-stacked")]
    public partial class Gs1DataBarExpandedStackedTagHelper : Gs1DataBarBaseTagHelper<Gs1DataBarExpandedStacked>
    {
        /// <summary>
        /// <para>Gets or sets a value indicating whether to automatically squeeze the content, when the bar code is too wide.</para>
        /// </summary>
        public virtual bool AutoWidth
        {
            // The stacked variant takes both the auto-width squeeze and a row count, so the
            // content is wrapped and then squeezed to fit.
            get { return TObject.AutoWidth; }
            set { TObject.AutoWidth = value; }
        }

        /// <summary>
        /// <para>Gets or sets the squeeze percentage, when <see cref="AutoWidth"/> is True.</para>
        /// </summary>
        public virtual int AutoWidthZoom
        {
            get { return TObject.AutoWidthZoom; }
            set { TObject.AutoWidthZoom = value; }
        }

        /// <summary>
        /// <para>Gets or sets the expected row count of stacked codes.</para>
        /// </summary>
        public virtual int RowCount
        {
            // RowCount is the expected number of stacked rows; the value is passed to the control
            // as given.
            get { return TObject.RowCount; }
            set { TObject.RowCount = value; }
        }
    }
}
