/*
 * Shows every data series of one chart group as columns in a DataGrid and writes the edits back to
 * the series arrays. Each series gets dataItems adjacent columns, one per data array, and there is
 * one row per point up to the longest series. BindDataTable rebuilds the table and the grid style
 * from the chart. CommitChanges accepts the grid edits, and UpdateChartData then copies each
 * column into its ChartDataArray. isLoading keeps DataChanged quiet during rebuilds, and the Paint
 * and Scroll handlers draw each series' caption above its group of columns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing.Design;

using C1.Util;
using C1.Util.Localization;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Editor for Chart Data arrays.
	/// Handle the editing of X, Y, Y1, Y2, Y3 for the specified Chart data.
	/// </summary>
	internal class ChartDataEditor : System.Windows.Forms.UserControl
	{
		private C1.Win.DorviRo.DorviRo chart;
		private System.Windows.Forms.DataGrid dataGrid;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Columns are named by their flat index ("0", "1", …), which is also the MappingName of
		/// the matching grid column style.
		/// </summary>
		private System.Data.DataTable			dataTable = new DataTable();
		/// <summary>
		/// groupIdx picks the chart group that is edited, and dataItems is the number of columns
		/// per series. Both defaults are replaced by SetGroup on every bind.
		/// </summary>
		private int								groupIdx =0;
		private int								dataItems =2;
		private string[]						dataLabels = {"X", "Y", "Y1", "Y2", "Y3"};
		private System.Windows.Forms.Panel panel;
		/// <summary>
		/// Starts true so that column changes made before the first completed bind never raise
		/// DataChanged.
		/// </summary>
		private bool							isLoading = true;

		public event EventHandler DataChanged;
		private void OnDataChanged(object sender, EventArgs e)
		{
			if (DataChanged != null)
				DataChanged(sender, e);
		}

		public ChartDataEditor()
		{
			InitializeComponent();
	
			dataTable.ColumnChanged += new DataColumnChangeEventHandler(dataTable_ColumnChanged);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1.Win.DorviRo.DorviRo Chart 
		{
			get {return this.chart;}
			// The table rebuilds at once with the current groupIdx, so GroupIndex should be set
			// before Chart. A null chart leaves the table untouched.
			set
			{
				this.chart = value;
				BindDataTable();
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private C1.Win.DorviRo.ChartGroup Group
		{
			get 
			{
				return chart.ChartGroups[groupIdx];
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int GroupIndex 
		{
			get {return groupIdx;}
			// Setting the index does not rebind; call Reload so the table matches the new group.
			set {groupIdx = value;}
		}

		public System.Windows.Forms.DataGrid DataGrid
		{
			get {return dataGrid;}
		}
		public DataTable DataTable
		{
			get {return dataTable;}
		}

		/// <summary>
		/// The saved row index is pulled back to 0, or to -1 when the table is empty, if it points
		/// past the last row. For example, a current row of 5 in a 5-row table becomes 0 during
		/// AcceptChanges and is restored to 5 afterwards. AcceptChanges failures are ignored, and
		/// the chart arrays are rewritten anyway.
		/// </summary>
		public void CommitChanges()
		{
			// save current row, to restore after updating.
			int row = dataGrid.CurrentRowIndex;
			if (row >= dataTable.Rows.Count && dataTable.Rows.Count > 0)
				dataGrid.CurrentRowIndex = 0;
			if (row >= dataTable.Rows.Count && dataTable.Rows.Count == 0)
				dataGrid.CurrentRowIndex = -1;

			// this is needed to force datatable to accept changes.
			try 
			{
				dataTable.AcceptChanges();
			}
			catch (Exception) 
			{
			}
			if (row >= 0) 
				dataGrid.CurrentRowIndex = row;

			// restore Y/X arrays.
			UpdateChartData();
		}

		public void Reload()
		{
			BindDataTable();
		}

		/// <summary>
		/// Returns the longest PointData length among the series, which is the table's row count;
		/// an empty collection gives 0 rows.
		/// </summary>
		private int GetDataSeriesCount(ChartDataSeriesCollection dsl)
		{
			int count = 0;
			foreach (ChartDataSeries cds in dsl)
				if (cds.PointData.Length > count)
					count = cds.PointData.Length;

			return count;
		}
		private void SetGroup(ChartGroup cg)
		{
			this.dataLabels = AxisContainer.GetDataLabels(cg.ChartType);
			this.dataItems = dataLabels.Length;
		}
		/// <summary>
		/// Indexes 0–4 map to X, Y, Y1, Y2, Y3; any other index yields null.
		/// </summary>
		private ChartDataArray GetArray(ChartDataSeries cds, int arrIdx)
		{
			ChartDataArray cda = null;
			switch (arrIdx)
			{
				case 0:	cda = cds.X; break;
				case 1:	cda = cds.Y; break;
				case 2:	cda = cds.Y1; break;
				case 3:	cda = cds.Y2; break;
				case 4:	cda = cds.Y3; break;
			}
			return cda;
		}

		/// <summary>
		/// The flat column index is series × dataItems + item. With 3 items per series, series 1
		/// item 2 becomes column "5". Its type follows the array, and its header is the label for
		/// that item.
		/// </summary>
		private void BuildColumn(DataColumn[] columns, DataGridTableStyle dgts, ChartDataSeries cds, int curSeriesIdx, int curItemIdx)
		{
			ChartDataArray cda = GetArray(cds, curItemIdx);

			int clmIdx = curSeriesIdx * dataItems + curItemIdx;
			columns[clmIdx] = new DataColumn();
			columns[clmIdx].DataType = cda.DataType;
			columns[clmIdx].ColumnName = clmIdx.ToString();

			ChartDataTextColumn dgcs = new ChartDataTextColumn();
			dgcs.HeaderText = dataLabels[curItemIdx];
			dgcs.MappingName = columns[clmIdx].ColumnName;
			dgcs.NullText = "(hole)";
			dgcs.Width = 60;
			dgcs.AddCommittedHandler(new EventHandler(column_Commit));
			dgts.GridColumnStyles.Add(dgcs);
		}
		/// <summary>
		/// The cell stays null, shown as "(hole)", when the series is shorter than this row or the
		/// stored value is the series' hole value.
		/// </summary>
		private void BuildRow(Object[] values, ChartDataSeries cds, int curDSIdx, int curItemIdx, int curIdx)
		{
			ChartDataArray cda = GetArray(cds, curItemIdx);

			if (curDSIdx < cda.Length)
			{
				object o = cda[curDSIdx];
				DorviRoDataConverter conv = new DorviRoDataConverter(o);
				if (!cds.IsHole(conv.DoubleVal))
					values[curIdx] = o;
			}
		}

		private void BindDataTable() 
		{
			if (chart != null)
			{
				isLoading = true;
				// Detaching the grid first keeps it from reacting while the columns and rows are
				// cleared and recreated.
				dataGrid.DataSource = null;
				// get the data for the selected Chart Group.
				SetGroup(Group);

				ChartDataSeriesCollection dsl = Group.ChartData.SeriesList;
				dataTable.Columns.Clear();
				dataTable.Clear();

				// count the maximum number of rows for the selected group.
				int maxCount = GetDataSeriesCount(dsl); 

				// build the columns.
				int valCount = dsl.Count * dataItems;
				DataColumn[] columns = new DataColumn[valCount];
				DataGridTableStyle dgts = new DataGridTableStyle();
				dgts.AllowSorting = false;
				dgts.RowHeaderWidth = 20;
				dgts.RowHeadersVisible = true;
				for (int i = 0; i < dsl.Count; i++)
				{
					for (int j = 0; j < dataItems; j++)
						BuildColumn(columns, dgts, dsl[i], i, j);
				}
				dataTable.Columns.AddRange(columns);

				dataTable.BeginLoadData();

				// tell dataTable to try loadDataRow instead of newRow/put/addRow!
				// this should improves performance, because we just tell
				// it what to put in and when we're done the control is notified 
				// which should make it only redraw the Grid just once.
				Object[] o;
				// Each row holds all series side by side; slot dseries*dataItems+dvalue matches
				// the column numbering from BuildColumn.
				for (int r = 0; r < maxCount; r++)
				{
					o = (object[])Array.CreateInstance(typeof(Object), valCount);
					for (int dseries = 0; dseries < dsl.Count; dseries++)
					{
						for (int dvalue = 0; dvalue < dataItems; dvalue++)
							BuildRow(o, dsl[dseries], r, dvalue, dseries*dataItems+dvalue);
					}
					// reload DataRow.
					dataTable.LoadDataRow(o, true);
				}

				// done.
				dataTable.EndLoadData();

				// With no series the grid keeps no DataSource, and the Paint handler draws a
				// message instead.
				if (dsl.Count > 0)
				{
					dataGrid.DataSource = dataTable;
					dataGrid.TableStyles.Clear();
					dataGrid.TableStyles.Add(dgts);
				}
				isLoading = false;
			}
		}
		/// <summary>
		/// Builds an array of the column's type with one entry per table row. Empty cells receive
		/// the hole value of group 0, converted to that type. If every cell is empty, the array's
		/// length is set to 0 instead of copying holes. Columns beyond the table's count are
		/// skipped.
		/// </summary>
		private void ApplyChanges(ChartDataSeries dataSeries, int dataSeriesIndex, int curItemIdx)
		{
			int col = dataSeriesIndex*dataItems + curItemIdx;
			if (col >= dataTable.Columns.Count)
				return;	
				
			int rowCount = dataTable.Rows.Count;
			ChartDataArray cda = GetArray(dataSeries, curItemIdx);
			DataColumn colName = dataTable.Columns[col];
			Array arr = Array.CreateInstance(colName.DataType, rowCount);

			bool allHoles = true;
			for (int row = 0; row < rowCount; row++)
			{
				Object objVal = dataTable.Rows[row][col];
				if (objVal == null || objVal is System.DBNull)
				{
					DorviRoDataConverter conv = new DorviRoDataConverter(chart.ChartGroups[0].ChartData.Hole);

					if (colName.DataType == typeof(Single))
						objVal = conv.FloatVal;
					else if (colName.DataType == typeof(Double))
						objVal = conv.DoubleVal;
					else if (colName.DataType == typeof(Int32))
						objVal = conv.IntVal;
					else if (colName.DataType == typeof(Int16))
						objVal = conv.Int16Val;
					else if (colName.DataType == typeof(Int64))
						objVal = conv.Int64Val;
					else if (colName.DataType == typeof(DateTime))
						objVal = conv.DateVal;
					else if (colName.DataType == typeof(Decimal))
						objVal = conv.DecimalVal;
				}
				else
					allHoles = false;

				arr.SetValue(objVal, row);
			}
			if (!allHoles)
				cda.CopyDataIn(arr);
			else
				cda.Length = 0;
		}
		private void UpdateChartData() 
		{
			ChartDataSeriesCollection dsl = Group.ChartData.SeriesList;
			for (int i = 0; i < dsl.Count; i++)
			{
				for (int j = 0; j < dataItems; j++)
					ApplyChanges(dsl[i], i, j);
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
			this.panel.AutoSize = false;
			this.panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel.Controls.AddRange(new System.Windows.Forms.Control[] {
																																					this.dataGrid});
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
		/// When the caption box exceeds the text width by more than 45, it shrinks by 30 and a
		/// series line sample is drawn after the centred text. For X=0, width 200 and text 100, the
		/// width becomes 170, the text spans 35–135 and the sample starts at 10+170−35 = 145.
		/// </summary>
		private void DrawDataSeries(System.Drawing.Graphics g, Font f, Brush b, Rectangle clip, int dataSeriesIndex)
		{
			ChartDataSeries serie = Group.ChartData[dataSeriesIndex];

			string s = serie.Label;
			SizeF size = g.MeasureString(s, f);

			StringFormat fmt = new StringFormat();
			fmt.Alignment = StringAlignment.Center;

			if (clip.Width - size.Width > 45f)
			{
				clip.Width -= 30;
				AxisContainer.DrawSerieLine(g, new Rectangle(10 + clip.Right - (clip.Width - (int)size.Width) / 2, clip.Y, 30, clip.Height), serie, Group, dataGrid.CaptionForeColor, dataGrid.CaptionBackColor);
			}
			g.DrawString(s, f, b, clip, fmt);
		}

		private void dataGrid_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (chart == null)
				return;

			Brush brush = new SolidBrush(dataGrid.CaptionForeColor);
			Pen pen = new Pen(dataGrid.CaptionForeColor);

			Rectangle rect = dataGrid.ClientRectangle;
			ChartDataSeriesCollection dsl = Group.ChartData.SeriesList;

			if (dsl.Count > 0)
			{
				int offset = 2;	// spacer between captions and data.
				int firstVisible = dataGrid.FirstVisibleColumn;

				for (int i = 0; i < dsl.Count; i++)
				{
					// A series is drawn while its second column is at or past the first visible
					// one. If its first column is scrolled off, the caption box is the total width
					// of all its columns, right-aligned to its last column.
					if (i*dataItems+1 >= firstVisible)
					{
						Rectangle r = dataGrid.GetCellBounds(0, i*dataItems);
						Rectangle r1 = dataGrid.GetCellBounds(0, i*dataItems+dataItems-1);
						Rectangle clip;
						if (i*dataItems < firstVisible)
						{
							int dif = r.Width + r1.Width;
							for (int j = 1; j < dataItems-1; j++)
							{
								Rectangle r2 = dataGrid.GetCellBounds(0, i*dataItems+j);
								dif += r2.Width;
							}

							clip = new Rectangle(
								r1.X-dif+r1.Width, 
								rect.Y+offset+2, 
								dif,
								dataGrid.CaptionFont.Height);
						}
						else
						{
							clip = new Rectangle(
								r.X, 
								rect.Y+offset+2, 
								r1.Right-r.Left,
								dataGrid.CaptionFont.Height);
						}


						DrawDataSeries(e.Graphics, dataGrid.CaptionFont, brush, clip, i);
					
						//borders 
						e.Graphics.DrawLine(pen, clip.Right, clip.Top, clip.Right, clip.Bottom);
						e.Graphics.DrawLine(pen, clip.Left, clip.Top, clip.Left, clip.Bottom);
					}
				}
			}
			else
			{
				StringFormat f = new StringFormat();
				f.Alignment = StringAlignment.Center;
				f.LineAlignment = StringAlignment.Center;
				// groupIdx is formatted into the localized text so the message names the empty
				// group.
				string message = string.Format(LocalizationStrings.GetString("Group{0} does not have any data series.\nUse Data page to add new series."), groupIdx);
				e.Graphics.DrawString(message, dataGrid.Font, brush, rect, f);
			}

			brush.Dispose();
			pen.Dispose();
		}

		/// <summary>
		/// Invalidates only the band above the first cell, so the series captions redraw at the new
		/// scroll position.
		/// </summary>
		private void dataGrid_Scroll(object sender, System.EventArgs e)
		{
			Rectangle rcClient = dataGrid.ClientRectangle;
			Rectangle rcFirstCell = dataGrid.GetCellBounds(0, dataGrid.FirstVisibleColumn);
			dataGrid.Invalidate(new Rectangle(rcClient.X, rcClient.Y, rcClient.Width, rcFirstCell.Y-rcClient.Y));
		}

		#region [] overrides
		protected override void OnResize(System.EventArgs e) 
		{ 
			base.OnResize(e);
			// The panel fills the control and the grid fills the panel's client area, which lies
			// inside the panel border.
			panel.Size = this.ClientSize;
			dataGrid.Size = panel.ClientSize;
		} 
		#endregion

		#region DataGridColumnStyle

		/// <summary>
		/// Blank or NaN text is replaced by "(hole)", the same text as the columns' NullText,
		/// before the base commit reads the text box.
		/// </summary>
		private void column_Commit(object sender, EventArgs e)
		{
			TextBox tb = ((ChartDataTextColumn)sender).TextBox;
			string s = tb.Text.Trim();
			if (s=="" || s=="NaN" || s==float.NaN.ToString() || s==double.NaN.ToString())
				tb.Text = "(hole)";
		}
		/// <summary>
		/// Raises the committed handlers before the base Commit, so a handler can still change the
		/// editing text box.
		/// </summary>
		internal class ChartDataTextColumn : DataGridTextBoxColumn 
		{
			private EventHandler committed;

			public void AddCommittedHandler(EventHandler handler)
			{
				committed += handler;
			}
			public void RemoveCommittedHandler(EventHandler handler)
			{
				committed -= handler;
			}

			protected override bool Commit(CurrencyManager cm, int row)
			{
				if (committed != null)
					committed(this, EventArgs.Empty);
				return base.Commit (cm, row);
			}
		}

		#endregion
		private void dataTable_ColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			// Edits are forwarded only after a bind has finished.
			if (isLoading) return;
			OnDataChanged(sender, EventArgs.Empty);
		}
	}
}
