using System.ComponentModel;
using System.Drawing;
using System.Globalization;

using C1.Util.Localization;
using C1.Win.DorviRoBase;
using C1.Util.Styles;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Class for Chart3DLabels.
	/// </summary>
	/// <remarks>The label object is was primarily created to feed information
	/// detailed descriptions about the chart at various datapoints or simply at 
	/// coordinates.  Custom properties can be applied to the labels creating
	/// a highly customized appearance on the chart.  Please see the 
	/// documentation on the various properties for detailed information about
	/// their use and appearance.</remarks>
	/// <example > 
	/// To make a simple label and add it to the chart:
	/// C#:
	/// #region New Label example
	/// Chart3DLabel label = new Chart3DLabel();
	/// label.AttachMethod = AttachMethodEnum.DataIndex;
	/// label.AttachMethodData.PointIndex = 1;
	/// label.AttachMethodData.SeriesIndex = 0;
	/// label.LabelCompass = LabelCompassEnum.NorthWest;
	/// label.Offset = 35;
	/// label.Connected = true;
	/// label.Text = "Item 1";
	/// label.Visible = true;
	/// this.chart3D1.ChartLabels.LabelsCollection.Add(label);
	/// #endregion
	/// </example>	
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DLabels
	{
		internal void ApplyDefaultStyle(C1.Util.Styles.Style PS)
		{
			if (m_chartStyle!=null)
			{
				// The handler is removed before the style is replaced, so it is never subscribed
				// twice.
				m_chartStyle.StyleChanged -= new baseChartStyleEventHandler(LabelsStyle_StyleChanged);
				m_chartStyle.SetStyle(PS);
			}
			else
			{
				m_chartStyle = new baseChartStyle(PS);
			}
			m_chartStyle.StyleChanged += new baseChartStyleEventHandler(LabelsStyle_StyleChanged);
		}

		VeldeRix VeldeRix = null;
		baseChartStyle m_chartStyle = null;
		/// <summary>
		/// Collection of the Chart3DLabels
		/// </summary>
		internal Chart3DLabelsCollection labelsCollection = new Chart3DLabelsCollection();

		/// <summary>
		/// Default constructor
		/// </summary>
		internal Chart3DLabels()
		{
			labelsCollection.labelsOwner = this;
		}

		/// <summary>
		/// Constructor for internal use
		/// </summary>
		internal Chart3DLabels(VeldeRix chart)
		{
			VeldeRix = chart;
			// All label styles derive from this child of the chart style. A transparent back
			// colour is the default.
			m_chartStyle = new baseChartStyle(VeldeRix.AddChildStyle("LabelStyleDefault", VeldeRix.BaseChartStyle));
			m_chartStyle.BackColor=Color.Transparent;
			m_chartStyle.StyleChanged += new baseChartStyleEventHandler(LabelsStyle_StyleChanged);
			labelsCollection.labelsOwner = this;
		}

		#region Methods
		/// <summary>
		/// AddNewLabel
		/// </summary>
		public Chart3DLabel AddNewLabel()
		{
			return LabelsCollection.AddNewLabel();
		}

		/// <summary>
		///  Delete the specified Label
		/// </summary>
		/// <param name="label">Label to delete</param>
		public void Remove(Chart3DLabel label)
		{
			LabelsCollection.Remove(label);
		}
		#endregion Methods

		/// <summary>
		/// Sets VeldeRix
		/// </summary>
		/// <param name="velderix">the new chart</param>
		internal void AttachToChart(VeldeRix velderix)
		{
			VeldeRix = velderix;
			LabelsCollection.labelsOwner = this;
			foreach ( Chart3DLabel lbl in LabelsCollection )
			{
				LabelsCollection.InitializeLabel( lbl );
			}
		}

		/// <summary>
		/// Gets the Chart3D.
		/// </summary>
		internal VeldeRix Chart
		{
			get
			{
				return this.VeldeRix;
			}
		}

		/// <summary>
		/// Number of labels in the collection
		/// </summary>
		internal int Count
		{
			get
			{
				return labelsCollection.Count;
			}
		}

		/// <summary>
		/// Find the label index with a check for its bounding rectangle
		/// </summary>
		/// <param name="x">Client coords x</param>
		/// <param name="y">Cient coords y</param>
		/// <param name="labelIndex">outside labelIndex</param>
		/// <returns>text index</returns>
		public bool LabelFromCoord(int x, int y, ref int labelIndex)
		{
			int code;
			// Any non-zero hit code counts as a hit, and the last visible label wins.
			labelIndex = this.FindLabelAt(x, y, out code);
			return (labelIndex >= 0);
		}

		internal int FindLabelAt(int xPos, int yPos, out int code)
		{
			int count = Count;
			if (count > 0)
			{
				// Start at the back of the label array, because we favor items in
				// back if two items overlap.
				for (int c = count - 1; c >= 0; c--)
				{
					// Scanning runs from last to first, the reverse of drawing order, so the
					// topmost drawn label is found first.
					Chart3DLabel lbl = this[c];

					// Set intial flags condition
					if (! lbl.Visible)
					{
						continue;
					}

					// Loop through and find a valid position
					int retCode = lbl.HitTest(xPos, yPos);
					if (retCode != 0)
					{
						code = retCode;
						return c;
					}
				}
			}

			// No labels found
			code = 0;
			return -1;
		}

		internal int HitTestLabel(int clientX, int clientY)
		{
			int code;
			FindLabelAt(clientX, clientY, out code);
			return code;
		}

		internal void DrawLabels(Graphics g, Rectangle r)
		{
			// Draw all the labels in back to front order!
			int count = labelsCollection.Count;
			if (count > 0)
			{
				// Drawing goes in collection order, so later labels paint over earlier ones.
				for (int c = 0; c < count; c++)
				{
					Chart3DLabel lbl = this[c];
					if (lbl != null && lbl.Visible)
					{
						lbl.Draw(g,r);
					}
				}
			}
		}
	
		/// <summary>
		/// Use NotifyChanges to update the chart if you alter its properties.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			// Nothing is invalidated when the labels were made without a chart.
			if (VeldeRix != null)
				VeldeRix.Invalidate();
		}


		private void LabelsStyle_StyleChanged(object sender, baseChartStyleEventArgs e)
		{
			NotifyChanges();
		}
		
		#region Properties
		/// <summary>
		/// Base style of the labels
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		internal baseChartStyle DefaultBaseStyle
		{
			get { return m_chartStyle; }
		}

		/// <summary>
		/// Returns Default label style
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets the default label style")]
		public C1.Win.VeldeRix.Style DefaultStyle
		{
			get { return VeldeRix.DefaultLabelStyle; }
		}

		/// <summary>
		/// Labels collections
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets label collection")]
		public Chart3DLabelsCollection LabelsCollection
		{
			get
			{
				return this.labelsCollection;
			}
		}

		/// <summary>
		/// Get/set Label
		/// </summary>
		public Chart3DLabel this[int index]
		{
			get 
			{ 
				return labelsCollection[index]; 
			}
			set 
			{ 
				labelsCollection[index]=value; 
			}
		}

		/// <summary>
		/// Return Label using its name
		/// </summary>
		public Chart3DLabel this[string name]
		{
			get 
			{ 
				return labelsCollection[name]; 
			}
		}
		#endregion Properties

		#region ToString
		/// <summary>
		/// Return label
		/// </summary>
		public override string ToString()
		{
			return LabelsCollection.Count.ToString(CultureInfo.CurrentCulture)+" label(s)";
		}
	#endregion
}
}
