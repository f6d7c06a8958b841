/*
 * Shows one group of a DorviRo chart in an editable DataGrid and writes the edited values back
 * into that group's series. initGrid lays the series out side by side in a DataTable: one row per
 * point index, up to the longest series, and m_colInSer columns per series, one per data array.
 * ApplyChanges commits the table, and updateChart copies each column back into its series array.
 * The Paint and Scroll handlers draw series labels over each block of columns in the caption band.
 * ChartPropertyTab is a designer property tab that lists the properties of whichever chart element
 * SelectedElement picks.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace C1.Win.DorviRo.Designer
{
	internal class ChartDataEditor : UserControl
	{
		#region ** fields


		/// <summary>
		/// The chart being edited; while it is null, initGrid and dataGrid_Paint return without
		/// doing anything.
		/// </summary>
		private DorviRo m_chart;
		private DataGrid dataGrid;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// The single table reused across rebuilds. Each column is named by its flat index, serInd
		/// * m_colInSer + colSerInd, written as a string.
		/// </summary>
		private DataTable m_dataTable = new DataTable();
		/// <summary>
		/// Selects the entry in m_chart.ChartGroups to edit. Changing it does not rebuild the grid,
		/// so call RefreshGrid or set Chart afterwards.
		/// </summary>
		private int m_groupIndex = 0;
		/// <summary>
		/// Number of table columns per series; initColumns replaces this default from the group's
		/// chart type.
		/// </summary>
		private int m_colInSer = 2;
		private string[] m_headers = new string[] {"X", "Y", "Y1", "Y2", "Y3"};
		/// <summary>
		/// Stays false while initGrid loads the table, so loading rows does not raise DataChanged;
		/// only edits made after the rebuild do.
		/// </summary>
		private bool dataChanged = false;


		#endregion

		#region ** events

		public event EventHandler DataChanged;
		private void OnDataChanged(Object sender, EventArgs e)
		{
			if(DataChanged != null)
				DataChanged(sender, e);
		}

		/// <summary>
		/// Forwards table column changes as DataChanged once the grid has been built; the sender
		/// passed on is the DataTable.
		/// </summary>
		private void ColumnChanged(object sender, DataColumnChangeEventArgs e)
		{
			if(dataChanged)
				OnDataChanged(sender, EventArgs.Empty);
		}

		#endregion

		#region ** ctor/dtor

		public ChartDataEditor()
		{
			// this call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Subscribed once to the table that lives as long as the control; initGrid clears this
			// table's columns and rows rather than replacing it.
			m_dataTable.ColumnChanged += new DataColumnChangeEventHandler(this.ColumnChanged);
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

		#endregion

		#region ** object model

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public DorviRo Chart
		{
			get { return m_chart; }
			set 
			{
				m_chart = value;
				// Assigning a chart rebuilds the grid at once, using the current GroupIndex, so
				// set GroupIndex first.
				initGrid();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		private ChartGroup Group
		{
			get
			{
				// Reads m_chart on every access, so it follows the chart's current group list.
				return m_chart.ChartGroups[m_groupIndex];
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int GroupIndex
		{
			get { return m_groupIndex; }
			set { m_groupIndex = value; }
		}

		public DataGrid DataGrid
		{
			get { return dataGrid; }
		}

		public DataTable DataTable
		{
			get { return m_dataTable; }
		}

		#endregion

		#region ** control implementation

		/// <summary>
		/// Before AcceptChanges, moves the current row back into range, because rows may have been
		/// deleted: to 0 if rows remain, or -1 if the table is empty. Any exception from
		/// AcceptChanges is swallowed, and updateChart then pushes every column into the series.
		/// </summary>
		public void ApplyChanges()
		{
			int prevInd = dataGrid.CurrentRowIndex;
			if (prevInd >= m_dataTable.Rows.Count && m_dataTable.Rows.Count > 0)
				dataGrid.CurrentRowIndex = 0;
			if (prevInd >= m_dataTable.Rows.Count && m_dataTable.Rows.Count == 0)
				dataGrid.CurrentRowIndex = -1;
			try
			{
				m_dataTable.AcceptChanges();
			}
			catch
			{
			}
			if (prevInd >= 0)
				dataGrid.CurrentRowIndex = prevInd;
			updateChart();
		}

		public void RefreshGrid()
		{
			initGrid();
		}

		/// <summary>
		/// The longest PointData length sets the row count, so shorter series show empty cells; an
		/// empty collection gives 0 rows.
		/// </summary>
		private int getMaxNumPoints(ChartDataSeriesCollection sc)
		{
			int nPoints = 0;
			foreach (ChartDataSeries ds in sc)
				if (ds.PointData.Length > nPoints)
					nPoints = ds.PointData.Length;
			return nPoints;
		}

		private void initColumns(ChartGroup cg)
		{
			// Headers and column count come from the chart type, so every series gets the same set
			// of columns.
			m_headers = Utils.GetArrayNames(cg.ChartType);
			m_colInSer = m_headers.Length;
		}

		/// <summary>
		/// Raises Validate before the base Commit, so OnTextboxValidate can rewrite the edited text
		/// before it is stored.
		/// </summary>
		internal class C1Column: DataGridTextBoxColumn
		{
			public event EventHandler Validate;
			#region ** overrides
			protected override bool Commit(CurrencyManager cm, int row)
			{
				if(Validate != null)
					Validate(this, EventArgs.Empty);
 				return base.Commit (cm, row);
			}
			#endregion
		}

		/// <summary>
		/// Maps a column slot 0 to 4 to the X, Y, Y1, Y2 and Y3 arrays; any other slot gives null.
		/// </summary>
		private ChartDataArray getDataArray(ChartDataSeries ds, int colSerInd)
		{
			ChartDataArray cda = null;
			switch (colSerInd)
			{
				case 0: // X
					cda = ds.X;
					break;
				case 1:
					cda = ds.Y;
					break;
				case 2:
					cda = ds.Y1;
					break;
				case 3:
					cda = ds.Y2;
					break;
				case 4:
					cda = ds.Y3;
					break;
			}
			return cda;
		}

		private void AddDataColumn(DataColumn[] dataColumns, DataGridTableStyle dgts, 
			ChartDataSeries ds, int serInd, int colSerInd)
		{
			ChartDataArray cda = getDataArray(ds, colSerInd);
			// For example, series 1 with 3 columns per series, slot 2, gives index 5 and the
			// column name "5".
			int jInd = (serInd * m_colInSer + colSerInd);
			dataColumns[jInd] = new DataColumn();
			// The column type follows the array's DataType, so values from the array load without
			// conversion.
			dataColumns[jInd].DataType =  cda.DataType;
			dataColumns[jInd].ColumnName = jInd.ToString();

			C1Column dgtc = new C1Column();
			dgtc.HeaderText = m_headers[colSerInd];
			dgtc.MappingName = dataColumns[jInd].ColumnName;
			// Null cells show "(hole)"; OnTextboxValidate turns blank or NaN input into this same
			// text.
			dgtc.NullText = "(hole)";
			dgtc.Width = 60;
			dgtc.Validate += new EventHandler(OnTextboxValidate);
			dgts.GridColumnStyles.Add(dgtc);
		}

		/// <summary>
		/// Leaves the row slot null when the point index is past the array's length or the value
		/// equals the series' hole value, so both cases display as "(hole)".
		/// </summary>
		private void setElement(Object [] arr, ChartDataSeries ds, int indElem, int colInSer, int indCol)
		{
			ChartDataArray cda = getDataArray(ds, colInSer);
			if(indElem < cda.Length)
			{
				Object o = cda[indElem];
				DorviRoDataConverter cdc = new DorviRoDataConverter(o);
				if(!ds.IsHole(cdc.DoubleVal))
					arr[indCol] = o;
			}
		}

		private void initGrid()
		{
			if(m_chart == null)
				return;
			// Turns events off for the rebuild; they are turned back on at the end.
			dataChanged = false;
			// Detaches the grid before the table's columns are cleared and rebuilt.
			dataGrid.DataSource = null;
			initColumns(Group);
			ChartDataSeriesCollection seriesList = Group.ChartData.SeriesList;
			m_dataTable.Columns.Clear();
			m_dataTable.Clear();
			int nPoints = getMaxNumPoints(seriesList);
			// For example, 3 series with 3 columns each gives 9 columns, filled series by series
			// in slot order.
			int nColumns = seriesList.Count * m_colInSer;
			DataColumn[] dataColumns = new DataColumn[nColumns];

			DataGridTableStyle dgts = new DataGridTableStyle();
			dgts.AllowSorting = false;
			dgts.RowHeaderWidth = 20;
			dgts.RowHeadersVisible = true;

			for (int i = 0; i < seriesList.Count; i++)
				for (int j = 0; j < m_colInSer; j++)
					AddDataColumn(dataColumns, dgts, seriesList[i], i, j);

			m_dataTable.Columns.AddRange(dataColumns);

			m_dataTable.BeginLoadData();
			for (int indElem = 0; indElem < nPoints; indElem++)
			{
				// Slots that setElement does not fill stay null and become DBNull cells.
				Object[] array = (Object[]) Array.CreateInstance(typeof(Object), nColumns);
				for (int iSer = 0; iSer < seriesList.Count; iSer++)
					for (int j = 0; j < m_colInSer; j++)
						setElement(array, seriesList[iSer], indElem, j, iSer * m_colInSer + j);
				// Passing true accepts each loaded row, so freshly loaded data does not count as
				// pending changes.
				m_dataTable.LoadDataRow(array, true);
			}
			m_dataTable.EndLoadData();
			// With no series the grid stays unbound, and dataGrid_Paint draws a message instead.
			if (seriesList.Count > 0)
			{
				dataGrid.DataSource = m_dataTable;
				dataGrid.TableStyles.Clear();
				dataGrid.TableStyles.Add(dgts);
			}
			dataChanged = true;
		}

		/// <summary>
		/// Builds an array of the column's type from every row. Null cells become the hole value,
		/// converted to that type, taken from group 0's ChartData. For example, Y cells [1.5, null,
		/// 2] with hole H become [1.5, H, 2]. If every cell is null, the series array is cut to
		/// length 0 instead.
		/// </summary>
		private void updateChartColumn(ChartDataSeries ds, int serInd, int colSerInd)
		{
			int colInd = serInd * m_colInSer + colSerInd;
			// Skips slots that have no table column, such as series added after the grid was last
			// built.
			if(colInd >= m_dataTable.Columns.Count)
				return;
			int len = m_dataTable.Rows.Count;

			ChartDataArray cda = getDataArray(ds, colSerInd);
			DataColumn dataColumn = m_dataTable.Columns[colInd];
			Array arr = Array.CreateInstance(dataColumn.DataType, len);
			bool allNull = true;
			for(int i = 0; i < len; i++)
			{
				Object o = m_dataTable.Rows[i][colInd];
				if(o == null || o is DBNull)
				{
					DorviRoDataConverter cdc = new DorviRoDataConverter(m_chart.ChartGroups[0].ChartData.Hole);
					if(dataColumn.DataType == typeof(float))
						o = cdc.FloatVal;
					else if(dataColumn.DataType == typeof(double))
						o = cdc.DoubleVal;
					else if(dataColumn.DataType == typeof(int))
						o = cdc.IntVal;
					else if(dataColumn.DataType == typeof(short))
						o = cdc.Int16Val;
					else if(dataColumn.DataType == typeof(long))
						o = cdc.Int64Val;
					else if(dataColumn.DataType == typeof(DateTime))
						o = cdc.DateVal;
					else if(dataColumn.DataType == typeof(decimal))
						o = cdc.DecimalVal;
				}
				else
				{
					allNull = false;
				}
				arr.SetValue(o, i);
			}
			if(allNull)
			{
				cda.Length = 0;
			}
			else	
				cda.CopyDataIn(arr);
		}

		/// <summary>
		/// Uses the m_colInSer from the last initGrid, so the series layout must still match the
		/// table.
		/// </summary>
		private void updateChart()
		{
			ChartDataSeriesCollection seriesList = Group.ChartData.SeriesList;
			for (int i = 0; i < seriesList.Count; i++)
				for (int j = 0; j < m_colInSer; j++)
					updateChartColumn(seriesList[i], i, j);
		}

		#endregion

		#region Component Designer generated code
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
			this.panel1.AutoSize = false;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.dataGrid});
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

		#region ** event handlers

		/// <summary>
		/// Draws the series label centred in r. When more than 45 pixels are spare, it takes 30 off
		/// the width and draws the series icon just right of the centred text.
		/// </summary>
		private void drawSeriesHeader(Graphics g, Font f, Brush br, Rectangle r, int iser)
		{
			ChartDataSeries ds = Group.ChartData[iser];
			String hdr = ds.Label;
			SizeF sz = g.MeasureString(hdr, f);
			StringFormat strFmt = new StringFormat();
			strFmt.Alignment = StringAlignment.Center;
			if (r.Width - sz.Width > 45)
			{
				r.Width -= 30;
				Utils.DrawSeriesIcon(g, 
					new Rectangle(10 + r.Right - (r.Width - (int)sz.Width) / 2, r.Y, 30, r.Height),
					ds, Group, dataGrid.CaptionForeColor, dataGrid.CaptionBackColor);
			}
			g.DrawString(hdr, f, br, r, strFmt);
		}

		/// <summary>
		/// For each series, works out the rectangle spanning its block of columns in the caption
		/// band, draws the label there and marks the block's edges with vertical lines. A series is
		/// skipped when its second column lies left of the first visible column.
		/// </summary>
		private void dataGrid_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{			
			if(m_chart == null)
				return;
			Brush captionBrush = new SolidBrush(dataGrid.CaptionForeColor);
			Pen captionPen = new Pen(dataGrid.CaptionForeColor);
			Rectangle r = dataGrid.ClientRectangle;
			ChartDataSeriesCollection sclc = Group.ChartData.SeriesList;
			if(sclc.Count > 0)
			{
				int serRectLeft, widthAdj, heightAdj = 2;
			
				int firstCol = dataGrid.FirstVisibleColumn;
				for (int iser = 0; iser < sclc.Count; iser++)
				{
					if(iser * m_colInSer + 1 >= firstCol)
					{
						Rectangle rectL = dataGrid.GetCellBounds(0, iser * m_colInSer);
						Rectangle rectR = dataGrid.GetCellBounds(0, iser * m_colInSer + m_colInSer - 1);
						Rectangle serRect;
						// The series' first column is scrolled off. The full block width is summed
						// over all its columns and measured back from the right cell's edge, so
						// the label stays centred over the whole block.
						if(iser * m_colInSer < firstCol)
						{
							int right = rectL.Width + rectR.Width;
							for (int j = 1; j < m_colInSer - 1; j++)
							{
								Rectangle rectAdd = dataGrid.GetCellBounds(0, iser * m_colInSer + j);
								right += rectAdd.Width;
							}
							widthAdj = right;
							serRectLeft = rectR.X - widthAdj + rectR.Width;
							serRect = new Rectangle(serRectLeft, r.Y + heightAdj + 2, widthAdj, dataGrid.CaptionFont.Height);
						}
						else
						{
							widthAdj = rectR.Right - rectL.Left;
							serRectLeft = rectL.X;
							serRect = new Rectangle(serRectLeft, r.Y + heightAdj + 2, widthAdj, dataGrid.CaptionFont.Height);
						}
						drawSeriesHeader(e.Graphics, dataGrid.CaptionFont, captionBrush, serRect, iser);
						e.Graphics.DrawLine(captionPen, serRect.Right, serRect.Top, serRect.Right, serRect.Bottom);
						e.Graphics.DrawLine(captionPen, serRect.Left, serRect.Top, serRect.Left, serRect.Bottom);
					}
				}

			}
			else
			{				
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				// Shown when the group has no series; the group index fills the placeholder.
				string sMsg = string.Format(C1.Util.Localization.C1Localizer.GetString("Group{0} does not have any data series.\nUse Data page to add new series."), m_groupIndex);
				e.Graphics.DrawString(sMsg, dataGrid.Font, captionBrush, r, sf);
			}
			
			captionBrush.Dispose();
			captionPen.Dispose();
		}

		/// <summary>
		/// Scrolling moves the column blocks, so the band from the top of the client area down to
		/// the first cell is repainted to redraw the series labels.
		/// </summary>
		private void dataGrid_Scroll(object sender, System.EventArgs e)
		{
			Rectangle r = dataGrid.ClientRectangle;
			Rectangle rf = dataGrid.GetCellBounds(0, dataGrid.FirstVisibleColumn);
			Rectangle rr = new Rectangle(r.X, r.Y, r.Width, rf.Y - r.Y);
			dataGrid.Invalidate(rr);
		}
		#endregion

		#region ** layout
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// The panel fills the control and the grid fills the panel's client area.
			panel1.Size = this.ClientSize;
			dataGrid.Size = panel1.ClientSize;
		}
		#endregion

		#region ** event hooks

		/// <summary>
		/// Blank text, "NaN", or the current culture's text for single or double NaN becomes the
		/// NullText "(hole)", so the cell is stored as a hole.
		/// </summary>
		private void OnTextboxValidate(Object sender, EventArgs e)
		{
			TextBox tb = ((C1Column)sender).TextBox;
			string txt = tb.Text.Trim();
			if(txt == "" || txt == "NaN" || txt == Single.NaN.ToString() || txt == Double.NaN.ToString())
				tb.Text = "(hole)";
		}
		#endregion

	}

	/// <summary>
	/// Property dialog provider for properties of certain type.
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class ChartPropertyTab : System.Windows.Forms.Design.PropertyTab
	{

		#region Constructors and destructor

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ChartPropertyTab()
		{
		}

		#endregion

		#region propertytab implementation
		
		/// <summary>
		/// Loads a new Bitmap from the embedded resource stream on each call.
		/// </summary>
		public override System.Drawing.Bitmap Bitmap
		{
			get
			{
				return new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("C1.Win.DorviRo.ChartPropertyTab.bmp"));
			}
		}
		
		public override string TabName 
		{ 
			get
			{ 
				return "Chart Tab";
			} 
		}

		/// <summary>
		/// The tab applies only to DorviRo components.
		/// </summary>
		public override bool CanExtend(object o)
		{
			return o is DorviRo;
		}

		/// <summary>
		/// Both shorter overloads forward to the three-argument overload with a null context.
		/// </summary>
		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(object component)
		{
			return GetProperties(null, component, null);
		}

		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(object component, Attribute[] attrs)
		{
			return GetProperties(null, component, attrs);
		}

		/// <summary>
		/// Kept so the SelectedElement setter can ask the property grid to refresh.
		/// </summary>
		private object _context;

		public enum ChartElement
		{
			Header,
			Footer,
			PlotArea,
			ChartArea,
			AxisX,
			AxisY,
			AxisY2,
		}
		/// <summary>
		/// Starts as Header, the first enum value.
		/// </summary>
		private ChartElement _selectedElement;

		/// <summary>
		/// Components that are not charts fall back to their type converter, or to TypeDescriptor
		/// if there is none. For a chart, the list is the SelectedElement chooser, then the
		/// selected object's properties. A property named Style is expanded into its
		/// sub-properties. The others take their category from ChartPropertyPageAttribute, or
		/// "Misc" without one, and are left out when that attribute marks them not browsable.
		/// </summary>
		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object component, Attribute[] attrs)
		{
			DorviRo chart = component as DorviRo;
			_context = context;
			if (chart == null)
			{
				System.ComponentModel.TypeConverter tc = System.ComponentModel.TypeDescriptor.GetConverter(component);
				if (tc != null)
					return tc.GetProperties(context, component, attrs);
				return System.ComponentModel.TypeDescriptor.GetProperties(component, attrs);
			}

			ArrayList props = new ArrayList();
			{
				props.Add(new ChartElementPropertyDescriptor(this));

				foreach (System.ComponentModel.PropertyDescriptor pd in System.ComponentModel.TypeDescriptor.GetProperties(SelectedObject, attrs))
				{
					if (pd.Name == "Style")
					{
						foreach (System.ComponentModel.PropertyDescriptor pd2 in System.ComponentModel.TypeDescriptor.GetProperties(pd.GetValue(SelectedObject), attrs))
						{
							props.Add(new MyStylePropertyDescriptor(this, pd2));
						}
					}
					else
					{
						ChartPropertyPageAttribute ppa = (ChartPropertyPageAttribute)pd.Attributes[typeof(ChartPropertyPageAttribute)];
						string category = (ppa == null) ? "Misc" : ppa.Category;
						if (ppa == null || ppa.Browsable)
							props.Add(new MyPropertyDescriptor(this, pd, category));
					}
				}
			}

			return new System.ComponentModel.PropertyDescriptorCollection((System.ComponentModel.PropertyDescriptor[])props.ToArray(typeof(System.ComponentModel.PropertyDescriptor)));
		}

		/// <summary>
		/// Exposes the SelectedElement enum as an editable property. RefreshProperties.All makes
		/// the grid reload the whole list after it changes.
		/// </summary>
		class ChartElementPropertyDescriptor : System.ComponentModel.PropertyDescriptor
		{
			private ChartPropertyTab owner;
			public ChartElementPropertyDescriptor(ChartPropertyTab owner) : base("SelectedElement", new Attribute[] { CategoryAttribute.Default, RefreshPropertiesAttribute.All })
			{
				this.owner = owner;
			}
			public override System.Type PropertyType
			{
				get
				{
					return typeof(ChartElement);
				}
			}
			public override System.Type ComponentType
			{
				get
				{
					return owner.SelectedObject.GetType();
				}
			}
			public override bool IsReadOnly
			{
				get
				{
					return false;
				}
			}
			public override object GetValue(object o)
			{
				return owner.SelectedElement;
			}
			public override void SetValue(object o, object value)
			{
				owner.SelectedElement = (ChartElement)value;
			}
			public override void ResetValue(object o)
			{
			}
			public override bool CanResetValue(object o)
			{
				return false;
			}
			public override bool ShouldSerializeValue(object o)
			{
				return false;
			}
			public override string Category
			{
				get
				{
					// The leading space sorts this category before names starting with a letter.
					return " Focus" ;
				}
			}
		}

		/// <summary>
		/// A read-only, expandable view of the selected element; axis elements return null here.
		/// </summary>
		class ChartObjectPropertyDescriptor : System.ComponentModel.PropertyDescriptor
		{
			private ChartPropertyTab owner;
			public ChartObjectPropertyDescriptor(ChartPropertyTab owner) : base("SelectedObject", new Attribute[] { CategoryAttribute.Default, RefreshPropertiesAttribute.All })
			{
				this.owner = owner;
			}
			public override System.Type PropertyType
			{
				get
				{
					return typeof(object);
				}
			}
			public override System.ComponentModel.TypeConverter Converter
			{
				get
				{
					return new System.ComponentModel.ExpandableObjectConverter();
				}
			}
			public override System.Type ComponentType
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
					return true;
				}
			}
			public override object GetValue(object o)
			{
				DorviRo chart = (DorviRo)owner.Components[0];
				switch (owner.SelectedElement)
				{
					case ChartElement.Header:
						return chart.Header;
					case ChartElement.Footer:
						return chart.Footer;
					case ChartElement.PlotArea:
						return chart.ChartArea.PlotArea;
					case ChartElement.ChartArea:
						return chart.ChartArea;
					default:
						return null;
				}
			}
			public override void SetValue(object o, object value)
			{
			}
			public override void ResetValue(object o)
			{
			}
			public override bool CanResetValue(object o)
			{
				return false;
			}
			public override bool ShouldSerializeValue(object o)
			{
				return false;
			}
		}

		private ChartElement SelectedElement
		{
			get
			{
				return _selectedElement;
			}
			set
			{
				// Acts only on a real change. It invokes a public Refresh method on the stored
				// context by reflection, if one exists.
				if (_selectedElement != value)
				{
					_selectedElement = value;
					if (_context != null)
					{
						System.Reflection.MethodInfo mi = _context.GetType().GetMethod("Refresh");
						if (mi != null)
							mi.Invoke(_context, null);
					}
				}
			}
		}

		/// <summary>
		/// Casts Components[0] to DorviRo, and returns null for an enum value it does not handle.
		/// </summary>
		public object SelectedObject
		{
			get
			{
				// The first component is assumed to be a DorviRo.
				DorviRo chart = (DorviRo)Components[0];
				switch (SelectedElement)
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
					default:
						return null;
				}
			}
		}

		/// <summary>
		/// Wraps a property of the selected element. Every get, set and reset goes to RealObject,
		/// which is resolved on each call, so switching elements retargets the wrappers.
		/// </summary>
		class MyPropertyDescriptor : System.ComponentModel.PropertyDescriptor
		{
			protected ChartPropertyTab _owner;
			protected System.ComponentModel.PropertyDescriptor _pd;
			protected string _category;
			public MyPropertyDescriptor(ChartPropertyTab owner, System.ComponentModel.PropertyDescriptor pd, string category) : base(pd.DisplayName, new Attribute[] { RefreshPropertiesAttribute.All })
			{
				_owner = owner;
				_pd = pd;
				_category = category;
			}
			public override System.ComponentModel.AttributeCollection Attributes
			{
				get
				{
					return _pd.Attributes;
				}
			}
			public override System.Type PropertyType
			{
				get
				{
					return _pd.PropertyType;
				}
			}
			public override System.ComponentModel.TypeConverter Converter
			{
				get
				{
					return _pd.Converter;
				}
			}
			public override System.Type ComponentType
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
					return _pd.IsReadOnly;
				}
			}
			public override object GetValue(object o)
			{
				return _pd.GetValue(RealObject);
			}
			public override void SetValue(object o, object value)
			{
				_pd.SetValue(RealObject, value);
			}
			public override void ResetValue(object o)
			{
				_pd.ResetValue(RealObject);
			}
			public override bool CanResetValue(object o)
			{
				return _pd.CanResetValue(RealObject);
			}
			public override bool ShouldSerializeValue(object o)
			{
				return _pd.ShouldSerializeValue(RealObject);
			}
			virtual protected object RealObject
			{
				get
				{
					return _owner.SelectedObject;
				}
			}
			public override string Category
			{
				get
				{
					return _category;
				}
			}
		}

		/// <summary>
		/// Targets the Style object of a Title or Area; for other elements it targets the selected
		/// object itself.
		/// </summary>
		class MyStylePropertyDescriptor : MyPropertyDescriptor
		{
			protected override object RealObject
			{
				get
				{
					object o = _owner.SelectedObject;
					if (o is Title)
						return ((Title)o).Style;
					else if (o is Area)
						return ((Area)o).Style;
					return base.RealObject;
				}
			}
			public MyStylePropertyDescriptor(ChartPropertyTab owner, System.ComponentModel.PropertyDescriptor pd) : base(owner, pd, "Style")
			{
			}
		}
		#endregion
	}
}
