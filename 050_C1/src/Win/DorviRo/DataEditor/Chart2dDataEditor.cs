/*
 * A modal form that lets a user edit parallel data arrays in a grid and writes the edits back into
 * them. The caller sets editorColumnData, and on load each editorColumn becomes a DataTable column
 * plus a grid column style. Rows are then filled index by index until every array runs out. When a
 * cell commits, C1Column raises Validate, and OnTextboxValidate checks the text against the column
 * type; a failure sets m_return so that CurrentCellChanged snaps back to the cell. OK rebuilds
 * each column's DataArray from the table, putting the column's Hole value into empty cells.
 */
namespace C1.Win.DorviRo.DataEditor
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Globalization;
	using System.Data;
	
	/// <summary>
	/// Summary description for Chart2dDataEditor.
	/// </summary>
	public class Chart2dDataEditor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblMessage;

		/// <summary>
		/// Columns are added in the same order as m_editorColumnData, so code elsewhere reads cells
		/// and column styles by that shared index.
		/// </summary>
		private DataTable dTab = new DataTable();
		private editorColumn[] m_editorColumnData = null;
		/// <summary>
		/// Cached pixel top of row 0, used by Paint to find the first scrolled row; -1 means
		/// recompute, and each rebuild resets it.
		/// </summary>
		private int firstVisibleRow = -1;
		/// <summary>
		/// Counts exceptions swallowed while painting row numbers.
		/// </summary>
		private int kount;
		private CultureInfo m_culture = CultureInfo.CurrentCulture;
		/// <summary>
		/// Set when a commit fails validation; while set, CurrentCellChanged moves focus back to
		/// m_returnToCell, and the next validation clears it.
		/// </summary>
		private bool m_return = false;
		private DataGridCell m_returnToCell = new DataGridCell(-1,-1);

		public Chart2dDataEditor()
		{
			//
			// Required for Windows Forms Designer support
			//
			InitializeComponent();
            // Runs after InitializeComponent because it needs the controls to exist.
            C1.Util.Localization.C1Localizer.LocalizeForm(this, this.components);

			// connect handler
			dTab.RowDeleted += new DataRowChangeEventHandler(OnDataRowDeleted);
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
		private void InitializeComponent()
		{
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.lblMessage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid1
            // 
            this.dataGrid1.DataMember = "";
            this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.Size = new System.Drawing.Size(352, 200);
            this.dataGrid1.TabIndex = 0;
            this.dataGrid1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid1_MouseDown);
            this.dataGrid1.CurrentCellChanged += new System.EventHandler(this.dataGrid1_CurrentCellChanged);
            this.dataGrid1.Paint += new System.Windows.Forms.PaintEventHandler(this.dataGrid1_Paint);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(200, 208);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(72, 24);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "&OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(288, 208);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(72, 24);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "&Cancel";
            // 
            // lblMessage
            // 
            this.lblMessage.ForeColor = System.Drawing.Color.Crimson;
            this.lblMessage.Location = new System.Drawing.Point(8, 208);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(176, 24);
            this.lblMessage.TabIndex = 3;
            // 
            // Chart2dDataEditor
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(376, 237);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.lblMessage,
                                                                          this.buttonCancel,
                                                                          this.buttonOK,
                                                                          this.dataGrid1});
            this.Name = "Chart2dDataEditor";
            this.Text = "Chart2dDataEditor";
            this.ShowIcon = false;
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		private void setAnchors()
		{
			// The grid spans the full client width and is anchored on all sides, so it grows with
			// the form while the buttons and label stay at the bottom.
			dataGrid1.Location = new Point(0,0);
			dataGrid1.Width = this.ClientSize.Width;

            dataGrid1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            buttonOK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            buttonCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            lblMessage.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
		}

		private void OnDataRowDeleted(object sender, DataRowChangeEventArgs e)
		{
			// Accepting removes rows in the Deleted state, so Rows.Count in Paint and OK counts
			// only live rows; reading ItemArray of a deleted row would throw.
			dTab.AcceptChanges(); // Never allow the dataset to have deleted rows
		}

		protected override void OnLoad(EventArgs e)
		{
			// Anchors come first so the grid width matches the form before buildDataGridTable
			// compares it with the total column width.
			setAnchors();
			buildDataGridTable();
		}

		#region Public Interface
		public object editorColumnData 
		{
			set 
			{
				// make sure user passed right type
				Type t = value.GetType();
				// An editorColumn[] is kept by reference, so OK writes results into the caller's
				// objects; a single editorColumn is wrapped in a one-element array; any other type
				// throws.
				if (t.IsArray && t.GetElementType().Equals(typeof(editorColumn))) 
				{
					m_editorColumnData = (editorColumn[])value;
				}
				else 
				{
					if (t.Equals(typeof(editorColumn))) 
					{
						m_editorColumnData = new editorColumn[1];
						m_editorColumnData[0] = (editorColumn)value;
					}
					else 
					{
						throw new Exception(C1.Util.Localization.C1Localizer.GetString("editorColumnData setting invalid"));
					}
				}
			}
			get 
			{
				return m_editorColumnData;
			}
		}
		#endregion

		/// <summary>
		/// Returns null only when index is past the end of every array, which ends the load loop.
		/// Example: with arrays of lengths 3 and 5, rows 0–4 are built, and column 0 is null in
		/// rows 3 and 4.
		/// </summary>
		private object[] makeRow(int index)
		{
			int ncol = m_editorColumnData.Length;
			object[] row = (object[])Array.CreateInstance(typeof(object),ncol);
			bool found = false;
			object item = null;

			for (int i = 0; i < ncol; i++) 
			{
				editorColumn col = m_editorColumnData[i];
				Array arr = col.DataArray;
				if (index >= arr.Length) 
				{
					row[i] = null;
				}
				else 
				{
					found = true;
					item = arr.GetValue(index);
					// Values the column reports as holes become null, so they show as the NullText
					// "(hole)".
					if (item != null && col.IsHole(item)) 
					{
						item = null;
					}
					row[i] = item;
				}
			}
			if (found) return row;
			return null;
		}

		private void buildDataGridTable() 
		{
			dataGrid1.AllowNavigation = false;
			dataGrid1.CaptionVisible = false;

			// Clearing columns, rows and styles lets a rebuild start fresh instead of stacking
			// duplicate columns.
			dTab.Columns.Clear();
			dTab.Clear();
			dataGrid1.TableStyles.Clear();

			firstVisibleRow = -1;

			if (m_editorColumnData == null) return;

			int ncol = m_editorColumnData.Length;

	
			DataGridTableStyle dgt = new DataGridTableStyle();
			dgt.AllowSorting = false;
			dgt.RowHeaderWidth = 60;
			dgt.RowHeadersVisible = true;

			// w adds up the width the grid needs, starting from the 60-pixel row header.
			int w = dgt.RowHeaderWidth;

			for (int cols = 0; cols < ncol; cols++) 
			{
				editorColumn col = m_editorColumnData[cols];
				// The column is named by its Title, and MappingName ties the style to it; two
				// equal titles would make Columns.Add throw.
				DataColumn dCol = new DataColumn(col.Title,col.DataType);
				dTab.Columns.Add(dCol);

				C1.Win.DorviRo.DataEditor.Chart2dDataEditor.C1Column dgCol = new C1Column();
				dgCol.HeaderText = dCol.ColumnName;
				dgCol.MappingName = dCol.ColumnName;
				dgCol.FormatInfo = m_culture;
				// The validator writes this same text back for empty or NaN input.
				dgCol.NullText = "(hole)";

				dgCol.Validate += new EventHandler(OnTextboxValidate);

				// DateTime columns start in "G" format, 130 pixels wide; double-clicking the
				// header cycles the format.
				if (dCol.DataType.Equals(typeof(DateTime)))
				{
					dgCol.Alignment = HorizontalAlignment.Left;
					dgCol.Format = "G";
					dgCol.Width = 130;
				}
				else
				{
					dgCol.Alignment = HorizontalAlignment.Left;
					dgCol.Width = 60;
				}

				w += dgCol.Width;
				dgt.GridColumnStyles.Add(dgCol);
			}

			// set up datatable rows
			int i = 0;
			dTab.BeginLoadData();
			object[] row = null;
			// Empty arrays give no rows, since makeRow(0) already returns null.
			do 
			{
				row = makeRow(i);
				if (row != null) 
				{
					dTab.LoadDataRow(row,false);
					i++;
				}
			} while(row != null);
			
			// don't save updates
			dTab.AcceptChanges();
			// AcceptChanges runs before EndLoadData, so the loaded rows count as unchanged.
			dTab.EndLoadData();
			// set defaults to add or delete rows on the fly
			dTab.DefaultView.AllowNew = true;
			dTab.DefaultView.AllowDelete = true;

			dataGrid1.DataSource = dTab;
			dataGrid1.TableStyles.Add(dgt);

		
			// Adds 4 pixels for the border. Example: a DateTime and a float column give
			// 60+130+60+4 = 254, which fits the 376-pixel client, so the form stays its size.
			w += 4;
			// make sure grid is not too wide to display in span.
			// adjust in grid's size grows.
			if (w > this.ClientSize.Width)
			{
				// Widens the form by the non-client frame difference so the client area holds w.
				this.Width = w + (this.Width - this.ClientSize.Width);
			}
		}

		private void dataGrid1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// paint in row numbers - get around non-scrolling caption bug
			const int COORD_X = 20;
		    int firstCol = dataGrid1.FirstVisibleColumn;

			// make sure you've got stuff to paint!
			if (dataGrid1.TableStyles.Count < 1) return;
			if (firstCol < 0) return;
			
			// leave room to paint grid lines + prevent caption messup
			Region save = e.Graphics.Clip;
			Rectangle gridRect = dataGrid1.ClientRectangle;
			// Shrinking by 2 pixels keeps the drawing off the grid border lines.
			gridRect.Inflate(-2,-2);
			gridRect.Intersect(e.ClipRectangle);
			e.Graphics.SetClip(gridRect);

			DataGridTableStyle tbl = dataGrid1.TableStyles[0];
			SolidBrush b = new SolidBrush(tbl.HeaderForeColor);
			
			Font f = tbl.HeaderFont;
			try 
			{
				if (firstVisibleRow < 0) 
				{
					firstVisibleRow = dataGrid1.GetCellBounds(0,firstCol).Top;
				}
				// A hit test at x = 20, inside the row header, at the cached top finds the row
				// scrolled to the top, so drawing starts there.
				DataGrid.HitTestInfo  ht = dataGrid1.HitTest(COORD_X,firstVisibleRow);
				bool found = false;
				int firstRow = ht.Row;
				if (firstRow < 0) 
				{
					firstRow = 0;
				}
				for (int i = firstRow; i < dTab.Rows.Count; i++) 
				{
					
					Rectangle r = dataGrid1.GetCellBounds(i,firstCol);
					if (!gridRect.IntersectsWith(r)) 
					{
						continue;
					}
					
					int y = r.Y;
					// Draws the zero-based row index, matching the array position. After the first
					// header hit, the first row whose point is not in a row header ends the loop.
					if (dataGrid1.HitTest(COORD_X,y).Type == DataGrid.HitTestType.RowHeader) 
					{
						found = true;
                        e.Graphics.DrawString(i.ToString(), f, b, COORD_X, y+2);
					} 
					else 
					{
						if (found) 
						{
							// found lowest row, so do nothing
							break;
						}
					}
				}
			} 
			catch 
			{ 
				// Errors while painting are swallowed; finally still disposes the brush and
				// restores the clip.
				kount++; // for debugging only - no use by users
			}
			finally 
			{
				b.Dispose();
				e.Graphics.Clip = save;
			}
		}

		/// <summary>
		/// Returns true only if the text parses as one of the listed types. Float, double, DateTime
		/// and decimal parse with m_culture, and the integer types parse without a provider. Any
		/// other type returns false, so non-hole text in such a column is rejected.
		/// </summary>
		private bool testConversion(string text,Type t) 
		{
			bool result = true;
			try 
			{
				IFormatProvider foo = m_culture;
				if (t.Equals(typeof(float))) 
				{
					Convert.ToSingle(text,foo);
				}
				else if (t.Equals(typeof(double))) 
				{
					Convert.ToDouble(text,foo);
				} 
				else if (t.Equals(typeof(DateTime))) 
				{
					Convert.ToDateTime(text,foo);
				} 
				else if (t.Equals(typeof(int))) 
				{
					Convert.ToInt32(text);
				}
				else if (t.Equals(typeof(int))) 
				{
					Convert.ToInt32(text);
				}
				else if (t.Equals(typeof(long))) 
				{
					Convert.ToInt64(text);
				}
				else if (t.Equals(typeof(decimal))) 
				{
					Convert.ToDecimal(text,foo);
				}
				else if (t.Equals(typeof(short))) 
				{
					Convert.ToInt16(text);
				}
				else 
				{
					result = false;
				}
			} 
			catch {
				result = false;
			}
			return result;
		}

		private void OnTextboxValidate(object sender, EventArgs e)
		{
			C1Column dataGridColumn = (C1Column)sender;
			TextBox t = dataGridColumn.TextBox;
			string text = t.Text.Trim();

			// Empty text, "NaN" or the NaN strings of the current culture become the NullText, so
			// the cell stores null.
			if (text == "" || text == "NaN" || text == Single.NaN.ToString() || text == Double.NaN.ToString()) 
			{
				t.Text = "(hole)";
			}
			else if (text != "(hole)" && !testConversion(t.Text,dTab.Columns[dataGridColumn.MappingName].DataType))
			{
				// put back the original cell
				m_returnToCell = dataGrid1.CurrentCell;
				m_return = true;
				lblMessage.Text = C1.Util.Localization.C1Localizer.GetString("Invalid input for cell.  Original data restored.");
				lblMessage.Visible = true;
				return;
			} 

			// After a failed commit, the next valid one only clears the flag and leaves the
			// message showing for one more commit.
			if (m_return) 
			{
				m_return = false; // reset for next time
				return;
			}
			
			
			lblMessage.Visible = false;

		}

		private void dataGrid1_CurrentCellChanged(object sender, System.EventArgs e)
		{
			if (m_return) 
			{
				dataGrid1.CurrentCell = m_returnToCell;
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// New arrays are stored on the same editorColumn objects the caller passed in.
			editorColumn[] cols = m_editorColumnData;
			int ncols = cols.Length;
			int nrows = dTab.Rows.Count;

			for (int i = 0;  i < ncols ; i++ ) 
			{
				// The length is the current row count, which can differ from the original array
				// lengths after rows are added or deleted.
				Array returnVals = Array.CreateInstance(cols[i].DataType,nrows);
				for (int j = 0; j < nrows; j++) 
				{
					object returnStuff = dTab.Rows[j].ItemArray[i];
					if (returnStuff == null || returnStuff is DBNull) 
					{
						// Null cells get the column's Hole value, converted to the column type.
						DorviRoDataConverter foo = new DorviRoDataConverter(cols[i].Hole);
						returnStuff = foo.toObject(cols[i].DataType);
					}
					returnVals.SetValue(returnStuff,j);
				}
				cols[i].DataArray = returnVals;
			}

			// done !
			Close();
		}

		private void dataGrid1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// toggle between Date & Time displayed values for DateTime columns
			if (e.Button.Equals(MouseButtons.Left) && e.Clicks == 2) 
			{
				// Only a double-click on a DateTime column header changes the format: G → d → T →
				// G, and any other format resets to G.
				DataGrid.HitTestInfo hi = dataGrid1.HitTest(e.X,e.Y);
				if (hi.Type.Equals(DataGrid.HitTestType.ColumnHeader)) 
				{
					int col = hi.Column;

					// hi.Column indexes both dTab.Columns and GridColumnStyles because both were
					// built in the same order.
					if (dTab.Columns[col].DataType.Equals(typeof(DateTime))) 
					{
						DataGridTextBoxColumn dgCol = (DataGridTextBoxColumn)dataGrid1.TableStyles[0].GridColumnStyles[col];
						string format = dgCol.Format;
						if (format == "G") 
						{
							dgCol.Format = "d";
						}
						else if (format == "d") 
						{
							dgCol.Format = "T";
						}
						else 
						{
							dgCol.Format = "G";
						}
					}
				}
			}
		}

		#region C1Column Class

		internal class C1Column : DataGridTextBoxColumn 
		{
			public event EventHandler Validate;
			
			/// <summary>
			/// Validate runs before base.Commit, so the handler sees and can rewrite the text box
			/// text before it is parsed into the row.
			/// </summary>
			protected override bool Commit(CurrencyManager cm, int row)
			{
				if (this.Validate != null)
					Validate(this, EventArgs.Empty);

				return base.Commit (cm, row);
			}
		}
		#endregion
	}
}
