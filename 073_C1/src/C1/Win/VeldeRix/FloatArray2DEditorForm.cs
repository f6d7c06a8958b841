/*
 * Dialog that edits a two-dimensional array of doubles in an Array2DEditor grid. Data's setter
 * boxes the values into objData with the two dimensions swapped, and OnLoad hands objData to the
 * grid. The Ok button commits the grid's edits before closing, and Data's getter reads the grid
 * back and swaps the dimensions again so the caller gets the original shape. Two radio buttons
 * toggle the grid's ShowValues flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using C1.Win.VeldeRix;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Fixed-layout, always-on-top dialog without a control box, so it closes through Ok (Enter) or
	/// Cancel (Escape).
	/// </summary>
	internal class FloatArray2DEditorForm : System.Windows.Forms.Form
	{
		private Panel    panel1;
		private GroupBox groupBox1;
		private Button   buttonCancel;
		private Button   buttonOk;

		private Array2DEditor array2DEditor1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Label Info;
		private GroupBox groupBox2;
		private RadioButton rbCol;
		private RadioButton rbValues;
		/// <summary>
		/// Data in the grid's layout: the first index is the source column and the second the
		/// source row. It stays null when no data was given, which makes the Data getter return
		/// null.
		/// </summary>
		private object[,] objData;

		/// <summary>
		/// Boxes each double into an object array for the grid's Columns; null is passed straight
		/// through.
		/// </summary>
		public double[] Columns
		{
			set 
			{
				if (value != null)
				{
					object[] column = (object[])Array.CreateInstance(typeof(object), value.Length);
					for (int i=0; i<value.Length; ++i) column[i] = value[i];
					array2DEditor1.Columns = column;
				}
				else
					array2DEditor1.Columns = null;
			}
		}
		/// <summary>
		/// Boxes each double into an object array for the grid's Rows; null is passed straight
		/// through.
		/// </summary>
		public double[] Rows
		{
			set 
			{
				if (value != null)
				{
					object[] rows =  (object[])Array.CreateInstance(typeof(object), value.Length);
					for (int i=0; i<value.Length; ++i) rows[i] = value[i];
					array2DEditor1.Rows = rows;
				}
				else
					array2DEditor1.Rows = null;
			}
		}
		/// <summary>
		/// The setter transposes, so a value of 3 rows by 2 columns becomes an object[2, 3] in
		/// objData. A null value leaves objData unchanged.
		/// </summary>
		public double[,] Data
		{
			set
			{
				if (value != null)
				{
					int numCols = value.GetLength(1);
					int numRows = value.GetLength(0);
					objData = (object[,])Array.CreateInstance(typeof(object), numCols, numRows);
					for (int col = 0; col < numCols; ++col)
					{
						for (int row = 0; row < numRows; ++row)
						{
							objData[col, row] = value[row, col];
						}
					}
				}
			}
			get
			{
				if (objData == null)
					return null;

				// Reads the grid's current array, so the Ok commit must have run for edits to
				// appear. The loop names are swapped relative to objData: from an object[2, 3] it
				// builds a double[3, 2], restoring the source shape. Each cell must hold a boxed
				// double for the cast.
				objData = array2DEditor1.DataArray;
				int numCols = objData.GetLength(1);
				int numRows = objData.GetLength(0);
				double [,] dat = new double [numCols, numRows];
				for (int col = 0; col < numCols; ++col)
				{
					for (int row = 0; row < numRows; ++row)
					{
						dat[col, row] = (double)objData[row, col];
					}
				}
				return dat;
			}
		}
		/// <summary>
		/// The grid's nullValue is set before the data arrives, and Info shows the sizes only when
		/// data was given.
		/// </summary>
		public FloatArray2DEditorForm(double[,] dat, double nullValue)
		{
			InitializeForm();
			array2DEditor1.nullValue = nullValue;
			this.Data = dat;
			// The format items are in reverse order of the arguments, so the text names objData's
			// second dimension as columns and its first as rows.
			if (objData != null)
				this.Info.Text = string.Format(
					CultureInfo.CurrentCulture, "Columns: {1}  Rows: {0}",
					objData.GetLength(0), 
					objData.GetLength(1));
			// Checking rbCol raises CheckedChanged, which sets the grid's ShowValues to false.
			rbCol.Checked = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeForm()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.array2DEditor1 = new C1.Win.VeldeRix.Array2DEditor();
			this.Info = new System.Windows.Forms.Label();
			this.rbValues = new System.Windows.Forms.RadioButton();
			this.rbCol = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.panel1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
	 this.buttonCancel,
	 this.buttonOk});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 313);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(472, 40);
			this.panel1.TabIndex = 0;
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(384, 8);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 24);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			// 
			// buttonOk
			// 
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Location = new System.Drawing.Point(296, 8);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 24);
			this.buttonOk.TabIndex = 2;
			this.buttonOk.Text = "Ok";
			// Besides giving the OK dialog result, the click commits the grid's edits through the
			// handler.
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(16, 304);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(440, 4);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// array2DEditor1
			// 
			this.array2DEditor1.Location = new System.Drawing.Point(10, 40);
			this.array2DEditor1.Name = "array2DEditor1";
			this.array2DEditor1.Size = new System.Drawing.Size(452, 264);
			this.array2DEditor1.TabIndex = 2;
			// 
			// Info
			// 
			this.Info.Location = new System.Drawing.Point(8, 12);
			this.Info.Name = "Info";
			this.Info.Size = new System.Drawing.Size(152, 16);
			this.Info.TabIndex = 3;
			this.Info.Text = "label1";
			this.Info.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// rbValues
			// 
			this.rbValues.Location = new System.Drawing.Point(256, 12);
			this.rbValues.Name = "rbValues";
			this.rbValues.Size = new System.Drawing.Size(64, 16);
			this.rbValues.TabIndex = 5;
			this.rbValues.Text = "Values";
			this.rbValues.CheckedChanged += new System.EventHandler(this.OnShowValuesCheckedChanged);
			// 
			// rbCol
			// 
			this.rbCol.Location = new System.Drawing.Point(168, 12);
			this.rbCol.Name = "rbCol";
			this.rbCol.Size = new System.Drawing.Size(72, 16);
			this.rbCol.TabIndex = 4;
			this.rbCol.Text = "Col/Row";
			// Both radio buttons share one handler, which reads only rbValues.
			this.rbCol.CheckedChanged += new System.EventHandler(this.OnShowValuesCheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
	 this.rbValues,
	 this.rbCol,
	 this.Info});
			this.groupBox2.Location = new System.Drawing.Point(8, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(456, 34);
			this.groupBox2.TabIndex = 6;
			this.groupBox2.TabStop = false;
			// 
			// FloatArray2DEditorForm
			// 
			this.AcceptButton = (System.Windows.Forms.IButtonControl)(this.buttonOk);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = (System.Windows.Forms.IButtonControl)(this.buttonCancel);
			this.ClientSize = new System.Drawing.Size(472, 353);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
	 this.groupBox2,
	 this.array2DEditor1,
	 this.groupBox1,
	 this.panel1});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 300);
			this.Name = "FloatArray2DEditorForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Show;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Single [,] Array Editor";
			this.TopMost = true;
			this.panel1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Anchors are applied at load, after the designer layout, so resizing the dialog stretches
		/// the grid and the bottom divider while the buttons keep their offset from the right.
		/// </summary>
		private void initControl()
		{
			// anchoring
			buttonCancel.Anchor	= (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			buttonOk.Anchor		= (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			groupBox1.Anchor	= (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left
				| System.Windows.Forms.AnchorStyles.Right);
			array2DEditor1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		}

		/// <summary>
		/// Hands objData to the grid before the base raises Load; with no data the grid keeps its
		/// own contents.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			initControl();
			if (objData != null)
				array2DEditor1.DataArray = objData;
			base.OnLoad (e);
		}

		/// <summary>
		/// Commits pending cell edits before closing so that the Data getter reads them.
		/// </summary>
		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			array2DEditor1.CommitChanges();
			Close();
		}

		/// <summary>
		/// Called for both radio buttons; values are shown only while rbValues is checked.
		/// </summary>
		private void OnShowValuesCheckedChanged(object sender, EventArgs e)
		{
			array2DEditor1.ShowValues = rbValues.Checked;
		}
	}
}
