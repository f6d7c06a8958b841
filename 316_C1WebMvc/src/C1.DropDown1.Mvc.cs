using System.Collections.Generic;
using System.Linq;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a base drop down control that contains an input box with text 
	/// that can optionally be edited by the user and a button that allows the user to 
	/// open an attached popup window that is used to edit or select the text.
	/// </summary>
	public abstract class DropDown<T> : ItemsBoundControl<T>, IDropDown
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DropDown{T}"/> class.
		/// </summary>
		protected DropDown()
		{
			// Sets the same defaults as the non-generic DropDown, except AutoExpandSelection,
			// which is left at false.
			Initialize();
		}
		private void Initialize()
		{
			// Must stay in step with the DefaultValue attributes on ShowDropDownButton and
			// ClickAction.
			this.ShowDropDownButton = true;
			this.ClickAction = C1.Web.Mvc.ClickAction.Select;
		}
		/// <summary>
		/// Gets or sets the text to display in the drop down portion of the element.
		/// </summary>
		public virtual string Text { get; set; }

		/// <summary>
		/// Gets or sets the text that will be displayed when the control is empty.
		/// </summary>
		public string Placeholder { get; set; }
		/// <summary>
		/// Get or set the state of dropdown's popup.
		/// 
		/// To show or hide the popup window of the <see cref="DropDown{T}"/>, set this property to true or false.
		/// Note that showing/hiding the popup window requires the DropDown to be instantiated on the client first. 
		/// In addition, the focus will be moved along with the popup.
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		public bool IsDroppedDown { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether to display the drop down button.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		public virtual bool ShowDropDownButton
		{
			get;
			set;
		}
		/// <summary>
		/// Get or sets the name of the client event handler to invoke on the client side when the <see cref="DropDown{T}.Text"/> property has changed.
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		public virtual string OnClientTextChanged { get; set; }

		/// <summary>
		/// Get or sets the name of the client event handler to invoke on the client side after the popup window is shown or hidden.
		/// 
		/// Use of the handler for this event is similar to that for the OnClientTextChanged.
		/// </summary>
		public string OnClientIsDroppedDownChanged { get; set; }
		/// <summary>
		/// Get or sets the name of the client event handler to invoke on the client side before the popup window is shown or hidden.
		/// 
		/// Use of the handler for this event is similar to that for the OnClientTextChanged.
		/// </summary>
		public string OnClientIsDroppedDownChanging { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to expand the current selection to the full word when the user opens the drop down.
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		public virtual bool AutoExpandSelection
		{
			// This property has no DefaultValue attribute and is not set in Initialize, so it
			// defaults to false in the generic variant.
			get;
			set;
		}
		/// <summary>
		/// Gets or sets a custom CSS Class to for the popup container
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		public string DropDownCssClass { get; set; }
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
			// Nothing sets this property and it carries no DefaultValue, so it starts as false.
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
			// Lists only the popup events; the names must equal the property names they stand for.
			return new string[] { "OnClientIsDroppedDownChanging", "OnClientIsDroppedDownChanged" }.Select(e => new ClientEvent(e)).ToList();
		}
	}
}
