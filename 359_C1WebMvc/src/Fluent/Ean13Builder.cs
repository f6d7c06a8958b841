using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for EAN-13 barcodes; adds the add-on settings on top of the label settings from
    /// EanBaseBuilder.
    /// </summary>
    public class Ean13Builder : EanBaseBuilder<Ean13, Ean13Builder>
    {
        /// <summary>
        /// Creates one <see cref="Ean13Builder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public Ean13Builder(Ean13 component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="Ean13.AddOn"/> property value.
        /// </summary>
        public virtual Ean13Builder AddOn(string value)
        {
            // The add-on text, height and label position are stored independently; no setter here
            // checks the others.
            Object.AddOn = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="Ean13.AddOnHeight"/> property value.
        /// </summary>
        public virtual Ean13Builder AddOnHeight(string value)
        {
            Object.AddOnHeight = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="Ean13.AddOnLabelPosition"/> property value.
        /// </summary>
        public virtual Ean13Builder AddOnLabelPosition(LabelPosition value)
        {
            Object.AddOnLabelPosition = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="Ean13.QuietZone"/> property value.
        /// </summary>
        public virtual Ean13Builder QuietZone(IQuietZoneWithAddOn value)
        {
            // Takes the add-on-aware quiet zone interface, so a plain quiet zone cannot be passed
            // here.
            Object.QuietZone = value;
            return this;
        }
    }
}
