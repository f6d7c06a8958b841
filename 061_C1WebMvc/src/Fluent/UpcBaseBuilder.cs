using C1.Web.Mvc.Barcode;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a configuration-building API based on the fluent interface-design pattern.
    /// </summary>
    /// <typeparam name="TControl">The type of <see cref="UpcBase"/>.</typeparam>
    /// <typeparam name="TBuilder">The type of this <see cref="UpcBaseBuilder{TControl, TBuilder}"/>.</typeparam>
    public abstract class UpcBaseBuilder<TControl, TBuilder>
        : BarcodeBaseBuilder<TControl, TBuilder>
        where TControl : UpcBase
        where TBuilder : UpcBaseBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// The "as" casts in this class return null unless TBuilder is the actual runtime type of
        /// the subclass, which is why each subclass passes itself as TBuilder.
        /// </summary>
        protected UpcBaseBuilder(TControl component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="UpcBase.ShowLabel" /> property of the <see cref="UpcBase" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="UpcBase.ShowLabel"/>.</param>
        public virtual TBuilder ShowLabel(bool value)
        {
            Object.ShowLabel = value;
            return (object)this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="UpcBase.LabelPosition" /> property of the <see cref="UpcBase" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="UpcBase.LabelPosition"/>.</param>
        public virtual TBuilder LabelPosition(LabelPosition value)
        {
            Object.LabelPosition = value;
            return (object)this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="UpcBase.AddOn" /> property of the <see cref="UpcBase" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="UpcBase.AddOn"/>.</param>
        public virtual TBuilder AddOn(string value)
        {
            // AddOn is a string stored unchanged, with no length or digit check.
            Object.AddOn = value;
            return (object)this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="UpcBase.AddOnHeight" /> property of the <see cref="UpcBase" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="UpcBase.AddOnHeight"/>.</param>
        public virtual TBuilder AddOnHeight(string value)
        {
            // AddOnHeight is a string, not a number, so unit text is passed through as given.
            Object.AddOnHeight = value;
            return (object)this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="UpcBase.AddOnLabelPosition" /> property of the <see cref="UpcBase" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="UpcBase.AddOnLabelPosition"/>.</param>
        public virtual TBuilder AddOnLabelPosition(LabelPosition value)
        {
            Object.AddOnLabelPosition = value;
            return (object)this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="UpcBase.QuietZone" /> property of the <see cref="UpcBase" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="UpcBase.QuietZone"/>.</param>
        public virtual TBuilder QuietZone(IQuietZoneWithAddOn value)
        {
            ((UpcBase)Object).QuietZone = value;
            // This is the only setter that casts Object to UpcBase before assigning. The other
            // setters assign through TControl directly.
            return (object)this as TBuilder;
        }
    }
}
