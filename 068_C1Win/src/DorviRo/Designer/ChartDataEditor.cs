/*
 * Lets a designer view and edit one chart group's series data in a grid, and adds a property tab
 * that shows the properties of one chosen chart part. LoadData rebuilds the table with one column
 * per array of each series, so series i, array j sits in column i * NumArraysPerSeries + j. It
 * fills one row per point up to the longest series and binds the table to the grid. CommitChanges
 * accepts pending edits, and UpdatePointData copies each column back into its series array using
 * the same index formula. ChartPropertyTab keeps a focused element, lists that element's
 * properties (with its Style expanded) through descriptors that redirect each get and set to the
 * current element, and refreshes the grid context when the focus changes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.DorviRo;
using C1.Util.Localization;

namespace C1.Win.DorviRo.Designer
{
	internal class ChartDataEditor : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Backing table of the grid. LoadData rebuilds its columns and names each one by its flat
		/// index.
		/// </summary>
		private DataTable dt = new DataTable();
		private DorviRo ch;
		private DataGrid dataGrid;
		private System.Windows.Forms.Panel panel1;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Read by Group on every access. Setting it alone does not rebuild the table, so Reload or
		/// the Chart setter must follow.
		/// </summary>
		private int groupIndex = 0;

		/// <summary>
		/// Column stride between series. EnsureArrayLabels resets it to the label count of the
		/// group's chart type, and every index formula below relies on it matching the layout built
		/// by LoadData.
		/// </summary>
		private int NumArraysPerSeries = 2;

		/// <summary>
		/// Header text for each array index. EnsureArrayLabels replaces it to suit the chart type.
		/// </summary>
		private string[] _arrayLabels = new string[] { "X", "Y", "Y1", "Y2", "Y3" };
		public event System.EventHandler DataChanged;

		private void OnDataChanged(object sender, System.EventArgs e)
		{
			if( DataChanged != null )
				DataChanged( sender, e );
		}


		/// <summary>
		/// False for the whole of LoadData, so filling the table raises no DataChanged. It only
		/// turns true once the table is fully rebuilt.
		/// </summary>
		private bool initialized = false;
		void dt_ColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			if( initialized )
				OnDataChanged(sender, EventArgs.Empty);
		}

		// SPECIAL CHARTDATAEDITOR DATA COLUMN STYLE
		internal class ChartDataTextColumn : DataGridTextBoxColumn
		{
			public event EventHandler Committed;
			/// <summary>
			/// Committed is raised before base.Commit so that dt_dataCommitting can rewrite the
			/// edit box text before the base class reads it.
			/// </summary>
			protected override bool Commit(CurrencyManager dataSource, int rowNum)
			{
				if (Committed != null)
					Committed(this,EventArgs.Empty);
				return base.Commit (dataSource, rowNum);
			}
		}

		public ChartDataEditor()
		{
			InitializeComponent();
			// The table instance lives as long as the control, so this handler is attached once.
			dt.ColumnChanged += new DataColumnChangeEventHandler(dt_ColumnChanged);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region ------------------------------ public properties
		/// <summary>
		/// Gets or sets the object used to display and edit chart data.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DorviRo Chart 
		{
			get 
			{
				return ch;
			}
			set 
			{			
				ch = value;
				// Assigning a chart rebuilds the grid at once. Assigning null leaves the current
				// table in place, because LoadData returns early.
				LoadData();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private ChartGroup Group
		{
			get
			{
				// Resolved on every access, so it always follows the current groupIndex.
				return ch.ChartGroups[groupIndex];
			}
		}

		/// <summary>
		/// Gets or sets index of chart group whose data is currently edited.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int GroupIndex
		{
			get
			{
				return groupIndex;
			}
			set
			{
				groupIndex = value;
			}
		}

		/// <summary>
		/// Gets the underlining <see cref="DataGrid"/>.
		/// </summary>
		public DataGrid DataGrid
		{
			get
			{
				return dataGrid;
			}
		}

		public DataTable DataTable
		{
			get
			{
				return dt;
			}
		}
		#endregion

		/// <summary>
		/// Commits changes made in the grid to the chart data.
		/// </summary>
		public void CommitChanges()
		{
			// The current row can be one past the last table row, on the grid's new-row line. It
			// is moved to row 0, or to -1 when the table is empty, before AcceptChanges, and is
			// restored afterwards only if it still exists. With 3 rows and the current row at 3,
			// it moves to 0 and stays there.
			int rowIndex = dataGrid.CurrentRowIndex;
			if( rowIndex >= dt.Rows.Count && dt.Rows.Count > 0)
			{
				dataGrid.CurrentRowIndex = 0;			
			}
			if( rowIndex >= dt.Rows.Count && dt.Rows.Count == 0)
			{
				dataGrid.CurrentRowIndex = -1;			
			}

			// Exceptions from AcceptChanges are swallowed. UpdatePointData still copies whatever
			// the table holds.
			try {dt.AcceptChanges();} catch {}

			if( rowIndex >= 0 && rowIndex < dt.Rows.Count )
				dataGrid.CurrentRowIndex = rowIndex;
			UpdatePointData();
		}

		/// <summary>
		/// Refreshes data in the editor.
		/// </summary>
		public void Reload()
		{
			LoadData();
		}

		private int MaxDataLength(ChartDataSeriesCollection list)
		{
			// Gives 0 for an empty list. With series lengths 5 and 8 the table gets 8 rows, and
			// the shorter series leaves its last 3 cells empty.
			int len = 0;
			foreach(ChartDataSeries data in list)
				if( data.PointData.Length > len )
					len = data.PointData.Length;
			return len;
		}

		private void EnsureArrayLabels(ChartGroup grp)
		{
			// The labels come from the chart type, and their count becomes the column stride.
			_arrayLabels = ChartDesignerUtilities.GetAxisLabels(grp.ChartType);
			NumArraysPerSeries = _arrayLabels.Length;
		}

		private ChartDataArray GetArrayAt(ChartDataSeries s, int type)
		{
			ChartDataArray ret = null;
			// Maps array index 0 to 4 onto X, Y, Y1, Y2, Y3. Any other index gives null.
			switch( type )
			{
				case 0: ret = s.X; break;
				case 1: ret = s.Y; break;
				case 2: ret = s.Y1; break;
				case 3: ret = s.Y2; break;
				case 4: ret = s.Y3; break;
			}
			return ret;
		}

		private void AddColumnToTableStyle(DataColumn[] cc, DataGridTableStyle styles, ChartDataSeries s, int seriesIdx, int arrIdx)
		{
			ChartDataArray arr = GetArrayAt(s, arrIdx);
			// With a stride of 3, series 1, array 2 lands in column 5, named "5". LoadData,
			// AssignArray and the paint code all use this same formula.
			int ccIdx = seriesIdx * NumArraysPerSeries + arrIdx;
			cc[ccIdx] = new DataColumn();
			// The column takes the data type of the series array, so cells hold values of that
			// type.
			cc[ccIdx].DataType = arr.DataType;
			cc[ccIdx].ColumnName = ccIdx.ToString();
			DataGridTextBoxColumn tsCol = new ChartDataTextColumn();
			tsCol.HeaderText = _arrayLabels[arrIdx];
			tsCol.MappingName = cc[ccIdx].ColumnName;
			// Empty cells show as "(hole)". dt_dataCommitting writes the same text for blank
			// input, so both paths match.
			tsCol.NullText = "(hole)";
			tsCol.Width = 60;
			((ChartDataTextColumn)tsCol).Committed += new EventHandler(dt_dataCommitting);
			styles.GridColumnStyles.Add(tsCol);
		}

		private void CopyCellToArray(object[] objs, ChartDataSeries s, int rowIdx, int arrIdx, int idx)
		{
			ChartDataArray arr = GetArrayAt(s, arrIdx);
			// Rows past the array's length, and values equal to the series hole, stay null in objs
			// and appear as "(hole)".
			if( rowIdx < arr.Length )
			{
				object o = arr[rowIdx];
				DorviRoDataConverter conv = new DorviRoDataConverter(o);
				if( !s.IsHole(conv.DoubleVal))
					objs[idx] = o;
			}
		}

		private void LoadData()
		{
			if( ch == null )
				return;

			initialized = false;
			// The grid is unbound before the columns are cleared and rebuilt, so it is not bound
			// to a table whose layout is changing.
			dataGrid.DataSource = null;

			EnsureArrayLabels(Group);
			ChartDataSeriesCollection list = Group.ChartData.SeriesList;
			dt.Columns.Clear();
			dt.Clear();

			int len = MaxDataLength(list);
			// For example, 2 series with 3 arrays each give 6 columns.
			int numOfCols = list.Count * NumArraysPerSeries;
			DataColumn[] cc = new DataColumn[numOfCols];
			DataGridTableStyle tstyle = new DataGridTableStyle();
			tstyle.AllowSorting = false;
			tstyle.RowHeaderWidth = 20;
			tstyle.RowHeadersVisible = true;

			for(int i=0; i<list.Count; i++)
			for(int j=0; j<NumArraysPerSeries; j++)
				AddColumnToTableStyle(cc, tstyle, list[i], i, j);

			dt.Columns.AddRange(cc);
			dt.BeginLoadData();
			for(int rowIdx=0; rowIdx<len; rowIdx++)
			{
				// Every entry starts as null, and only cells that CopyCellToArray fills carry a
				// value.
				object[] objs = (object[])Array.CreateInstance(typeof(object), numOfCols);
				for(int i=0; i<list.Count; i++)
				for(int j=0; j<NumArraysPerSeries; j++)
					CopyCellToArray(objs, list[i], rowIdx, j, i*NumArraysPerSeries+j);
				// acceptChanges is true, so loaded rows start unchanged and only later user edits
				// count as pending.
				dt.LoadDataRow(objs, true);
			}
			dt.EndLoadData();

			// With no series the grid stays unbound, and dataGrid_Paint draws a message instead of
			// captions.
			if( list.Count > 0 )
			{
				dataGrid.DataSource = dt;
				dataGrid.TableStyles.Clear();
				dataGrid.TableStyles.Add(tstyle);
			}
			
			initialized = true;
		}

		private void AssignArray(ChartDataSeries s, int seriesIdx, int arrIdx)
		{
			int dataCol = seriesIdx * NumArraysPerSeries + arrIdx;
			// Arrays with no matching table column are skipped.
			if( dataCol >= dt.Columns.Count )
				return;

			int dataRow = dt.Rows.Count;
			ChartDataArray arr = GetArrayAt(s, arrIdx);
			DataColumn column = dt.Columns[dataCol];
			// The array has the column's element type and one slot per table row, so CopyDataIn
			// receives typed values.
			Array values = Array.CreateInstance(column.DataType, dataRow);
			bool allNull = true;
			for(int rowIdx=0; rowIdx<dataRow; rowIdx++)
			{
				object val = dt.Rows[rowIdx][dataCol];
				if( val == null || val is DBNull)
				{
					// Null cells are written back as the hole value of the edited group, converted
					// to the column's type. Types not listed here keep DBNull.
					DorviRoDataConverter conv = new DorviRoDataConverter(Group.ChartData.Hole);
					if( column.DataType == typeof(float) )
						val = conv.FloatVal;
					else if( column.DataType == typeof(double) )
						val = conv.DoubleVal;
					else if( column.DataType == typeof(int) )
						val = conv.IntVal;
					else if( column.DataType == typeof(short) )
						val = conv.Int16Val;
					else if( column.DataType == typeof(long) )
						val = conv.Int64Val;
					else if( column.DataType == typeof(DateTime) )
						val = conv.DateVal;
					else if( column.DataType == typeof(decimal) )
						val = conv.DecimalVal;
				}
				else
					allNull = false;
				values.SetValue(val, rowIdx);
			}
			// A column whose cells are all null empties the array instead of filling it with
			// holes. For example, 4 rows that are all "(hole)" give an array of length 0.
			if( !allNull )
				arr.CopyDataIn(values);
			else
				arr.Length = 0;
		}

		private void UpdatePointData()
		{
			// Walks the series and arrays in the same order as LoadData, so column indices line up
			// only while the series list matches the one the table was built from.
			ChartDataSeriesCollection list = Group.ChartData.SeriesList;
			for(int seriesIdx=0; seriesIdx<list.Count; seriesIdx++)
			for(int arrIdx=0; arrIdx<NumArraysPerSeries; arrIdx++)
				AssignArray(list[seriesIdx], seriesIdx, arrIdx);
		}

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGrid = new System.Windows.Forms.DataGrid();
			this.panel1 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.panel1.SuspendLayout();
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
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.dataGrid});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(448, 312);
			this.panel1.TabIndex = 1;
			// 
			// ChartDataEditor
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1});
			this.Name = "ChartDataEditor";
			this.Size = new System.Drawing.Size(448, 312);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void DrawSeriesCaption(System.Drawing.Graphics g, Font font, Brush brush, Rectangle r, int seriesIdx)
		{
			ChartDataSeries s = Group.ChartData[seriesIdx];
			string txt = s.Label;
	
			SizeF szf = g.MeasureString(txt, font);
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			// A legend sample is drawn only when more than 45 px are left beside the label. The
			// width is reduced by 30 to make room for it.
			if( r.Width-szf.Width > 45 )
			{
				r.Width -= 30;
				// The rectangle's right edge minus half its spare width is the right edge of the
				// centred text, so the 30 px sample starts 10 px past the label.
				ChartDesignerUtilities.DrawLegendSample(g, new Rectangle(10+r.Right-(r.Width-(int)szf.Width)/2, r.Y, 30, r.Height), s, Group, dataGrid.CaptionForeColor, dataGrid.CaptionBackColor);
			}
			g.DrawString(txt, font, brush, r, sf);			
		}

		/// <summary>
		/// Adds series symbols for ChartDataGrid captions when the grid control is being painted.
		/// </summary>
		private void dataGrid_Paint(object o, System.Windows.Forms.PaintEventArgs e)
		{
			if( ch == null )
				return;
			Brush foreBrush = new SolidBrush(dataGrid.CaptionForeColor);
			Pen linePen = new Pen(dataGrid.CaptionForeColor);
			Rectangle clientRect = dataGrid.ClientRectangle;

			ChartDataSeriesCollection list = Group.ChartData.SeriesList;
			if( list.Count > 0 )
			{
				int captionTop = 2;
				// Used to skip series whose columns have scrolled off to the left.
				int firstVisible = dataGrid.FirstVisibleColumn;
				Rectangle bounds; //data series caption area
				for(int i=0; i<list.Count; i++)
				{
					// A series is drawn once column i * stride + 1 is at or past the first visible
					// column. With a stride of 2 and the first visible column at 4, series 1
					// (columns 2 and 3) is skipped and series 2 is drawn.
					int captionEnd =  i * NumArraysPerSeries + 1;
					if( captionEnd >= firstVisible )
					{
						Rectangle firstArrayRect = dataGrid.GetCellBounds(0, i*NumArraysPerSeries);
						Rectangle lastArrayRect = dataGrid.GetCellBounds(0, i*NumArraysPerSeries+NumArraysPerSeries-1);
						// When the series' first column has scrolled out of view, the widths of
						// all its columns are summed and the caption is anchored on the last
						// column's right edge. It then extends left into the hidden area, so the
						// label stays centred over the full series.
						if( i*NumArraysPerSeries < firstVisible )
						{
							int width = firstArrayRect.Width+lastArrayRect.Width;
							for(int j=1; j<NumArraysPerSeries-1; j++)
							{
							
								Rectangle cRect = dataGrid.GetCellBounds(0, i*NumArraysPerSeries+j);
								width += cRect.Width;
							}
							bounds = new Rectangle(lastArrayRect.X-width+lastArrayRect.Width, clientRect.Y+captionTop+2, width, dataGrid.CaptionFont.Height);
						}
						else
							bounds = new Rectangle(firstArrayRect.X, clientRect.Y+captionTop+2, lastArrayRect.Right-firstArrayRect.Left, dataGrid.CaptionFont.Height);
						DrawSeriesCaption(e.Graphics, dataGrid.CaptionFont, foreBrush, bounds, i);
						e.Graphics.DrawLine(linePen, bounds.Right, bounds.Top, bounds.Right, bounds.Bottom);
						e.Graphics.DrawLine(linePen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom);
					}
				}
			}
			else
			{
				StringFormat fmt = new StringFormat();
				fmt.Alignment = StringAlignment.Center;
				fmt.LineAlignment = StringAlignment.Center;
				// The message includes the index of the group being edited.
				string s = string.Format(C1.Util.Localization.LocalizationManager.GetString("Group{0} does not have any data series.\nUse Data page to add new series."), groupIndex);
				e.Graphics.DrawString(s,dataGrid.Font,foreBrush,clientRect,fmt);
			}

			// A brush and a pen are created on every paint and released here.
			foreBrush.Dispose();
			linePen.Dispose();
		}

		private void dataGrid_Scroll(object sender, System.EventArgs e)
		{
			Rectangle bounds = dataGrid.ClientRectangle;
			Rectangle firstCellRect = dataGrid.GetCellBounds(0, dataGrid.FirstVisibleColumn);
			// Invalidates only the strip between the client top and the first cell, which is where
			// the captions lie, so they repaint at their new scrolled positions.
			dataGrid.Invalidate(new Rectangle(bounds.X, bounds.Y, bounds.Width, firstCellRect.Y-bounds.Y));
		}

		private void dt_dataCommitting(object sender, System.EventArgs e)
		{
			ChartDataTextColumn tt = (ChartDataTextColumn)sender;
			TextBox tb = tt.TextBox;
			// Blank or whitespace-only input becomes "(hole)", the column's NullText, so the cell
			// is committed as empty. AssignArray later writes the group's hole value for it.
			string txt = tb.Text.Trim();
			if( txt == "" )
				tb.Text = "(hole)";
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	internal class ChartPropertyAttribute : Attribute
	{
		/// <summary>
		/// Each constructor sets only one field. A category-only attribute stays browsable, and a
		/// browsable-only attribute keeps "Misc".
		/// </summary>
		bool browsable = true;
		string category = "Misc";

		public ChartPropertyAttribute(string category)
		{
			this.category = category;
		}

		public ChartPropertyAttribute(bool browsable)
		{
			this.browsable = browsable;
		}

		public bool IsBrowsable
		{
			get
			{
				return browsable;
			}
			set 
			{
				browsable = value;
			}
		}

		public string Category
		{
			get
			{
				return category;
			}
			set 
			{
				category = value;
			}
		}
	}


	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class ChartPropertyTab : System.Windows.Forms.Design.PropertyTab
	{
		/// <summary>
		/// The context most recently passed to GetProperties. SelectedElement uses it to refresh
		/// the grid when the focus changes.
		/// </summary>
		private object context = null;
		/// <summary>
		/// Focus starts on the header.
		/// </summary>
		private ChartElement focus = ChartElement.Header;

		#region private class SelectedElementDescriptor

		/// <summary>
		/// Exposes the focused element as an editable pseudo-property. Setting it changes the
		/// parent's focus, which triggers a refresh.
		/// </summary>
		private class SelectedElementDescriptor : PropertyDescriptor
		{
			private ChartPropertyTab parent;
			public SelectedElementDescriptor(ChartPropertyTab parent)
				:base("SelectedElement", 
				new Attribute[] {CategoryAttribute.Default, 
									RefreshPropertiesAttribute.All})
			{
				this.parent = parent;
			}

			public override Type ComponentType
			{
				get { return parent.SelectedObject.GetType();	}
			}

			public override Type PropertyType
			{
					
				get { return typeof(ChartElement);	}
			}

			public override bool IsReadOnly
			{
				get { return false;}
			}

			public override object GetValue(object component)
			{
				return parent.SelectedElement;
			}

			public override void SetValue(object component, object value)
			{
				parent.SelectedElement = (ChartElement)value;
			}

			public override void ResetValue(object component)
			{
			}

			public override bool CanResetValue(object component)
			{
				return false;
			}

			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}

			public override string Category
			{
				// The leading space places this category ahead of categories that start with a
				// letter when they are sorted by name.
				get { return " Focus";}
			}
		}
		#endregion

		#region private class SelectedObjectDescriptor
		private class SelectedObjectDescriptor : PropertyDescriptor
		{
			private ChartPropertyTab parent;
			public SelectedObjectDescriptor(ChartPropertyTab parent)
				:base("SelectedObject", 
				new Attribute[] {CategoryAttribute.Default, 
									RefreshPropertiesAttribute.All})
			{
				this.parent = parent;
			}

			public override Type ComponentType
			{
				get { return typeof(DorviRo);	}
			}

			public override TypeConverter Converter
			{
				get 
				{
					return new ExpandableObjectConverter();
				}
			}

			public override Type PropertyType
			{
				
				get { return typeof(object);	}
			}

			public override bool IsReadOnly
			{
				get { return true;}
			}

			/// <summary>
			/// Header, Footer, PlotArea and ChartArea return the matching chart part. Every other
			/// element gives null.
			/// </summary>
			public override object GetValue(object component)
			{
				DorviRo chart = (DorviRo)parent.Components[0];
				switch( parent.SelectedElement )
				{
					case ChartElement.Header:
						return chart.Header;
					case ChartElement.Footer:
						return chart.Footer;
					case ChartElement.PlotArea:
						return chart.ChartArea.PlotArea;
					case ChartElement.ChartArea:
						return chart.ChartArea;
				}
				return null;
			}

			public override void SetValue(object component, object value)
			{
			}

			public override void ResetValue(object component)
			{
			}

			public override bool CanResetValue(object component)
			{
				return false;
			}

			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}
		}
		#endregion

		#region private class WrappedPropertyDescriptor
		/// <summary>
		/// Ignores the component argument. Every call goes through GetTarget, so one descriptor
		/// always follows the currently focused element.
		/// </summary>
		private class WrappedPropertyDescriptor : PropertyDescriptor
		{
			protected ChartPropertyTab owner;
			protected PropertyDescriptor baseDescriptor;
			protected string category;

			public WrappedPropertyDescriptor(ChartPropertyTab parent, PropertyDescriptor originalProp, string category)
				:base(originalProp.DisplayName, new Attribute[] {RefreshPropertiesAttribute.All})
			{
				this.owner = parent;
				this.baseDescriptor = originalProp;
				this.category = category;
			}

			public override AttributeCollection Attributes
			{
				get
				{
					return baseDescriptor.Attributes;
				}
			}
	
			public override Type PropertyType
			{
				
				get { return baseDescriptor.PropertyType;	}
			}

			public override TypeConverter Converter
			{
				get 
				{
					return baseDescriptor.Converter;
				}
			}

			public override Type ComponentType
			{
				get 
				{
					return typeof(DorviRo);
				}
			}

			public override bool IsReadOnly
			{
				get 
				{
					return baseDescriptor.IsReadOnly;
				}
			}
	
			public override object GetValue(object component)
			{
				return baseDescriptor.GetValue(GetTarget());
			}

			public override void SetValue(object component, object value)
			{
				baseDescriptor.SetValue(GetTarget(), value);
			}

			public override void ResetValue(object component)
			{
				baseDescriptor.ResetValue(GetTarget());
			}

			public override bool CanResetValue(object component)
			{
				return baseDescriptor.CanResetValue(GetTarget());
			}
	
			public override bool ShouldSerializeValue(object component)
			{
				return baseDescriptor.ShouldSerializeValue(GetTarget());
			}

			protected virtual object GetTarget()
			{
				return owner.SelectedObject;
			}

			public override string Category
			{
				get { return category;}
			}
		}
		#endregion

		#region private class StylePropertyDescriptor
		private class StylePropertyDescriptor : WrappedPropertyDescriptor
		{
			/// <summary>
			/// Title and Area expose a Style object that becomes the target. Any other element
			/// falls back to the element itself.
			/// </summary>
			protected override object GetTarget()
			{
				object o = owner.SelectedObject;
				if( o is Title )
					return ((Title)o).Style;
				else if( o is Area )
					return ((Area)o).Style;
				else
					return base.GetTarget ();
			}

			public StylePropertyDescriptor(ChartPropertyTab parent, PropertyDescriptor propDesc)
				:base(parent, propDesc, "Style")
			{
			}
		}
		#endregion
		public enum ChartElement
		{
			Header,
			Footer,
			PlotArea,
			ChartArea,
			AxisX,
			AxisY,
			AxisY2
		}
		
		public ChartPropertyTab()
		{
		}

		public override System.Drawing.Bitmap Bitmap
		{
			get 
			{
				// A new bitmap is read from the embedded resource on every access.
				System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("C1.Win.DorviRo.ChartPropertyTab.bmp");
				return new Bitmap(stream);
			}
		}

		public override string TabName
		{
			get 
			{
				return "Chart Tab";
			}
		}

		public override bool CanExtend(object o)
		{
			// Only charts get this tab, and SelectedObject relies on that when it casts.
			return (o is DorviRo);
		}        

		public override PropertyDescriptorCollection GetProperties(object component)
		{
			return GetProperties(null, component, null);
		}

		public override PropertyDescriptorCollection GetProperties(object component, Attribute[] attrs)
		{
			return GetProperties(null, component, attrs);
		}

		/// <summary>
		/// Only a DorviRo is flattened into element properties. Any other component goes to its
		/// converter, or else to the plain TypeDescriptor list.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object component, Attribute[] attrs)
		{
			DorviRo chart = component as DorviRo;
			this.context = context;
			// Non-chart components go to their converter, or to the plain TypeDescriptor list when
			// there is none.
			if( chart == null )
			{
				TypeConverter conv = TypeDescriptor.GetConverter(component);
				if( conv != null )
					return conv.GetProperties(context, component, attrs);
				else
					return TypeDescriptor.GetProperties(component, attrs);
			}
			ArrayList propCollection = new ArrayList();
			// The focus selector is always the first entry.
			propCollection.Add(new SelectedElementDescriptor(this));

			PropertyDescriptorCollection coll = TypeDescriptor.GetProperties(SelectedObject, attrs);
			foreach(PropertyDescriptor pd in coll)
			{
				// A Style property is flattened into its member properties under the "Style"
				// category, instead of being listed as one entry.
				if( pd.Name == "Style" )
				{
					PropertyDescriptorCollection styleColl = TypeDescriptor.GetProperties(pd.GetValue(SelectedObject), attrs);
					foreach(PropertyDescriptor styleProp in styleColl)
						propCollection.Add(new StylePropertyDescriptor(this, styleProp));
				}
				else
				{
					// With no ChartPropertyAttribute a property goes under "Misc" and is shown.
					// With one, it uses the attribute's category and is left out when IsBrowsable
					// is false.
					ChartPropertyAttribute gallery = (ChartPropertyAttribute)pd.Attributes[typeof(ChartPropertyAttribute)];
					string galleryName = (gallery == null)?"Misc":gallery.Category;
					if( gallery == null || gallery.IsBrowsable )
						propCollection.Add(new WrappedPropertyDescriptor(this, pd, galleryName));
				}
			}
			PropertyDescriptorCollection resColl = new PropertyDescriptorCollection((PropertyDescriptor[])propCollection.ToArray(typeof(PropertyDescriptor)));
			return resColl;
		}

		private ChartElement SelectedElement
		{
			get 
			{
				return focus;
			}
			set 
			{
				// Refreshes only on a real change. Refresh is looked up on the context by
				// reflection and is called with no arguments when the context has it.
				if( focus != value )
				{
					focus = value;
					if( context != null )
					{
						System.Reflection.MethodInfo mi = context.GetType().GetMethod("Refresh");
						if( mi != null )
							mi.Invoke(context, null);
					}
				}
			}
		}
	
		public object SelectedObject 
		{
			get 
			{
				// Assumes the first selected component is a DorviRo; CanExtend admits only charts
				// to this tab.
				DorviRo chart = (DorviRo)Components[0];
				switch( SelectedElement )
				{
					case ChartElement.Header:
						return chart.Header;
					case ChartElement.Footer:
						return chart.Footer;
					case ChartElement.PlotArea:
						return chart.ChartArea.PlotArea;
					case ChartElement.ChartArea:
						return chart.ChartArea;
					case ChartElement.AxisX:
						return chart.ChartArea.AxisX;
					case ChartElement.AxisY:
						return chart.ChartArea.AxisY;
					case ChartElement.AxisY2:
						return chart.ChartArea.AxisY2;
				}
				return null;
			}
		}
	}
}
