/*
 * Exposes a C1Combo to accessibility clients as a parent with three children: the content control,
 * a synthesized push button, and the drop-down control. The button object has no window of its
 * own, so it computes its screen bounds from the combo's button rectangle and reports its parent
 * explicitly.
 */
using System.Drawing;
using System.Windows.Forms;

 
namespace C1.Win.C1List
{
	class ComboBoxAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
	{

		public ComboBoxAccessibleObject (C1.Win.C1List.C1Combo c1Combo) : base (c1Combo)
		{
		}

		internal C1.Win.C1List.C1Combo C1Combo 
		{
			get {return Owner as C1.Win.C1List.C1Combo;}
		}

		public override int GetChildCount()
		{
			return 3;
		}

		/// <summary>
		/// Index order must match GetChildCount. Index 1 creates a fresh button object on every
		/// call, and any index outside 0–2 yields null.
		/// </summary>
		public override AccessibleObject GetChild (int index)
		{
			switch (index)
			{
				case 0:
					return C1Combo.ContentControl.AccessibilityObject;
				case 1:
					return new PushButtonAccessibleObject (this);
				case 2:
					return C1Combo.DropDownControl.AccessibilityObject;
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns null when neither the content nor the drop-down control has focus.
		/// </summary>
		public override AccessibleObject GetFocused()
		{
			if (C1Combo.ContentControl.Focused)
			{
				return C1Combo.ContentControl.AccessibilityObject;
			}
			if (C1Combo.DropDownControl.Focused)
			{
				return C1Combo.DropDownControl.AccessibilityObject;
			}

			return null;
		}

		public override AccessibleObject GetSelected()
		{
			return GetFocused();
		}

    }

	class PushButtonAccessibleObject : AccessibleObject
	{
		internal ComboBoxAccessibleObject _parent;

		internal PushButtonAccessibleObject (ComboBoxAccessibleObject parent)
		{
			_parent = parent;
		}

		internal C1.Win.C1List.C1Combo C1Combo 
		{
			get {return _parent.C1Combo;}
		}

		public override AccessibleObject Parent 
		{
			get {return _parent;}
		}

		public override AccessibleRole Role 
		{
			get {return AccessibleRole.PushButton;}
		}

		public override AccessibleStates State 
		{
			get {return AccessibleStates.Default;}
		}

		/// <summary>
		/// GetButtonRect is in combo client coordinates, but accessibility bounds must be in screen
		/// coordinates.
		/// </summary>
		public override Rectangle Bounds 
		{
			get 
			{
				Rectangle rect = C1Combo.GetButtonRect();
				return C1Combo.RectangleToScreen (rect);
			}
		}

		public override string Name 
		{
            get { return "Open"; }
		}

		public override int GetChildCount()
		{
			return 0;
		}
	}
}
