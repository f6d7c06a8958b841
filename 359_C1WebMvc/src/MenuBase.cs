using System.ComponentModel;

using C1.JsonNet;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

// ReSharper disable once CheckNamespace
namespace C1.Web.Mvc
{
    /// <summary>
    /// Abstract base class for <see cref="Menu"/> and <see cref="ContextMenu"/> classes.
    /// </summary>
    public abstract class MenuBase<T> : ComboBoxBase<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MenuBase{T}"/> class.
        /// </summary>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        /// <param name="selector">jQuery selector string, DOM element, or jQuery object to be used as the host element.</param>
        protected MenuBase(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after ComboBoxBase has set its own defaults.
            Initialize();
        }

        private void Initialize()
        {
            // This matches DefaultValue(true). The other bool options stay false.
            CloseOnLeave = true;
        }

        /// <summary>
        /// Gets or sets the text of the menu header.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets the command to be executed when the menu is clicked.
        /// </summary>
        public MenuCommand Command { get; set; }

        /// <summary>
        /// Gets or sets the data field that contains the command or types of commands used in the drop-down list.
        /// </summary>
        public string CommandPath { get; set; }

        /// <summary>
        /// Gets or sets the data field that contains the command parameter for each item in the drop-down list.
        /// </summary>
        public string CommandParameterPath { get; set; }

        /// <summary>
        /// Gets or sets the function to invoke when an item in the drop-down list is clicked.
        /// </summary>
        public string OnClientItemClicked { get; set; }

        /// <summary>
        /// Gets or sets the selector to use to determine the owner element of this menu.
        /// </summary>
        /// <seealso cref="Header"/>
        public string Owner { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this menu behaves like a button
        /// (when the selected item has no child items, the drop-down list is not shown).
        /// </summary>
        public bool IsButton { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to expand the drop-down list when the mouse hovers over
        /// the control.
        /// </summary>
        public bool OpenOnHover { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the drop-down list should be hidden when the user moves the mouse away from the control.
        /// </summary>
        [DefaultValue(true)]
        public bool CloseOnLeave { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that needs to be used as a child item source.
        /// If specified, the enumerated object should have a child collection property with the given name.
        /// </summary>
        public string SubItemsPath { get; set; }

        #region Inherited properties

        /// <summary>
        /// Gets or sets a value indicating whether the drop-down list should automatically scroll
        /// and highlight items matching text typed in the control.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never), Ignore]
        public override bool AutoExpandSelection
        {
            // Passes straight through to the base. The Ignore attribute is only there to hide the
            // property from menu users.
            get { return base.AutoExpandSelection; }
            set { base.AutoExpandSelection = value; }
        }

        #endregion
    }
}
