using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Base class for a <see cref="CheckBoxSelector{T}"/> and <see cref="ComboMultiSelector{T}"/>.
    /// </summary>
    /// <typeparam name="T">The type of data</typeparam>
    public abstract class SelectorBase<T> : Extender
    {
        /// <summary>
        /// Sets the default that DefaultValue(true) on ShowCheckAll declares.
        /// </summary>
        void Initialize()
        {
            ShowCheckAll = true;
        }

        /// <summary>
        /// Gets or sets the data field to attach this tool to.
        /// (that is, the current content of that grid cell will be used for calculating values to include or exclude).
        /// </summary>
        public string Column
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether to show the "Select All" option inside the dropdown panel.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool ShowCheckAll { get; set; }

        /// <summary>
        /// Gets or sets a string containing the name of the function to be called when column changing event occurs.
        /// </summary>
        public virtual string OnClientColumnChanging { get; set; }

        /// <summary>
        /// Gets or sets a string containing the name of the function to be called when column has been changed.
        /// </summary>
        public virtual string OnClientColumnChanged { get; set; }

        /// <summary>
        /// Gets or sets a string containing the name of the function to be called when filter condition has been changed.
        /// </summary>
        public virtual string OnClientItemChecked { get; set; }

        /// <summary>
        /// Creates one of the Selector controls.
        /// </summary>
        /// <param name="grid">The FlexGrid object that is associated with FlexGrid Extender.</param>
        public SelectorBase(FlexGridBase<T> grid) : base(grid)
        {
            // The null check happens only after base(grid) has already received the grid, so the
            // base constructor runs before a null is rejected.
            if (grid == null)
            {
                throw new ArgumentNullException("grid");
            }

            // Defaults are applied only once the grid argument is known not to be null.
            Initialize();
        }
    }
}
