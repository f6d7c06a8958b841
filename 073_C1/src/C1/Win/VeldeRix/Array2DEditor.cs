using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace C1.Win.VeldeRix
{
	#region Array2DEditor

	/// <summary>
	/// The <see cref="Array2DEditor"/> presents a DataGrid for editing a two-dimensional array.
	/// </summary>
	internal class Array2DEditor : UserControl
	{
		#region DataGrid

		internal class CommitNotifyingColumn : DataGridTextBoxColumn
		{
			#region Commit event

			private EventHandler commitHandler;

			/// <summary>
			/// Add a handler that is called when the column commits its editing.
			/// </summary>
			[MethodImpl(MethodImplOptions.Synchronized)]
			public void AddCommitHandler(EventHandler handler)
			{
				commitHandler += handler;
			}

			/// <summary>
			/// Remove a handler added by AddCommitHandler.
			/// </summary>
			[MethodImpl(MethodImplOptions.Synchronized)]
			public void RemoveCommitHandler(EventHandler handler)
			{
				commitHandler -= handler;
			}

			#endregion

			// Overrides
			#region Commit column editing

			protected override bool Commit(CurrencyManager dataSource, int rowNum)
			{
				// Handlers run before the base Commit, so they can still change the edit box text
				// that gets committed.
				if (commitHandler != null)
					commitHandler(this, EventArgs.Empty);
				return base.Commit(dataSource, rowNum);
			}

			#endregion
		}

		#endregion

		#region class data

		private DataGrid dataGrid1;
		private System.ComponentModel.Container m_components;
		/// <summary>
		/// The DataTable that holds the array values.
		/// </summary>
		private DataTable dataTable = new DataTable();
		private bool edtShowValues = true;
		private object[] edtColumns;
		private object[] edtRows;
		/// <summary>
		/// The array value that is shown as an empty cell.
		/// </summary>
		internal object nullValue = 0d;
		#endregion

		#region public methods

		/// <summary>
		/// Create an instance of Array2DEditor.
		/// </summary>
		public Array2DEditor()
		{
			InitializeComponent();
			// The grid is bound before the locale is set; the table stays empty until SetData
			// replaces its columns and rows.
			dataGrid1.DataSource = dataTable;
			dataTable.Locale = CultureInfo.InvariantCulture;
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
		}
		/// <summary>
		/// Force the CurrentCell to commit its changes to the underline table's cell.
		/// </summary>
		internal void CommitChanges()
		{
			// Ends the grid's current cell edit, then accepts the table rows' pending changes.
			if (dataGrid1.DataSource != null && dataGrid1.TableStyles.Count > 0)
			{
				DataGridCell cell = dataGrid1.CurrentCell;
				GridColumnStylesCollection styles = dataGrid1.TableStyles[0].GridColumnStyles;
				if (cell.ColumnNumber >= 0 && cell.ColumnNumber < styles.Count)
					dataGrid1.EndEdit(styles[cell.ColumnNumber], cell.RowNumber, false);
				dataGrid1.BindingContext[dataGrid1.DataSource].EndCurrentEdit();
			}
			dataTable.AcceptChanges();
		}
		#endregion

		#region property metohods

		/// <summary>
		/// Set this property to false if only rows and columns are labeled
		/// with numerical indices. Otherwise, labels values will come from the corresponding
		/// property settings.
		/// </summary>
		public bool ShowValues
		{
			get 
			{ 
				return edtShowValues; 
			}
			set
			{
				if (edtShowValues != value)
				{
					edtShowValues = value;

					// Recreate DataColumn and DataGridTableStyle again.
					dataGrid1.TableStyles.Clear();
					DataGridTableStyle ts= new DataGridTableStyle();
					ts.AllowSorting = false;
					ts.RowHeaderWidth = 60;
					ts.RowHeadersVisible = true;

					// Only names and styles are rebuilt here; the column data types and rows stay
					// as SetData created them.
					for (int col=0; col<dataTable.Columns.Count; col++)
					{
						// Labels beyond the end of the Columns array fall back to "ColumnN" names,
						// and a label repeated in Columns gives a duplicate column name.
						if (edtShowValues && edtColumns!=null && col < edtColumns.Length)
							dataTable.Columns[col].ColumnName = edtColumns[col].ToString();
						else
							dataTable.Columns[col].ColumnName = String.Format(CultureInfo.CurrentCulture, "Column{0}", col); 

						CommitNotifyingColumn tbs = new CommitNotifyingColumn();
						tbs.HeaderText = dataTable.Columns[col].ColumnName;
						tbs.MappingName = dataTable.Columns[col].ColumnName;
						tbs.NullText = "(hole)";
						// Each rebuilt style gets its own handler; the old styles are dropped with
						// TableStyles.Clear.
						tbs.AddCommitHandler(new EventHandler(CheckEmptyCell)); // Due to the design of DataGrid, it will only trigger _GotFocus_ at the first time entering a cell.
						ts.GridColumnStyles.Add(tbs);					

					}
					dataGrid1.TableStyles.Add(ts);
					Refresh();
				}
			}
		}
		/// <summary>
		/// Set this property to show column header texts other than just column indices.
		/// </summary>
		public object[] Columns
		{
			set
			{
				edtColumns = value;
			}
		}
		/// <summary>
		/// Set this property to show row header texts other than just row indices.
		/// </summary>
		public object[] Rows
		{
			set
			{
				edtRows = value;
			}
		}
		#endregion
		/// <summary>
		/// Release resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( m_components != null )
					m_components.Dispose();
				dataTable.Dispose();
			}

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid1
			// 
			this.dataGrid1.AllowNavigation = false;
			this.dataGrid1.AllowSorting = false;
			this.dataGrid1.CaptionVisible = false;
			this.dataGrid1.DataMember = "";
			this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid1.FlatMode = true;
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.ParentRowsVisible = false;
			this.dataGrid1.PreferredColumnWidth = 80;
			this.dataGrid1.PreferredRowHeight = 0;
			this.dataGrid1.RowHeaderWidth = 80;
			this.dataGrid1.Size = new System.Drawing.Size(392, 248);
			this.dataGrid1.TabIndex = 0;
			this.dataGrid1.Paint += new System.Windows.Forms.PaintEventHandler(this.dataGrid1_Paint);
			// 
			// Array2DEditor
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.dataGrid1});
			this.Name = "Array2DEditor";
			this.Size = new System.Drawing.Size(392, 248);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Array Data
		/// <summary>
		/// Use this property to get and set the array data acording to an Object array, 'null' is
		/// reprented by a string--'(hole)'.
		/// If you don't want labels become part of your array data, don't show them!
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object[,] DataArray
		{
			get
			{
				return GetData();
			}
			set
			{
				SetData(value);
			}
		}
		private object[,] GetData()
		{
			// Pending edits are accepted before reading, so the returned array reflects the grid
			// as it stands.
			dataTable.AcceptChanges();
			object[,] ret = new object[dataTable.Rows.Count, dataTable.Columns.Count];
			for(int i=0; i< dataTable.Rows.Count; i++)
			{
				for (int j=0; j< dataTable.Columns.Count; j++)
				{
					object d = dataTable.Rows[i][j];
					if (d is DBNull)
						ret[i,j] = nullValue;
					else
						ret[i,j] = d;
				}
			}
			return ret;
		}
		private void SetData(object[,] inArray)
		{
			// A null or empty array leaves the previous table and grid untouched.
			if (inArray == null || inArray.Length == 0)
				return;
			// The grid is unbound while columns are rebuilt, and rebound at the end together with
			// the new table style.
			dataGrid1.DataSource = null;
			dataTable.Columns.Clear();
			dataTable.Clear();

			DataColumn[] columns;
			int rowCount = inArray.GetLength(0);
			int colCount = inArray.GetLength(1);
			columns = new DataColumn[colCount];

			DataGridTableStyle ts= new DataGridTableStyle();
			ts.AllowSorting = false;
			ts.RowHeaderWidth = 60;
			ts.RowHeadersVisible = true;
			
			for(int i=0; i<colCount; i++)
			{
				columns[i] = new DataColumn();
				// The column type comes from row 0 only, so a null in the first row throws here
				// and later rows must hold values convertible to that type.
				columns[i].DataType = inArray[0, i].GetType();

				if (edtShowValues && edtColumns!=null && i < edtColumns.Length)
					columns[i].ColumnName = edtColumns[i].ToString();
				else
					columns[i].ColumnName = String.Format(CultureInfo.CurrentCulture, "Column{0}", i); 

				CommitNotifyingColumn tbs = new CommitNotifyingColumn();
				tbs.HeaderText = columns[i].ColumnName;
				tbs.MappingName = columns[i].ColumnName;
				tbs.NullText = "(hole)";
				tbs.AddCommitHandler(new EventHandler(CheckEmptyCell)); // Due to the design of DataGrid, it will only trigger _GotFocus_ at the first time entering a cell.
				ts.GridColumnStyles.Add(tbs);
			}
			dataTable.Columns.AddRange(columns);
			dataTable.BeginLoadData();
			for (int i=0; i<rowCount; i++)
			{
				object[] aRow = new object[colCount];
				for(int j=0; j<colCount; j++)
				{
					// Any cell equal to nullValue becomes DBNull, so it shows as "(hole)"; GetData
					// maps DBNull back to nullValue, so a real 0 and a hole come back the same.
					if (Object.Equals(inArray[i,j], nullValue))
						aRow[j] = DBNull.Value;
					else
						aRow[j] = inArray[i,j];
				}
				// Passing true accepts each loaded row, so the table starts with no pending
				// changes.
				dataTable.LoadDataRow(aRow, true);
			}
			dataTable.EndLoadData();

			// Rows can be neither added nor deleted from the grid; the array keeps its original
			// shape.
			dataTable.DefaultView.AllowNew = false;
			dataTable.DefaultView.AllowDelete = false;
			dataGrid1.DataSource = dataTable;
			dataGrid1.TableStyles.Clear();
			dataGrid1.TableStyles.Add(ts);
		}
		#endregion

		private void dataGrid1_Paint(object sender, PaintEventArgs e)
		{			
			// The DataGrid control will overlap any texts we draw over it in the overriden OnPaint event, so we have to do the drawing in the DataGrid's own Paint event. (C2: 8341)
			if (dataGrid1.DataSource==null || dataTable.Rows.Count==0)
				return;
			// Row labels are drawn 20 pixels in from the left edge.
			int xpos = 20; // Avoid the little arrow saying current row.
			SolidBrush textBrush = new SolidBrush(dataGrid1.HeaderForeColor);
			for (int i=0; i<dataTable.Rows.Count; i++)
			{
				Rectangle r = dataGrid1.GetCellBounds(i, 0);
				int ypos = r.Y;
				// A label is drawn only where that point hits a row header, so rows scrolled out
				// of view are skipped.
				DataGrid.HitTestInfo hTest = dataGrid1.HitTest(xpos, ypos); // detect if the position is within the bounds of the first cell. (C2: 8248)
				if (hTest.Type == DataGrid.HitTestType.RowHeader)
				{
					// Labels come from Rows only while ShowValues is true; otherwise, or past the
					// end of Rows, "RowN" is drawn.
					if (edtShowValues && edtRows!=null && i < edtRows.Length)
						e.Graphics.DrawString(edtRows[i].ToString(), dataGrid1.HeaderFont, textBrush, xpos, ypos); 
					else
						e.Graphics.DrawString("Row"+i.ToString(CultureInfo.CurrentCulture), dataGrid1.HeaderFont, textBrush, xpos, ypos); // Always draw the texts "Row0... Rown" at where we want. (C2: 8341)
				}
			}
			textBrush.Dispose();
		}

		private void CheckEmptyCell(object sender, EventArgs e)
		{
			CommitNotifyingColumn currentColumn = (CommitNotifyingColumn)sender;
			TextBox currentEditBox = currentColumn.TextBox;
			string inCellText = currentEditBox.Text.Trim();
			// A blank or all-space entry is turned into the "(hole)" null text before the base
			// Commit runs, so it is stored as DBNull instead of failing conversion.
			if (inCellText == "") // We found an empty cell, and supposed to be treated as a hole in the chart.
			{
				currentEditBox.Text = "(hole)";
			}
		}
	}

	#endregion
}
