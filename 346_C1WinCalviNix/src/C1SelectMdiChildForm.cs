using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Dialog box used for selecting an mdi child window.
	/// </summary>
	public class C1SelectMdiChildForm : Form
	{
		protected ListBox m_windowsList;
		protected Button m_btnOK;
		protected Button m_btnCancel;
		private Form[] _childForms;
		private Form _selectedForm;
		#region Designer Code

		/// <summary>
		/// Constructor
		/// </summary>
		public C1SelectMdiChildForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Resource strings replace the designer's literal captions, so they must be assigned
			// after InitializeComponent.
			Text = CommandStrings.Strings.MdiWindowListTitle;
			m_btnOK.Text = CommandStrings.Strings.DialogOK;
			m_btnCancel.Text = CommandStrings.Strings.DialogCancel;
		}


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(C1SelectMdiChildForm));
			this.m_windowsList = new System.Windows.Forms.ListBox();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_windowsList
			// 
			this.m_windowsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_windowsList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_windowsList.Name = "m_windowsList";
			this.m_windowsList.Size = new System.Drawing.Size(220, 197);
			this.m_windowsList.TabIndex = 0;
			this.m_windowsList.DoubleClick += new System.EventHandler(this.m_windowsList_DoubleClick);
			this.m_windowsList.SelectedIndexChanged += new System.EventHandler(this.m_windowsList_SelectedIndexChanged);
			// 
			// m_btnOK
			// 
			this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOK.Location = new System.Drawing.Point(52, 208);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.TabIndex = 1;
			this.m_btnOK.Text = "OK";
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.Location = new System.Drawing.Point(132, 208);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 2;
			this.m_btnCancel.Text = "Cancel";
			// 
			// C1SelectMdiChildForm
			// 
			this.AcceptButton = this.m_btnOK;
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(220, 237);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_btnCancel,
																		  this.m_btnOK,
																		  this.m_windowsList});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(190, 200);
			this.Name = "C1SelectMdiChildForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select Window";
			this.ResumeLayout(false);

		}
		#endregion Designer Code

		/// <summary>
		/// Dispose all components
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		/// <summary>
		/// An array of child forms to populate the list.
		/// </summary>
		public System.Windows.Forms.Form[] ChildForms
		{
			get
			{
				return _childForms;
			}
			set
			{
				_childForms = value;
			}
		}

        /// <summary>
        /// The child form the user has selected.
        /// </summary>
        public System.Windows.Forms.Form SelectedForm
        {
            get
            {
                return _selectedForm;
            }
        }

        /// <summary>
        /// The list control that displays the child window titles.
        /// </summary>
        public System.Windows.Forms.ListBox WindowsList
        {
            get
            {
                return m_windowsList;
            }
        }

        /// <summary>
        /// The OK button.
        /// </summary>
        public System.Windows.Forms.Button ButtonOk
        {
            get
            {
                return m_btnOK;
            }
        }

        /// <summary>
        /// The cancel button.
        /// </summary>
        public System.Windows.Forms.Button ButtonCancel
        {
            get
            {
                return m_btnCancel;
            }

        }

		/// <summary>
        /// Overriden OnLoad populates the list of child windows.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(System.EventArgs e)
		{
			// add the child window titles to our list
			if (_childForms != null)
			{
				// Each entry keeps the Form itself, so the list shows Form.Text and the selection
				// maps straight back to the window.
				foreach(Form frm in _childForms)
				{
					m_windowsList.Items.Add(new WindowItem(frm));
					// see if this form is active, if it is, default select..
                    if (frm != null && frm.MdiParent != null && frm.MdiParent.ActiveMdiChild == frm)
                    {
                        _selectedForm = frm;
                        // Setting the index raises SelectedIndexChanged, which stores the same
                        // form; with several matches the last one wins.
                        m_windowsList.SelectedIndex = m_windowsList.Items.Count - 1;
                    }
				}
			}

			// The list is filled before base.OnLoad, so Load handlers already see the items and
			// the default selection.
			base.OnLoad(e);
		}

		private void m_windowsList_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-clicking acts like OK, closing with DialogResult.OK and whatever SelectedForm
			// holds then.
			m_btnOK.PerformClick();
		}

		private void m_windowsList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// With nothing selected, or an item without a form, SelectedForm goes back to null.
			WindowItem i = m_windowsList.SelectedItem as WindowItem;
			if ((i!=null) && (i.Form!=null))
			{
				_selectedForm = i.Form;
			}
			else
				_selectedForm =null;
		}
		/// <summary>
		/// WindowItem
		/// </summary>
		public class WindowItem
		{
			public System.Windows.Forms.Form Form;
			public WindowItem(System.Windows.Forms.Form f)
			{
				Form = f;
			}

			public override string ToString()
			{
				// An item with no form shows the localized "none" text in place of a title.
				return Form == null
					? CommandStrings.Strings.NoneInParen
					: Form.Text;
			}
		}
	}
}
