/*
 * Modal dialog that shows ChartColumnData arrays as side-by-side columns of a DataGrid bound to a
 * private DataTable and writes the table back into the same objects on OK. editorColumnData must
 * be set before the form loads, because OnLoad calls EditorInit, which builds the table from it.
 * Edits are checked on commit through CommitNotifyingColumn and MyParse, and a rejected cell is
 * held current until a later commit clears the flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.DorviRo.DataEditor
{
	public class Chart2dDataEditor : System.Windows.Forms.Form
	{
		/// <summary>
		/// Backing table for the grid; each DataColumn matches one ChartColumnData by name and
		/// element type.
		/// </summary>
		System.Data.DataTable _dataTable = new DataTable();
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private CultureInfo _culture = CultureInfo.CurrentCulture;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Chart2dDataEditor()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Deletions are accepted at once, so deleted rows leave Rows instead of staying in the
			// Deleted state when OK reads the table.
			_dataTable.RowDeleted += new DataRowChangeEventHandler(_dataTable_Row_Changed);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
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
			this.dataGrid1.MouseDown +=new MouseEventHandler(dataGrid1_MouseDown);
			this.dataGrid1.CurrentCellChanged +=new EventHandler(dataGrid1_CurrentCellChanged);
			this.dataGrid1.Paint +=new PaintEventHandler(dataGrid1_Paint);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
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
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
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
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Puts the grid at the top-left at full client width and stretches it with the form,
		/// keeping the buttons at the bottom right and the message along the bottom.
		/// </summary>
		private void ApplyAnchor()
		{
			dataGrid1.Location = Point.Empty;
			dataGrid1.Width = this.ClientSize.Width;
			dataGrid1.Anchor =
				AnchorStyles.Top |
				AnchorStyles.Bottom |
				AnchorStyles.Left |
				AnchorStyles.Right;

			buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			lblMessage.Anchor =
				AnchorStyles.Bottom |
				AnchorStyles.Left |
				AnchorStyles.Right;
		}

		private void _dataTable_Row_Changed(
			object sender, DataRowChangeEventArgs e)
		{
			// keep it clean
			this._dataTable.AcceptChanges();
		}

		protected override void OnLoad(System.EventArgs e)
		{
			this.ApplyAnchor();
			EditorInit();
		}
		
		#region Data property
		private ChartColumnData[] mColumnData;

		public object editorColumnData
		{
			get { return mColumnData; }
			set
			{
				// value is dereferenced, so null throws. An array of ChartColumnData is kept as
				// is, a single ChartColumnData is wrapped in a one-element array, and anything
				// else is rejected.
				Type t = value.GetType();
				if (t.IsArray && t.GetElementType().Equals(typeof(ChartColumnData)))
				{
					mColumnData = (ChartColumnData[])value;
				}
				else if (t.Equals(typeof(ChartColumnData)))
				{
					mColumnData = new ChartColumnData[] { (ChartColumnData)value };
				}
				else
					throw new Exception(C1.Util.Localization.LocalizationManager.GetString("editorColumnData setting invalid"));
			}
		}
		#endregion

		// Row is a set of one item from each column of array data.
		// Row N is, for each column,
		//  either
		//    nothing,
		//    or,
		//    if the column array has an item at index N,
		//      that item unless that item is a hole,
		//  indicated by returning null value as the row item.
		object[] GetRow(int iRow)
		{
			// Returns null only when iRow is past the end of every column, which is how EditorInit
			// stops; lengths 3 and 5 give rows 0 to 4 with column 0 null in rows 3 and 4.
			int columnCount = this.mColumnData.Length;
			object[] row = (object[])Array.CreateInstance(typeof(object),
				columnCount);
			object value = null;
			bool haveAnyColValue = false;
			for (int j = 0; j < columnCount; j++)
			{
				ChartColumnData c2 = this.mColumnData[j];
				Array data = c2.GetData();
				if (iRow >= data.Length)
				{
					row[j] = null;
					continue;
				}
				haveAnyColValue = true;
				value = data.GetValue(iRow);
				// Values matched by the column's Accepts test are replaced by null, which the grid
				// shows as its "(hole)" text.
				if (value != null && c2.Accepts(value))
					value = null;
				row[j] = value;
			}
			if (haveAnyColValue) return row;
			return null;
		}

		void EditorInit()
		{
			// Clears columns, rows and table styles and resets the cached row-header position, so
			// a second call rebuilds everything.
			this.dataGrid1.AllowNavigation = false;
			this.dataGrid1.CaptionVisible = false;
			_dataTable.Columns.Clear();
			_dataTable.Clear();
			dataGrid1.TableStyles.Clear();
			_rowHeaderTop = -1;
			if (this.mColumnData == null)
				return;

			int nCol = this.mColumnData.Length;
			DataGridTableStyle tabStyle = new DataGridTableStyle();
			tabStyle.AllowSorting = false;
			const int wRowHead = 60;
			tabStyle.RowHeaderWidth = wRowHead;
			tabStyle.RowHeadersVisible = true;
			int totalWidth = tabStyle.RowHeaderWidth;
			for (int i = 0; i < nCol; i++)
			{
				ChartColumnData c2 = this.mColumnData[i];

				DataColumn dc = new DataColumn(c2.GetColumnName(), c2.GetElementType());
				_dataTable.Columns.Add(dc);

				// Each column style calls CommitEventHndlr before committing, which is where input
				// is checked.
				DataGridTextBoxColumn cs = new CommitNotifyingColumn();
				cs.HeaderText = dc.ColumnName;
				cs.MappingName = dc.ColumnName;
				cs.FormatInfo = _culture;
				cs.NullText = "(hole)";
				(cs as CommitNotifyingColumn).AddCommitted(
					new EventHandler(CommitEventHndlr));
				// Date columns get the general "G" format and a 130-pixel width; other types are
				// 60 pixels wide.
				if (dc.DataType.Equals(typeof(System.DateTime)))
				{
					cs.Alignment = HorizontalAlignment.Left;
					cs.Format = "G";
					cs.Width = 130;
				}
				else
				{
					cs.Alignment = HorizontalAlignment.Left;
					cs.Width = 60;
				}
				totalWidth += cs.Width;
				tabStyle.GridColumnStyles.Add(cs);
			}

			// Need inital rows even if blank
			int iRow = 0;
			this._dataTable.BeginLoadData();
			object[] row = null;
			// Loads rows until GetRow returns null; with no columns the first call returns null
			// and the table stays empty.
			do
			{
				row = GetRow(iRow);
				if (row != null)
				{
					//row is a set of one item from each column
					this._dataTable.LoadDataRow(row, false);
					iRow += 1;
				}
			} while (row != null);

			this._dataTable.AcceptChanges();
			this._dataTable.EndLoadData();

			// This allows modifying the bound data by
			// typing in the last, new blank row.
			this._dataTable.DefaultView.AllowNew = true;
			// This allows deleting rows from the bound table by
			// pressing Del, and latent errors are detected.
			this._dataTable.DefaultView.AllowDelete = true;
			this.dataGrid1.DataSource = this._dataTable;

			this.dataGrid1.TableStyles.Add(tabStyle);

			// Adds 4 pixels of slack: one date and one float column give 60+130+60+4 = 254. The
			// form widens only if that exceeds the client width, adding the frame size from Width
			// minus ClientSize.Width.
			totalWidth += 4;
			if (totalWidth > this.ClientSize.Width)
				this.Width = totalWidth + (this.Width - this.ClientSize.Width);
		}

		private int _DataSetCount = 0;

		/// <summary>
		/// Cached top of the first row's cell, measured on the first paint; -1 means not yet
		/// measured and is restored by EditorInit.
		/// </summary>
		private int _rowHeaderTop = -1;
		private void dataGrid1_Paint(object sender,
			System.Windows.Forms.PaintEventArgs e)
		{
			// Paints each row's index into the row header at x=20, only for rows whose cells meet
			// the clip.
			const int rowHeaderLocX = 20;
			int visibleColFirst = dataGrid1.FirstVisibleColumn;
			if (dataGrid1.TableStyles.Count >= 1 &&
				visibleColFirst >= 0)
			{
				Region saveClip = e.Graphics.Clip;
				Rectangle clip = this.dataGrid1.ClientRectangle;
				// The clip is narrowed to the grid's client area minus a 2-pixel border,
				// intersected with the paint area, and restored in finally.
				clip.Inflate(-2, -2);
				clip.Intersect(e.ClipRectangle);
				e.Graphics.SetClip(clip);

				DataGridTableStyle rowgridStyle = dataGrid1.TableStyles[0];
				SolidBrush headerBrush = new SolidBrush(
						rowgridStyle.HeaderForeColor);
				Font headerFont = rowgridStyle.HeaderFont;
				try
				{
					if (_rowHeaderTop < 0)
						_rowHeaderTop = dataGrid1.GetCellBounds(0, visibleColFirst).Top;
					// Hit-testing at the cached first-row top gives the topmost visible row, so
					// after scrolling the loop starts there instead of at row 0.
					DataGrid.HitTestInfo hifo = this.dataGrid1.HitTest(
									rowHeaderLocX, this._rowHeaderTop);
					bool enteredRowHeaders = false;
					int rowFirst = hifo.Row;
					if (rowFirst < 0)
						rowFirst = 0;
					for (int rowI = rowFirst;
							 rowI < this._dataTable.Rows.Count;
							 rowI++)
					{
						Rectangle r = dataGrid1.GetCellBounds(rowI, visibleColFirst);
						if (clip.IntersectsWith(r))
						{
							int rowPixCoord = r.Y;
							hifo = dataGrid1.HitTest(rowHeaderLocX, rowPixCoord);
							if (hifo.Type == DataGrid.HitTestType.RowHeader)
							{
								enteredRowHeaders = true;
								e.Graphics.DrawString(rowI.ToString(),
									headerFont, headerBrush,
									rowHeaderLocX, rowPixCoord + 2);
							}
							else if (enteredRowHeaders)
							{
								// Once header rows have been found, the first row not over a
								// header lies past the visible area, so later rows are skipped.
								break;
							}
						}
					}
				}
				catch // don't let any GDI+ throw blow app up!
				{
					// Counts exceptions swallowed while painting row numbers.
					++_DataSetCount;
				}
				finally
				{
					headerBrush.Dispose();
					e.Graphics.Clip = saveClip;
				}
			}
		}

		/// <summary>
		/// Reports whether text converts to dataType by trying the conversion and discarding the
		/// result; types other than the seven listed, and any conversion exception, give false.
		/// </summary>
		bool MyParse(string text, Type dataType)
		{
			bool recog = true;
			try
			{
				IFormatProvider i_P = this._culture;
				if (dataType.Equals(typeof(System.Single)))
					Convert.ToSingle(text, i_P);
				else if (dataType.Equals(typeof(System.Double)))
					Convert.ToDouble(text, i_P);
				else if (dataType.Equals(typeof(System.DateTime)))
					Convert.ToDateTime(text, i_P);
				else if (dataType.Equals(typeof(System.Int32)))
					Convert.ToInt32(text);
				else if (dataType.Equals(typeof(System.Int64)))
					Convert.ToInt64(text);
				else if (dataType.Equals(typeof(System.Decimal)))
					Convert.ToDecimal(text, i_P);
				else if (dataType.Equals(typeof(System.Int16)))
					Convert.ToInt16(text);
				else
					recog = false;
			}
			catch
			{
				recog = false;
			}
			return recog;
		}

		void CommitEventHndlr(object sender, EventArgs e)
		{
			CommitNotifyingColumn gridRowCell = (CommitNotifyingColumn)sender;
			TextBox txtBox = gridRowCell.TextBox;
			string txt = txtBox.Text.Trim();
			// Blank input is replaced by the "(hole)" text, which is also the column's NullText.
			if (txt == "")
			{
				txtBox.Text = "(hole)";
			}
			else if (txt != "(hole)" &&
				!MyParse(txtBox.Text,
				this._dataTable.Columns[gridRowCell.MappingName].DataType))
			{
				// On a parse failure the cell is remembered and the flag is set, so
				// dataGrid1_CurrentCellChanged sends focus back to it.
				_rejectCell = dataGrid1.CurrentCell;
				_cellHasInvalidValue = true;
				lblMessage.Text = C1.Util.Localization.LocalizationManager.GetString("Invalid input for cell.  Original data restored.");
				lblMessage.Visible = true;
				return;
			}
			// The commit after a rejection only clears the flag and leaves the message showing; a
			// later valid commit hides it.
			if (_cellHasInvalidValue)
			{
				_cellHasInvalidValue = false;
				return;
			}
			lblMessage.Visible = false;
		}

		private DataGridCell _rejectCell = new DataGridCell(-1, -1);
		private bool _cellHasInvalidValue = false;

		private void dataGrid1_CurrentCellChanged(object sender, EventArgs e)
		{
			if (_cellHasInvalidValue)
			{
				this.dataGrid1.CurrentCell = _rejectCell;
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// commit columns to array of Chart data to caller later
			ChartColumnData[] dataLists = this.mColumnData;
			// Every column is rebuilt as an array of nRows, so all columns end up the same length
			// even if some started shorter.
			int nCols = dataLists.Length;
			int nRows = this._dataTable.Rows.Count;
			for (int colI = 0; colI < nCols; colI++)
			{
				Array arr = Array.CreateInstance(
					dataLists[colI].GetElementType(),
					nRows);
				for (int rowI = 0; rowI < nRows; rowI++)
				{
					object value =
						this._dataTable.Rows[rowI].ItemArray[colI];
					// Empty cells become the column's hole value, converted by
					// DorviRoDataConverter to the column's element type.
					if (value == null || value is DBNull)
					{
						DorviRoDataConverter c1conv =
							new DorviRoDataConverter(
							dataLists[colI].GetHole());
						value = c1conv.ConvertTo(dataLists[colI].GetElementType());
					}
					arr.SetValue(value, rowI);
				}
				// Writes into the ChartColumnData objects given through editorColumnData, which
				// the caller reads after the dialog closes.
				dataLists[colI].SetData(arr);
			}
			this.Close();
		}

		private void dataGrid1_MouseDown(Object sender,
			System.Windows.Forms.MouseEventArgs e)
		{
			// A left double-click on a DateTime column header cycles its format through G, d and
			// T, then back to G.
			if (e.Button.Equals(MouseButtons.Left) && e.Clicks == 2)
			{
				DataGrid.HitTestInfo hifo = dataGrid1.HitTest(e.X, e.Y);
				if (hifo.Type.Equals(DataGrid.HitTestType.ColumnHeader))
				{
					int ic = hifo.Column;
					DataColumn c = (DataColumn)this._dataTable.Columns[ic];
					if (c.DataType.Equals(typeof(System.DateTime)))
					{
						DataGridTextBoxColumn cs = (DataGridTextBoxColumn)
							dataGrid1.TableStyles[0].GridColumnStyles[ic];
						string fmt = cs.Format;
						if (fmt == "G")
							cs.Format = "d"; // short date
						else if (fmt == "d")
							cs.Format = "T"; // long time
						else
							cs.Format = "G"; // to reset
					}
				}
			}
		}
		/// <summary>
		/// The DataGrid designer in Visual Studio only has events for change of the selected table.
		/// This extension adds notification for committing an edited cell.
		/// </summary>
		internal class CommitNotifyingColumn : DataGridTextBoxColumn
		{
			private EventHandler _commitEventHndlr;

			/// <summary>
			/// Calls the handler before the base commit, so the handler can rewrite the TextBox
			/// text that gets committed.
			/// </summary>
			protected override bool Commit(CurrencyManager dataSource, int rowNum)
			{
				if (_commitEventHndlr != null)
					_commitEventHndlr(this, EventArgs.Empty);
				return base.Commit(dataSource, rowNum);
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			public void AddCommitted(EventHandler handler)
			{
				_commitEventHndlr += handler;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			public void RemoveCommitted(EventHandler handler)
			{
				_commitEventHndlr -= handler;
			}

		};
	} // end of class Chart2dDataEditor
}
