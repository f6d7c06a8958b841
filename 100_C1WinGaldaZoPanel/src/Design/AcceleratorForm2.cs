/*
 * A design-time dialog for reviewing and repairing keyboard accelerators on a GaldaZoPanel's
 * button-like items. Each sited item is listed in a grid alongside its text and derived
 * accelerator key. The constructor takes a single snapshot of accelerators used elsewhere on the
 * form. UpdateRows copies that snapshot and walks the rows in order, so the first row to claim a
 * key keeps it and any later row claiming it gets a column error. The Clear, Fix and Add Missing
 * buttons edit the Text column and then rerun UpdateRows. Only OK writes the edited texts back to
 * the components.
 */
#region Using

using System;
using System.Data;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

using C1.Win.GaldaZoPanel;
using C1.Win.GaldaZoPanel.Localization;

#endregion

namespace C1.Win.GaldaZoPanel.Design
{
	// form for accelerators fixing/updating
	internal class AcceleratorForm2 : Form
	{
		#region 'fields'
		//-----------------------------------------------------------------------------
		private GaldaZoPanel _input;
		/// <summary>
		/// Grid data source with one row per listed item; the Accelerator column is always
		/// recomputed from Text by UpdateRows, never edited directly.
		/// </summary>
		private DataTable _dtTbl;
		/// <summary>
		/// Accelerators found elsewhere on the form, read once in the constructor and only read
		/// afterwards; every method that adds keys works on a copy.
		/// </summary>
		private InputUtil.AcceleratorTable _html;

		/// <summary>
		/// Column names; code also indexes rows by the literal "Component", which must stay equal
		/// to _sColComponent.
		/// </summary>
		const string _sColOrder = "Order"; // name
		const string _sColComponent = "Component";
		const string _sColType = "Type";
		const string _sColText = "Text";
		const string _sColAccel = "Accelerator";
		private IContainer components;
		private Button _btnClear;
		private Button _btnFix;
		private Button _btnOK;
		private Button _btnCancel;
		private DataGridView dataGridView1;
		private Label label1;
		private Button _btnAddMissing;
		private Label _lblUsed;

		//-----------------------------------------------------------------------------
		#endregion

		#region 'ctors'
		//-----------------------------------------------------------------------------
		public AcceleratorForm2(GaldaZoPanel input)
		{
			Font = SystemFonts.MessageBoxFont;
			// initialize controls
			InitializeComponent();

			_btnClear.Text = Strings.AcceleratorForm.ClearAll;
			_btnFix.Text = Strings.AcceleratorForm.FixDuplicates;
			_btnOK.Text = Strings.AcceleratorForm.OK;
			_btnCancel.Text = Strings.AcceleratorForm.Cancel;
			label1.Text = Strings.AcceleratorForm.ComponentsAndAccelerators;
			_btnAddMissing.Text = Strings.AcceleratorForm.AddMissing;
			_lblUsed.Text = Strings.AcceleratorForm.AcceleratorsInUse;
			Text = Strings.AcceleratorForm.CheckAccelerators;

			// _input must be set before FillInput, and _html before FillLabel and UpdateRows,
			// which both read it.
			_input = input;
			_html = InputUtil.GetFormAccelerators(input, true);
			// fill in used accelerators label
			FillLabel();
			// fill in data
			_dtTbl = FillInput();
			// fill in rows statuses
			UpdateRows();
			// set data source
			dataGridView1.DataSource = _dtTbl;
			// subscribe to events
			dataGridView1.CellEndEdit += new DataGridViewCellEventHandler(dataGridView1_CellEndEdit);
			// Columns are generated from the data table once DataSource is assigned, so this loop
			// must follow it; Text is the only editable column.
			foreach (DataGridViewColumn c in dataGridView1.Columns)
			{
				if (c.Name == _sColOrder)
				{
					c.ReadOnly = true;
					c.HeaderText = Strings.Misc.Order;
					c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
					c.Width = 50;
				}
				else if (c.Name == _sColComponent)
				{
					c.ReadOnly = true;
					c.HeaderText = Strings.Misc.Component;
					c.Width = 107;
				}
				else if (c.Name == _sColType)
				{
					c.ReadOnly = true;
					c.HeaderText = Strings.Misc.Type;
					c.Width = 107;
				}
				else if (c.Name == _sColText)
				{
					c.HeaderText = Strings.Misc.Text;
					c.Width = 199;
				}
				else if (c.Name == _sColAccel)
				{
					c.ReadOnly = true;
					c.HeaderText = Strings.Misc.Accelerator;
					c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
					c.Width = 75;
				}
			}
		}
		//-----------------------------------------------------------------------------
		#endregion

		// fills in data table with input elements
		#region 'private methods'
		//-----------------------------------------------------------------------------
		private DataTable FillInput()
		{
			// initialize data table
			DataTable dtTable = new DataTable();
			// define table columns
			DataColumnCollection aColumns = dtTable.Columns;
			aColumns.Add(_sColOrder, typeof(int));
			aColumns.Add(_sColComponent, typeof(Component));
			aColumns.Add(_sColType, typeof(string));
			aColumns.Add(_sColText, typeof(string));
			aColumns.Add(_sColAccel, typeof(string));

			int iNum = 0;
			foreach (InputComponent com in _input.Items)
			{
				// Only sited items implementing IButtonBehavior are listed; iNum counts listed
				// rows from 1, so skipped items leave no gaps in Order.
				if (com is IButtonBehavior && com.Site != null)
				{
					iNum++;
					dtTable.Rows.Add(new object[] {iNum, com, com.GetType().Name, com.Text, String.Empty});
				}
			}
			return dtTable;
		}

		// updates statuses of rows
		private void UpdateRows()
		{
			// Work on a copy so keys claimed by rows during this pass never leak into the form
			// snapshot.
			InputUtil.AcceleratorTable html = new InputUtil.AcceleratorTable();
			foreach (char c in _html.Keys)
			{
				html[c] = _html[c];
			}
			int iMissingCnt = 0, iDupCnt = 0;

			foreach (DataRow r in _dtTbl.Rows)
			{
				// GetAccelerator yields (char)0 when the text has no accelerator, which counts the
				// row as missing.
				char c = InputUtil.GetAccelerator(r[_sColText] as string);
				string sErr = null;
				if (c == (char)0)
				{
					iMissingCnt++;
				}
				else if (html.ContainsKey(c))
				{
					// duplicate
					iDupCnt++;
					// The error names the holder: a Control by name and text, an InputComponent by
					// site name (or type name) and text, anything else by its string form.
					Control parent = html[c] as Control;
					if (parent != null)
					{
						sErr = String.Format(Strings.Misc.InUseByXY, parent.Name, parent.Text);
					}
					else
					{
						InputComponent ui = html[c] as InputComponent;
						if (ui != null)
						{
							sErr = String.Format(Strings.Misc.InUseByXY, 
							  ui.Site != null ? ui.Site.Name : ui.GetType().Name, 
							  ui.Text);
						}
						else
						{
							sErr = String.Format(Strings.Misc.InUseByX, html[c]);
						}
					}
				}
				else
				{
					// available
					html[c] = r["Component"] as Component;
				}
				// Example: rows "&Open" then "&Other" both yield 'O'; the first claims it, the
				// second gets an in-use error naming the first row's component. A null sErr clears
				// any earlier error.
				r[_sColAccel] = c != (char)0 ? c.ToString() : String.Empty;
				r.SetColumnError(_sColAccel, sErr);
			}

			// Clear is enabled when at least one row has an accelerator.
			_btnAddMissing.Enabled = (iMissingCnt > 0);
			_btnFix.Enabled = (iDupCnt > 0);
			_btnClear.Enabled = ((_dtTbl.Rows.Count - iMissingCnt) > 0);
		}

		// clears row's accelerator
		private void ResetAccelerator(DataRow row)
		{
			// Clearing the error here lets SetAccelerator start from a clean row when Fix re-keys
			// it.
			row[_sColText] = InputUtil.RemoveAccelerator(row[_sColText] as string);
			row[_sColAccel] = String.Empty;
			row.SetColumnError(_sColAccel, null);
		}

		/// <summary>
		/// AddAccelerator picks a key not present in html; a claimed key is added to html so later
		/// rows in the same pass cannot take it.
		/// </summary>
		private void SetAccelerator(DataRow row, InputUtil.AcceleratorTable html)
		{
			string str = row[_sColText] as string;

			bool bIsLbl = row["Component"] is InputHtmlLabel;
			// now add accelerator
			str = InputUtil.AddAccelerator(str, bIsLbl, html);

			row[_sColText] = str;
			char c = InputUtil.GetAccelerator(str);

			if (c != (char)0)
			{
				row[_sColAccel] = c.ToString();
				html[c] = row["Component"] as Component;
			}
			else
			{
				row.SetColumnError(_sColAccel, Strings.Misc.NoMoreKeysAvailable);
			}
		}

		// adds row's accelerator to the table if it has no error
		private void CheckAccelerator(DataRow row, InputUtil.AcceleratorTable html)
		{
			// Rows carrying an error (duplicates) are left out, so their keys stay free for Fix to
			// reassign.
			if (String.IsNullOrEmpty(row.GetColumnError(_sColAccel)))
			{
				// add new accelerator
				string str = row[_sColAccel] as string;
				if (!String.IsNullOrEmpty(str))
				{
					html[str[0]] = row["Component"] as Component;
				}
			}
		}

		/// <summary>
		/// Builds the working table: the form snapshot plus the accelerator of every row without an
		/// error.
		/// </summary>
		private InputUtil.AcceleratorTable FillAccelerators()
		{
			InputUtil.AcceleratorTable html = new InputUtil.AcceleratorTable();
			foreach (char c in _html.Keys)
			{
				html[c] = _html[c];
			}

			foreach (DataRow r in _dtTbl.Rows)
			{
				CheckAccelerator(r, html);
			}
			return html;
		}

		// fills in label
		private void FillLabel()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(Strings.Misc.AcceleratorsInUse);
			int iCnt = 0;
			// Lists keys in the table's enumeration order, e.g. "A, S"; with no keys the none text
			// is appended instead.
			foreach (char c in _html.Keys)
			{
				if (iCnt > 0)
				{
					sb.AppendFormat(", ");
				}
				sb.AppendFormat("{0}", c);
				iCnt++;
			}
			if (iCnt == 0)
			{
				sb.Append(Strings.Misc.NoneItem);
			}
			_lblUsed.Text = sb.ToString();
		}
		//-----------------------------------------------------------------------------
		#endregion

		#region 'event handlers'
		//-----------------------------------------------------------------------------
		private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			// Text is the only editable column, so every edit can change duplicate and missing
			// statuses.
			UpdateRows();
		}
		//-----------------------------------------------------------------------------

		// clears all accelerators
		private void _btnClear_Click(object sender, EventArgs e)
		{
			foreach (DataRow r in _dtTbl.Rows)
			{
				ResetAccelerator(r);
			}
			UpdateRows();
		}

		// fixes those with duplicated accelerators
		private void _btnFix_Click(object sender, EventArgs e)
		{
			// Each erroring row is stripped and given a key free of both the form's keys and the
			// valid rows' keys; in the example above, "&Other" becomes "Other" and then gets
			// another letter.
			InputUtil.AcceleratorTable html = FillAccelerators();
			foreach (DataRow r in _dtTbl.Rows)
			{
				if (!String.IsNullOrEmpty(r.GetColumnError(_sColAccel)))
				{
					ResetAccelerator(r);
					SetAccelerator(r, html);
				}
			}
			UpdateRows();
		}

		// adds accelerators to those rows whithout one
		private void _btnAddMissing_Click(object sender, EventArgs e)
		{
			// Rows with an empty Accelerator cell get a new key; keys assigned earlier in the loop
			// are already in html.
			InputUtil.AcceleratorTable html = FillAccelerators();
			foreach (DataRow r in _dtTbl.Rows)
			{
				string s = r[_sColAccel] as string;
				if (String.IsNullOrEmpty(s))
				{
					SetAccelerator(r, html);
				}
			}
			UpdateRows();

		}

		// updates input elements
		private void _btnOK_Click(object sender, EventArgs e)
		{
			foreach (DataRow r in _dtTbl.Rows)
			{
				InputComponent ui = r["Component"] as InputComponent;
				// FillInput only adds InputComponent items, so ui is set; the column name doubles
				// as the property name "Text".
				PropertyDescriptor pd = TypeDescriptor.GetProperties(ui).Find(_sColText, false);
				if (pd != null)
				{
					pd.SetValue(ui, r[_sColText] as string);
				}
			}
			// Assigning DialogResult closes the modal dialog.
			DialogResult = DialogResult.OK;
		}

		// closes form
		private void _btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
		//-----------------------------------------------------------------------------
		#endregion

		#region 'designer code'
		//-----------------------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			// components is never assigned in InitializeComponent, so only the base disposal does
			// work here.
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		/// <summary>
		/// The literal texts set here are replaced by localized strings in the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this._btnClear = new System.Windows.Forms.Button();
			this._btnFix = new System.Windows.Forms.Button();
			this._btnOK = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.label1 = new System.Windows.Forms.Label();
			this._btnAddMissing = new System.Windows.Forms.Button();
			this._lblUsed = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// _btnClear
			// 
			this._btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this._btnClear.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnClear.Location = new System.Drawing.Point(12, 320);
			this._btnClear.Name = "_btnClear";
			this._btnClear.Size = new System.Drawing.Size(102, 26);
			this._btnClear.TabIndex = 3;
			this._btnClear.Text = "&Clear All";
			this._btnClear.UseVisualStyleBackColor = true;
			this._btnClear.Click += new System.EventHandler(this._btnClear_Click);
			// 
			// _btnFix
			// 
			this._btnFix.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this._btnFix.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnFix.Location = new System.Drawing.Point(227, 320);
			this._btnFix.Name = "_btnFix";
			this._btnFix.Size = new System.Drawing.Size(101, 26);
			this._btnFix.TabIndex = 5;
			this._btnFix.Text = "&Fix Duplicates";
			this._btnFix.UseVisualStyleBackColor = true;
			this._btnFix.Click += new System.EventHandler(this._btnFix_Click);
			// 
			// _btnOK
			// 
			this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnOK.Location = new System.Drawing.Point(437, 320);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new System.Drawing.Size(84, 26);
			this._btnOK.TabIndex = 6;
			this._btnOK.Text = "OK";
			this._btnOK.UseVisualStyleBackColor = true;
			this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
			// 
			// _btnCancel
			// 
			this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnCancel.Location = new System.Drawing.Point(527, 320);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(84, 26);
			this._btnCancel.TabIndex = 7;
			this._btnCancel.Text = "Cancel";
			this._btnCancel.UseVisualStyleBackColor = true;
			this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.AllowUserToOrderColumns = true;
			this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.Location = new System.Drawing.Point(12, 28);
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.Size = new System.Drawing.Size(599, 245);
			this.dataGridView1.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(179, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "&Input Components and Accelerators:";
			// 
			// _btnAddMissing
			// 
			this._btnAddMissing.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this._btnAddMissing.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnAddMissing.Location = new System.Drawing.Point(120, 320);
			this._btnAddMissing.Name = "_btnAddMissing";
			this._btnAddMissing.Size = new System.Drawing.Size(101, 26);
			this._btnAddMissing.TabIndex = 4;
			this._btnAddMissing.Text = "&Add Missing";
			this._btnAddMissing.UseVisualStyleBackColor = true;
			this._btnAddMissing.Click += new System.EventHandler(this._btnAddMissing_Click);
			// 
			// _lblUsed
			// 
			this._lblUsed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._lblUsed.Location = new System.Drawing.Point(12, 278);
			this._lblUsed.Name = "_lblUsed";
			this._lblUsed.Size = new System.Drawing.Size(599, 40);
			this._lblUsed.TabIndex = 2;
			this._lblUsed.Text = "Accelerators in use elsewhere on the form: ";
			// 
			// AcceleratorForm2
			// 
			this.AcceptButton = this._btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(623, 358);
			this.Controls.Add(this._lblUsed);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.dataGridView1);
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnOK);
			this.Controls.Add(this._btnAddMissing);
			this.Controls.Add(this._btnFix);
			this.Controls.Add(this._btnClear);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(530, 240);
			this.Name = "AcceleratorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Check Keyboard Accelerators";
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		//-----------------------------------------------------------------------------
        #endregion 'designer code'
	}
}
