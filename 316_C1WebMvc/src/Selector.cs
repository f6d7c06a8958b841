using System;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a class for configuring C1 Selector.
    /// </summary>
    /// <typeparam name="T"> The type of the data source items.</typeparam>
    [C1TagHelperName("bratetra-selector")]
    public class Selector<T> : SelectorBase<T>
    {
        /// <summary>
        /// This is an empty hook, so the derived selector adds no defaults beyond those
        /// SelectorBase sets.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Selector{T}"/> class.
        /// </summary>
        /// <param name="grid">A reference to the BrateTra that this extender is attached to.</param>
        public Selector(FlexGridBase<T> grid) : base(grid)
        {
            // The base constructor has already run its own null check by this point, so a null
            // grid throws from SelectorBase first.
            if (grid == null)
            {
                throw new ArgumentNullException("grid");
            }
            Initialize();
        }
    }

    /// <summary>
    /// Provides a base class for configuring C1 SelectorBase.
    /// </summary>
    /// <typeparam name="T"> The type of the data source items.</typeparam>
    public abstract class SelectorBase<T> : Extender
    {
        /// <summary>
        /// ShowCheckAll must start true to agree with its DefaultValue attribute, so the header
        /// check-all box is shown unless the markup turns it off.
        /// </summary>
        private void Initialize()
        {
            ShowCheckAll = true;
        }

        /// <summary>
        /// Gets or sets the name of the column where checkboxes are added.
        /// </summary>
        [C1Ignore]
        public string Column { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the "check all" checkbox on the grid 
        /// header is visible.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool ShowCheckAll { get; set; }

        /// <summary>
        /// Gets or sets the client side function that is called before the column changes.
        /// </summary>
        public virtual string OnClientColumnChanging { get; set; }

        /// <summary>
        /// Gets or sets the client side function that is called after the column changes.
        /// </summary>
        public virtual string OnClientColumnChanged { get; set; }

        /// <summary>
        /// Gets or sets the client side function that is called after an item is checked.
        /// </summary>
        public virtual string OnClientItemChecked { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectorBase{T}"/> class.
        /// </summary>
        /// <param name="grid">A reference to the BrateTra that this extender is attached to.</param>
        public SelectorBase(FlexGridBase<T> grid) : base(grid)
        {
            // A selector must be attached to a grid. A null grid throws at once, before any
            // defaults are set, so no half-initialized extender is left behind.
            if (grid == null)
            {
                throw new ArgumentNullException("grid");
            }
            Initialize();
        }
    }
}
