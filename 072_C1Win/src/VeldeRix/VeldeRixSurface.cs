/*
 * Edits a two-dimensional array of doubles in a modal dialog that shows the values in a grid.
 * Single2DArrayTypeEditor starts the edit from a property grid. It takes the hole value and the
 * row and column values from a Chart3DDataSetGrid and opens FloatArray2DEditorForm. The form
 * transposes the array into object cells for Array2DEditor. Array2DEditor loads the cells into a
 * DataTable shown by a DataGrid, and cells equal to the hole value become nulls shown as "(hole)".
 * On OK the cells are read back, transposed again and returned to the property.
 */
namespace C1.Win.VeldeRix
{
	using System;
	using System.ComponentModel.Design.Serialization;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Globalization;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

    /// <summary>
    /// Grid control that holds an object[,] in a DataTable, one table row per first-index value and
    /// one column per second-index value. Cells equal to m_hole are stored as DBNull and converted
    /// back when read.
    /// </summary>
    class Array2DEditor : UserControl
	{
		private DataGrid dataGrid1;

		internal void AcceptChanges()
		{
			dataTable.AcceptChanges();
		}

		/// <summary>
		/// Turning this on or off rebuilds the grid's table style. When on, the headers come from
		/// m_cols and the row labels from m_rows. When off, they read ColumnN and RowN. Setting the
		/// current value again does nothing.
		/// </summary>
		public bool ShowValues
		{
			get 
			{
				return m_values;
			}
			set 
			{
				if(m_values != value)
				{
				 m_values = value;
                 dataGrid1.TableStyles.Clear();
				
				 DataGridTableStyle ts1 = new DataGridTableStyle();
                 ts1.AllowSorting = false;
                 ts1.RowHeaderWidth = 60;
                 ts1.RowHeadersVisible = true;
                 for(int i=0; i<dataTable.Columns.Count; i++)
				 {
					 // Columns are renamed to ColumnN here whatever name setData gave them, so
					 // each new style's MappingName always matches its table column.
					 dataTable.Columns[i].ColumnName = string.Format(CultureInfo.CurrentCulture, "Column{0}", i);
					 
					 ValidatedTextColumn TextCol = new ValidatedTextColumn();
					 // A missing or short m_cols array falls back to the generic name for the
					 // columns it does not cover.
					 if(m_values && m_cols != null && i<m_cols.Length)
						 TextCol.HeaderText = m_cols[i].ToString();
					 else
						TextCol.HeaderText = dataTable.Columns[i].ColumnName;
					 
					 TextCol.MappingName = dataTable.Columns[i].ColumnName;
					 TextCol.NullText = "(hole)";
					 TextCol.TextValidate += new EventHandler(OnTextboxValidate);
					 ts1.GridColumnStyles.Add(TextCol);
				 }
				 dataGrid1.TableStyles.Add(ts1);
				 this.Refresh();
				}
			}
		}

		public object[] Columns
		{
			set 
			{
				m_cols = value;
			}
		}

		public object[] Rows
		{
			set 
			{
				m_rows = value;
			}
		}

		private System.ComponentModel.Container components = null;
		private DataTable dataTable = new DataTable();

		private object[] m_cols = null;
		private object[] m_rows = null;
		private bool m_values = true;

		/// <summary>
		/// Hole marker. setData compares each cell against it, so it must be set before DataArray
		/// is assigned.
		/// </summary>
		internal object m_hole = 0.0;

		public Array2DEditor()
		{
			 InitializeComponent();
			 // Binding the grid to the table early lets the grid paint even before setData has
			 // run.
			 dataGrid1.DataSource = dataTable;
			 dataTable.Locale = System.Globalization.CultureInfo.InvariantCulture;

            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				dataTable.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.dataGrid1=new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid1
			// 
			this.dataGrid1.AllowNavigation=false;
			this.dataGrid1.AllowSorting=false;
			this.dataGrid1.CaptionVisible=false;
			this.dataGrid1.DataMember="";
			this.dataGrid1.Dock=System.Windows.Forms.DockStyle.Fill;
			this.dataGrid1.FlatMode=true;
			this.dataGrid1.HeaderForeColor=System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Name="dataGrid1";
			this.dataGrid1.ParentRowsVisible=false;
			this.dataGrid1.PreferredColumnWidth=80;
			this.dataGrid1.PreferredRowHeight=0;
			this.dataGrid1.RowHeaderWidth=80;
			this.dataGrid1.Size=new System.Drawing.Size(392, 248);
			this.dataGrid1.TabIndex=0;
			this.dataGrid1.Paint+=new System.Windows.Forms.PaintEventHandler(this.dataGrid1_Paint);
			// 
			// Array2DEditor
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.dataGrid1});
			this.Name="Array2DEditor";
			this.Size=new System.Drawing.Size(392, 248);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		// ----------------------------------------------------------
		// --- exposed property
		// ----------------------------------------------------------
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object[,] DataArray
		{
			// Returns a new object[rows, columns] copy, with holes restored as m_hole.
			get
			{
				return getData();
			}
			set
			{
				setData(value);
			}
		}
		// ----------------------------------------------------------
		// --- private methods
		// ----------------------------------------------------------
		/// <summary>
		/// Get the data from the dataTable in Object[,] form rows x columns
		/// </summary>
		private object[,] getData()
		{
			// Commits pending grid edits so that the row values read below include them.
			dataTable.AcceptChanges();
			object[,] data = (object[,])Array.CreateInstance(
				typeof(object), dataTable.Rows.Count, dataTable.Columns.Count);
			
			for(int i=0; i<dataTable.Rows.Count; i++)
			{
				for(int j=0; j<dataTable.Columns.Count; j++)
				{
					object result = dataTable.Rows[i].ItemArray[j];
					// Null cells come from hole input or from cells the user emptied, and both
					// come back as m_hole.
					if(result is DBNull)
						data[i,j] = m_hole;
					else 
						data[i, j] = result;
				}
			}
			return data;
		}
		/// <summary>
		/// Set the data for the form from a Object[rows, cols] (Cartesian product as follows:
		/// data[i,j] corresponds to value[i]x[j])
		/// </summary>
		private void setData(object[,] data)
		{
			// A null or empty array leaves the current table and style untouched.
			if(data == null || data.Length == 0)
				return;

			// Detaches the grid while the columns are replaced, and reattaches it once the table
			// and its new style are ready.
			dataGrid1.DataSource = null;
				
			dataTable.Columns.Clear();
			dataTable.Clear();

			int valueRows = data.GetLength(0);
			int valueCols = data.GetLength(1);

			DataColumn[] cols = (DataColumn[])Array.CreateInstance(typeof(DataColumn), valueCols);

			DataGridTableStyle ts1 = new DataGridTableStyle();
			ts1.AllowSorting = false;
			ts1.RowHeaderWidth = 60;
            ts1.RowHeadersVisible = true;
			
			for(int j=0; j<valueCols; j++)
			{
				cols[j] = new DataColumn();
				// Each column's type comes from its first-row value, so every cell in a column
				// must be of that type.
				cols[j].DataType = data[0,j].GetType();

				// When ShowValues is on, the table columns take the m_cols names. Toggling
				// ShowValues later renames them to ColumnN.
				if(m_values && m_cols != null && j<m_cols.Length)
					cols[j].ColumnName = m_cols[j].ToString();
				else
					cols[j].ColumnName = string.Format(CultureInfo.CurrentCulture, "Column{0}", j);

				ValidatedTextColumn TextCol = new ValidatedTextColumn();
				TextCol.HeaderText = cols[j].ColumnName;
				TextCol.MappingName = cols[j].ColumnName;
				TextCol.NullText = "(hole)";
				TextCol.TextValidate += new EventHandler(OnTextboxValidate);
				ts1.GridColumnStyles.Add(TextCol);
			}
			dataTable.Columns.AddRange(cols);

			dataTable.BeginLoadData();	// BeginLoadData provides a better performance with DataTable

			// Now after I add the columns, I can populate the data gradually
			for(int j=0; j<valueRows; j++)
			{

				object[] drow = (object[])Array.CreateInstance(typeof(object), valueCols);
				for(int k=0; k<valueCols; k++)
				{
					// Compares boxed values by value, so a double cell equal to the double hole is
					// stored as DBNull and shown as the NullText "(hole)".
					if(object.Equals(data[j, k], m_hole))
						drow[k] = DBNull.Value;
					else drow[k] = data[j, k]; 
				}
				// The table has no primary key, so each call appends a new row and accepts it as
				// unchanged.
				dataTable.LoadDataRow(drow, true);
			}
			
			dataTable.EndLoadData();
			
			// Disable adding or deleting rows
			dataTable.DefaultView.AllowNew = false;
			// The array shape is fixed, so the grid's view cannot add or remove rows.
			dataTable.DefaultView.AllowDelete = false;
			
			dataGrid1.DataSource = dataTable;
			dataGrid1.TableStyles.Clear();
			dataGrid1.TableStyles.Add(ts1);
		}

		/// <summary>
		/// Draws row labels into the row headers. The hit test at x = 20 on each row's top edge
		/// skips rows whose header is not on screen, for example rows scrolled out of view.
		/// </summary>
		private void dataGrid1_Paint(object sender, PaintEventArgs e)
		{
			// Draw the row names
			if(dataGrid1.DataSource == null || dataTable.Rows.Count == 0)
				return;

			int CELL_LEFT_OFFSET = 20;
			SolidBrush b = new SolidBrush(dataGrid1.HeaderForeColor);

			for(int i=0; i<dataTable.Rows.Count; i++)
			{
				Rectangle CellBounds = dataGrid1.GetCellBounds(i, 0);
				int y = CellBounds.Y;
				DataGrid.HitTestInfo hTest = dataGrid1.HitTest(CELL_LEFT_OFFSET, y);
				if(hTest.Type == DataGrid.HitTestType.RowHeader)
				{
					if(m_values && m_rows != null && i<m_rows.Length)
						e.Graphics.DrawString(m_rows[i].ToString(), dataGrid1.HeaderFont, b, CELL_LEFT_OFFSET, y);
					else 
						e.Graphics.DrawString("Row" + 
							i.ToString(System.Globalization.CultureInfo.CurrentCulture),
							dataGrid1.HeaderFont, b, 
							CELL_LEFT_OFFSET, y);
				}
			}
			b.Dispose();
		}

		/// <summary>
		/// Replaces an empty or whitespace-only entry with the NullText "(hole)" before the column
		/// commits the edit, so a cleared cell is treated as a hole.
		/// </summary>
		private void OnTextboxValidate(object sender, EventArgs e)
		{
			// I want to automatically insert the hole text in cells
			// when nothing is inserted into the cell

			ValidatedTextColumn column = (ValidatedTextColumn)sender;
			TextBox tb = column.TextBox;
			string text = tb.Text.Trim();
			
			if(text == "")
			{
				// null string
				tb.Text = "(hole)";
			}
		}

		/// <summary>
		/// Text column that raises TextValidate just before committing an edit. This lets the owner
		/// rewrite the edit box text first.
		/// </summary>
		internal class ValidatedTextColumn : System.Windows.Forms.DataGridTextBoxColumn
		{
			public event EventHandler TextValidate;
			protected override bool Commit(CurrencyManager cm, int row) 
			{
				if(TextValidate != null)
					TextValidate(this, EventArgs.Empty);
				return base.Commit(cm, row);
			}
		}

	}

	/// <summary>
	/// Modal dialog around Array2DEditor. It stores the input transposed, so a double[2,3] appears
	/// as 3 grid rows by 2 columns, and Data transposes the grid back to double[2,3].
	/// </summary>
	class FloatArray2DEditorForm : Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Array2DEditor array2DEditor1;
		private object[,] m_data = null;
		private System.Windows.Forms.Label Info;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton rbCol;
		private System.Windows.Forms.RadioButton rbValues;


		/// <summary>
		/// Boxes each double into an object array for the editor's header names. Null clears the
		/// names.
		/// </summary>
		public double[] Columns
		{
			set 
			{
				if(value != null)
				{
					object[] newValue = (object[])Array.CreateInstance(typeof(object), value.Length);
					for(int i=0; i<value.Length; i++)
						newValue[i] = value[i];
					array2DEditor1.Columns = newValue;
				}
				else 
					array2DEditor1.Columns = null;
			}
		}

		public double[] Rows
		{
			set
			{
				if(value != null)
				{
					object[] newValue = (object[])Array.CreateInstance(typeof(object), value.Length);
					for(int i=0; i<value.Length; i++)
						newValue[i] = value[i];
					array2DEditor1.Rows = newValue;
				}
				else
					array2DEditor1.Rows = null;
			}
		}

		public double[,] Data
		{
			get
			{
				// Data returns null until an array has been assigned.
				if(m_data == null)
					return null;

				m_data = array2DEditor1.DataArray;
				int valueCols = m_data.GetLength(1);
				int valueRows = m_data.GetLength(0);
				// Grid rows become the second index again. For example, a 3x2 grid gives
				// double[2,3]. The cast requires every cell, holes included, to be a boxed double.
				double[,] dataDoubled = (double[,])Array.CreateInstance(typeof(double), valueCols,valueRows);
				for(int j=0; j<valueCols; j++)
				{
					for(int i=0; i<valueRows; i++)
					{
						dataDoubled[j,i] = (double)m_data[i,j];
					}
				}
				return dataDoubled;
			}
			set 
			{
				if(value == null)
					return;

				int valueCols = value.GetLength(1);
				int valueRows = value.GetLength(0);

				// Transposes the input: value[i,j] is stored at m_data[j,i].
				m_data = (object[,])Array.CreateInstance(typeof(object), valueCols,valueRows );
				for(int j=0; j<valueCols; j++)
				{
					for(int i=0; i<valueRows; i++)
					{
						m_data[j,i] = value[i,j];
					}
				}
			}
		}


		public FloatArray2DEditorForm(double[,] _data, double hole)
		{
			InitializeComponent();
			C1.Util.Localization.Localizer.AT(this, components);
			
			// The hole must be in place before OnLoad hands m_data to the editor.
			array2DEditor1.m_hole = hole;

			this.Data = _data;
			
			// The label reports the transposed shape. For example, input double[2,3] shows
			// "Columns: 2  Rows: 3".
			if(m_data != null)
				Info.Text = string.Format(CultureInfo.CurrentCulture, "Columns: {1}  Rows: {0}", m_data.GetLength(0), m_data.GetLength(1));

			// Raises CheckedChanged, which sets ShowValues to false, so the dialog opens with
			// generic ColumnN and RowN headers.
			rbCol.Checked = true;
		}


		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.array2DEditor1 = new C1.Win.VeldeRix.Array2DEditor();
            this.Info = new System.Windows.Forms.Label();
            this.rbCol = new System.Windows.Forms.RadioButton();
            this.rbValues = new System.Windows.Forms.RadioButton();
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
            // rbCol
            // 
            this.rbCol.Location = new System.Drawing.Point(168, 12);
            this.rbCol.Name = "rbCol";
            this.rbCol.Size = new System.Drawing.Size(72, 16);
            this.rbCol.TabIndex = 4;
            this.rbCol.Text = "Col/Row";
            this.rbCol.CheckedChanged += new System.EventHandler(this.rbValues_CheckedChanged);
            // 
            // rbValues
            // 
            this.rbValues.Location = new System.Drawing.Point(256, 12);
            this.rbValues.Name = "rbValues";
            this.rbValues.Size = new System.Drawing.Size(64, 16);
            this.rbValues.TabIndex = 5;
            this.rbValues.Text = "Values";
            this.rbValues.CheckedChanged += new System.EventHandler(this.rbValues_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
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
            this.AcceptButton = this.buttonOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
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
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Single [,] Array Editor";
            this.TopMost = true;
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		private void setAnchors()
		{
			buttonCancel.Anchor = AnchorStyles.Right | AnchorStyles.Top;
			buttonOk.Anchor = AnchorStyles.Right | AnchorStyles.Top; 
			groupBox1.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			array2DEditor1.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
		}

		#endregion

		protected override void OnLoad(EventArgs e)
		{
			setAnchors();
			// The grid is filled only here, after the constructor has set the hole, the headers
			// and m_data.
			if(m_data != null)
				array2DEditor1.DataArray = m_data;

			base.OnLoad(e);
		}
		
		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			// Commits pending grid edits before the dialog closes with the OK result set on the
			// button.
			array2DEditor1.AcceptChanges();
			Close();
		}

		/// <summary>
		/// Both radio buttons share this handler. It reads rbValues alone, so the second call from
		/// a pair toggle makes no change.
		/// </summary>
		private void rbValues_CheckedChanged(object sender, EventArgs e)
		{
			array2DEditor1.ShowValues = rbValues.Checked;
		}


	}

	class Single2DArrayTypeEditor : UITypeEditor
	{
		IWindowsFormsEditorService edSvc = null;

		public Single2DArrayTypeEditor()
		{
		}

		/// <summary>
		/// Offers the modal dialog only when an object is being edited.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if(context != null && context.Instance != null)
				return UITypeEditorEditStyle.Modal;

			return base.GetEditStyle(context);
		}

		/// <summary>
		/// Returns the original value unchanged when a service is missing, the array is null or the
		/// dialog is cancelled.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(context != null  && context.Instance != null && provider != null) 
			{
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc != null) 
				{
					double[,] newValue = (double[,])value;
					if(newValue != null)
					{
						// The edited object may be the grid data set itself, or a Chart3DData
						// whose Set is one.
						Chart3DDataSetGrid setGrid = context.Instance as Chart3DDataSetGrid;
						Chart3DData _3dData = context.Instance as Chart3DData;
						if(_3dData != null)
							setGrid = _3dData.Set as Chart3DDataSetGrid;

						// Without a grid data set, float.MaxValue serves as the hole value.
						double hole = setGrid != null? setGrid.Hole : float.MaxValue;
						FloatArray2DEditorForm f = new FloatArray2DEditorForm(newValue, hole);
						// add column names and row names
						if(setGrid != null)
						{
							f.Columns = setGrid.GetColumnValues();
							f.Rows = setGrid.GetRowValues();
						}

						// Only an OK result replaces the value and notifies the designer that the
						// component changed.
						if (DialogResult.OK == edSvc.ShowDialog(f)) 
						{
							value = f.Data;
							context.OnComponentChanged();
						}
					}
				}
			}
			return value;
		}
	}

}
