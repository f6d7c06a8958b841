using C1.JsonNet;
using System;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides grid column selection using check boxes.
    /// </summary>
    public abstract class SelectorBase<T> : Extender
    {
        /// <summary>
        /// This matches DefaultValue(true) on ShowCheckAll. Being virtual, the setter can be
        /// overridden by a subclass.
        /// </summary>
        private void Initialize()
        {
            ShowCheckAll = true;
        }

        #region Public properties

        /// <summary>
        /// Gets or sets the bound column containing selection state/options.
        /// </summary>
        public string Column { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the selector should show the 'Check All' checkbox on the column header.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool ShowCheckAll { get; set; }

        /// <summary>
        /// Gets or sets a string containing the name of a function to be called before the column selected changes.
        /// </summary>
        public virtual string OnClientColumnChanging { get; set; }

        /// <summary>
        /// Gets or sets a string containing the name of a function to be called after the column selected changes.
        /// </summary>
        public virtual string OnClientColumnChanged { get; set; }

        /// <summary>
        /// Gets or sets a string containing the name of a function to be called when the user checks an item.
        /// </summary>
        public virtual string OnClientItemChecked { get; set; }
         #endregion Public properties

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectorBase{T}"/> class.
        /// </summary>
        /// <param name="grid">The grid.</param>
        /// <exception cref="System.ArgumentNullException">grid</exception>
        public SelectorBase(FlexGridBase<T> grid) : base(grid)
        {
            // The null check comes after the base constructor call has already received grid, so
            // this throw only guards Initialize and later use.
            if (grid == null)
            {
                throw new ArgumentNullException("grid");
            }
            // Runs only when grid is not null.
            Initialize();
        }
    }
}
