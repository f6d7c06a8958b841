/*
 * A Find dialog: C1FindTextForm holds the search text, match options and direction, and FindDialog
 * wraps one such form as a CommonDialog whose public properties pass through to the form's
 * internal ones. The dialog runs either modally, through RunDialog and ShowDialog, or modelessly
 * through Show(parent). In modeless mode Find Next calls back into FindDialog, which raises
 * FindRequest, and closing only hides the form so its state survives. Both FindDialog constructors
 * set the form's OwnerDialog, which is the link the callback needs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1PrintPreview
{
	public class C1FindTextForm : Form
	{
		protected System.Windows.Forms.Label m_lblFind;
		protected System.Windows.Forms.CheckBox m_chkWholeWord;
		protected System.Windows.Forms.CheckBox m_chkMatchCase;
		protected System.Windows.Forms.GroupBox m_grpDirection;
		protected System.Windows.Forms.RadioButton m_rbtnSearchUp;
		protected System.Windows.Forms.RadioButton m_rbtnSearchDown;
		protected System.Windows.Forms.ComboBox m_cmbFindWhat;
		protected System.Windows.Forms.Button m_btnFindNext;
		protected System.Windows.Forms.Button m_btnCancel;

		/// <summary>
		/// Set by the FindDialog constructors; while it is null, Find Next raises no event.
		/// </summary>
		private FindDialog _ownerDialog = null;

		public C1FindTextForm()
		{
			InitializeComponent();

			// Comes after InitializeComponent because it works on the controls created there.
			PrintPreview.Util.Localization.C1Localizer.LocalizeControl(this, null);
		}

		void InitializeComponent()
		{
			m_btnCancel = new System.Windows.Forms.Button();
			m_lblFind = new System.Windows.Forms.Label();
			m_grpDirection = new System.Windows.Forms.GroupBox();
			m_rbtnSearchDown = new System.Windows.Forms.RadioButton();
			m_rbtnSearchUp = new System.Windows.Forms.RadioButton();
			m_btnFindNext = new System.Windows.Forms.Button();
			m_chkWholeWord = new System.Windows.Forms.CheckBox();
			m_cmbFindWhat = new System.Windows.Forms.ComboBox();
			m_chkMatchCase = new System.Windows.Forms.CheckBox();
			m_grpDirection.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_btnCancel
			// 
			m_btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			m_btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			m_btnCancel.Location = new System.Drawing.Point(336, 40);
			m_btnCancel.Name = "m_btnCancel";
			m_btnCancel.TabIndex = 70;
			m_btnCancel.Text = "C&ancel";
			m_btnCancel.Click += new System.EventHandler(m_btnClose_Click);
			// 
			// m_lblFind
			// 
			this.m_lblFind.AccessibleName = "";
			this.m_lblFind.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblFind.Location = new System.Drawing.Point(8, 11);
			this.m_lblFind.Name = "m_lblFind";
			this.m_lblFind.Size = new System.Drawing.Size(72, 16);
			this.m_lblFind.TabIndex = 10;
			this.m_lblFind.Text = "Find wha&t:";
			// 
			// m_grpDirection
			// 
			this.m_grpDirection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_grpDirection.Controls.Add(this.m_rbtnSearchDown);
			this.m_grpDirection.Controls.Add(this.m_rbtnSearchUp);
			this.m_grpDirection.Location = new System.Drawing.Point(176, 32);
			this.m_grpDirection.Name = "m_grpDirection";
			this.m_grpDirection.Size = new System.Drawing.Size(144, 48);
			this.m_grpDirection.TabIndex = 50;
			this.m_grpDirection.TabStop = false;
			this.m_grpDirection.Text = "Direction";
			// 
			// m_rbtnSearchDown
			// 
			this.m_rbtnSearchDown.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.m_rbtnSearchDown.Checked = true;
			this.m_rbtnSearchDown.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_rbtnSearchDown.Location = new System.Drawing.Point(81, 16);
			this.m_rbtnSearchDown.Name = "m_rbtnSearchDown";
			this.m_rbtnSearchDown.Size = new System.Drawing.Size(55, 24);
			this.m_rbtnSearchDown.TabIndex = 52;
			this.m_rbtnSearchDown.TabStop = true;
			this.m_rbtnSearchDown.Text = "&Down";
			// 
			// m_rbtnSearchUp
			// 
			this.m_rbtnSearchUp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_rbtnSearchUp.Location = new System.Drawing.Point(11, 16);
			this.m_rbtnSearchUp.Name = "m_rbtnSearchUp";
			this.m_rbtnSearchUp.Size = new System.Drawing.Size(55, 24);
			this.m_rbtnSearchUp.TabIndex = 51;
			this.m_rbtnSearchUp.Text = "&Up";
			// 
			// m_btnFindNext
			// 
			this.m_btnFindNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnFindNext.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnFindNext.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnFindNext.Location = new System.Drawing.Point(336, 8);
			this.m_btnFindNext.Name = "m_btnFindNext";
			this.m_btnFindNext.TabIndex = 60;
			this.m_btnFindNext.Text = "&Find Next";
			this.m_btnFindNext.Click += new System.EventHandler(this.m_btnFindNext_Click);
			// 
			// m_chkWholeWord
			// 
			this.m_chkWholeWord.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_chkWholeWord.Location = new System.Drawing.Point(8, 40);
			this.m_chkWholeWord.Name = "m_chkWholeWord";
			this.m_chkWholeWord.Size = new System.Drawing.Size(144, 16);
			this.m_chkWholeWord.TabIndex = 30;
			this.m_chkWholeWord.Text = "Match &whole words";
			// 
			// m_cmbFindWhat
			// 
			this.m_cmbFindWhat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_cmbFindWhat.DropDownWidth = 216;
			this.m_cmbFindWhat.ItemHeight = 13;
			this.m_cmbFindWhat.Location = new System.Drawing.Point(80, 7);
			this.m_cmbFindWhat.Name = "m_cmbFindWhat";
			this.m_cmbFindWhat.Size = new System.Drawing.Size(240, 21);
			this.m_cmbFindWhat.TabIndex = 20;
			// 
			// m_chkMatchCase
			// 
			this.m_chkMatchCase.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_chkMatchCase.Location = new System.Drawing.Point(8, 64);
			this.m_chkMatchCase.Name = "m_chkMatchCase";
			this.m_chkMatchCase.Size = new System.Drawing.Size(144, 16);
			this.m_chkMatchCase.TabIndex = 40;
			this.m_chkMatchCase.Text = "Match &case";
			// 
			// C1FindTextForm
			// 
			this.AcceptButton = this.m_btnFindNext;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(418, 87);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnFindNext);
			this.Controls.Add(this.m_cmbFindWhat);
			this.Controls.Add(this.m_grpDirection);
			this.Controls.Add(this.m_chkMatchCase);
			this.Controls.Add(this.m_chkWholeWord);
			this.Controls.Add(this.m_lblFind);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "C1FindTextForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Find";
			m_grpDirection.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Moves the entered text to the top of the history, so items [a, b, c] with "b" typed
		/// become [b, a, c]. Empty text is not recorded. In modal mode this button's
		/// DialogResult.OK ends ShowDialog instead of raising the event.
		/// </summary>
		void m_btnFindNext_Click(object sender, System.EventArgs e)
		{
			// add to history
			if (m_cmbFindWhat.Text != "")
			{
				// The text is kept here and written back after the insert, since editing Items can
				// change the combo's displayed text.
				string s = m_cmbFindWhat.Text;
				// FindStringExact ignores case, so typing "report" replaces an earlier "Report"
				// entry rather than adding a second one.
				int indx = m_cmbFindWhat.FindStringExact(m_cmbFindWhat.Text);
				if (indx != -1)
					m_cmbFindWhat.Items.RemoveAt(indx);

				m_cmbFindWhat.Items.Insert(0, s);
				m_cmbFindWhat.Text = s;
			}

			// call OnFindRequest event
			if (!Modal && OwnerDialog != null)
			{
				OwnerDialog.OnFindRequest();
			}
		}

		public FindDialog OwnerDialog
		{
			get { return _ownerDialog; }
			set { _ownerDialog = value; }
		}
		
		/// <summary>
		/// In modal mode the button's DialogResult.Cancel closes ShowDialog, so only the modeless
		/// case needs handling here.
		/// </summary>
		private void m_btnClose_Click(object sender, System.EventArgs e)
		{
			if (!Modal)
			{
				Hide();
			}
		}

		/// <summary>
		/// Every modeless close, including the title bar button, becomes a hide; a modal close ends
		/// ShowDialog, which also only hides. The form held by FindDialog
		/// is never disposed this way and keeps its history and options.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			base.OnClosing(e);
			if (!Modal)
			{
				e.Cancel = true;
				Hide();
			}
		}

		#region internal access properties

		/// <summary>
		/// These properties are the only route FindDialog uses to read and set the form's controls.
		/// </summary>
		internal string SearchText
		{
			get { return m_cmbFindWhat.Text; }
			set { m_cmbFindWhat.Text = value; }
		}

		internal bool WholeWordChecked
		{
			get { return m_chkWholeWord.Checked; }
			set { m_chkWholeWord.Checked = value; }
		}

		internal bool MatchCaseChecked
		{
			get { return m_chkMatchCase.Checked; }
			set { m_chkMatchCase.Checked = value; }
		}

		internal bool SearchDownChecked
		{
			get { return m_rbtnSearchDown.Checked; }
			// Checking Up unchecks Down, because both radio buttons share the direction group box.
			set
			{
				if (value)
				{
					m_rbtnSearchDown.Checked = true;
				}
				else
				{
					m_rbtnSearchUp.Checked = true;
				}
			}
		}

		internal bool WholeWordEnabled
		{
			get { return m_chkWholeWord.Enabled; }
			set { m_chkWholeWord.Enabled = value; }
		}

		internal bool MatchCaseEnabled
		{
			get { return m_chkMatchCase.Enabled; }
			set { m_chkMatchCase.Enabled = value; }
		}

		internal bool DirectionEnabled
		{
			get { return m_grpDirection.Enabled; }
			set { m_grpDirection.Enabled = value; }
		}

		#endregion
	}

	#region FindDialog

	[ToolboxItem(false)]
	public class FindDialog : CommonDialog
	{
		#region private Fields

		private Form m_owner = null;
		/// <summary>
		/// Created once for each FindDialog and reused by every show, so the history and options
		/// carry over.
		/// </summary>
		private readonly C1FindTextForm m_finder = null;
		private System.EventHandler _findRequestEvent = null;

		#endregion

		#region constructor

		public FindDialog()
			: base()
		{
			// create thr actual dialog form
			m_finder = new C1FindTextForm();
			m_finder.OwnerDialog = this;
		}

		/// <summary>
		/// Throws ArgumentException if the named type is not C1FindTextForm or a subclass of it. A
		/// name that resolves to null fails the same check, because IsAssignableFrom(null) returns
		/// false.
		/// </summary>
		public FindDialog(string findTextFormClassName)
			: base()
		{
			string invalidMessage = PrintPreview.Util.Localization.C1Localizer.GetString("{0} must inherit from {1}.");
			string creationMessage = PrintPreview.Util.Localization.C1Localizer.GetString("Could not create {0} of type {1}.");
			string findTextFormString = PrintPreview.Util.Localization.C1Localizer.GetString("FindText form class");
			string findTextFormClass = PrintPreview.Util.Localization.C1Localizer.GetString("FindText form");

			// create thr actual dialog form
			Type findTextFormType = C1.Util.FindTypeByName.Find(findTextFormClassName);
			if (!typeof(C1FindTextForm).IsAssignableFrom(findTextFormType))
				throw new ArgumentException(string.Format(invalidMessage, findTextFormString,
					typeof(C1FindTextForm).FullName));
			m_finder = Activator.CreateInstance(findTextFormType) as C1FindTextForm;
			if (m_finder == null)
				throw new ArgumentException(string.Format(creationMessage, findTextFormClass,
					findTextFormType.FullName));
			m_finder.OwnerDialog = this;
		}
		#endregion

		#region override CommonDialog members:

		/// <summary>
		/// Left empty, so Reset keeps the current text and options.
		/// </summary>
		public override void Reset()
		{
		}

		#endregion

		#region public properties delegated to m_finder

		public string Text
		{
			get { return m_finder.SearchText; }
			set { m_finder.SearchText = value; }
		}

		public bool WholeWord
		{
			get { return m_finder.WholeWordChecked; }
			set { m_finder.WholeWordChecked = value; }
		}

		public bool MatchCase
		{
			get { return m_finder.MatchCaseChecked; }
			set { m_finder.MatchCaseChecked = value; }
		}

		public bool SearchDown
		{
			get { return m_finder.SearchDownChecked; }
			set { m_finder.SearchDownChecked = value; }
		}

		// replaced by SearchDown, kept for compatibility
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use the SearchDown property instead.")]
		public bool FindDown
		{
			get { return m_finder.SearchDownChecked; }
			set { m_finder.SearchDownChecked = value; }
		}

		public bool AllowWholeWord
		{
			get { return m_finder.WholeWordEnabled; }
			set { m_finder.WholeWordEnabled = value; }
		}

		public bool AllowMatchCase
		{
			get { return m_finder.MatchCaseEnabled; }
			set { m_finder.MatchCaseEnabled = value; }
		}

		public bool AllowUpDown
		{
			get { return m_finder.DirectionEnabled; }
			set { m_finder.DirectionEnabled = value; }
		}

		#endregion

		#region modeless dialog handling

		public void Show(Control parent)
		{
			// FindForm can return null, and then the form is shown without an owner. m_owner is
			// also the owner that RunDialog passes to ShowDialog later.
			m_owner = parent.FindForm();
			if (m_owner != null)
				m_finder.Owner = m_owner;
			m_finder.Show();
		}


		public void Hide()
		{
			m_finder.Hide();
		}

		#endregion

		protected override bool RunDialog(IntPtr hwndOwner)
		{
			// Ignores hwndOwner and uses m_owner, which is null until Show has been called.
			// Returns true only when the form closes with OK, through Find Next or the Enter key.
			bool result = (m_finder.ShowDialog(m_owner) == DialogResult.OK);
			return result;
		}


		public event System.EventHandler FindRequest
		{
			add { _findRequestEvent += value; }
			remove { _findRequestEvent -= value; }
		}

		/// <summary>
		/// Reached from the form's Find Next in modeless mode. Virtual, so a subclass can change
		/// how the request is raised.
		/// </summary>
		protected internal virtual void OnFindRequest()
		{
			if (_findRequestEvent != null)
				_findRequestEvent(this, new EventArgs());
		}

		private C1FindTextForm actualFindDialog
		{
			get { return m_finder; }
		}
	}

	#endregion

	#region IHandle workaround

	/// <summary>
	/// Presents a raw window handle wherever an IWin32Window is expected.
	/// </summary>
	class WindowHandleWrapper : IWin32Window
	{
		IntPtr m_handle;

		public WindowHandleWrapper(IntPtr handle)
		{
			m_handle = handle;
		}

		public System.IntPtr Handle { get { return m_handle; } }
	}

	#endregion
}
