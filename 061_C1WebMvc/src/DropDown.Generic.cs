using System.Linq;
using System.Web.Mvc;
using C1.Web.Mvc.Fluent;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Pulls in the client input scripts, so any page that renders a drop-down also gets the script
    /// bundle that defines its client widget.
    /// </summary>
    [WebResources.Scripts(typeof(WebResources.Definitions.Input))]
    public abstract class DropDown<T> : ItemsBoundControl<T>, IDropDown
    {
        /// <summary>
        /// Create a new instance of the <see cref="DropDown{T}"/> class.
        /// </summary>
        /// <param name="helper">The helper.</param>
        /// <param name="selector">The jQuery selector for selecting C1 wijselect.</param>
        protected DropDown(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // Runs after the base constructor, so these defaults are set on top of anything the
            // base class initialized.
            Initialize();
        }
        /// <summary>
        /// Sets values that match the DefaultValue attributes below. If the field values here and
        /// the attributes drift apart, a serializer that skips defaults would leave the wrong value
        /// on the client.
        /// </summary>
        private void Initialize()
        {
            // The field alone would start as false, so without this line the button would be
            // hidden while DefaultValue(true) claims it is shown.
            ShowDropDownButton = true;
            ClickAction = ClickAction.Select;
    }

        /// <summary>
        /// Gets or sets the text of the control.
        /// </summary>
        /// <value>
        /// The text of the control.
        /// </value>
        public virtual string Text { get; set; }

    /// <summary>
    /// Gets or sets a placeholder attribute on the inner input element. Once the value is provided a word http://www.w3.org/TR/html/sec-forms.html#dfn-input-placeholder appears if an input does not contain any text.
    /// </summary>
    /// <value>
    /// The placeholder value.
    /// </value>
    public string Placeholder { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the drop down is shown.
    /// </summary>        
    public bool IsDroppedDown { get; set; }

        /// <summary>
        /// A backing field is kept so that derived types can override the virtual property and
        /// still reach the base storage through base.ShowDropDownButton.
        /// </summary>
        private bool _showDropDownButton;
        /// <summary>
        ///Gets or sets the visibility of the C1ComboBox drop down button.
        /// </summary>
        /// <value>
        /// The visibility of the drop down button.
        /// </value>
        [DefaultValue(true)]
        public virtual bool ShowDropDownButton { get { return _showDropDownButton; } set { _showDropDownButton = value; } }

        /// <summary>
        /// Gets or sets the OnClientTextChanged event handler.
        /// </summary>
        /// <value>
        /// The OnClientTextChanged value.
        /// A JavaScript function that executed at the client side when the text has changed.
        ///             Below parameters will be passed to this function:
        ///             event (javascript event object), args (object. The event parameter)
        /// </value>
        public virtual string OnClientTextChanged {get; set;}

        /// <summary>
        /// Gets or sets the OnClientIsDroppedDownChanged value.
        /// A JavaScript function that executed at the client side when the menu is closed.
        ///             Below parameters will be passed to the event handler: event,
        ///             args. The args is object that contains its property named
        ///             optionType what indicate the drop down list status.
        /// </summary>
        /// <value>
        /// JavaScript function that executed at the client side when the menu is closed.
        /// </value>
        public string OnClientIsDroppedDownChanged {get; set;}

        /// <summary>
        /// Gets or sets the OnClientIsDroppedDownChanging value.
        /// A JavaScript function that executed at the client side when the menu is closing.
        ///             Below parameters will be passed to the event handler: event,
        ///             args. The args is object that contains its property named
        ///             optionType what indicate the drop down list status.
        /// </summary>
        /// <value>
        /// The JavaScript function executed on the client when the menu is closing.
        /// </value>
        public string OnClientIsDroppedDownChanging {get; set;}
    
        /// <summary>
        /// Gets or sets a value indicating whether the selection should be automatically
        /// expanded when the search text is exactly matches the first data item.
        /// </summary>
        /// <value>
        /// <c>true</c> if the selection should be auto expanded; otherwise, <c>false</c>.
        /// </value>
        public virtual bool AutoExpandSelection {get; set;}

        /// <summary>
        /// Gets or sets the CSS class name applied to the dropdown list.
        /// </summary>
        /// <value>
        /// The CSS class applied to the dropdown list.
        /// </value>
        public string DropDownCssClass {get; set;}


        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly { get;set;}

        /// <summary>
        /// Backing field for the virtual IsRequired. Without a constructor assignment it starts as
        /// false.
        /// </summary>
        private bool _isRequired;
        /// <summary>
        /// Gets or sets a value indicating whether a value is required.
        /// </summary>
        /// <value>
        /// <c>true</c> if a value is required; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsRequired { get { return _isRequired; } set { _isRequired = value; } }

        /// <summary>
        /// Gets or sets a value determine if show or hide DropDown button when move mouse in or move mouse out will show the animation.
        /// </summary>
        public bool IsAnimated
        {
            // Has no initializer, so animation is off until page code sets it.
            get;
            set;
        }


        /// <summary>
        /// Gets or sets InputType
        /// </summary>
        public string InputType
        {
            // Starts as null when not set.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the input should respond to the keypress.
        /// </summary>
        [DefaultValue(ClickAction.Select)]
        public ClickAction ClickAction { get; set;  }

    /// <summary>
    /// Module path prefix for the client-side control. The trailing dot matters because the type
    /// name is appended to it.
    /// </summary>
    internal override string ClientSubModule => "input.";
}
}
