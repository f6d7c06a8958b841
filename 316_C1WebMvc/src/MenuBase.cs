using System;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using JsonNet = C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Serves as a base class for drop-down menus.
    /// </summary>
    /// <typeparam name="T">Type to bind.</typeparam>
    public abstract class MenuBase<T> : ComboBoxBase<T>
    {
        /// <summary>
        /// Creates new instance of <see cref="MenuBase{T}" /> class
        /// </summary>
        protected MenuBase():base()
        {
            // Runs after ComboBoxBase's constructor, so CloseOnLeave overrides any base default.
            Initialize();
        }
        private void Initialize()
        {
            // True matches DefaultValue(true) on CloseOnLeave.
            this.CloseOnLeave = true;
        }

        /// <summary>
        /// Gets or sets the text to show on the header area of the control.
        /// </summary>
        [C1Ignore]
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets the command to execute.
        /// </summary>
        [C1Ignore]
        public MenuCommand Command { get; set; }

        /// <summary>
        /// Gets or sets the property path or index to use when determining the command to execute when an item is selected.
        /// </summary>
        [C1Ignore]
        public string CommandPath { get; set; }

        /// <summary>
        /// Gets or sets the property path or index to use when determining the command parameter when an item is selected.
        /// </summary>
        [C1Ignore]
        public string CommandParameterPath { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to execute when the 'itemClicked' event occurs. (C# code equivalent: 'ItemClicked'.)
        /// </summary>
        [C1Ignore]
        public string OnClientItemClicked { get; set; }

        /// <summary>
        /// Gets or sets the element to be associated with a drop-down button in the header.
        /// </summary>
        [C1Ignore]
        public string Owner { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the menu just implements a command, without the header and dropdown parts.
        /// </summary>
        [C1Ignore]
        public bool IsButton { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the menu will respond to the mouseenter event as well as mousedown.
        /// </summary>
        [C1Ignore]
        public bool OpenOnHover { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that defines the list of sub-items used to create sub-menus.
        /// </summary>
        [C1Ignore]
        public string SubItemsPath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the menu will close automatically
        /// when the mouse leaves the browser window (or when the page loses the focus).
        /// </summary>
        [C1Ignore, DefaultValue(true)]
        public bool CloseOnLeave { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether text selection is expanded when the control gets the focus.
        /// </summary>
        [JsonNet.Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AutoExpandSelection
        {
            // Overridden only to hide the property from the editor and from JSON output. Storage
            // stays in the base.
            get { return base.AutoExpandSelection; }
            set { base.AutoExpandSelection = value; }
        }

        /// <summary>
        /// Gets or sets the property path of the item property that shows content in the header element.
        /// </summary>
        [JsonNet.Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override string HeaderPath
        {
            // Hidden from serialization and IntelliSense. It passes straight through to the base.
            get { return base.HeaderPath; }
            set { base.HeaderPath = value; }
        }
    }
}
