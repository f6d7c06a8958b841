/*
 * Windows Forms editor for a two-dimensional double array, in which a chosen hole value shows as
 * an empty cell. FloatArray2DEditorForm transposes the input into an object grid, hands it to
 * Array2DEditor when the form loads, and transposes the grid's data back each time Data is read.
 * Array2DEditor loads the grid into a DataTable shown by a DataGrid. It turns hole values into
 * DBNull and back, and uses the supplied row and column values as captions while value headers are
 * on. The two radio buttons switch ShowValues, which rebuilds the column styles.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Data;
using System.Globalization;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    /// <summary>
    /// Grid editor over an object[,] in which cell [i, j] of DataArray is table row i, column j;
    /// blank or NaN entries are stored as DBNull and read back as m_hole.
    /// </summary>
    internal class Array2DEditor : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.ComponentModel.Container components;
        /// <summary>
        /// Caption values used while m_values is true; columns or rows past the end of these arrays
        /// fall back to Column{i} or Row{i}.
        /// </summary>
        private object[] m_cols;
        private object[] m_rows;

        internal void AcceptChanges()
        {
            dataTable.AcceptChanges();
        }

        /// <summary>
        /// Rebuilds every column style. Each DataColumn is renamed to Column{i}, undoing names
        /// setData may have taken from m_cols, and the header shows the matching m_cols value when
        /// values are on and one exists. Assigning the current value does nothing.
        /// </summary>
        public bool ShowValues
        {
            get { return m_values; }
            set
            {
                if ( m_values != value )
                {
                    m_values = value;
					dataGrid1.TableStyles.Clear();
					DataGridTableStyle ts = new DataGridTableStyle();
					ts.AllowSorting = false;
					ts.RowHeaderWidth = 60;
					ts.RowHeadersVisible = true;
					for ( int i = 0; i < dataTable.Columns.Count; i++ )
					{
						// Mapping names must follow these renamed columns so that each style binds
						// to its column.
						dataTable.Columns[i].ColumnName = string.Format(CultureInfo.CurrentCulture, "Column{0}", i);
						C1Column col = new C1Column();
						if ( m_values && m_cols != null && i < m_cols.Length )
						{
							col.HeaderText = m_cols[i].ToString();
						}
						else
						{
							col.HeaderText = dataTable.Columns[i].ColumnName;
						}
						col.MappingName = dataTable.Columns[i].ColumnName;
						// "(hole)" is the null text, so DBNull cells show as holes, and text that
						// OnTextboxValidate rewrites to "(hole)" is committed as null.
						col.NullText = "(hole)";
						col.Validate += new EventHandler(OnTextboxValidate);
						ts.GridColumnStyles.Add(col);
					}
					dataGrid1.TableStyles.Add(ts);
                    Refresh();
                }
            }
        }

        public object[] Columns { set { m_cols = value; } }
        public object[] Rows { set { m_rows = value; } }

        private DataTable dataTable = new DataTable();
        private bool m_values = true;

        /// <summary>
        /// Value that stands for an empty cell. It is compared with object.Equals, so the boxed
        /// type must match too: a boxed double 0.0 does not equal a boxed int 0.
        /// </summary>
        internal object m_hole = (object)0.0;

        public Array2DEditor()
        {
            InitializeComponent();
			// Bound while the table has no columns yet; setData unbinds and rebinds once data is
			// loaded.
			dataGrid1.DataSource = dataTable;
			dataTable.Locale = CultureInfo.InvariantCulture;

			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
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
                // The DataTable belongs to this control and is disposed with it.
                dataTable.Dispose();
            }
            base.Dispose( disposing );
        }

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

		/// <summary>
		/// Hidden from designer serialization. Reading returns a fresh array built from the table,
		/// and writing reloads the table.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public object[,] DataArray
        {
            get
            {
                return getData();
            }
            set
            {
                setData(value);
            }
        }

        /// <summary>
        /// Commits pending edits first, then copies every cell row by row, with DBNull becoming
        /// m_hole; e.g. a table of 2 rows and 3 columns gives object[2,3].
        /// </summary>
        private object[,] getData()
        {
            dataTable.AcceptChanges();
            object[,] o = (object[,]) Array.CreateInstance(typeof(object), dataTable.Rows.Count, dataTable.Columns.Count);
            for ( int i = 0; i < dataTable.Rows.Count; i++ )
            {
                for ( int j = 0; j < dataTable.Columns.Count; j++ )
                {
                    object data = dataTable.Rows[i].ItemArray[j];
                    if ( data is DBNull ) o[i, j] = m_hole;
                    else o[i, j] = data;
                }
            }
            return o;
        }

        private void setData(object[,] data)
        {
            // Null or zero-length input leaves the table and the grid unchanged.
            if ( data == null || data.Length == 0 ) return;
            // The grid is unbound while columns and rows are replaced, then rebound at the end.
            dataGrid1.DataSource = null;
            dataTable.Columns.Clear();
            dataTable.Clear();
            // load table
            int nRows = data.GetLength(0);
            int nCols = data.GetLength(1);
            // columns
            DataColumn[] cols = (DataColumn[])Array.CreateInstance(typeof(DataColumn), nCols);
            DataGridTableStyle ts = new DataGridTableStyle();
            ts.AllowSorting = false;
            ts.RowHeaderWidth = 60;
            ts.RowHeadersVisible = true;
            for ( int i = 0; i < nCols; i++ )
            {
                cols[i] = new DataColumn();
                // Each column's type comes from its first-row value, so later rows in that column
                // are loaded into that type; boxed doubles give a double column.
                cols[i].DataType = data[0, i].GetType();
                // Names come from m_cols values while values are on; the header text and mapping
                // name then follow that same name.
                if ( m_values && m_cols != null && i < m_cols.Length )
                {
                    cols[i].ColumnName = m_cols[i].ToString();
                }
                else
                {
                    cols[i].ColumnName = string.Format(CultureInfo.CurrentCulture, "Column{0}", i);
                }

                C1Column col = new C1Column();
                col.HeaderText = cols[i].ColumnName;
                col.MappingName = cols[i].ColumnName;
                col.NullText = "(hole)";
                col.Validate += new EventHandler(OnTextboxValidate);
                ts.GridColumnStyles.Add(col);
           }
            dataTable.Columns.AddRange(cols);
            // load data
            dataTable.BeginLoadData();
            for ( int i = 0; i < nRows; i++ )
            {
                object[] ritems = (object[])Array.CreateInstance(typeof(object), nCols);
                for ( int j = 0; j < nCols; j++ )
                {
                    // A cell equal to m_hole becomes DBNull so that it shows as "(hole)".
                    if ( object.Equals(data[i, j], m_hole) )
                        ritems[j] = DBNull.Value;
                    else
                        ritems[j] = data[i, j];
                }
                dataTable.LoadDataRow(ritems, true);
            }
            dataTable.EndLoadData();
            // Rows can be edited through the grid but not added or deleted, which keeps the
            // array's shape.
            dataTable.DefaultView.AllowNew = false;
            dataTable.DefaultView.AllowDelete = false;
			dataGrid1.DataSource = dataTable;
			dataGrid1.TableStyles.Clear();
			dataGrid1.TableStyles.Add(ts);
        }

        /// <summary>
        /// Draws row captions over the row headers after the grid paints. For each row, the top of
        /// its first cell is hit-tested at x = 20, and only rows whose header is visible get a
        /// caption: the m_rows value or Row{i}.
        /// </summary>
        private void dataGrid1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if ( dataGrid1.DataSource == null || dataTable.Rows.Count == 0 ) return;
            int x = 20;
            dataGrid1.HeaderFont.GetHeight();
            SolidBrush brush = new SolidBrush(dataGrid1.HeaderForeColor);
            Rectangle clientRect = dataGrid1.ClientRectangle;
            for ( int i = 0; i < dataTable.Rows.Count; i++ )
            {
                Rectangle rcell = dataGrid1.GetCellBounds(i, 0);
                int y = rcell.Y;
                DataGrid.HitTestInfo info = dataGrid1.HitTest(x, y);
                if ( info.Type == DataGrid.HitTestType.RowHeader )
                {
                    if ( m_values && m_rows != null && i < m_rows.Length )
                    {
                        e.Graphics.DrawString(m_rows[i].ToString(), dataGrid1.HeaderFont, brush, x, y);
                    }
                    else
                    {
                        e.Graphics.DrawString("Row" + i.ToString(CultureInfo.CurrentCulture), dataGrid1.HeaderFont, brush, x, y);
                    }
                }
            }
            brush.Dispose();
        }

		/// <summary>
		/// Text column that raises Validate just before committing an edit, so the handler can
		/// rewrite the text box contents that base.Commit then stores.
		/// </summary>
		internal class C1Column : DataGridTextBoxColumn
		{
			public event EventHandler Validate;
			protected override bool Commit(CurrencyManager cm, int row)
			{
				if ( Validate != null )
					Validate(this, EventArgs.Empty);
				return base.Commit(cm, row);
			}
		}

        /// <summary>
        /// Trimmed empty text, the literal "NaN", or the current culture's text for single or
        /// double NaN becomes "(hole)", the column's null text.
        /// </summary>
        private void OnTextboxValidate(object sender, EventArgs e)
        {
			TextBox tb = ((C1Column)sender).TextBox;
            string text = tb.Text.Trim();
            if ( text == "" || text == "NaN" || text == Single.NaN.ToString() || text == Double.NaN.ToString() )
            {
                // empty/Not a number is a 'hole'
                tb.Text = "(hole)";
            }
        }

    }
    /// <summary>
    /// Dialog around Array2DEditor for double[,] data, in which the grid shows the transpose of the
    /// input: a 2×3 input becomes a 3×2 grid, and the Data getter turns it back into 2×3.
    /// </summary>
    internal class FloatArray2DEditorForm : Form
    {
        private Panel panel1;
        private GroupBox groupBox1;
        private Button buttonCancel;
        private Button buttonOk;
        private Array2DEditor array2DEditor1;
        private System.ComponentModel.Container components;
        /// <summary>
        /// Transposed copy of the input; null until Data is set with a non-null array, then
        /// replaced by the grid's data on every Data read.
        /// </summary>
        private object[,] m_data;
        private Label Info;
        private GroupBox groupBox2;
        private RadioButton rbCol;
        private RadioButton rbValues;

        /// <summary>
        /// Values are boxed into an object[] for use as captions; null clears them.
        /// </summary>
        public double[] Columns
        {
            set
            {
                if ( value != null )
                {
                    object[] cols = (object[])Array.CreateInstance(typeof(object), value.Length);
                    for ( int i = 0; i < value.Length; i++ ) cols[i] = value[i];
                    array2DEditor1.Columns = cols;
                }
                else
                {
                    array2DEditor1.Columns = null;
                }
            }
        }

        public double[] Rows
        {
            set
            {
                if ( value != null )
                {
                    object[] rows = (object[])Array.CreateInstance(typeof(object), value.Length);
                    for ( int i = 0; i < value.Length; i++ ) rows[i] = value[i];
                    array2DEditor1.Rows = rows;
                }
                else
                {
                    array2DEditor1.Rows = null;
                }
            }
        }

        public double[,] Data
        {
            get
            {
                // With no data ever set this returns null. Otherwise it reads the grid and
                // transposes again, unboxing each cell as double, which holds for holes because
                // m_hole was set to a boxed double.
                if ( m_data == null ) return null;
                m_data = array2DEditor1.DataArray;
                int cols = m_data.GetLength(1);
                int rows = m_data.GetLength(0);
                double[,] d = (double[,])Array.CreateInstance(typeof(double), cols, rows);
                for ( int i = 0; i < cols; i++ )
                {
                    for ( int j = 0; j < rows; j++ ) d[i, j] = (double)m_data[j, i];
                }
                return d;
            }
            set
            {
                // Null is ignored and the previous data is kept; otherwise value[j, i] is stored
                // in m_data[i, j].
                if ( value == null ) return;
                int cols = value.GetLength(1);
                int rows = value.GetLength(0);
                m_data = (object[,])Array.CreateInstance(typeof(object), cols, rows);
                for ( int i = 0; i < cols; i++ )
                {
                    for ( int j = 0; j < rows; j++ ) m_data[i, j] = value[j, i];
                }
            }
        }

        public FloatArray2DEditorForm(double[,] _data, double hole)
        {
            InitializeComponent();
            C1Localizer.LocalizeForm(this, this.components);
            // The hole is stored before Data so that the grid can recognise hole cells when OnLoad
            // loads m_data.
            array2DEditor1.m_hole = hole;
            Data = _data;
            if ( m_data != null )
            {
                // m_data is transposed, so {0}, its first dimension, counts grid rows and {1}
                // counts grid columns; a 2×3 input reads "Columns: 2  Rows: 3".
                string s = C1Localizer.GetString("Columns: {1}  Rows: {0}");
                Info.Text = String.Format(
                    System.Globalization.CultureInfo.CurrentCulture,
                    s,
                    m_data.GetLength(0),
                    m_data.GetLength(1));
            }
            // Checking rbCol raises CheckedChanged, which sets ShowValues to false; the table is
            // still empty here, so the real column styles are built later when OnLoad loads the
            // data.
            rbCol.Checked = true;
        }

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
            this.groupBox2.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right;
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

        /// <summary>
        /// Anchors are applied in OnLoad, after the layout from InitializeComponent, so resizing
        /// keeps the buttons at the right and stretches the grid.
        /// </summary>
        private void setAnchors()
        {
            buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            groupBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            array2DEditor1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        protected override void OnLoad(EventArgs e)
        {
            setAnchors();
            if ( m_data != null )
            {
                // Loading waits until the form loads; a null m_data leaves the grid empty.
                array2DEditor1.DataArray = m_data;
            }
            base.OnLoad(e);
        }

        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            // Commits edits to the table before closing; Data, read afterwards, copies from the
            // grid.
            array2DEditor1.AcceptChanges();
            Close();
        }

        private void rbValues_CheckedChanged(object sender, System.EventArgs e)
        {
            // Both radio buttons raise this handler, and each call reads rbValues.Checked, so a
            // repeated call with an unchanged value does no work in ShowValues.
            array2DEditor1.ShowValues = rbValues.Checked;
        }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
