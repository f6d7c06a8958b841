/*
 * Carries a 3D chart's settings to and from XML in two modes. A bag made with a chart reads the
 * chart's axes, view, groups, labels, styles and title/legend/area data when it is serialized. A
 * bag made without one is the object the deserializer fills through the setters. When loading, the
 * chart's bag receives that filled bag in ApplyState and pushes its fields into the chart in a
 * fixed order, ending with ReInit. ResetState then clears the chart's deserializing counter.
 */
namespace C1.Win.VeldeRix
{
	#region Chart3DPropBag Class
	using System;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using C1.Win.DorviRoBase;
	using System.Globalization;

	[Browsable(false)]
	internal class Chart3DPropBag : ChartSerializerBase
	{
		#region private fields

		/// <summary>
		/// Used only when no chart is attached or reading the chart's version throws; holds
		/// whatever the serializer assigned.
		/// </summary>
		private string _strVersion = string.Empty;

		/// <summary>
		/// Non-null only in the bound mode; every getter below branches on it.
		/// </summary>
		private VeldeRix _dorviro = null;

		/// <summary>
		/// Null in the bound mode, where the getters go to the chart instead; the parameterless
		/// constructor creates them.
		/// </summary>
		private Chart3DAxis _axisX = null,_axisY = null, _axisZ = null;
		private Chart3DView _view = null;
		private Chart3DContourStyles _contourStyles = null;
		private Chart3DGroupsCollection _chart3dgrp = null;
		private Chart3DLabelsCollection _labelScoll = null;
		private Chart3DStylesCollection _stylesColl = null;
		private Chart3DDataLabelsCollection _dataLabelRow = null;
		private Chart3DDataLabelsCollection _dataLabelColumn = null;
		/// <summary>
		/// Created by both constructors; in bound mode each getter reloads them from the chart
		/// before returning.
		/// </summary>
		private LegendData _legendData = new LegendData();
		private ChartRectData _headerData = new ChartRectData();
		private ChartRectData _footerData = new ChartRectData();
		private AreaData _areaData = new AreaData();
		private StyleContextHolder _styleHolder = null;

		#endregion
		#region constructors
		/// <summary>
		/// passing only Dorviro
		/// </summary>
		/// <param name="a_dorviRo"></param>
		public Chart3DPropBag(VeldeRix a_dorviRo)
		{
			// Only the chart and style holder are set; the component fields stay null because the
			// getters never read them while a chart is attached.
			_dorviro = a_dorviRo;
			_styleHolder = new StyleContextHolder(a_dorviRo);
		}

		/// <summary>
		/// Parameterless constructor
		/// </summary>
		public Chart3DPropBag()
		{
			// The deserializer needs every target object to exist, since ApplyState reads these
			// fields directly without null checks.
			_axisX = new Chart3DAxis();
			_axisY = new Chart3DAxis();
			_axisZ = new Chart3DAxis();
			_view = new Chart3DView();
			_contourStyles = new Chart3DContourStyles();
			_chart3dgrp = new Chart3DGroupsCollection();
			_labelScoll = new Chart3DLabelsCollection();
			_stylesColl = new Chart3DStylesCollection();
			_dataLabelRow = new Chart3DDataLabelsCollection();
			_dataLabelColumn = new Chart3DDataLabelsCollection();
			_styleHolder = new StyleContextHolder();
		}
		#endregion

		#region public methods
		public override void ConfigureSerializer(Serializer saveStyle)
		{
			saveStyle.TargetTypes = "C1.Win.DorviRo";
		}
		#endregion

		#region public properties 
		// version stuff for serialization
		/// <summary>
		/// Gets or sets the version of the baseChart component. If the baseChart has not been intiailized, this property will contain the value assigned by the serializer.
		/// </summary>
		[XmlAttribute()]
		public string Version
		{
			get
			{
				try
				{
					// In design mode the chart returns an empty string. Any exception is
					// swallowed, so the stored value is returned instead.
					if (_dorviro != null)
						return _dorviro.GetVersionText();
				}
				catch
				{}
				return _strVersion;
			}
			set
			{
				_strVersion = value;
			}
		}

		// axis x stuff
		public Chart3DAxis  AxisX
		{
			get
			{
				if (_dorviro != null)
					return _dorviro.ChartArea.AxisX;
				else
					return _axisX;
			}
			set
			{
				_axisX = value;
			}
		}

		public bool  IsAxisXVisible()
		{
			return !AxisX.IsDefault();
		}

		// axis y stuff
		public Chart3DAxis  AxisY
		{
			get
			{
				if (_dorviro != null)
					return _dorviro.ChartArea.AxisY;
				else
					return _axisY;
			}
			set
			{
				_axisY = value;
			}
		}

		public bool  IsAxisYVisible()
		{
			return !AxisY.IsDefault();
		}

		// axis z
		public Chart3DAxis  AxisZ
		{
			get
			{
				if (_dorviro != null)
					return _dorviro.ChartArea.AxisZ;
				else
					return _axisZ;
			}
			set
			{
				_axisZ = value;
			}
		}

		public bool  IsAxisZVisible()
		{
			return !AxisZ.IsDefault();
		}

		// view stuff
		public Chart3DView View
		{
			get
			{
				if (_dorviro != null)
					return _dorviro.ChartArea.View;
				else
					return _view;
			}
			set
			{
				_view = value;
			}
		}

		[DefaultValue("")]
		public string ViewRect
		{
			get
			{
				// An empty result matches the DefaultValue of "", so a view that need not be saved
				// writes nothing.
				if (View.ShouldSerialize())
				{
					System.Drawing.RectangleF psr = View.ViewRect;
					string[] asr = new string[4];

					// Invariant culture keeps '.' as the decimal separator on every locale, e.g.
					// "10 20 300.5 200".
					asr[0] = psr.X.ToString(CultureInfo.InvariantCulture);
					asr[1] = psr.Y.ToString(CultureInfo.InvariantCulture);
					asr[2] = psr.Width.ToString(CultureInfo.InvariantCulture);
					asr[3] = psr.Height.ToString(CultureInfo.InvariantCulture);
					return String.Join(" ", asr);
				}
				else
					return string.Empty;
			}
			set
			{
				if (value != null && value.Length > 0)
				{
					string[] asr = value.Split(' ');

					// A value with other than four space-separated parts is ignored; a non-numeric
					// part makes float.Parse throw.
					if (asr.Length == 4)
					{
						float fValue1 = float.Parse(asr[0], CultureInfo.InvariantCulture);
						float fValue2 = float.Parse(asr[1], CultureInfo.InvariantCulture);
						float fValue3 = float.Parse(asr[2], CultureInfo.InvariantCulture);
						float fValue4 = float.Parse(asr[3], CultureInfo.InvariantCulture);
						// This writes through View, so in unbound mode it updates the bag's own
						// view, which ApplyState later attaches to the chart.
						View.ViewRect = new System.Drawing.RectangleF(fValue1, fValue2, fValue3, fValue4);
					}
				}
			}
		}

		// chart3dg stuff
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),CollectionElementType(typeof(Chart3DGroup))]
		public Chart3DGroupsCollection  ChartGroupsCollection
		{
			get
			{
				if (_dorviro != null)
					return _dorviro.ChartGroups.ChartGroupsCollection;
				else
					return _chart3dgrp;
			}
			set
			{
				_chart3dgrp = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),CollectionElementType(typeof(Chart3DStyle))]
		public Chart3DStylesCollection ChartStyles
		{
			get
			{
				if (_dorviro != null)
					return _dorviro.ChartGroups.ChartStyles;
				else
					return _stylesColl;
			}
			set
			{
				_stylesColl = value;
			}
		}

		public Chart3DContourStyles ContourStyles
		{
			get
			{
				if (_dorviro != null)
					return _dorviro.ChartGroups.ContourStyles;
				else
					return _contourStyles;
			}
			set
			{
				_contourStyles = value;
			}
		}

		public bool  HasContourStyles()
		{
			return !ContourStyles.IsDefaultSettings();
		}

		// chart3dl stuff
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		CollectionElementType(typeof(Chart3DLabel))]
		public Chart3DLabelsCollection  LabelsCollection
		{
			get
			{
				if (_dorviro != null)
					return _dorviro.ChartLabels.LabelsCollection;
				else
					return _labelScoll;
			}
			set
			{
				_labelScoll = value;
			}
		}

		// chart3dRow stuff
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),CollectionElementType(typeof(Chart3DDataLabel))]
		public Chart3DDataLabelsCollection RowLabels
		{
			get
			{
				if (_dorviro != null)
					return _dorviro.ChartGroups.RowLabels;
				else
					return _dataLabelRow;
			}
			set
			{
				_dataLabelRow = value;
			}
		}

		// chart3dColumn stuff
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),CollectionElementType(typeof(Chart3DDataLabel))]
		public Chart3DDataLabelsCollection ColumnLabels
		{
			get
			{
				if (_dorviro != null)
					return _dorviro.ChartGroups.ColumnLabels;
				else
					return _dataLabelColumn;
			}
			set
			{
				_dataLabelColumn = value;
			}
		}
		#region Styles
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		CollectionElementType(typeof(NamedStyle))]
		public StyleContextHolder  StyleCollection
		{
			get
			{
				// Runs on every read. There is no setter, so the holder made in the constructor is
				// the one whose _styleContext ApplyState hands to the chart.
				_styleHolder.dependendStyles();
				return _styleHolder;
			}
		}
		#endregion

		// Legend
		public LegendData  LegendData
		{
			get
			{
				// Refreshes the snapshot from the live legend on each read, so serialization
				// always sees current values.
				if (_dorviro != null)
					_legendData.LoadFrom( _dorviro.Legend );

				return _legendData;
			}
			set
			{
				_legendData = value;
			}
		}

		public ChartRectData FooterData
		{
			get
			{
				if (_dorviro != null)
					_footerData.LoadFrom( _dorviro.Footer.baseTitle);
				return _footerData;
			}
			set
			{
				_footerData = value;
			}
		}

		public ChartRectData HeaderData
		{
			get
			{
				if (_dorviro != null)
					_headerData.LoadFrom( _dorviro.Header.baseTitle);
				return _headerData;
			}
			set
			{
				_headerData = value;
			}
		}

		// the chart area
		public AreaData  AreaData
		{
			get
			{
				if (_dorviro != null)
					_areaData.LoadFrom( _dorviro.ChartArea );
				return _areaData;
			}
			set
			{
				_areaData = value;
			}
		}

		public bool  HasAreaData()
		{
			return !this.AreaData.HasDefaultLayout();
		}
		#endregion

		#region protected methods
		/// <summary>
		/// Called after deserialization with the filled bag; does nothing if it is not a
		/// Chart3DPropBag.
		/// </summary>
		protected override void ApplyState(ChartSerializerBase bagSource)
		{
			Chart3DPropBag src = null;
			if (bagSource is Chart3DPropBag)
				src = (Chart3DPropBag) bagSource;
			if (src == null)
				return;
			// this needs to happen soon
			_dorviro.ClearData();
			_dorviro.ChartGroups.ChartStyles = src._stylesColl;
			// The loaded collections come without their parent or owner links; these assignments
			// set them.
			_dorviro.ChartGroups.ChartStyles.Parent = _dorviro.ChartGroups;
			_dorviro.ChartGroups.ContourStyles = src._contourStyles;
			// An empty contour style list is replaced by defaults, and an empty group collection
			// gets default data, so group 0 exists for the next lines.
			if(_dorviro.ChartGroups.ContourStyles.Styles.Count == 0)
				_dorviro.ChartGroups.ContourStyles.Styles.LoadDefaultSettings();
			_dorviro.ChartGroups.ChartGroupsCollection = src._chart3dgrp;
			_dorviro.ChartGroups.ChartGroupsCollection.Parent = _dorviro.ChartGroups;
			
			if (_dorviro.ChartGroups.ChartGroupsCollection.Count == 0)
				_dorviro.ChartGroups.SetDefaultData();
			
			_dorviro.ChartGroups[0].SetDefaultData();
			_dorviro.ChartArea.AttachView( src._view );
			// The deserialized axes are stamped with their role before CopyFrom, since all three
			// were created alike.
			src._axisX.AxisType = AxisTypeEnum.AxisX;
			src._axisY.AxisType = AxisTypeEnum.AxisY;
			src._axisZ.AxisType = AxisTypeEnum.AxisZ;
			_dorviro.ChartArea.Axes.CopyFrom(src._axisX,src._axisY,src._axisZ);
			_dorviro.ChartGroups.ColumnLabels = src._dataLabelColumn;
			_dorviro.ChartGroups.ColumnLabels.Owner = _dorviro.ChartGroups;
			_dorviro.ChartGroups.RowLabels = src._dataLabelRow;
			_dorviro.ChartGroups.RowLabels.Owner = _dorviro.ChartGroups;
			_dorviro.ChartLabels.Labels = src._labelScoll;
			// The style context is swapped before AttachChart and before the rect data is saved.
			_dorviro.StyleContext = src._styleHolder._styleContext;

			_dorviro.ChartLabels.AttachChart(_dorviro);
			
			_dorviro.ChartGroups[ 0 ].Contour.NotifyChanges( );
			// update the various rect classes
			src.FooterData.SaveTo( _dorviro.Footer.baseTitle );
			src.HeaderData.SaveTo( _dorviro.Header.baseTitle );
			src.LegendData.SaveTo( _dorviro.Legend);

			// The area layout is saved after the axes and view are attached.
			src.AreaData.SaveTo( _dorviro.ChartArea );

			// update the legend
			if (src.LegendData.Visible)
				_dorviro.Legend.Visible = true;
			else
				_dorviro.Legend.Visible = false;

			// Runs last, so the chart rebuilds once from all applied state.
			_dorviro.ReInit();
		}

		protected override void ResetState()
		{
			// Called from a finally block in the base class, so the counter is cleared even when
			// loading throws.
			if (_dorviro != null)
				_dorviro._deserializing = 0;
		}
		#endregion
	}
	#endregion
}
