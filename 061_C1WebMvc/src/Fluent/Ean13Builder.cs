using System;
using C1.Web.Mvc.Barcode;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Contains methods for configuating the <see cref="Ean13"/> extender.
    /// </summary>
#if ASPNETCORE
    public class Ean13Builder : C1.Web.Mvc.Fluent.EanBaseBuilder<Ean13, Ean13Builder>
#else
    public class Ean13Builder : C1.Web.Mvc.Fluent.EanBaseBuilder<Ean13, Ean13Builder>
#endif
    {
        /// <summary>
        /// Lets you create <see cref="Ean13Builder"/> instance.
        /// </summary>
        /// <param name="component">The <see cref="Ean13"/> to configurate.</param>
        public Ean13Builder(Ean13 component)
            : base(component)
        {
        }

        #region fluent methods

        /// <summary>
#if ASPNETCORE
        /// Sets the <see cref="C1.Web.Mvc.Barcode.Ean13.AddOn"/> property.
#else
        /// Sets the <see cref="C1.Web.Mvc.Barcode.Ean13.AddOn"/> property.
#endif
        /// </summary>
        /// <param name="value">Additional value to be appended to the barcode.</param>
        /// <returns>Current builder.</returns>
        public virtual Ean13Builder AddOn(string value)
        {
            this.Object.AddOn = value;
            return this;
        }

        /// <summary>
#if ASPNETCORE
        /// Sets the <see cref="C1.Web.Mvc.Barcode.Ean13.AddOnHeight"/> property.
#else
        /// Sets the <see cref="C1.Web.Mvc.Barcode.Ean13.AddOnHeight"/> property.
#endif
        /// </summary>
        /// <param name="value">Height of add-on separator bars. If omitted, this value is calculated to match the height of the main barcode symbol.</param>
        /// <returns>Current builder.</returns>
        public virtual Ean13Builder AddOnHeight(string value)
        {
            this.Object.AddOnHeight = value;
            return this;
        }

        /// <summary>
#if ASPNETCORE
        /// Sets the <see cref="C1.Web.Mvc.Barcode.Ean13.AddOnLabelPosition"/> property.
#else
        /// Sets the <see cref="C1.Web.Mvc.Barcode.Ean13.AddOnLabelPosition"/> property.
#endif
        /// </summary>
        /// <param name="value">Position of label of add-on symbol.</param>
        /// <returns>Current builder.</returns>
        public virtual Ean13Builder AddOnLabelPosition(LabelPosition value)
        {
            this.Object.AddOnLabelPosition = value;
            return this;
        }

        /// <summary>
#if ASPNETCORE
        /// Sets the <see cref="C1.Web.Mvc.Barcode.Ean13.QuietZone"/> property.
#else
        /// Sets the <see cref="C1.Web.Mvc.Barcode.Ean13.QuietZone"/> property.
#endif
        /// </summary>
        /// <param name="value">Size of transparent left and right barcode margins.</param>
        /// <returns>Current builder.</returns>
        public virtual Ean13Builder QuietZone(IQuietZoneWithAddOn value)
        {
            this.Object.QuietZone = value;
            return this;
        }

        #endregion fluent methods
    }
}
