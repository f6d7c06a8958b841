/*
 * Supplies a TextBox's live selection to the base tracker, which reads the text from the control
 * itself.
 */
using System.Windows.Forms;

sealed class TextBoxSource : ControlTextSource {
	private TextBox control;

	public TextBoxSource(TextBox ctrl) : base(ctrl) {
		this.control = ctrl;
	}

	#region properties

	TextBox Control {
		get {
			if (control == null) {
				control = OwnerControl as System.Windows.Forms.TextBox;
			}
			return control;
		}
	}

	protected override int SelectionStart {
		get { return Control.SelectionStart; }
	}

	protected override int SelectionLength {
		get { return Control.SelectionLength; }
	}
	#endregion properties
}
