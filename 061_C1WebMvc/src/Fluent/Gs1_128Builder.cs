using C1.Web.Mvc.Barcode;
using System;
using System.Web;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="Gs1_128"/> and offers to set its members.
    /// </summary>
    public class Gs1_128Builder : BarcodeBaseBuilder<Gs1_128, Gs1_128Builder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1_128Builder"/> class.
        /// </summary>
        /// <param name="component">
        /// The component to be extended.
        /// </param>
        public Gs1_128Builder(Gs1_128 component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1_128.AutoWidth"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Gs1_128Builder AutoWidth(bool value)
        {
            // These setters are virtual but return Gs1_128Builder, so chaining from a subclass
            // continues as Gs1_128Builder, not as the subclass.
            Object.AutoWidth = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1_128.AutoWidthZoom"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Gs1_128Builder AutoWidthZoom(int value)
        {
            // AutoWidthZoom is stored without validation; zero or negative ints pass through
            // unchanged.
            Object.AutoWidthZoom = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1_128.ShowLabel"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Gs1_128Builder ShowLabel(bool value)
        {
            Object.ShowLabel = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="Gs1_128.LabelPosition"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Gs1_128Builder LabelPosition(LabelPosition value)
        {
            // This call does not touch ShowLabel; setting a position alone leaves a hidden label
            // hidden.
            Object.LabelPosition = value;
            return this;
        }
    }
}
