using System;
using C1.Web.Mvc.Barcode;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Contains methods for configuating the <see cref="EanBase"/> extender.
    /// </summary>
    /// <typeparam name="TControl">Concrete <see cref="EanBase"/> type.</typeparam>
    /// <typeparam name="TBuilder">Concrete <see cref="EanBaseBuilder{TControl, TBuilder}"/> type.</typeparam>
#if ASPNETCORE
    public abstract class EanBaseBuilder<TControl, TBuilder> : C1.Web.Mvc.Fluent.BarcodeBaseBuilder<TControl, TBuilder>
#else
    public abstract class EanBaseBuilder<TControl, TBuilder> : C1.Web.Mvc.Fluent.BarcodeBaseBuilder<TControl, TBuilder>
#endif
        where TControl : EanBase
        where TBuilder: EanBaseBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Lets you create <see cref="EanBaseBuilder{TControl, TBuilder}"/> instance.
        /// </summary>
        /// <param name="component">The <see cref="EanBase"/> to configurate.</param>
        protected EanBaseBuilder(TControl component)
            : base(component)
        {
        }

        #region fluent methods

        /// <summary>
#if ASPNETCORE
        /// Sets the <see cref="C1.Web.Mvc.Barcode.EanBase.ShowLabel"/> property.
#else
        /// Sets the <see cref="C1.Web.Mvc.Barcode.EanBase.ShowLabel"/> property.
#endif
        /// </summary>
        /// <param name="value">Flag indicating whether to display readable symbol below symbol.</param>
        /// <returns>Current builder.</returns>
        public virtual TBuilder ShowLabel(bool value)
        {
            this.Object.ShowLabel = value;
            return this as TBuilder;
        }

        /// <summary>
#if ASPNETCORE
        /// Sets the <see cref="C1.Web.Mvc.Barcode.EanBase.LabelPosition"/> property.
#else
        /// Sets the <see cref="C1.Web.Mvc.Barcode.EanBase.LabelPosition"/> property.
#endif
        /// </summary>
        /// <param name="value">Position of label of symbol.</param>
        /// <returns>Current builder.</returns>
        public virtual TBuilder LabelPosition(C1.Web.Mvc.Barcode.LabelPosition value)
        {
            this.Object.LabelPosition = value;
            return this as TBuilder;
        }

        #endregion fluent methods
    }
}
