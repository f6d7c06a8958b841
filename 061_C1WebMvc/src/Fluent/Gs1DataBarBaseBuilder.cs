using C1.Web.Mvc.Barcode;
using System;
using System.Web;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="Gs1DataBarBase"/> and allows to set its members.
    /// </summary>
    /// <typeparam name="TControl">Type of <see cref="Gs1DataBarBase"/>.</typeparam>
    /// <typeparam name="TBuilder">Type of builder.</typeparam>
    public abstract class Gs1DataBarBaseBuilder<TControl, TBuilder> : BarcodeBaseBuilder<TControl, TBuilder>
        where TControl : Gs1DataBarBase
        where TBuilder : Gs1DataBarBaseBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarBaseBuilder{TControl, TBuilder}"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        protected Gs1DataBarBaseBuilder(TControl component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1DataBarBase.ShowLabel"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual TBuilder ShowLabel(bool value)
        {
            // These members are declared once for every GS1 DataBar builder. They are virtual, and
            // the cast returns the concrete builder so chaining keeps derived members such as
            // Ratio or RowCount.
            Object.ShowLabel = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1DataBarBase.LabelPosition"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual TBuilder LabelPosition(LabelPosition value)
        {
            // Writes only LabelPosition; ShowLabel keeps its current value.
            Object.LabelPosition = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1DataBarBase.Linkage"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual TBuilder Linkage(string value)
        {
            // Linkage and LinkageHeight are strings stored as given; null and empty values are not
            // checked here.
            Object.Linkage = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1DataBarBase.LinkageVersion"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual TBuilder LinkageVersion(Gs1DataBarLinkageVersion value)
        {
            // Stored independently of Linkage; setting a version does not set any linkage data.
            Object.LinkageVersion = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1DataBarBase.LinkageHeight"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual TBuilder LinkageHeight(string value)
        {
            Object.LinkageHeight = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1DataBarBase.HideLinkageText"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual TBuilder HideLinkageText(bool value)
        {
            // HideLinkageText and HideAiText are separate flags; each call changes only its own.
            Object.HideLinkageText = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1DataBarBase.HideAiText"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual TBuilder HideAiText(bool value)
        {
            Object.HideAiText = value;
            return this as TBuilder;
        }
    }
}
