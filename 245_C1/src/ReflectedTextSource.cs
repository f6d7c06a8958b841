/*
 * Serves editors that are not TextBox or RichTextBox by reading their selection through public int
 * SelectionStart and SelectionLength properties found by reflection. The text still comes from the
 * base class, which reads the control's Text. The constructor throws when either property is
 * missing or is not an int, and each later read returns 0 if the getter throws.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

sealed class ReflectedTextSource : ControlTextSource {
	private System.Windows.Forms.Control control;
	private PropertyInfo pInfoSelectionStart;
	private PropertyInfo pInfoSelectionLength;

	public ReflectedTextSource(Control ctrl) : base(ctrl) {
		System.Type t = ctrl.GetType();
		this.control = ctrl;
		// The property must exist as a public instance property and be declared as int; otherwise
		// construction stops with an exception.
		PropertyInfo p = t.GetProperty("SelectionStart", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);
		if (
			p != null
			&& p.PropertyType == typeof(int)) {
			this.pInfoSelectionStart = p;
		} else {
			throw new System.Exception("Can not get right property info from type.");
		}

		p = t.GetProperty("SelectionLength", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);
		if (
			p != null
			&& p.PropertyType == typeof(int)) {
			this.pInfoSelectionLength = p;
		} else {
			throw new System.Exception("Can not get right property info from type.");
		}
	}

	#region properties
	/// <summary>
	/// Reads through the cached PropertyInfo on every call, and any exception from the getter
	/// yields 0.
	/// </summary>
	protected override int SelectionStart {
		get {
			int result;
			if (this.pInfoSelectionStart != null && this.control != null) {
				try {
					result = (int)this.pInfoSelectionStart.GetValue(this.control, null);
				} catch (Exception) {
					result = 0;
				}
			} else {
				return 0;
			}
			return result;
		}
	}

	protected override int SelectionLength {
		get {
			int result;
			if (this.pInfoSelectionLength != null && this.control != null) {
				try {
					result = (int)this.pInfoSelectionLength.GetValue(this.control, null);
				} catch (Exception) {
					result = 0;
				}
			} else {
				return 0;
			}
			return result;
		}
	}
	#endregion properties
}
