/*
 * Implements a find dialog: one Windows Forms form holds the search controls, and FindDialog
 * exposes them as search text, whole-word, match-case and direction options, plus flags that
 * enable or disable those controls. The FindDialog constructor creates that form once and passes
 * itself in, so the form can call back to it. In modal use (ShowDialog through RunDialog), the
 * Find button's OK result closes the form and makes RunDialog return true. In modeless use (Show),
 * each Find click raises FindRequest instead, and Cancel or closing only hides the form.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using C1.Util.Localization;

namespace C1.C1PrintDocument.Util
{
	#region FindDialogForm

	internal class FindDialogForm : Form
	{
		#region Private data members

		private Label FindLabel;
		public CheckBox WholeWordsCheckBox;
		public CheckBox CaseCheckBox;
		public GroupBox DirectionGroup;
		public RadioButton UpRadio;
		public RadioButton DownRadio;
		public ComboBox FindTextCombo;
		private Button FindButton;
		private Button CancelBtn;

		#endregion //Private data members

		#region Constructor

		public FindDialogForm()
			: this(null)
		{
		}

		private FindDialog _ownerDialog = null;
		public FindDialogForm(FindDialog ownerDialog)
		{
			_ownerDialog = ownerDialog;

			InitializeComponent();

			// Localization is applied after InitializeComponent, so the controls it works on
			// already exist.
			Localizer.Load(this, null);
		}

		#endregion // Constructor

		#region Windows Forms Designer generated code

		private void InitializeComponent()
		{
			this.CancelBtn = new System.Windows.Forms.Button();
			this.FindLabel = new System.Windows.Forms.Label();
			this.DirectionGroup = new System.Windows.Forms.GroupBox();
			this.DownRadio = new System.Windows.Forms.RadioButton();
			this.UpRadio = new System.Windows.Forms.RadioButton();
			this.FindButton = new System.Windows.Forms.Button();
			this.WholeWordsCheckBox = new System.Windows.Forms.CheckBox();
			this.FindTextCombo = new System.Windows.Forms.ComboBox();
			this.CaseCheckBox = new System.Windows.Forms.CheckBox();
			this.DirectionGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.CancelBtn.Location = new System.Drawing.Point(312, 40);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.TabIndex = 5;
			this.CancelBtn.Text = "Cancel";
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// FindLabel
			// 
			this.FindLabel.AccessibleName = "";
			this.FindLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.FindLabel.Location = new System.Drawing.Point(8, 11);
			this.FindLabel.Name = "FindLabel";
			this.FindLabel.Size = new System.Drawing.Size(72, 16);
			this.FindLabel.TabIndex = 0;
			this.FindLabel.Text = "Find what:";
			// 
			// DirectionGroup
			// 
			this.DirectionGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.DownRadio,
				this.UpRadio});
			this.DirectionGroup.Location = new System.Drawing.Point(176, 48);
			this.DirectionGroup.Name = "DirectionGroup";
			this.DirectionGroup.Size = new System.Drawing.Size(120, 48);
			this.DirectionGroup.TabIndex = 3;
			this.DirectionGroup.TabStop = false;
			this.DirectionGroup.Text = "Direction";
			// 
			// DownRadio
			// 
			this.DownRadio.Checked = true;
			this.DownRadio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.DownRadio.Location = new System.Drawing.Point(57, 16);
			this.DownRadio.Name = "DownRadio";
			this.DownRadio.Size = new System.Drawing.Size(55, 24);
			this.DownRadio.TabIndex = 0;
			this.DownRadio.TabStop = true;
			this.DownRadio.Text = "Down";
			// 
			// UpRadio
			// 
			this.UpRadio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.UpRadio.Location = new System.Drawing.Point(11, 16);
			this.UpRadio.Name = "UpRadio";
			this.UpRadio.Size = new System.Drawing.Size(37, 24);
			this.UpRadio.TabIndex = 0;
			this.UpRadio.Text = "Up";
			// 
			// FindButton
			// 
			this.FindButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.FindButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.FindButton.Location = new System.Drawing.Point(312, 8);
			this.FindButton.Name = "FindButton";
			this.FindButton.TabIndex = 4;
			this.FindButton.Text = "FindNext";
			this.FindButton.Click += new System.EventHandler(this.FindButton_Click);
			// 
			// WholeWordsCheckBox
			// 
			this.WholeWordsCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.WholeWordsCheckBox.Location = new System.Drawing.Point(8, 48);
			this.WholeWordsCheckBox.Name = "WholeWordsCheckBox";
			this.WholeWordsCheckBox.Size = new System.Drawing.Size(160, 24);
			this.WholeWordsCheckBox.TabIndex = 1;
			this.WholeWordsCheckBox.Text = "Match whole words only";
			// 
			// FindTextCombo
			// 
			this.FindTextCombo.DropDownWidth = 216;
			this.FindTextCombo.ItemHeight = 13;
			this.FindTextCombo.Location = new System.Drawing.Point(80, 7);
			this.FindTextCombo.Name = "FindTextCombo";
			this.FindTextCombo.Size = new System.Drawing.Size(216, 21);
			this.FindTextCombo.TabIndex = 0;
			// 
			// CaseCheckBox
			// 
			this.CaseCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.CaseCheckBox.Location = new System.Drawing.Point(8, 77);
			this.CaseCheckBox.Name = "CaseCheckBox";
			this.CaseCheckBox.Size = new System.Drawing.Size(160, 24);
			this.CaseCheckBox.TabIndex = 2;
			this.CaseCheckBox.Text = "Match case";
			// 
			// FindDialogForm
			// 
			this.AcceptButton = this.FindButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(389, 103);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.CancelBtn,
				this.FindButton,
				this.FindTextCombo,
				this.DirectionGroup,
				this.CaseCheckBox,
				this.WholeWordsCheckBox,
				this.FindLabel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FindDialogForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Find";
			this.DirectionGroup.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion // Windows Forms Designer generated code

		#region Internal methods

		private void FindButton_Click(object sender, System.EventArgs e)
		{	
			// add text to combo list
			if (FindTextCombo.Text != "")
			{
				// insert on top
				string strOld = FindTextCombo.Text;
				// Moves the entered term to the top of the history without listing it twice. For
				// example, items [b, a] with "a" entered become [a, b].
				int nOldIndex = FindTextCombo.FindStringExact(FindTextCombo.Text);
				if ( nOldIndex != -1 )
				{
					FindTextCombo.Items.RemoveAt( nOldIndex );
				}
				FindTextCombo.Items.Insert( 0, strOld );
				// Text is set again after the list is edited so that the box still shows the term.
				FindTextCombo.Text = strOld;
			}

			// if non modal, then call back to dialog
			if (!this.Modal && (OwnerDialog != null))
			{
				// Modal use needs no callback here because the button's DialogResult.OK ends
				// ShowDialog.
				OwnerDialog.OnFindRequest();
			}					
		}

		public FindDialog OwnerDialog
		{
			get
			{
				return _ownerDialog;
			}
		}

		private void CancelBtn_Click(object sender, EventArgs e)
		{
			// if non modal, hide the form
			if (!this.Modal)
			{
				// In modal use nothing is needed here, since the button's DialogResult.Cancel
				// closes ShowDialog.
				this.Hide();
			}					
		}

		/// <summary>
		/// Closing of a modeless form is cancelled and the form only hidden, and a modal form is
		/// not disposed on close, so the single form instance survives and its recent terms and
		/// options persist for the next Show or ShowDialog.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if (!this.Modal)
			{
				e.Cancel = true;
				this.Hide();
			}
		}

		#endregion // Internal methods
	}

	#endregion // FindDialogForm

	#region FindDialog

	[System.ComponentModel.ToolboxItem(false)]
	public class FindDialog : CommonDialog
	{
		#region Private data members

		private Form _parentForm;
		private EventHandler FindRequestEvent;

		/// <summary>
		/// This is the single form instance, kept for the dialog's lifetime, so the options and
		/// term history carry over between showings.
		/// </summary>
		private readonly FindDialogForm dialogForm;

		#endregion // Private data members

		#region Constructor

		public FindDialog()
		{
			dialogForm = new FindDialogForm(this);
		}

		#endregion // Constructor

		#region Public properties

		/// <summary>
		/// Reset leaves the form's text, options and history as they are.
		/// </summary>
		public override void Reset()
		{
		}

		public string Text
		{
			get
			{
				return this.DialogForm.FindTextCombo.Text;
			}
			set
			{
				this.DialogForm.FindTextCombo.Text = value;
			}
		}

		public bool WholeWord
		{
			get
			{
				return this.DialogForm.WholeWordsCheckBox.Checked;
			}
			set
			{
				this.DialogForm.WholeWordsCheckBox.Checked = value;
			}
		}
    
		public bool MatchCase
		{
			get
			{
				return this.DialogForm.CaseCheckBox.Checked;
			}
			set
			{
				this.DialogForm.CaseCheckBox.Checked = value;
			}
		}
    
		public bool FindDown
		{
			get
			{
				return (this.DialogForm.DownRadio.Checked);
			}
			set
			{
				// Checking UpRadio unchecks DownRadio, since both sit in the same group, so
				// FindDown then reads false.
				if (value == true)
				{
					this.DialogForm.DownRadio.Checked = true;
				}
				else
				{
					this.DialogForm.UpRadio.Checked = true;
				}
			}
		}
    
		/// <summary>
		/// The Allow properties only enable or disable controls. A checked value stays in place and
		/// is still returned by WholeWord, MatchCase or FindDown.
		/// </summary>
		public bool AllowWholeWord
		{
			get
			{
				return this.DialogForm.WholeWordsCheckBox.Enabled;
			}
			set
			{
				this.DialogForm.WholeWordsCheckBox.Enabled = value;
			}
		}
    
		public bool AllowMatchCase
		{
			get
			{
				return this.DialogForm.CaseCheckBox.Enabled;
			}
			set
			{
				this.DialogForm.CaseCheckBox.Enabled = value;
			}
		}
    
		public bool AllowUpDown
		{
			get
			{
				return this.DialogForm.DirectionGroup.Enabled;
			}
			set
			{
				this.DialogForm.DirectionGroup.Enabled = value;
			}
		}

		#endregion // Public properties

		#region Public methods

    public void Show(Control parent)
		{ 
			// The parent's form is recorded for later modal use by RunDialog. The modeless form
			// itself is shown without an owner, and a null parent throws here.
			_parentForm = parent.FindForm();
      this.DialogForm.Show();
			DialogForm.FindTextCombo.Focus();
		}

		public void Hide()
		{
      this.DialogForm.Hide();
		}

		#endregion // Public methods

		#region Events

		public event EventHandler FindRequest
		{
			// Synchronized locks the instance during add and remove, so concurrent subscriptions
			// do not lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				this.FindRequestEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				this.FindRequestEvent -= value;
			}
		}
		#endregion // Events

		#region Internal methods

		protected override bool RunDialog(IntPtr hwndOwner)
		{
			// hwndOwner is not used. The owner is the form recorded by the last Show call, or null
			// if Show was never called.
			bool nOK = DialogForm.ShowDialog(_parentForm) == DialogResult.OK;
			return nOK;
		}

		/// <summary>
		/// This is called only from the form's Find click when the form is not modal.
		/// </summary>
		protected internal virtual void OnFindRequest()
		{
			// call event delegate
			if (FindRequestEvent != null)
			{
				FindRequestEvent(this, new EventArgs());
			}
		}

		#endregion // Internal methods

		#region Private properties

		private FindDialogForm DialogForm
		{
			get 
			{ 
				return dialogForm; 
			}
		}

		#endregion // Private properties
	}

	#endregion // FindDialog
}
