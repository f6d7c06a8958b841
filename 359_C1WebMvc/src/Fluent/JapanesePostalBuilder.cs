using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for Japanese postal barcodes; only label visibility and position are configurable
    /// here.
    /// </summary>
    public class JapanesePostalBuilder : BarcodeBaseBuilder<JapanesePostal, JapanesePostalBuilder>
    {
        /// <summary>
        /// Creates one <see cref="JapanesePostalBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public JapanesePostalBuilder(JapanesePostal component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="JapanesePostal.ShowLabel"/> property value.
        /// </summary>
        public virtual JapanesePostalBuilder ShowLabel(bool value)
        {
            Object.ShowLabel = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="JapanesePostal.LabelPosition"/> property value.
        /// </summary>
        public virtual JapanesePostalBuilder LabelPosition(LabelPosition value)
        {
            Object.LabelPosition = value;
            return this;
        }

    }
}
