using C1.Web.Mvc.Barcode;
using System;
using System.Web;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="Itf14"/> and offers to set its members.
    /// </summary>
    public class Itf14Builder : BarcodeBaseBuilder<Itf14, Itf14Builder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Itf14Builder"/> class.
        /// </summary>
        /// <param name="component">
        /// The component to be extended.
        /// </param>
        public Itf14Builder(Itf14 component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="Itf14.ShowLabel"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Itf14Builder ShowLabel(bool value)
        {
            // Unlike Interleaved2of5Builder, this builder has no AutoWidth setters. Each setter
            // here is virtual and returns Itf14Builder.
            Object.ShowLabel = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="Itf14.NwRatio"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Itf14Builder NwRatio(NarrowWideRatio value)
        {
            // Written alone; BearerBar and the label settings keep their values.
            Object.NwRatio = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="Itf14.BearerBar"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Itf14Builder BearerBar(bool value)
        {
            Object.BearerBar = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="Itf14.LabelPosition"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The value to set.</para>
        /// </param>
        public virtual Itf14Builder LabelPosition(LabelPosition value)
        {
            // Sets only the position; ShowLabel is left unchanged, so a hidden label stays hidden.
            Object.LabelPosition = value;
            return this;
        }
    }
}
