using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Shared base for EAN builders; the self-referencing TBuilder lets ShowLabel and LabelPosition
    /// return the concrete builder.
    /// </summary>
    public abstract class EanBaseBuilder<TControl, TBuilder> : BarcodeBaseBuilder<TControl, TBuilder>
        where TControl : EanBase
        where TBuilder : EanBaseBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Creates one <see cref="EanBaseBuilder{TControl, TBuilder}"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        protected EanBaseBuilder(TControl component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="EanBase.ShowLabel"/> property value.
        /// </summary>

        public virtual TBuilder ShowLabel(bool value)
        {
            Object.ShowLabel = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="EanBase.LabelPosition"/> property value.
        /// </summary>

        public virtual TBuilder LabelPosition(C1.Web.Mvc.Barcode.LabelPosition value)
        {
            // The type is written out in full because the method name LabelPosition hides the enum
            // type inside this class.
            Object.LabelPosition = value;
            return this as TBuilder;
        }
    }
}
