using System;

namespace C1.Win.C1DynamicHelp
{
	/// <summary>
	/// Stores the information about UIElement.
	/// </summary>
	public class UIElementInfo
	{

		#region ** fields

		private object _uiElement;
		private string _name;
		private object _parent;
		#endregion

		#region ** ctors

		/// <summary>
		/// Initializes a new instance of the UIElementInfo.
		/// </summary>
		/// <param name="uiElement">The UI element.</param>
		public UIElementInfo(object uiElement)
			:this(uiElement, "", null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the UIElementInfo.
		/// </summary>
		/// <param name="uiElement">The UI element.</param>
		/// <param name="name">The name of the control.</param>
		/// <param name="parent">The parent of the control.</param>
		public UIElementInfo(object uiElement, string name, object parent)
		{
			// A null element is rejected here, so UIElement is never null and callers may call
			// GetType on it.
			if (uiElement == null)
				throw new ArgumentNullException("uiElement");
			_uiElement = uiElement;
			// Name and parent are stored as given; the parent may be null, and a null parent ends
			// the chain walk in ControlCapture.
			_name = name;
			_parent = parent;
		}
		#endregion

		#region ** object model

		/// <summary>
		/// Gets the UIElement.
		/// </summary>
		public object UIElement
		{
			get
			{
				return _uiElement;
			}
		}

		/// <summary>
		/// Gets or sets UIElement name.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		/// <summary>
		/// Gets or sets UIElement parent.
		/// </summary>
		public object Parent
		{
			get
			{
				return _parent;
			}
			set
			{
				_parent = value;
			}
		}
		#endregion
	}
}
