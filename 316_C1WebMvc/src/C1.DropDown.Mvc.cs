using System.Linq;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a base drop down control that contains an input box with text 
	/// that can optionally be edited by the user and a button that allows the user to 
	/// open an attached popup window that is used to edit or select the text.
	/// </summary>
	public abstract class DropDown : FormInputBase, IDropDown
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DropDown"/> class.
		/// </summary>
		protected DropDown()
		{
			// The constructor applies the defaults so a new instance matches the DefaultValue
			// attributes declared on the properties.
			Initialize();
		}
		private void Initialize()
		{
			// These assignments must agree with the DefaultValue attributes on ShowDropDownButton,
			// AutoExpandSelection and ClickAction; if one changes without the other, a default may
			// be treated as a user setting.
			this.ShowDropDownButton = true;
			this.AutoExpandSelection = true;
			this.ClickAction = C1.Web.Mvc.ClickAction.Select;
		}
		/// <summary>
		/// Gets or sets the text to display in the drop down portion of the element.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Gets or sets the text that will be displayed when the control is empty.
		/// </summary>
		public string Placeholder { get; set; }
		/// <summary>
		/// Get or set the state of dropdown's popup.
		/// 
		/// To show or hide the popup window of the <see cref="DropDown"/>, set this property to true or false.
		/// Note that showing/hiding the popup window requires the DropDown to be instantiated on the client first. 
		/// In addition, the focus will be moved along with the popup.
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		public bool IsDroppedDown { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether to display the drop down button.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		public bool ShowDropDownButton
		{
			get;
			set;
		}
		/// <summary>
		/// Get or sets the name of the client event handler to invoke on the client side when the <see cref="DropDown.Text"/> property has changed.
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		public virtual string OnClientTextChanged { get; set; }

		/// <summary>
		/// Get or sets the name of the client event handler to invoke on the client side after the popup window is shown or hidden.
		/// 
		/// Use of the handler for this event is similar to that for the OnClientTextChanged, except the event argument type is <see cref="EventArgs"/>.
		/// </summary>
		public string OnClientIsDroppedDownChanged { get; set; }
		/// <summary>
		/// Get or sets the name of the client event handler to invoke on the client side before the popup window is shown or hidden.
		/// 
		/// Use of the handler for this event is similar to that for the OnClientTextChanged, except the event argument type is <see cref="EventArgs"/>.
		/// </summary>
		public string OnClientIsDroppedDownChanging { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to expand the current selection to the full word when the user opens the drop down.
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		[System.ComponentModel.DefaultValue(true)]
		public bool AutoExpandSelection
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a custom CSS Class to for the popup container
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		public string DropDownCssClass { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether a non-empty value is required to be set through the element.
		/// </summary>
		public virtual bool IsRequired
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a boolean indicating whether the client side dropdown should be animated when hiding and showing
		/// the popup
		/// By default this value is set to True
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		public bool IsAnimated
		{
			// No DefaultValue attribute and no initializer here, so the property starts as false
			// despite the summary saying True.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a boolean value indicating whether the control is read-only.
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		public bool IsReadOnly
		{
			get;
			set;
		}

		/// <summary>
		/// Get or sets a value that specifies an HTML5 content type for the input control.
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		public string InputType
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to open popup when the control part is clicked.
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		[System.ComponentModel.DefaultValue(C1.Web.Mvc.ClickAction.Select)]
		public ClickAction ClickAction
		{
			get;
			set;
		}
		/// <summary>
		/// Generates all client-side events supported by this control.
		/// </summary>
		protected override System.Collections.Generic.List<ClientEvent> CreateClientEvents()
		{
			// Only the two popup events are listed here, so OnClientTextChanged is not produced by
			// this method even though it is a client handler property.
			return new string[] { "OnClientIsDroppedDownChanging", "OnClientIsDroppedDownChanged" }.Select(e => new ClientEvent(e)).ToList();
		}
		/// <summary>
		/// Resets controls value to it default state.
		/// </summary>
		public override void ResetValue()
		{
			// The base reset runs first so that inherited value state is cleared before Text is
			// cleared.
			base.ResetValue();

			// Null rather than an empty string, so Text reads as unset after a reset.
			this.Text = null;
		}
	}
}
