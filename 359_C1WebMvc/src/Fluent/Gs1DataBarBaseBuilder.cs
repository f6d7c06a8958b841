using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Shared base for every GS1 DataBar builder; holds the label and linkage settings that all
    /// variants share.
    /// </summary>
    public abstract class Gs1DataBarBaseBuilder<TControl, TBuilder> : BarcodeBaseBuilder<TControl, TBuilder>
        where TControl : Gs1DataBarBase
        where TBuilder : Gs1DataBarBaseBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Creates one <see cref="Gs1DataBarBaseBuilder{TControl, TBuilder}"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        protected Gs1DataBarBaseBuilder(TControl component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="Gs1DataBarBase.ShowLabel"/> property value.
        /// </summary>

        public virtual TBuilder ShowLabel(bool value)
        {
            Object.ShowLabel = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gs1DataBarBase.LabelPosition"/> property value.
        /// </summary>

        public virtual TBuilder LabelPosition(C1.Web.Mvc.Barcode.LabelPosition value)
        {
            // Fully qualified because the method name LabelPosition hides the enum type inside
            // this class.
            Object.LabelPosition = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gs1DataBarBase.Linkage"/> property value.
        /// </summary>
        public virtual TBuilder Linkage(string value)
        {
            // Linkage, LinkageVersion, LinkageHeight and HideLinkageText are separate settings,
            // set independently; none is checked against the others here.
            Object.Linkage = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gs1DataBarBase.LinkageVersion"/> property value.
        /// </summary>

        public virtual TBuilder LinkageVersion(Gs1DataBarLinkageVersion value)
        {
            Object.LinkageVersion = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gs1DataBarBase.LinkageHeight"/> property value.
        /// </summary>
        public virtual TBuilder LinkageHeight(string value)
        {
            Object.LinkageHeight = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gs1DataBarBase.HideLinkageText"/> property value.
        /// </summary>
        public virtual TBuilder HideLinkageText(bool value)
        {
            Object.HideLinkageText = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="Gs1DataBarBase.HideAiText"/> property value.
        /// </summary>
        public virtual TBuilder HideAiText(bool value)
        {
            // Separate from HideLinkageText; each flag controls its own text.
            Object.HideAiText = value;
            return this as TBuilder;
        }
    }
}
