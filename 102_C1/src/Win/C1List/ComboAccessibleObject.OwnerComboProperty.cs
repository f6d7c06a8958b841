using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.C1List
{
	#region ComboAccObj
	
	/// <summary>
	/// The ComboAccessibleObject class provides accessibility information about the C1Combo control to accessibility clients such as Microsoft Active Accessibility.
	/// </summary>
	internal class ComboAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ComboAccessibleObject"/> class for the specified <see cref="T:C1.Win.C1List.C1Combo"/> control.
		/// </summary>
		/// <param name="owner">The <see cref="T:C1.Win.C1List.C1Combo"/> control that is associated with this accessibility object.</param>
		public ComboAccessibleObject(C1Combo owner) : base(owner)
		{
		}

		internal C1Combo OwnerCombo
		{
			// Null if Owner is not a C1Combo, so the overrides below would then throw.
			get { return Owner as C1Combo; }
		}

		#region overrides

		public override int GetChildCount()
		{
			return 3;
		}

		public override AccessibleObject GetChild(int index)
		{
			switch (index)
			{
				case 0:
				return (OwnerCombo.ContentControl.AccessibilityObject);
				case 1:
				// A new wrapper is created on every call, so two calls for index 1 never return
				// the same instance.
				return new ItemListAccessibleObject(this);
				case 2:
				return (OwnerCombo.DropDownControl.AccessibilityObject);
				default:
				// Indexes outside 0 to 2 yield null rather than throwing.
				return null;
			}
		}
		/// <summary>
		/// Only the content area and drop-down part are checked; focus inside the item list is
		/// never reported.
		/// </summary>
		public override System.Windows.Forms.AccessibleObject GetFocused()
		{
			if (OwnerCombo.ContentControl.Focused)
				return (OwnerCombo.ContentControl.AccessibilityObject);

			if (OwnerCombo.DropDownControl.Focused)
				return (OwnerCombo.DropDownControl.AccessibilityObject);

			return null;
		}

		/// <summary>
		/// Selection is reported as whichever part has focus.
		/// </summary>
		public override System.Windows.Forms.AccessibleObject GetSelected()
		{
			return GetFocused();
		}
		#endregion
	
	}
	#endregion
}
