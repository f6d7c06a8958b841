using C1.Web.Mvc.Barcode;
using System;
using System.Web;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="JapanesePostal"/> and offers to set its members.
    /// </summary>
    public class JapanesePostalBuilder : BarcodeBaseBuilder<JapanesePostal, JapanesePostalBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JapanesePostalBuilder"/> class.
        /// </summary>
        /// <param name="component">
        /// The component to be extended.
        /// </param>
        public JapanesePostalBuilder(JapanesePostal component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="JapanesePostal.ShowLabel"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual JapanesePostalBuilder ShowLabel(bool value)
        {
            // Only label settings are declared for this barcode; both setters are virtual and
            // return JapanesePostalBuilder.
            Object.ShowLabel = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="JapanesePostal.LabelPosition"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual JapanesePostalBuilder LabelPosition(LabelPosition value)
        {
            // Writes only LabelPosition; ShowLabel keeps its current value.
            Object.LabelPosition = value;
            return this;
        }
    }
}
