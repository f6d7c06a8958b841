using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The <see cref="DropDown"/> control provides an efficient and highly customizable
    /// dropdown element with support for templates and data binding.
    /// </summary>
    public abstract class DropDown : FormInputBase, IDropDown
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DropDown" /> class.
        /// </summary>
        /// <param name="helper">The <see cref="System.Web.Mvc.HtmlHelper"/> object.</param>
        /// <param name="selector">The html selector.</param>
        protected DropDown(System.Web.Mvc.HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // The defaults below must match their DefaultValue attributes, which decide
            // serialization.
            Initialize();
        }

        private void Initialize()
        {
            // These three are the only non-zero defaults. All other flags start false, and strings
            // start null.
            ShowDropDownButton = true;
            AutoExpandSelection = true;
            ClickAction = ClickAction.Select;
        }

        /// <summary>
        /// Gets or sets the text to show in the input box.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the placeholder of the dropdown.
        /// </summary>
        public string Placeholder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the drop-down list is currently open.
        /// </summary>
        public bool IsDroppedDown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control should display a drop-down button.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowDropDownButton { get; set; }

        /// <summary>
        /// Gets or sets a client-side function that is called when the Text property changes.
        /// </summary>
        public virtual string OnClientTextChanged { get; set; }

        /// <summary>
        /// Gets or sets a client-side function that is called when the IsDroppedDown property changes.
        /// </summary>
        public string OnClientIsDroppedDownChanged { get; set; }

        /// <summary>
        /// Gets or sets a client-side function that is called when the control is about to change its IsDroppedDown property under cancellable condition.
        /// </summary>
        public string OnClientIsDroppedDownChanging { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control should automatically expand the selected
        /// item in the drop-down when the control becomes visible.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoExpandSelection { get; set; }

        /// <summary>
        /// Gets or sets a CSS class name that is applied to the drop-down element.
        /// </summary>
        public string DropDownCssClass { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the drop-down control must have a non-null value.
        /// </summary>
        public virtual bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether to animate the appearance of the drop-down list.
        /// </summary>
        public bool IsAnimated { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control displays its content using an input element.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the type of the HTML input element hosted by the control.
        /// </summary>
        public string InputType { get; set; }

        /// <summary>
        /// Gets or sets a value determining what happens when the user clicks on the drop-down control.
        /// </summary>
        [DefaultValue(ClickAction.Select)]
        public ClickAction ClickAction { get; set; }
    }
}
