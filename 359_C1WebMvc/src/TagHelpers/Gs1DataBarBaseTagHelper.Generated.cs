using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="Gs1DataBarBase"/> TagHelper.
    /// </summary>
    public abstract partial class Gs1DataBarBaseTagHelper<TControl> : BarcodeBaseTagHelper<TControl>
        where TControl : Gs1DataBarBase
    {
        /// <summary>
        /// <para>Gets or sets a value indicating whether to display serial number and check
        /// charactors.</para>
        /// </summary>
        public virtual bool ShowLabel
        {
            // The label, linkage and AI settings declared here are shared by every GS1 DataBar
            // variant that derives from this base class.
            get { return TObject.ShowLabel; }
            set { TObject.ShowLabel = value; }
        }

        /// <summary>
        /// <para>Gets or sets the alignment of the label relative to the bar code.</para>
        /// </summary>
        public virtual C1.Web.Mvc.Barcode.LabelPosition LabelPosition
        {
            get { return TObject.LabelPosition; }
            set { TObject.LabelPosition = value; }
        }

        /// <summary>
        /// <para>Gets or sets the content of the linkage data component.</para>
        /// </summary>
        public virtual string Linkage
        {
            // Linkage is the content of the composite component; it goes together with
            // LinkageVersion and LinkageHeight below.
            get { return TObject.Linkage; }
            set { TObject.Linkage = value; }
        }

        /// <summary>
        /// <para>Gets or sets the specified version of a composite data structure that
        /// identifies the format of the associated CC component.</para>
        /// </summary>
        public virtual Gs1DataBarLinkageVersion LinkageVersion
        {
            get { return TObject.LinkageVersion; }
            set { TObject.LinkageVersion = value; }
        }

        /// <summary>
        /// <para>Gets or sets the height of the linkage data component.</para>
        /// </summary>
        public virtual string LinkageHeight
        {
            // LinkageHeight is a string, not a number, so it is passed to the control as given
            // with no parsing here.
            get { return TObject.LinkageHeight; }
            set { TObject.LinkageHeight = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether to conceal linkage.</para>
        /// </summary>
        public virtual bool HideLinkageText
        {
            get { return TObject.HideLinkageText; }
            set { TObject.HideLinkageText = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether to conceal ai.</para>
        /// </summary>
        public virtual bool HideAiText
        {
            get { return TObject.HideAiText; }
            set { TObject.HideAiText = value; }
        }
    }
}
