using C1.Web.Mvc.Barcode;
using System;
using System.Web;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="Interleaved2of5"/> and offers to set its members.
    /// </summary>
    public class Interleaved2of5Builder : BarcodeBaseBuilder<Interleaved2of5, Interleaved2of5Builder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Interleaved2of5Builder"/> class.
        /// </summary>
        /// <param name="component">
        /// The component to be extended.
        /// </param>
        public Interleaved2of5Builder(Interleaved2of5 component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="Interleaved2of5.AutoWidth"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Interleaved2of5Builder AutoWidth(bool value)
        {
            // Setters are virtual and return Interleaved2of5Builder, so chaining from a subclass
            // continues as this type.
            Object.AutoWidth = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="Interleaved2of5.AutoWidthZoom"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Interleaved2of5Builder AutoWidthZoom(int value)
        {
            // Stored without validation; zero or negative zoom values pass through.
            Object.AutoWidthZoom = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="Interleaved2of5.ShowLabel"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Interleaved2of5Builder ShowLabel(bool value)
        {
            Object.ShowLabel = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="Interleaved2of5.NwRatio"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Interleaved2of5Builder NwRatio(NarrowWideRatio value)
        {
            // NwRatio and BearerBar are each written alone; neither call touches the other or the
            // label settings.
            Object.NwRatio = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="Interleaved2of5.BearerBar"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Interleaved2of5Builder BearerBar(bool value)
        {
            Object.BearerBar = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="Interleaved2of5.LabelPosition"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Interleaved2of5Builder LabelPosition(LabelPosition value)
        {
            // Sets only the position; ShowLabel is not changed by this call.
            Object.LabelPosition = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="Interleaved2of5.CheckCharacter"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Interleaved2of5Builder CheckCharacter(bool value)
        {
            // Sets only the CheckCharacter flag; no other property changes here.
            Object.CheckCharacter = value;
            return this;
        }
    }
}
