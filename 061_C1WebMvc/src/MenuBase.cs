using System.Linq;
using System.Web.Mvc;
using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Localization;
using static C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Shared base for menu builders. CloseOnLeave defaults to true, and the combo-box settings
    /// that do not apply are hidden from IntelliSense.
    /// </summary>
    public abstract class MenuBase<T> : ComboBoxBase<T>
    {
        protected MenuBase(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Kept in step with DefaultValue(true) on CloseOnLeave. The setting only has an effect
            // when OpenOnHover is true.
            CloseOnLeave = true;
        }

		/// <summary>
		/// Gets or sets text whose value will be used as the header of the <see cref="MenuBase{T}"/> control.
		/// </summary>
		public string Header { get; set; }

        /// <summary>
		/// <para>Gets or sets Command to execute when a menu item is clicked.</para>
        /// </summary>
        public MenuCommand Command { get; set; }

        /// <summary>
		/// A string containing the name of the property of the data objects that should be used as data source for the Command.<para/>
        /// </summary>
        public string CommandPath { get; set; }

        /// <summary>
		/// A string containing the name of the property of the data objects that should be used as data source for the CommandParameter.<para/>
        /// </summary>
        public string CommandParameterPath { get; set; }

        /// <summary>
        /// A JavaScript statement or a reference to a function called after a menu item is clicked.
        /// </summary>
        public string OnClientItemClicked { get; set; }

		/// <summary>
		/// The element to which this instance owns
		/// </summary>
		public string Owner { get; set; }

        /// <summary>
        /// Indicates whether the <see cref="MenuBase{T}"/> instance should be presented in a button like header.
        /// </summary>
        public bool IsButton { get; set; }

		/// <summary>
		/// Indicates whether the parent drop down should open when this menu is hovered. The default is false.
		/// </summary>
		public bool OpenOnHover { get; set; }

		/// <summary>
		/// A string containing the name of the property of the data objects that should be used as a source for the sub items of this context menu.<para/>
		/// This setting currently only applies when OpenOnHover is true, otherwise, the items of this context menu must come from the ItemsSource.
		/// </summary>
		public string SubItemsPath { get; set; }

        /// <summary>
        /// A value indicating whether the owner should be closed when the mouse moves away from this <see cref="MenuBase{T}"/> instance.
        /// Only used when <see cref="OpenOnHover"/> is true.
        /// </summary>
        [DefaultValue(true)]
        public bool CloseOnLeave { get; set; }

        /// <summary>
        /// Gets a value indicating whether the <see cref="MenuBase{T}"/> should expand when it receives focus or when the DropDownButton is clicked.
        /// </summary>
        [Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AutoExpandSelection
        {
            // Overridden only to mark the member [Ignore] and hide it; the value still goes to the
            // base property.
            get { return base.AutoExpandSelection; }
            set { base.AutoExpandSelection = value; }
        }

        /// <summary>
        /// A string containing the name of the property of the data objects that should be used as data source for the <see cref="MenuBase{T}.Text"/> property.
        /// </summary>
        [Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public override string HeaderPath
        {
            // Hidden and [Ignore]-marked here, yet the base value is still kept; a menu labels
            // itself with Header instead.
            get { return base.HeaderPath; }
            set { base.HeaderPath = value; }
        }
    }
}
