/*
 * Modal grid editor for chart column data. The caller assigns one or more ChartColumnData through
 * editorColumnData. OnLoad copies them into a DataTable bound to the DataGrid, and OK writes each
 * grid column back as a new typed array. Every grid column is an EditCommitColumn whose commit
 * hook runs textbox_lostFocus before the value is stored. That handler turns empty or NaN text
 * into the '(hole)' null marker. On unparsable text it sets isInvalidData, so
 * datagrid_CurrentCellChanged keeps focus on invalidCell. Null cells become the column's hole
 * value on OK.
 */
using System;
using C1.Win.DorviRo;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.DorviRo.DataEditor {
	public class Chart2dDataEditor : Form {
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private DataTable datatable = new DataTable();
		/// <summary>
		/// Holds the top of row 0, measured on the first paint after filling; fillEditorControl
		/// resets it to -1. Later paints hit-test at this fixed height to find the topmost visible
		/// row after scrolling.
		/// </summary>
		int currentRowHeader = -1;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblMessage;
		ChartColumnData[] editorDataArray;
		int validationErrorCount;
		CultureInfo culture = CultureInfo.CurrentCulture;
		/// <summary>
		/// Set by textbox_lostFocus when a cell's text fails to parse. While it is set,
		/// datagrid_CurrentCellChanged moves the current cell back to invalidCell.
		/// </summary>
		bool isInvalidData = false;
		DataGridCell invalidCell = new DataGridCell(-1, -1);

		public Chart2dDataEditor() {
			InitializeComponent();
			//
			// register events
			//
			C1.Util.Localization.LocalizationStrings.Localize(this, components);
			datatable.RowDeleted += new DataRowChangeEventHandler(datatable_RowDeleted);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if(components != null) {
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
		private void InitializeComponent() {
			dataGrid1 = new System.Windows.Forms.DataGrid();
			buttonOK = new System.Windows.Forms.Button();
			buttonCancel = new System.Windows.Forms.Button();
			lblMessage = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)dataGrid1).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid1
			// 
			dataGrid1.DataMember = "";
			dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			dataGrid1.Name = "dataGrid1";
			dataGrid1.Size = new System.Drawing.Size(352, 200);
			dataGrid1.TabIndex = 0;
			dataGrid1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid1_MouseDown);
			dataGrid1.CurrentCellChanged += new System.EventHandler(datagrid_CurrentCellChanged);
			dataGrid1.Paint += new System.Windows.Forms.PaintEventHandler(this.dataGrid1_Paint);
			// 
			// buttonOK
			// 
			buttonOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			buttonOK.Location = new System.Drawing.Point(200, 208);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new System.Drawing.Size(72, 24);
			buttonOK.TabIndex = 1;
			buttonOK.Text = "&OK";
			buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			buttonCancel.Location = new System.Drawing.Point(288, 208);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(72, 24);
			buttonCancel.TabIndex = 2;
			buttonCancel.Text = "&Cancel";
			// 
			// lblMessage
			// 
			lblMessage.ForeColor = System.Drawing.Color.Crimson;
			lblMessage.Location = new System.Drawing.Point(8, 208);
			lblMessage.Name = "lblMessage";
			lblMessage.Size = new System.Drawing.Size(176, 24);
			lblMessage.TabIndex = 3;
			// 
			// Chart2dDataEditor
			// 
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(376, 237);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			lblMessage, buttonCancel, buttonOK, dataGrid1});
            this.Name = "Chart2dDataEditor";
            this.Text = "Chart2dDataEditor";
			this.ShowIcon = false;

			((System.ComponentModel.ISupportInitialize)dataGrid1).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		#region resize controls
		/// <summary>
		/// Makes the grid start at the top-left and fill the client width, and sets anchors so that
		/// the grid stretches with the form. The buttons and the message label stay on the bottom
		/// edge. It is called only from OnLoad.
		/// </summary>
		private void Chart2dDataEditor_SizeChanged() {

			dataGrid1.Location = Point.Empty;
			dataGrid1.Width = this.ClientSize.Width;
			dataGrid1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			lblMessage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		}
		#endregion

		/// <summary>
		/// Accepting at once removes deleted rows from Rows, so buttonOK_Click reads ItemArray only
		/// from live rows.
		/// </summary>
		private void datatable_RowDeleted(object sender, DataRowChangeEventArgs e) {
			datatable.AcceptChanges();
		}

		/// <summary>
		/// Layout runs first because fillEditorControl compares the needed width with ClientSize.
		/// </summary>
		protected override void OnLoad(System.EventArgs e) {
			Chart2dDataEditor_SizeChanged();
			fillEditorControl();
		}

		/// <summary>
		/// A ChartColumnData[] is kept as is, and a single ChartColumnData is wrapped in a
		/// one-element array; any other type throws. It must be set before the form loads.
		/// </summary>
		public object editorColumnData {
			set {
				Type t = value.GetType();
				if ((t.IsArray) && t.GetElementType().Equals(typeof(ChartColumnData))) {
					editorDataArray = (ChartColumnData[])value;
				} else if (t.Equals(typeof(ChartColumnData))) {
					editorDataArray = new ChartColumnData[1];
                    editorDataArray[0] = (ChartColumnData)value;
				} else {
					throw new Exception(C1.Util.Localization.LocalizationStrings.Translate("editorColumnData setting invalid"));
				}
			}
			get {
				return editorDataArray;
			}
		}

		/// <summary>
		/// Takes element dataIndex from each column, giving null where a column is shorter or where
		/// Accepts returns true for the value. Returns null once dataIndex is past every column's
		/// end. Example: columns of length 3 and 5 give 5 rows, with the first column null in rows
		/// 3 and 4.
		/// </summary>
		object[] getRowData(int dataIndex) {
			int columnsize = editorDataArray.Length;
			object[] itemArray = (object[])Array.CreateInstance(typeof(object), columnsize);
			object obj = null;
			bool b = false;
			for (int index = 0; index < columnsize; index++) {
                ChartColumnData cded = editorDataArray[index];
				Array headerArray = cded.GetData();
				if (dataIndex >= headerArray.Length) {
					itemArray[index] = null;
				} else {
					b = true;
					obj = headerArray.GetValue(dataIndex);
					if ((obj != null) && (cded.Accepts(obj))) {
						obj = null;
					} //if
					itemArray[index] = obj;
				} //if
			} //for
			if (b) {
				return itemArray;
			}
			return null;
		}

		/// <summary>
		/// Adds one typed DataColumn and one EditCommitColumn per ChartColumnData, in array order,
		/// so grid column indexes match editorDataArray in buttonOK_Click and dataGrid1_MouseDown.
		/// </summary>
		void fillEditorControl() {
			dataGrid1.AllowNavigation = false;
			dataGrid1.CaptionVisible = false; // no caption to the dataGrid		
			datatable.Columns.Clear();
			datatable.Clear();
			dataGrid1.TableStyles.Clear();
			currentRowHeader = -1;
			if (editorDataArray == null) {
				return;
			}
			int columnSize = editorDataArray.Length;
			DataGridTableStyle myTableStyle = new DataGridTableStyle();
			myTableStyle.AllowSorting = false;
			myTableStyle.RowHeaderWidth = 60;
			myTableStyle.RowHeadersVisible = true;
			int width = myTableStyle.RowHeaderWidth;
			for (int index = 0; index < columnSize; index++) {
                ChartColumnData cded = editorDataArray[index];
				DataColumn dc = new DataColumn(cded.GetColumnName(), cded.GetElementType());
				datatable.Columns.Add(dc);
				EditCommitColumn styleObj = new EditCommitColumn();
				styleObj.HeaderText = dc.ColumnName;
				styleObj.MappingName = dc.ColumnName;
				styleObj.FormatInfo = culture;
				styleObj.NullText = "(hole)";
				styleObj.AddCommitHandler(new EventHandler(textbox_lostFocus));
				if (dc.DataType.Equals(typeof(System.DateTime))) { //allow user to view the internal representation 
					styleObj.Alignment = HorizontalAlignment.Left;
					styleObj.Format = "G";
					styleObj.Width = 130;
				} else {
					styleObj.Alignment = HorizontalAlignment.Left;
					styleObj.Width = 60;
				}
				// Width is 60 for the row header, plus 60 per column or 130 per DateTime column,
				// plus 4. Two float columns give 184, under the 376 designer client width, so the
				// form keeps its size.
				width += styleObj.Width;
				myTableStyle.GridColumnStyles.Add(styleObj);
			}

			int rowIndex = 0;
			datatable.BeginLoadData();
			object[] rowArray = null;
			// Loads rows until getRowData returns null. LoadDataRow with false and the
			// AcceptChanges below leave every row unchanged.
			do {
				rowArray = getRowData(rowIndex);
				if (rowArray != null) {
					datatable.LoadDataRow(rowArray, false);
					rowIndex++;
				}
			}
			while (rowArray != null);
			// refresh
			datatable.AcceptChanges();
			datatable.EndLoadData();
			datatable.DefaultView.AllowNew = true;
			datatable.DefaultView.AllowDelete = true;
			dataGrid1.DataSource = datatable;
			dataGrid1.TableStyles.Add(myTableStyle);
			width += 4;
			if (width > this.ClientSize.Width) {
				Width = width + (Width - ClientSize.Width);
			}//if width > client.width
		}

		/// <summary>
		/// Draws each row index in its row header at x = 20, clipped to the grid inset by 2 pixels.
		/// The loop starts at the row found at currentRowHeader. It draws rows whose bounds meet
		/// the clip and whose left edge hits a row header, and stops at the first miss after
		/// drawing began. The finally block frees the brush and restores the clip.
		/// </summary>
		private void dataGrid1_Paint(object sender, PaintEventArgs pea) {
			int colIndex = 20;
			int fstVisibleCol = dataGrid1.FirstVisibleColumn;
			if (dataGrid1.TableStyles.Count >= 1 && fstVisibleCol >= 0) {
				Region r = pea.Graphics.Clip;
				Rectangle rectangle = dataGrid1.ClientRectangle;
				rectangle.Inflate(-2, -2);
				rectangle.Intersect(pea.ClipRectangle);
				pea.Graphics.SetClip(rectangle);
				DataGridTableStyle tableStyle = dataGrid1.TableStyles[0];
				SolidBrush fgBrush = new SolidBrush(tableStyle.HeaderForeColor);
				Font font = tableStyle.HeaderFont;
				try {
					if (currentRowHeader < 0) {
						currentRowHeader = dataGrid1.GetCellBounds(0, fstVisibleCol).Top;
					}
					DataGrid.HitTestInfo hi = dataGrid1.HitTest(colIndex, currentRowHeader);
					bool paintedintersection = false;
					int rowIndex = hi.Row;
					if (rowIndex < 0) {
						rowIndex = 0;
					}
					for (int index = rowIndex; index < datatable.Rows.Count; index++) {
						Rectangle rect = dataGrid1.GetCellBounds(index, fstVisibleCol);
						if (rectangle.IntersectsWith(rect)) {
							// there are parts to paint
							int topOfRow = rect.Y;
							hi = dataGrid1.HitTest(colIndex, topOfRow);
							if (hi.Type == DataGrid.HitTestType.RowHeader) {
								paintedintersection = true;
								pea.Graphics.DrawString(index.ToString(), font, fgBrush, colIndex, topOfRow + 2);
							} else if (paintedintersection) {
								break;
							}
						}
					}
				} catch {
					validationErrorCount++;
				} finally {
					fgBrush.Dispose();
					pea.Graphics.Clip = r;
				}
			} //if
		}

		//check if a string can be parsed to the given valueType		
		private bool inputDataCheck(string text, Type valueType) {
			// Only whether the Convert call for valueType succeeds matters; types not listed count
			// as invalid.
			bool validInput = true;
			try {
				IFormatProvider fmt = culture;
				if (valueType.Equals(typeof(float))) {
					Convert.ToSingle(text, fmt);
				} else if (valueType.Equals(typeof(double))) {
					Convert.ToDouble(text, fmt);
				} else if (valueType.Equals(typeof(System.DateTime))) {
					Convert.ToDateTime(text, fmt);
				} else if (valueType.Equals(typeof(int))) {
					Convert.ToInt32(text);
				} else if (valueType.Equals(typeof(int))) {
					Convert.ToInt32(text);
				} else if (valueType.Equals(typeof(Int64))) {
					Convert.ToInt64(text);
				} else if (valueType.Equals(typeof(decimal))) {
					Convert.ToDecimal(text, fmt);
				} else if (valueType.Equals(typeof(System.Int16))) {
					Convert.ToInt16(text);
				} else {
					validInput = false;
				} //if validation		
			}//try
			catch {
				validInput = false;
			} //try
			return validInput;
		}

		/// <summary>
		/// Runs from EditCommitColumn.Commit before the base commit, so the text-box text as left
		/// here is what gets committed.
		/// </summary>
		private void textbox_lostFocus(object sender, EventArgs ea) {
			EditCommitColumn textBoxColumn = (EditCommitColumn)sender;
			TextBox tb = textBoxColumn.TextBox;
			string text = tb.Text.Trim();
			// Literal "NaN" and the current culture's NaN strings are also turned into the null
			// marker.
			if (text == "" || text == "NaN" || text == float.NaN.ToString() || text == double.NaN.ToString()) {
				tb.Text = "(hole)";
			} else if ((text != "(hole)" && !inputDataCheck(tb.Text, datatable.Columns[textBoxColumn.MappingName].DataType))) {
				invalidCell = dataGrid1.CurrentCell;
				isInvalidData = true; // a weird way of performing validation for reassigning cell focus
				lblMessage.Text = C1.Util.Localization.LocalizationStrings.Translate("Invalid input for cell.  Original data restored.");
				lblMessage.Visible = true;
				return;
			} //if input validate
			if (isInvalidData) {
				isInvalidData = false;
				return;
			}
			lblMessage.Visible = false;
		}

		private void datagrid_CurrentCellChanged(object sender, EventArgs ea) {
			if (isInvalidData) {
				dataGrid1.CurrentCell = invalidCell;
			}
		}

		/// <summary>
		/// For each column j, builds a new array of its element type with one value per table row.
		/// Null or DBNull cells are replaced by the column's hole, converted through
		/// DorviRoDataConverter.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e) {
			//accept the data entry into the associated data source and close the dataeditor
			ChartColumnData[] editorColumns = this.editorDataArray;
			int columnsize = editorColumns.Length;
			int rowsize = datatable.Rows.Count;
			for (int j = 0; j < columnsize; j++) {
				Array a = Array.CreateInstance(editorColumns[j].GetElementType(), rowsize);
				for (int i = 0; i < rowsize; i++) {
					Object obj = datatable.Rows[i].ItemArray[j];
					if ((obj == null) || (obj is DBNull)) { // need to convert this to a hole
						DorviRoDataConverter converter = new DorviRoDataConverter(editorColumns[j].GetHole());
						obj = converter.getConvertedHoleValue(editorColumns[j].GetElementType());
					}
					a.SetValue(obj, i);
				}
				editorColumns[j].SetData(a);
			} //for loop
			this.Close();
		}

		/// <summary>
		/// A left double click on a DateTime column header cycles its format G → d → T → G; any
		/// other format resets to G.
		/// </summary>
		private void dataGrid1_MouseDown(object sender, MouseEventArgs e) {
			if ((e.Button.Equals(MouseButtons.Left)) && (e.Clicks == 2)) {
				DataGrid.HitTestInfo info = dataGrid1.HitTest(e.X, e.Y);
				if (info.Type.Equals(DataGrid.HitTestType.ColumnHeader)) {
					int column = info.Column;
					//map column to the col style
					//use a textbox column control style for datetime columns
					if (datatable.Columns[column].DataType.Equals(typeof(System.DateTime))) {
						DataGridTextBoxColumn aTextStyle = (DataGridTextBoxColumn)dataGrid1.TableStyles[0].GridColumnStyles[column];
						string format = aTextStyle.Format;
						if (format == "G") {
							aTextStyle.Format = "d";
						} else if (format == "d") {
							aTextStyle.Format = "T";
						} else {
							aTextStyle.Format = "G";
						}
					} // format change
				} //if
			}
		}

		/// <summary>
		/// Text box column that raises its commit handlers before the base class stores the edited
		/// value.
		/// </summary>
		internal class EditCommitColumn : DataGridTextBoxColumn {
			private EventHandler itemRemover;

			/// <summary>
			/// Compare-and-swap retry: the combined delegate is installed only if the field still
			/// holds the delegate read. Otherwise the loop retries, so concurrent adds are not
			/// lost.
			/// </summary>
			public void AddCommitHandler(EventHandler value) {
				bool added = false;
				EventHandler itemadd;
				do {
					itemadd = itemRemover;
					EventHandler newitemadd = (EventHandler)Delegate.Combine(itemadd, value);
					added = (System.Object)System.Threading.Interlocked.CompareExchange(ref itemRemover, newitemadd, itemadd) == (System.Object)itemadd;
				}
				while (!added);
			}

			public void RemoveCommitHandler(EventHandler value) {
				bool added = false;
				EventHandler itemadd;
				do {
					itemadd = itemRemover;
					EventHandler newitemadd = (EventHandler)Delegate.Remove(itemadd, value);
					added = (System.Object)System.Threading.Interlocked.CompareExchange(ref itemRemover, newitemadd, itemadd) == (System.Object)itemadd;
				}
				while (!added);
			}

			protected override bool Commit(CurrencyManager dataSource, int rowNum) {
				if (itemRemover != null) {
					itemRemover(this, EventArgs.Empty);
				}
				return base.Commit(dataSource, rowNum);
			}
		}

	}
}
