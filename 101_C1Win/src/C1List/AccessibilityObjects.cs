using System.Drawing;
using System.Windows.Forms;


namespace C1.Win.C1List
{
	/// <summary>
	/// This is a wrapper class for the 'system' AccessibleObject that acts
	/// as a parent for the textbox and dropdown button accessible objects.
	/// </summary>
	internal class ComboAccessibleObject : Control.ControlAccessibleObject
	{
		public ComboAccessibleObject(C1Combo c1Combo)
			: base(c1Combo)
		{}

		internal C1Combo OwnerCombo
		{
			get { return Owner as C1Combo; }
		}

		/// <summary>
		/// The count must match the indices answered by GetChild, which are 0 to 2.
		/// </summary>
		public override int GetChildCount()
		{
			// DropDown button, textbox, and 'system'.
			// Necessary to inform accessibility clients for attaching focus
			// events to the child accessibility objects...
			return 3;
		}

		public override AccessibleObject GetChild(int index)
		{
			switch(index)
			{
			case 0:
				return OwnerCombo.ContentControl.AccessibilityObject;
			case 1:
				// A new wrapper is created on each call, so clients get distinct but equivalent
				// objects for the button.
				return new DropButtonAccessibleObject(this);
			case 2:
				return OwnerCombo.DropDownControl.AccessibilityObject;
			// Indices outside 0 to 2 yield null rather than throwing.
			default:
				return null;
			}
		}

		public override AccessibleObject GetFocused()
		{
			if (OwnerCombo.ContentControl.Focused)
				return OwnerCombo.ContentControl.AccessibilityObject;
			if (OwnerCombo.DropDownControl.Focused)
				return OwnerCombo.DropDownControl.AccessibilityObject;

			// Null when neither the text box nor the dropdown has focus.
			return null;
		}

		public override AccessibleObject GetSelected()
		{
			return GetFocused();
		}
	}

	internal class DropButtonAccessibleObject : AccessibleObject
	{
		internal ComboAccessibleObject ParentAccessible;

		internal DropButtonAccessibleObject(ComboAccessibleObject parent)
		{
			ParentAccessible = parent;
		}

		internal C1Combo Combo
		{
			get { return ParentAccessible.OwnerCombo; }
		}

		/// <summary>
		/// Gets the parent of the accessible object.
		/// </summary>
		public override AccessibleObject Parent
		{
			get { return ParentAccessible; }
		}
		
		/// <summary>
		/// Gets the role of this accessible object.
		/// </summary>
		public override AccessibleRole Role
		{
			get { return AccessibleRole.PushButton; }
		}

		/// <summary>
		/// Gets the state of this accessible object.
		/// </summary>
		public override AccessibleStates State
		{
			get { return AccessibleStates.Default; }
		}

		/// <summary>
		/// Gets the bounds of the accessible object, in screen coordinates.
		/// </summary>
		public override Rectangle Bounds
		{
			// Bounds track the button's current rectangle, converted from combo client coordinates
			// to screen coordinates on each read.
			get
			{
				Rectangle r = Combo.GetButtonRect(); // DropDownButtonBounds
				return Combo.RectangleToScreen(r);
			}
		}

		/// <summary>
		/// Gets or sets the name of the accessible object.
		/// </summary>
		public override string Name
		{
			// The name is fixed and does not follow the combo's text or culture.
			get { return "Open"; }
		}

		public override int GetChildCount()
		{
			return 0;
		}
	}
}
