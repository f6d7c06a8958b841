using System.ComponentModel;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The DropDown class is the base class for all drop-down controls in the <b>wijmo.input</b> module.
    /// </summary>
    [Scripts(typeof(Input))]
    public abstract class DropDown<T> : ItemsBoundControl<T>, IDropDown
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="DropDown{T}"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> object that is used to render the ASP.NET MVC view.
        /// For more information, see <see cref="Control.HtmlHelper"/>.</param>
        /// <param name="selector">The jQuery expression for the element to contain the control.</param>
        protected DropDown(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // DropDown sets its defaults before the derived constructors run, so a subclass's
            // Initialize can override them.
            Initialize();
        }
        #endregion ctor

        #region properties

        /// <summary>
        /// Gets or sets the text to display in the control.
        /// </summary>
        public virtual string Text { get; set; }

        /// <summary>
        /// Gets or sets a string shown in the control content area when <see cref="Text"/> is null
        /// or empty. This is usually used to provide users with a hint about what to enter in the control.
        /// </summary>
        public string Placeholder { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the control is currently open.
        /// </summary>
        public bool IsDroppedDown { get; set; }
 
        /// <summary>
        /// Gets or sets a value indicating whether to show the drop-down/up button.
        /// </summary>
        [DefaultValue(true)]
        public virtual bool ShowDropDownButton { get; set; }

        /// <summary>
        /// Gets or sets a javascript function to call when the <see cref="IDropDown.Text"/> property changes.
        /// </summary>
        public virtual string OnClientTextChanged { get; set; }

        /// <summary>
        /// Gets or sets a javascript function to call when the <see cref="IDropDown.IsDroppedDown"/> property changed.
        /// </summary>
        public string OnClientIsDroppedDownChanged { get; set; }

        /// <summary>
        /// Gets or sets a javascript function to call when the <see cref="IDropDown.IsDroppedDown"/> property is changing.
        /// </summary>
        public string OnClientIsDroppedDownChanging { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to expand the entire item text when searching for matches while typing in <see cref="IsEditable"/> mode.
        /// <para>If true, typing a character for which there is no dropdown item starting with entered characters,
        /// the search function looks for items that contain the entered characters as a whole item text, but not necessarily in the beginning.
        /// </para>
        /// <para>The default value is false.</para>
        /// </summary>
        public virtual bool AutoExpandSelection { get; set; }

        /// <summary>
        /// Gets or sets a CSS class name to add to the drop-down element when it is open.
        /// </summary>
        public string DropDownCssClass { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the user can change the text in the control.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the client has to provide a value.
        /// <para>This property is used to set the "required" HTML attribute, and is used when an MVC model instantiates the <see cref="DropDown{T}"/> type.</para>
        /// </summary>
        public virtual bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether list should be animated or not when opening/closing.
        /// </summary>
        public bool IsAnimated { get; set; }

        /// <summary>
        /// Gets or sets the type of the input HTML element.
        /// </summary>
        /// <remarks>
        /// You can set this property to 'text' or 'number' to trigger the proper
        /// keyboard on Android and iOS browsers.
        /// </remarks>
        public string InputType { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether mobile device dropdown icon should lead 
        /// to full select element with list of options.
        /// </summary>
        [DefaultValue(ClickAction.Select)]
        public ClickAction ClickAction { get; set; }

        #endregion properties

        #region override
        /// <summary>
        /// Every DropDown subclass inherits this prefix unless it overrides the property.
        /// </summary>
        internal override string ClientSubModule
        {
            get
            {
                return "input.";
            }
        }

        private void Initialize()
        {
            // These mirror the DefaultValue attributes on ShowDropDownButton and ClickAction. Keep
            // the two in step so that defaults are not serialized.
            ShowDropDownButton = true;
            ClickAction = ClickAction.Select;
        }

        #endregion override
    }
}
