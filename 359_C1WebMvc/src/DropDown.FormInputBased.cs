using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Abstract base class for input controls with drop-down button.
    /// </summary>
    public abstract class DropDown : FormInputBase, IDropDown
    {
        /// <summary>
        /// Gets or sets the text displayed in the editable area.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets a hint displayed in the control's input element when it is empty.
        /// </summary>
        public string Placeholder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the drop-down list is visible.
        /// </summary>
        public bool IsDroppedDown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show a drop-down button.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowDropDownButton { get; set; }

        /// <summary>
        /// Gets or sets the function to invoke when the value of the <see cref="Text"/> property changes.
        /// </summary>
        public virtual string OnClientTextChanged { get; set; }

        /// <summary>
        /// Gets or sets the function to invoke when the value of <see cref="IsDroppedDown"/> property has changed.
        /// </summary>
        public string OnClientIsDroppedDownChanged { get; set; }

        /// <summary>
        /// Gets or sets the function to invoke before the value of <see cref="IsDroppedDown"/> property is changed.
        /// </summary>
        public string OnClientIsDroppedDownChanging { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the drop-down list should automatically scroll
        /// and highlight items matching text typed in the control.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoExpandSelection { get; set; }

        /// <summary>
        /// Gets or sets an additional class name to be applied to the drop-down element.
        /// </summary>
        public string DropDownCssClass { get; set; }

        /// <summary>
        /// Gives subclasses a virtual hook, so a subclass can redeclare this property with its own
        /// default and attributes, as the date and color inputs do.
        /// </summary>
        public virtual bool IsRequired { get; set; }
        /// <summary>
        /// The base constructor never assigns this, so it stays false unless set.
        /// </summary>
        public bool IsAnimated { get; set; }

        /// <summary>
        /// Unlike the flags above, this one is left false by Initialize.
        /// </summary>
        public bool IsReadOnly { get; set; }
        /// <summary>
        /// Stays null here. InputDateBase declares its own InputType that hides this one and
        /// defaults to "tel".
        /// </summary>
        public string InputType { get; set; }

        /// <summary>
        /// Gets or sets a value specifying what happens when the user clicks on the control.
        /// </summary>
        [DefaultValue(ClickAction.Select)]
        public ClickAction ClickAction { get; set; }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DropDown class on the given element.
        /// </summary>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        /// <param name="selector">jQuery selector string, DOM element, or jQuery object to be used as the host element.</param>
        protected DropDown(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Sets defaults after the base constructor has run. A subclass constructor runs after
            // this and may overwrite these values.
            Initialize();
        }

        /// <summary>
        /// Keeps these assignments in step with the DefaultValue attributes on the same properties.
        /// If the two disagree, the declared default no longer matches the real starting value.
        /// </summary>
        private void Initialize()
        {
            ShowDropDownButton = true;
            AutoExpandSelection = true;
            ClickAction = ClickAction.Select;
        }
        
#endregion
    }
}
