/*
 * Exposes a button element to accessibility clients as a push button. The constructor attaches an
 * accessible object bound to this element, and invoking the default action runs the same click
 * handling as the mouse.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Framework;
using C1.Framework.Accessibility;

namespace C1.Win.Calendar.UI
{
	internal class AccessibleButtonElement : ButtonElement, IAccessibleElement
	{
		#region private members

		string _name;

		#endregion

		#region ctor

		public AccessibleButtonElement(string content)
			: base(content)
		{
			// Created once per instance; the private setter keeps this object tied to this element
			// for its lifetime.
			AccessibleObject = new ElementAccessibleObject(this);
		}

		public AccessibleButtonElement()
			: this(String.Empty)
		{
		}

		#endregion

		#region public

		public string Name
		{
			get
			{
				// An explicit name wins. When it is null or empty, the visible Text is reported
				// instead, so a button labelled "Today" with no name set is announced as "Today".
				if (!string.IsNullOrEmpty(_name))
				{
					return _name;
				}

				return Text;
			}

			set
			{
				_name = value;
			}
		}
		#endregion

		#region IAccessibleElement Members

		Element IAccessibleElement.Element
		{
			get
			{
				return this;
			}
		}

		public AccessibleObject AccessibleObject
		{
			get; private set;
		}

		AccessibleRole IAccessibleElement.Role
		{
			get
			{
				return AccessibleRole.PushButton;
			}
		}

		string IAccessibleElement.Name
		{
			get
			{
				return Name;
			}
		}

		string IAccessibleElement.Value { get; set; }

		AccessibleStates IAccessibleElement.State
		{
			get
			{
				return AccessibleStates.Default;
			}
		}

		List<IAccessibleElement> IAccessibleElement.Children
		{
			get { return null; }
		}

		string IAccessibleElement.DefaultAction
		{
			get { return "Click"; }
		}

		void IAccessibleElement.DoDefaultAction()
		{
			OnClick();
		}

		void IAccessibleElement.Focus()
		{
			Focus();
		}

		#endregion
	}
}
