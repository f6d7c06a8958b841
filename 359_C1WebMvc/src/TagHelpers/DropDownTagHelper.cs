using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Provides basic design time schema support for DropDown(untyped) control which is used by TagHelpers.
    /// </summary>
    public abstract class DropDownTagHelper<TControl> : FormInputBaseTagHelper<TControl> where TControl : DropDown
    {
        /// <summary>
        /// Gets or sets the text shown on the editable part of the control.
        /// </summary>
        public string Text
        {
            // This untyped variant derives from FormInputBaseTagHelper, while the generic variant
            // below is items-bound. Both expose the same members, so keep them in step.
            get { return TObject.Text; }
            set { TObject.Text = value; }
        }

        /// <summary>
        /// Gets or sets the placeholder to display when the control input is empty.
        /// </summary>
        public string Placeholder
        {
            get { return TObject.Placeholder; }
            set { TObject.Placeholder = value; }
        }

        /// <summary>
        /// Gets or sets the dropdown state.
        /// </summary>
        public bool IsDroppedDown
        {
            // Sets the initial open state of the dropdown. The IsDroppedDownChanging and
            // IsDroppedDownChanged handlers receive later changes.
            get { return TObject.IsDroppedDown; }
            set { TObject.IsDroppedDown = value; }
        }

        /// <summary>
        /// Gets or sets the visibility state of the control's dropdown button.
        /// </summary>
        public bool ShowDropDownButton
        {
            get { return TObject.ShowDropDownButton; }
            set { TObject.ShowDropDownButton = value; }
        }

        /// <summary>
        /// Gets or sets a client handler that is called when the text shown in the control changes.
        /// </summary>
        public virtual string TextChanged
        {
            // Handler values are client script function names or bodies and are passed through
            // unchanged.
            get { return TObject.OnClientTextChanged; }
            set { TObject.OnClientTextChanged = value; }
        }

        /// <summary>
        /// Sets or gets the client handler that is called after dropdown visibility changed.
        /// </summary>
        public string IsDroppedDownChanged
        {
            get { return TObject.OnClientIsDroppedDownChanged; }
            set { TObject.OnClientIsDroppedDownChanged = value; }
        }


        /// <summary>
        /// Sets or gets the client handler that is called before dropdown visibility will be changing.
        /// </summary>
        public string IsDroppedDownChanging
        {
            // Raised before the visibility change, whereas IsDroppedDownChanged is raised after
            // it.
            get { return TObject.OnClientIsDroppedDownChanging; }
            set { TObject.OnClientIsDroppedDownChanging = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether typing text in the control causes it to expand to the 
        /// first match in the dropdown.
        /// </summary>
        public bool AutoExpandSelection
        {
            get { return TObject.AutoExpandSelection; }
            set { TObject.AutoExpandSelection = value; }
        }

        /// <summary>
        /// Gets or sets the CSS class to be applied to the dropdown.
        /// </summary>
        public string DropDownCssClass
        {
            get { return TObject.DropDownCssClass; }
            set { TObject.DropDownCssClass = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text and value of the control can be empty.
        /// </summary>
        public virtual bool IsRequired
        {
            // When true, an empty text or value is treated as invalid on the client.
            get { return TObject.IsRequired; }
            set { TObject.IsRequired = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to apply effects when showing or hiding the dropdown list.
        /// </summary>
        public bool IsAnimated
        {
            get { return TObject.IsAnimated; }
            set { TObject.IsAnimated = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines if the drop-down list part of the control is visible.
        /// </summary>
        public bool IsReadOnly
        {
            get { return TObject.IsReadOnly; }
            set { TObject.IsReadOnly = value; }
        }

        /// <summary>
        /// Gets or sets the type of the input field. Possible values are &quot;text&quot; or &quot;number&quot;.
        /// </summary>
        public string InputType
        {
            // Per the summary, expected values are "text" or "number". No check is made here.
            get { return TObject.InputType; }
            set { TObject.InputType = value; }
        }

        /// <summary>
        /// Gets or sets the click action. <see cref="C1.Web.Mvc.ClickAction"/> defines how the user can shows/hide the dropdown.
        /// </summary>
        public ClickAction ClickAction
        {
            // Determines whether a click on the input or only on the button toggles the dropdown.
            get { return TObject.ClickAction; }
            set { TObject.ClickAction = value; }
        }
    }

    /// <summary>
    /// Abstract class for TagHelpers for <see cref="DropDown{T}"/>. 
    /// </summary>
    /// <typeparam name="T">
    /// Type of <see cref="DropDown{T}"/> which uses this TagHelper.
    /// </typeparam>
    /// <typeparam name="TControl">
    /// The type of wijmo DropDown control which uses this TagHelper.
    /// </typeparam>
    public abstract class DropDownTagHelper<T, TControl> : ItemsBoundControlTagHelper<T, TControl> where TControl : DropDown<T>
    {
        /// <summary>
        /// Gets or sets the text shown on the editable part of the control.
        /// </summary>
        public virtual string Text
        {
            // Virtual, unlike the untyped counterpart, so derived item tags can redirect Text, for
            // example to a selected value.
            get { return TObject.Text; }
            set { TObject.Text = value; }
        }

        /// <summary>
        /// Gets or sets the placeholder to display when the control input is empty.
        /// </summary>
        public string Placeholder
        {
            get { return TObject.Placeholder; }
            set { TObject.Placeholder = value; }
        }

        /// <summary>
        /// Gets or sets the dropdown state.
        /// </summary>
        public bool IsDroppedDown
        {
            // Mirrors the untyped DropDownTagHelper member by member. Changes made to one should
            // be made to the other.
            get { return TObject.IsDroppedDown; }
            set { TObject.IsDroppedDown = value; }
        }

        /// <summary>
        /// Gets or sets the visibility state of the control's dropdown button.
        /// </summary>
        public virtual bool ShowDropDownButton
        {
            get { return TObject.ShowDropDownButton; }
            set { TObject.ShowDropDownButton = value; }
        }

        /// <summary>
        /// Gets or sets a client handler that is called when the text shown in the control changes.
        /// </summary>
        public virtual string TextChanged
        {
            get { return TObject.OnClientTextChanged; }
            set { TObject.OnClientTextChanged = value; }
        }

        /// <summary>
        /// Sets or gets the client handler that is called after dropdown visibility changed.
        /// </summary>
        public string IsDroppedDownChanged
        {
            get { return TObject.OnClientIsDroppedDownChanged; }
            set { TObject.OnClientIsDroppedDownChanged = value; }
        }

        /// <summary>
        /// Sets or gets the client handler that is called before dropdown visibility will be changing.
        /// </summary>
        public string IsDroppedDownChanging
        {
            get { return TObject.OnClientIsDroppedDownChanging; }
            set { TObject.OnClientIsDroppedDownChanging = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether typing text in the control causes it to expand to the 
        /// first match in the dropdown.
        /// </summary>
        public virtual bool AutoExpandSelection
        {
            get { return TObject.AutoExpandSelection; }
            set { TObject.AutoExpandSelection = value; }
        }

        /// <summary>
        /// Gets or sets the CSS class to be applied to the dropdown.
        /// </summary>
        public string DropDownCssClass
        {
            get { return TObject.DropDownCssClass; }
            set { TObject.DropDownCssClass = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines if the drop-down list part of the control is visible.
        /// </summary>
        public bool IsReadOnly
        {
            get { return TObject.IsReadOnly; }
            set { TObject.IsReadOnly = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the text and value of the control may be empty.
        /// </summary>
        public virtual bool IsRequired
        {
            // Virtual so that derived controls can change how emptiness is validated.
            get { return TObject.IsRequired; }
            set { TObject.IsRequired = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to apply effects when showing or hiding the dropdown list.
        /// </summary>
        public bool IsAnimated
        {
            get { return TObject.IsAnimated; }
            set { TObject.IsAnimated = value; }
        }

        /// <summary>
        /// Gets or sets the type of the input field. Possible values are &quot;text&quot; or &quot;number&quot;.
        /// </summary>
        public string InputType
        {
            // Per the summary, only "text" or "number" are expected. The string is forwarded
            // without validation.
            get { return TObject.InputType; }
            set { TObject.InputType = value; }
        }

        /// <summary>
        /// Gets or sets the click action. <see cref="C1.Web.Mvc.ClickAction"/> defines how the user can shows/hide the dropdown.
        /// </summary>
        public ClickAction ClickAction
        {
            // Same click semantics as the untyped DropDownTagHelper.
            get { return TObject.ClickAction; }
            set { TObject.ClickAction = value; }
        }
    }
}
