/*
 * Shows one chart group's data series in a grid and writes edits back into the series arrays,
 * alongside a small form that edits a plot symbol with a live preview. ChartDataEditor builds a
 * DataTable with one row per point index and one column per data array of each series. It writes
 * the grid's columns back into the series when RefreshGrid is called, and paints each series'
 * label and legend symbol in the caption strip above its columns. GroupIndex should be set before
 * Chart, because the Chart setter rebuilds the table from the group at that index.
 * SymbolEditorForm keeps its state in its child controls, and its properties read and write those
 * controls directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	internal class ChartDataEditor : UserControl
	{
		private Container components = null;
		private DataGrid dataGrid;
		private DataTable dt = new DataTable();
		private DorviRo chart;
		private Panel panel;
		/// <summary>
		/// Index into chart.ChartGroups of the group being edited; it is read through Group on
		/// every rebuild, commit and paint.
		/// </summary>
		private int groupIndex;

		// number of columns per series and their labels in data grid
		private int seriesWidth = 2;
		private string[] columnLabel = new string[]{"X","Y","Y1","Y2","Y3"};

		public ChartDataEditor()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DorviRo Chart
		{
			get	{ return chart; }
			set
			{
				chart = value;
				UpdateDataSource();
			}
		}
    
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private ChartGroup Group
		{
			// Needs a non-null chart; only the paint handler and UpdateDataSource check for one.
			get	{ return chart.ChartGroups[groupIndex]; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int GroupIndex
		{
			get	{ return groupIndex; }
			set { groupIndex = value; }
		}

		public DataGrid DataGrid
		{
			get { return dataGrid; }
		}

		public DataTable DataTable
		{
			get { return dt; }
		}

		public void RefreshGrid()
		{
			// The current row is saved, moved into range before AcceptChanges, and restored
			// afterwards if still valid. Example: with 3 rows and row 5 current, it goes to 0; 5
			// is not below 3, so it stays at 0.
			int rowIndex = dataGrid.CurrentRowIndex;
			if (rowIndex >= dt.Rows.Count && dt.Rows.Count > 0)
			{
				dataGrid.CurrentRowIndex = 0;
			}
			if (rowIndex >= dt.Rows.Count && dt.Rows.Count == 0)
			{
				dataGrid.CurrentRowIndex = -1;
			}
			dt.AcceptChanges();

			if (rowIndex >= 0 && rowIndex < dt.Rows.Count)
			{
				dataGrid.CurrentRowIndex = rowIndex;
			}

			// After the grid position is settled, every column is pushed back into the chart
			// series.
			UpdateDataGridPart();
		}

		public void ReloadData()
		{
			UpdateDataSource();
		}

		private int GetMaxPointCount(ChartDataSeriesCollection sl)
		{
			// Gives the row count for the table; an empty collection yields 0 rows.
			int count = 0;
			foreach(ChartDataSeries series in sl)
			{
				if (series.PointData.Length > count)
				{
					count = series.PointData.Length;
				}
			}
			return count;
		}

		private void SetColumnLabelTable(ChartGroup group)
		{
			columnLabel = ChartImageHelper.GetAxisLabels(group.ChartType);
			// One grid column per axis label, so the column count per series follows the chart
			// type.
			seriesWidth = columnLabel.Length;
		}

		private ChartDataArray GetChartDataArray(ChartDataSeries series, int index)
		{
			ChartDataArray cda = null;
			// Maps a column position within a series to its array (0 to X, through 4 to Y3); any
			// other position gives null.
			switch(index)
			{
				case 0:
					cda = series.X;
					break;
				case 1:
					cda = series.Y;
					break;
				case 2:
					cda = series.Y1;
					break;
				case 3:
					cda = series.Y2;
					break;
				case 4:
					cda = series.Y3;
					break;
			}
			return cda;
		}
		private void BuildTableStyle(DataColumn[] columns,
			DataGridTableStyle gridStyle, ChartDataSeries series, int i, int j)
		{
			ChartDataArray cda = GetChartDataArray(series, j);
			// Columns are laid out series by series. Example: with 2 columns per series, series 1
			// column 1 (Y) gets k = 3 and the column name "3".
			int k = i * seriesWidth + j;

			columns[k] = new DataColumn();
			columns[k].DataType = cda.DataType;
			columns[k].ColumnName = k.ToString();

			CommittedTextColumn style = new CommittedTextColumn();
			style.HeaderText = columnLabel[j];
			style.MappingName = columns[k].ColumnName;
			// Matches the text OnCellCommit puts into blank cells, so a cleared cell is stored as
			// an empty value.
			style.NullText = "(hole)";
			style.Width = 60;

			style.Committed += new EventHandler(OnCellCommit);

			gridStyle.GridColumnStyles.Add(style);
		}

		internal class CommittedTextColumn : DataGridTextBoxColumn
		{
			private EventHandler committedHandler;

			public event EventHandler Committed
			{
				add{ committedHandler += value; }
				remove{ committedHandler -= value; }
			}

			/// <summary>
			/// Raises Committed before the base commit, so a handler can still change the text box
			/// contents that get committed.
			/// </summary>
			protected override bool Commit(CurrencyManager dataSource, int rowNum)
			{
				if (committedHandler != null)
				{
					committedHandler(this, EventArgs.Empty);
				}
				return base.Commit(dataSource, rowNum);
			}
		}

		private void BuildValueArray(object[] vals, ChartDataSeries series,
			int i, int j, int index2)
		{
			ChartDataArray cda = GetChartDataArray(series, j);

			// is there value at this index in the original chart data series ?
			if(i < cda.Length)
			{
				object myVal = cda[i];

				DorviRoDataConverter tmpConverter = 
					new DorviRoDataConverter(myVal);
				// Hole values are left empty so the column keeps its real data type; CommitColumn
				// turns empty cells back into the group's hole value.
				if(!series.IsHole(tmpConverter.DoubleVal))
					vals[index2] = myVal;
				// else leave it as a DBNull
				// it will be replaced with series hole identifier when commiting the datatable
				// this way we keep the data type.
			}
			// else leave it as DBNull
		}

		private void UpdateDataSource()
		{
			if (chart != null)
			{
				// first clear datasource
				dataGrid.DataSource = null;

				SetColumnLabelTable(Group);

				ChartDataSeriesCollection sl = Group.ChartData.SeriesList;

				dt.Columns.Clear();
				dt.Clear();

				// how many rows we need
				int maxCols = GetMaxPointCount(sl);
				// how many columns do we need
				int maxColumns = sl.Count * seriesWidth;

				DataColumn[] columns = new DataColumn[maxColumns];

				DataGridTableStyle gridStyle = new DataGridTableStyle();
				gridStyle.AllowSorting = false;
				gridStyle.RowHeaderWidth = 20;
				gridStyle.RowHeadersVisible = true;

				// BUILD a table style
				for(int i = 0; i < sl.Count; i++)
				{
					for(int j = 0; j < seriesWidth; j++)
					{
						BuildTableStyle(columns, gridStyle, sl[i], i, j);
					}
				}

				// set columns
				dt.Columns.AddRange(columns);

				// BUILD datatable
				dt.BeginLoadData();
				for(int i = 0; i < maxCols; i++)
				{
					object[] vals = (object[])Array.CreateInstance(typeof(object), maxColumns);
					for(int j = 0; j < sl.Count; j++)
					{
						for(int k = 0; k < seriesWidth; k++)
						{
							BuildValueArray(vals, sl[j], i, k, j * seriesWidth + k);
						}
					}
					// Passing true accepts each loaded row, so the table starts with no pending
					// changes.
					dt.LoadDataRow(vals, true);
				}
				dt.EndLoadData();

				// set data source
				if(sl.Count > 0)
				{
					this.dataGrid.DataSource = dt;
					this.dataGrid.TableStyles.Clear();
					this.dataGrid.TableStyles.Add(gridStyle);
				}
			}
		}

		private void CommitColumn(ChartDataSeries series, int i, int j)
		{
			// Same position formula as BuildTableStyle; a series whose columns were never built is
			// skipped.
			int index = i*seriesWidth + j;
			// check if the column for the passed indexes is present in the datatable
			if(index >= dt.Columns.Count)
				return;

			int rows = dt.Rows.Count;
			ChartDataArray cda = GetChartDataArray(series, j);
			DataColumn column = dt.Columns[index];
			System.Array arr = Array.CreateInstance(column.DataType, rows);
			// Stays true only when every cell in the column is empty.
			bool hasNullValues = true;
			for (int k = 0; k < rows; k++)
			{
				object o = dt.Rows[k][index];
				if (o == null || o is DBNull)
				{
					DorviRoDataConverter tmpConverter = 
						new DorviRoDataConverter(Group.ChartData.Hole);
					if (column.DataType == typeof(float))
					{
						o = tmpConverter.FloatVal;
					}
					else if (column.DataType == typeof(double))
					{
						o = tmpConverter.DoubleVal;
					}
					else if (column.DataType == typeof(int))
					{
						o = tmpConverter.IntVal;
					}
					else if (column.DataType == typeof(short))
					{
						o = tmpConverter.Int16Val;
					}
					else if (column.DataType == typeof(long))
					{
						o = tmpConverter.Int64Val;
					}
					else if (column.DataType == typeof(DateTime))
					{
						o = tmpConverter.DateVal;
					}
				    else if (column.DataType == typeof(decimal))
				    {
				        o = tmpConverter.DecimalVal;
				    }
				}
				else
				{
					hasNullValues = false;
				}
				arr.SetValue(o, k);
			}

			// A column with at least one value replaces the series array; a column with no values
			// at all empties the array.
			if (!hasNullValues)
			{
				cda.CopyDataIn(arr);
			}
			else
			{
				cda.Length = 0;
			}
		}

		private void UpdateDataGridPart()
		{
			ChartDataSeriesCollection sl = Group.ChartData.SeriesList;
			for(int i = 0; i < sl.Count; i++)
			{
				for(int j = 0; j < seriesWidth; j++)
				{
					CommitColumn(sl[i], i, j);
				}
			}
		}

		private void InitializeComponent()
		{
			this.dataGrid = new System.Windows.Forms.DataGrid();
			this.panel = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGrid
			// 
			this.dataGrid.AllowNavigation = false;
			this.dataGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dataGrid.DataMember = "";
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid.FlatMode = true;
			this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.Size = new System.Drawing.Size(446, 310);
			this.dataGrid.TabIndex = 0;
			this.dataGrid.Paint += new System.Windows.Forms.PaintEventHandler(this.dataGrid_Paint);
			this.dataGrid.Scroll += new System.EventHandler(this.dataGrid_Scroll);
			// 
			// panel
			// 
			this.panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.dataGrid});
			this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel.Name = "panel1";
			this.panel.Size = new System.Drawing.Size(448, 312);
			this.panel.TabIndex = 1;
			// 
			// ChartDataEditor
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel});
			this.Name = "ChartDataEditor";
			this.Size = new System.Drawing.Size(448, 312);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Draws the series label centred in rect. When the space beyond the text is over 45
		/// pixels, 30 pixels are taken for a legend symbol, drawn 10 pixels to the right of where
		/// the centred text ends.
		/// </summary>
		private void DrawSeriesLabel(Graphics g, Font font, Brush brush, 
			Rectangle rect, int seriesIndex)
		{
			ChartDataSeries series = Group.ChartData[seriesIndex];

			string label = series.Label;

			SizeF sizef = g.MeasureString(label, font);

			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;

			if (rect.Width - sizef.Width > 45.0f)
			{
				rect.Width -= 30;
				ChartImageHelper.DrawLegendSymbol(g, new Rectangle(rect.Right - 
					(rect.Width - (int)sizef.Width) / 2 + 10, rect.Y, 30, rect.Height), 
					series, Group, dataGrid.CaptionForeColor, dataGrid.CaptionBackColor);
			
			}
			// use Normal format
			g.DrawString(label, font, brush, rect, format);
		}

		private void dataGrid_Paint(object sender, PaintEventArgs e)
		{
			if (this.chart == null)
			{
				return;
			}

			SolidBrush brush = new SolidBrush(dataGrid.CaptionForeColor);
			Pen pen = new Pen(dataGrid.CaptionForeColor);
			Rectangle bounds = dataGrid.ClientRectangle;

			ChartDataSeriesCollection sl = Group.ChartData.SeriesList;

			if (sl.Count > 0)
			{
				int y = 2;
				// Columns left of this index are scrolled out of view, and their series labels are
				// skipped.
				int columnIndex = dataGrid.FirstVisibleColumn;
				for(int i = 0; i < sl.Count; i++)
				{
					// A series is drawn while its second column index has not scrolled off to the
					// left.
					if (i * seriesWidth + 1 >= columnIndex)
					{
						Rectangle rect1 = dataGrid.GetCellBounds(0, i * seriesWidth);
						Rectangle rect2 = dataGrid.GetCellBounds(0, i * seriesWidth + seriesWidth - 1);
						
						Rectangle rect;
						// When the series' first column is off-screen, the label width is the sum
						// of all its column widths, anchored at the right edge of its last column.
						// The label then runs past the left edge like the hidden columns.
						if (i * seriesWidth < columnIndex)
						{
							int width = rect1.Width + rect2.Width;
							for (int j = 1; j < seriesWidth - 1; j++)
							{
								Rectangle rect3 = dataGrid.GetCellBounds(0, i * seriesWidth + j);
								width += rect3.Width;
							}
							rect = new Rectangle(rect2.X - width + rect2.Width,
								bounds.Y + y + 2, width, dataGrid.CaptionFont.Height);
						}
						else
						{
							rect = new Rectangle(rect1.X, bounds.Y + y + 2, rect2.Right - rect1.Left, 
								dataGrid.CaptionFont.Height);
						}
						DrawSeriesLabel(e.Graphics, dataGrid.CaptionFont, brush, rect, i);
						
						// Vertical separators on both sides mark the extent of each series group.
						e.Graphics.DrawLine(pen, rect.Right, rect.Top, rect.Right, rect.Bottom);
						e.Graphics.DrawLine(pen, rect.Left, rect.Top, rect.Left, rect.Bottom);
					}
				}
			}
			else
			{
				string s = C1.Util.Localization.LocalizationManager.GetString("The ChartGroup does not have any data series.\n Use Data page to add data series");

				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;

				e.Graphics.DrawString(s, dataGrid.Font, brush, bounds, format);
			}

			brush.Dispose();
			pen.Dispose();
		}

		private void dataGrid_Scroll(object sender, System.EventArgs e)
		{
			Rectangle bounds = dataGrid.ClientRectangle;
			Rectangle rect = dataGrid.GetCellBounds(0, dataGrid.FirstVisibleColumn);
			// Repaints only the band above the first row, where the series labels sit, so they
			// follow the new column positions.
			dataGrid.Invalidate(new Rectangle(bounds.X, bounds.Y, bounds.Width, rect.Y - bounds.Y));
		}

		private void OnCellCommit(object sender, EventArgs e)
		{
			CommittedTextColumn col = (CommittedTextColumn)sender;
			TextBox box = col.TextBox;
			string temp = box.Text.Trim();
            // Blank input becomes the NullText marker, so the base commit that runs after this
            // handler stores an empty value (a hole).
            if (temp == "")
            {
                box.Text = "(hole)";
            }
		}
	}

	internal class SymbolEditorForm : EditorFormBase
	{
		private System.Windows.Forms.CheckBox
			cbOutline;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnSample;
		private System.Windows.Forms.NumericUpDown udSize;
		private SymbolShapeComboBox cbType;
		private System.Windows.Forms.NumericUpDown udOutlineWidth;
	
		private System.Windows.Forms.Label label4;
	
		private System.ComponentModel.Container components = null;
		private ColorButton btnColor;
		private ColorButton btnOutlineColor;

		internal SymbolEditorForm(Control owner) : base(owner)
		{
			// Required for Win Form Designer support
			this.InitializeComponent();

			// Removes one font height from the designed height.
			this.Size = new Size(this.Size.Width,this.Size.Height-this.FontHeight);

			if (owner != null)
			{
				ChartImageHelper.PositionFormBelowControl(owner, this);
			}
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

// Color

		public Color Color
		{
			get { return btnColor.Color; }
			set { btnColor.Color = value; }
		}

// OutlineColor

		public Color OutlineColor
		{
			get { return this.btnOutlineColor.Color; }
			set { btnOutlineColor.Color = value; }
		}

// SymbolSize

		public int SymbolSize
		{
			get { return (int) udSize.Value; }
			set { udSize.Value = value; }
		}

// OutlineWidth

		public int OutlineWidth
		{
			get { return (int) udOutlineWidth.Value; }
			set { udOutlineWidth.Value = value; }
		}

// Shape

		public SymbolShapeEnum Shape
		{
			get {
                // With no selection the shape reads as None, and the preview then draws nothing.
                if (cbType.SelectedValue == null)
                {
                    return SymbolShapeEnum.None;
			    }
                return (SymbolShapeEnum) cbType.SelectedValue; }
			set { cbType.SelectedValue = value; }
		}

		private void InitializeComponent()
		{
			this.btnColor = new ColorButton();
			this.cbOutline = new System.Windows.Forms.CheckBox();
			this.btnOutlineColor = new ColorButton();
			this.btnSample = new System.Windows.Forms.Button();
			this.udSize = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.cbType = new SymbolShapeComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.udOutlineWidth = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.udSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udOutlineWidth)).BeginInit();
			this.SuspendLayout();
			// 
			// btnColor
			// 
			this.btnColor.Color = System.Drawing.Color.Red;
			this.btnColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnColor.Location = new System.Drawing.Point(8, 64);
			this.btnColor.Name = "btnColor";
			this.btnColor.Size = new System.Drawing.Size(96, 20);
			this.btnColor.TabIndex = 4;
			this.btnColor.Text = "Color";
			this.btnColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnColor.Click += new System.EventHandler(this.btn_Click);
			// 
			// cbOutline
			// 
			this.cbOutline.Location = new System.Drawing.Point(8, 144);
			this.cbOutline.Name = "cbOutline";
			this.cbOutline.Size = new System.Drawing.Size(80, 20);
			this.cbOutline.TabIndex = 5;
			this.cbOutline.Text = "Outline";
			this.cbOutline.CheckedChanged += new System.EventHandler(this.cbOutline_CheckedChanged);
			// 
			// btnOutlineColor
			// 
			this.btnOutlineColor.Color = System.Drawing.Color.Red;
			this.btnOutlineColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnOutlineColor.Location = new System.Drawing.Point(8, 168);
			this.btnOutlineColor.Name = "btnOutlineColor";
			this.btnOutlineColor.Size = new System.Drawing.Size(96, 20);
			this.btnOutlineColor.TabIndex = 6;
			this.btnOutlineColor.Text = "Color";
			this.btnOutlineColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnOutlineColor.Click += new System.EventHandler(this.btn_Click);
			// 
			// btnSample
			// 
			this.btnSample.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnSample.Location = new System.Drawing.Point(8, 8);
			this.btnSample.Name = "btnSample";
			this.btnSample.Size = new System.Drawing.Size(96, 48);
			this.btnSample.TabIndex = 7;
			this.btnSample.Click += new System.EventHandler(this.btnSample_Click);
			this.btnSample.Paint += new System.Windows.Forms.PaintEventHandler(this.btnSample_Paint);
			// 
			// udSize
			// 
			this.udSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udSize.Location = new System.Drawing.Point(64, 112);
			this.udSize.Name = "udSize";
			this.udSize.Size = new System.Drawing.Size(40, 20);
			this.udSize.TabIndex = 8;
			this.udSize.ValueChanged += new System.EventHandler(this.btn_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 112);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 20);
			this.label1.TabIndex = 9;
			this.label1.Text = "Size:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbType
			// 
            this.cbType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbType.Location = new System.Drawing.Point(8, 88);
            this.cbType.Name = "btnShape";
            this.cbType.Size = new System.Drawing.Size(96, 20);
            this.cbType.TabIndex = 10;
            this.cbType.Text = "Shape";
            this.cbType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            ((IBindable)this.cbType).Fill(null);
			this.cbType.Click += new System.EventHandler(this.btn_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 192);
			this.label4.Name = "lblOutlineWidth";
			this.label4.Size = new System.Drawing.Size(48, 20);
			this.label4.TabIndex = 12;
			this.label4.Text = "Width:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// udOutlineWidth
			// 
			this.udOutlineWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udOutlineWidth.Location = new System.Drawing.Point(64, 192);
			this.udOutlineWidth.Name = "udOutlineWidth";
			this.udOutlineWidth.Size = new System.Drawing.Size(40, 20);
			this.udOutlineWidth.TabIndex = 11;
			this.udOutlineWidth.Click += new System.EventHandler(this.btn_Click);
			// 
			// SymbolEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(114, 216);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			                                          				this.label4,
			                                          				this.udOutlineWidth,
			                                          				this.cbType,
			                                          				this.label1,
			                                          				this.udSize,
			                                          				this.btnSample,
			                                          				this.btnOutlineColor,
			                                          				this.cbOutline,
			                                          				this.btnColor});
			this.MinimumSize = new System.Drawing.Size(122, 224);
			this.Name = "SymbolEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.SymbolEditorForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.udSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udOutlineWidth)).EndInit();
			this.ResumeLayout(false);
        }
        #region override functions
        /// <summary>
        /// Blocks closing while a colour or shape dropdown is open.
        /// </summary>
        protected override bool CanClose
        {
            get {return !btnColor.IsDroppedDown() && !btnOutlineColor.IsDroppedDown()
                    && !cbType.IsDroppedDown(); }
        }
        #endregion

        public DialogResult ShowSymbolDialog()
		{
			return ShowFormDialog();
		}

		private void SymbolEditorForm_Load(object sender, System.EventArgs e)
		{
			// An empty outline colour means no outline, so the check box starts from the colour
			// that was passed in.
			cbOutline.Checked = OutlineColor!=Color.Empty;
			// Called directly because setting Checked to its current value raises no
			// CheckedChanged, and the outline controls still need their visibility set.
			cbOutline_CheckedChanged(this, new EventArgs());
		}

		private void btnSample_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (Shape != SymbolShapeEnum.None)
			{
				SymbolRenderer sc = new SymbolRenderer((DorviRoBase.SymbolShapeEnum)Shape, Color, SymbolSize);
				if (OutlineColor != Color.Empty)
				{
					sc.BorderColor = OutlineColor;
					sc.BorderWidth = OutlineWidth;
				}

				// limit dimension
				if (sc.Size > 30)
				{
					sc.Size = 30;
				}

				if (sc.BorderWidth > 5)
				{
					sc.BorderWidth = 5;
				}

				sc.Render(e.Graphics,new PointF(this.btnSample.ClientRectangle.Location.X + this.btnSample.ClientRectangle.Width/2, 
					this.btnSample.ClientRectangle.Location.Y + this.btnSample.ClientRectangle.Height/2));
				sc.ReleaseResources();
			}
		}

		/// <summary>
		/// Shared by several controls' events so that any change repaints the preview.
		/// </summary>
		private void btn_Click(object sender, System.EventArgs e)
		{
			btnSample.Invalidate();
		}

		private void cbOutline_CheckedChanged(object sender, System.EventArgs e)
		{
			// Outline Color
			this.btnOutlineColor.Visible = this.cbOutline.Checked;

			// Outline Size
			this.udOutlineWidth.Visible = this.cbOutline.Checked;
			this.label4.Visible = this.cbOutline.Checked;

			if (this.cbOutline.Checked)
			{
				// OutlineColor reads this same button, so an existing colour is kept, and black is
				// used only when none was set.
				if (OutlineColor != Color.Empty)
				{
					this.btnOutlineColor.Color = OutlineColor;
				}
				else
				{
					this.btnOutlineColor.Color = Color.Black;
				}
			}
			else
			{
				// Clearing the colour is what turns off the outline, both for the preview and for
				// callers reading OutlineColor.
				this.btnOutlineColor.Color = Color.Empty;
			}
			btnSample.Invalidate();
		}

		private void btnSample_Click(object sender, System.EventArgs e)
		{
			// Clicking the preview is how the form is dismissed.
			Close();
		}
	}
}
