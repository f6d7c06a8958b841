/*
 * Keeps its own copy of a RichTextBox's text and selection, refreshed from TextChanged and
 * SelectionChanged, and gives those copies to the base tracker instead of reading the control
 * live.
 */
using System;
using System.Windows.Forms;

sealed class RichTextBoxSource : ControlTextSource {
	private RichTextBox control;
	private string realText;
	private int realSelectionStart;
	private int realSelectionLength;

	public RichTextBoxSource(RichTextBox ctrl) : base(ctrl) {
		this.control = ctrl;
		this.control.SelectionChanged += control_SelectionChanged;
		this.realText = this.control.Text;
		this.realSelectionStart = this.control.SelectionStart;
		this.realSelectionLength = this.control.SelectionLength;
	}

	#region properties
	RichTextBox Control {
		get {
			if (control == null) {
				control = OwnerControl as System.Windows.Forms.RichTextBox;
			}
			return control;
		}
	}

	protected override string Text {
		get {
			return realText;
		}
	}

	protected override int SelectionStart {
		get {
			return realSelectionStart;
		}
	}

	protected override int SelectionLength {
		get {
			return realSelectionLength;
		}
	}
	#endregion properties

	#region Function
	/// <summary>
	/// The copy is refreshed before the base handler runs, because the base diff reads Text, which
	/// returns this copy.
	/// </summary>
	protected override void OnTextChanged(object sender, EventArgs e) {
		realText = OwnerControl.Text;
		base.OnTextChanged(sender, e);
	}

	/// <summary>
	/// The selection changes only here, so each text change is diffed with the last selection
	/// reported by SelectionChanged.
	/// </summary>
	void control_SelectionChanged(object sender, EventArgs e) {
		realSelectionStart = Control.SelectionStart;
		realSelectionLength = Control.SelectionLength;
	}
	#endregion Function
}
