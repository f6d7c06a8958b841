/*
 * Maps a chart's settings to and from a serializable property bag, in one of two modes. When built
 * with an owner chart, each getter reads the chart's live state, converting it to serializable
 * form where needed, and the setters write only private fields. When built with no owner, the bag
 * holds its own default objects, which the setters replace as a saved layout is loaded. CopyFrom
 * then pushes a loaded bag's values into the owner chart inside BeginAssign/EndAssign.
 * AssignImages reattaches images that the chart holds in two parallel arrays.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using C1.Win.DorviRo;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Hidden from property browsing, since it exists only as the carrier for chart serialization.
	/// </summary>
	[Browsable(false)]
	internal class Chart2DPropBag : C1.Win.DorviRoBase.PropBag
	{
		/// <summary>
		/// Owner chart. When it is null the bag is standalone and every getter returns its own
		/// field instead of chart state.
		/// </summary>
		DorviRo _chart;
		/// <summary>
		/// Fields like this hold values only in standalone mode. The owner constructor leaves all
		/// of them except _styles null.
		/// </summary>
		Title _header;
		Title _footer;
		Legend _legend;
		AreaSerializer _chartArea;
		AlarmZonesCollection _alarmZonesCollection;
		AxesCollectionForSerialization _axesCollection;
		ChartGroupsCollectionForSerialization _groupsCollection;
		LabelsCollection _labelsCollection;
		NamedStyleCollection _styles;
		AutoLabelArrangement _autoArrangement;

		public Chart2DPropBag (DorviRo owner)
		{
			_chart = owner;
			// Styles are the one collection created in owner mode, because the StyleCollection
			// getter always reads this field rather than the chart.
			_styles = new NamedStyleCollection (owner);
		}

		/// <summary>
		/// Creates empty defaults so a bag being loaded, and a later CopyFrom that reads these
		/// fields directly, never meets null objects.
		/// </summary>
		public Chart2DPropBag ()
		{
			_header = new Title ();
			_footer = new Title ();
			_legend = new Legend ();
			_chartArea = new AreaSerializer ();
			_alarmZonesCollection = new AlarmZonesCollection ();
			_axesCollection = new AxesCollectionForSerialization ();
			_groupsCollection = new ChartGroupsCollectionForSerialization ();
			_labelsCollection = new LabelsCollection();
			_styles = new NamedStyleCollection ();
			_autoArrangement = new AutoLabelArrangement ();
		}

		/// <summary>
		/// Marks the root element as anti-aliased and names it "C1.Win.DorviRo" before any
		/// properties are written.
		/// </summary>
		public override void WriteRootElement (C1.Win.DorviRoBase.ChartXmlSerializer serializer)
		{
			serializer.SetAntiAliased (true);
			serializer.SetName ("C1.Win.DorviRo");
		}

		/// <summary>
		/// Used only in standalone mode. With an owner, the getter reports the chart's own version.
		/// </summary>
		string _version = string.Empty;
		[DefaultValue ( typeof (string), "")]
		[XmlAttribute]
		public string Version 
		{
			get
			{
				if (_chart != null)
				{
					return _chart.GetVersion ();
				}
				return _version;
			}
			set { _version = value; }
		}

		/// <summary>
		/// There is no setter, so loading fills the existing collection as content. PreSerialize
		/// runs on every read, including reads that come from CopyFrom.
		/// </summary>
		[ DesignerSerializationVisibility ( DesignerSerializationVisibility.Content ) ]
		[ C1.Win.DorviRoBase.CollectionItemType (typeof (NamedStyle) ) ]
		public NamedStyleCollection StyleCollection
		{
			get 
			{
				_styles.PreSerialize ();
				return _styles;
			}
		}

		[ C1.Win.DorviRoBase.CollectionItemType (typeof (ChartGroup) ) ]
		[ DesignerSerializationVisibility ( DesignerSerializationVisibility.Content ) ]
		public ChartGroupsCollectionForSerialization ChartGroupsCollection
		{
			get 
			{
				// Returns a fresh serializable conversion of the chart's groups, not the chart's
				// own collection.
				if (_chart != null)
					return _chart.ChartGroups.ChartGroupsCollection.ToSerializable ();
				return _groupsCollection;
			}
			set 
			{
				_groupsCollection =  value;
			}
		}

		[ DesignerSerializationVisibility (DesignerSerializationVisibility.Visible) ]
		public Title Header
		{
			get 
			{
				// Owner mode hands out the chart's own Title object. Setters only ever replace the
				// private field.
				if (_chart != null)
					return _chart.Header;
				return _header;
			}
			set 
			{
				_header = value;
			}
		}
		[ DesignerSerializationVisibility (DesignerSerializationVisibility.Visible) ]
		public Title Footer
		{
			get 
			{
				if (_chart != null)
					return _chart.Footer;
				return _footer;
			}
			set 
			{
				_footer = value;
			}
		}
		[ DesignerSerializationVisibility (DesignerSerializationVisibility.Visible) ]
		public Legend Legend
		{
			get 
			{
				if (_chart != null)
					return _chart.Legend;
				return _legend;
			}
			set 
			{
				_legend = value;
			}
		}

		[ DesignerSerializationVisibility (DesignerSerializationVisibility.Visible) ]
		public AreaSerializer ChartArea
		{
			get 
			{
				// Converts the internal area to an AreaSerializer, which CopyFrom later assigns
				// back into the area.
				if (_chart != null)
					return _chart.ChartArea._area.ToSerializer ();
				return _chartArea;
			}
			set 
			{
				_chartArea = value;
			}
		}

		/// <summary>
		/// Positions 0, 1 and 2 are taken as the X, Y and Z axes by CopyFrom.
		/// </summary>
		[ C1.Win.DorviRoBase.CollectionItemType (typeof (Axis) ) ]
		[ DesignerSerializationVisibility ( DesignerSerializationVisibility.Content ) ]
		public AxesCollectionForSerialization Axes
		{
			get 
			{
				if (_chart != null)
				{
					return _chart.ChartArea.Axes.ToSerializable ();
				}
				return _axesCollection;
			}
			set 
			{
				Axis axis = this._axesCollection[0];
				axis = this._axesCollection[1];
				axis = this._axesCollection[2];
				this._axesCollection =  value;
			}
		}

		[ DesignerSerializationVisibility ( DesignerSerializationVisibility.Content ) ]
		[ C1.Win.DorviRoBase.CollectionItemType (typeof (AlarmZone) ) ]
		public AlarmZonesCollection AlarmZones
		{
			get 
			{
				if (_chart != null)
				{
					// Alarm zones come from the internal area and pass through the same
					// ToSerializer conversion that CopyFrom assigns into.
					return _chart.ChartArea._area.GetAlarmZones ().ToSerializer ();
				}
				return _alarmZonesCollection;
			}
			set 
			{
				_alarmZonesCollection = value;
			}
		}

		/// <summary>
		/// Collection of Label objects.
		/// </summary>
		[ DesignerSerializationVisibility ( DesignerSerializationVisibility.Content ) ]
		[ C1.Win.DorviRoBase.CollectionItemType (typeof (Label) ) ]
		public LabelsCollection LabelsCollection
		{
			get 
			{
				if (_chart != null)
					return _chart.ChartLabels.LabelsCollection;
				else
					return _labelsCollection;
			}
			set 
			{
				_labelsCollection = value;
			}
		}

		/// <summary>
		/// Automaticaly arrangement of labels for lines, bezier and orthogonal charts.
		/// </summary>
		[ DesignerSerializationVisibility ( DesignerSerializationVisibility.Visible ) ]
		public AutoLabelArrangement AutoLabelArrangement
		{
			get 
			{
				if (_chart != null)
					return _chart.ChartLabels.AutoArrangement;
				else
					return _autoArrangement;
			}
			set 
			{
				_autoArrangement = value;
			}
		}

		/// <summary>
		/// Indicates whether AutoArrangement is set, i.e. not None.
		/// </summary>
		/// <returns>returns true if is automatic arrangement.</returns>
		public bool HasManualLabelArrangement()
		{
			// Returns true only when an arrangement object exists and IsNone reports false. A null
			// arrangement gives false.
			AutoLabelArrangement aLabel = this.AutoLabelArrangement;
			if ((aLabel != null) && (!aLabel.IsNone ()))
				return true;
			return false;
		}

		/// <summary>
		/// Standalone flag. CopyFrom reads this field directly rather than the property.
		/// </summary>
		bool _UseAntiAliasedGraphics = false;
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		[XmlAttribute]
		public bool UseAntiAliasedGraphics
		{
			get
			{
				if (_chart != null)
				{
					return _chart.UseAntiAliasedGraphics;
				}
				else
					return this._UseAntiAliasedGraphics;
			}
			set {this._UseAntiAliasedGraphics = value;}
		}

		bool _UseAntiAliasedText = false;
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		[XmlAttribute]
		public bool UseAntiAliasedText
		{
			get
			{
				if (_chart != null)
				{
					return _chart.UseAntiAliasedText;
				}
				else
					return this._UseAntiAliasedText;
			}
			set { this._UseAntiAliasedText = value;}
		}

		bool _useGrayscale = false;
		[XmlAttribute]
		[DefaultValue(false)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Visible)]
		public bool UseGrayscale
		{
			get
			{
				if (_chart != null)
					return _chart.UseGrayscale;
				return  _useGrayscale;
			}
			set { _useGrayscale = value; }
		}

		bool _ReversedDraw = false;
		[ DesignerSerializationVisibility ( DesignerSerializationVisibility.Visible ) ]
		[ DefaultValue ( false ) ]
		[ XmlAttribute ]
		public bool GroupReversedDraw 
		{
			get 
			{
				if (_chart != null)
					return _chart.ChartGroups.ReversedDraw;
				else
					return _ReversedDraw;
			}
			set { _ReversedDraw = value; }
		}

		/// <summary>
		/// Starts at Custom to match DefaultValue, so an unchanged value is omitted from the XML.
		/// </summary>
		ColorGeneration _colorGeneration = ColorGeneration.Custom;
		[ DesignerSerializationVisibility ( DesignerSerializationVisibility.Visible ) ]
		[ DefaultValue ( ColorGeneration.Custom ) ]
		[ XmlAttribute ]
		public ColorGeneration ColorGeneration 
		{
			get 
			{
				if (_chart != null)
					return _chart.ColorGeneration;
				else
					return this._colorGeneration;
			}
			set { this._colorGeneration = value; }
		}

		string _visualEffectsData = string.Empty;
		[ DesignerSerializationVisibility ( DesignerSerializationVisibility.Visible ) ]
		[DefaultValue ( "" )]
		public string VisualEffectsData 
		{
			get 
			{
				if (_chart != null)
					return _chart.VisualEffectsData;
				else
					return this._visualEffectsData;
			}
			set { this._visualEffectsData = value; }
		}

		/// <summary>
		/// Applies a loaded standalone bag to the owner chart. It needs _chart to be set, and it
		/// expects the source's private fields to be filled, as in a bag built by the parameterless
		/// constructor.
		/// </summary>
		protected override void CopyFrom (C1.Win.DorviRoBase.PropBag from)
		{
			Chart2DPropBag fromBag = null;

			// Any other bag type is ignored without calling BeginAssign, so the chart is left
			// untouched.
			if (from is Chart2DPropBag)
				fromBag = (Chart2DPropBag) from;
			else
				return;

			// The bulk assignment is bracketed by BeginAssign and EndAssign, and every change
			// below happens between the two calls.
			_chart.BeginAssign ();

			_chart.UseAntiAliasedText = fromBag._UseAntiAliasedText;
			_chart.UseAntiAliasedGraphics = fromBag._UseAntiAliasedGraphics;
			_chart.UseGrayscale = fromBag._useGrayscale;

			// These values go through the source's properties, which return its fields because the
			// source has no owner.
			_chart.VisualEffectsData = fromBag.VisualEffectsData;

			_chart.ChartGroups.ReversedDraw = fromBag.GroupReversedDraw;
			_chart.ColorGeneration = fromBag.ColorGeneration;

			// Titles, legend and area are copied into the chart's existing objects with Assign
			// rather than replaced, so the chart keeps its own instances.
			_chart.Header.BaseTitle.Assign (fromBag._header.BaseTitle);
			_chart.Footer.BaseTitle.Assign (fromBag._footer.BaseTitle);
			_chart.Legend.BaseLegend.Assign (fromBag._legend.BaseLegend);
			_chart.ChartArea._area.Assign (fromBag.ChartArea);
			_chart.ChartArea._area.GetAlarmZones ().ToSerializer ().Assign (
				fromBag._alarmZonesCollection);

			// Axes are matched by position, and missing trailing axes leave the chart's axis
			// unchanged. For example, a bag with 2 axes updates X and Y but not Z.
			if (fromBag._axesCollection.Count >= 1)
				_chart.ChartArea._area.GetXAxis ().Assign (
					fromBag._axesCollection[0].Model);
			if (fromBag._axesCollection.Count >= 2)
				_chart.ChartArea._area.GetYAxis ().Assign (
					fromBag._axesCollection[1].Model);
			if (fromBag._axesCollection.Count >= 3)
				_chart.ChartArea._area.GetZAxis ().Assign (
					fromBag._axesCollection[2].Model);

			// An empty style collection keeps the chart's current StyleContext instead of clearing
			// it.
			if (fromBag._styles.Count > 0)
				_chart.StyleContext = fromBag._styles.ToPropBag();

			// Axis borders are forced to None after the axes are assigned, so any loaded border
			// style is overwritten.
			_chart.ChartArea._area.GetXAxis ().m_ChartStyle.Border.BorderStyle = C1.Win.DorviRoBase.BorderStyleEnum.None;
			_chart.ChartArea._area.GetYAxis ().m_ChartStyle.Border.BorderStyle = C1.Win.DorviRoBase.BorderStyleEnum.None;
			_chart.ChartArea._area.GetZAxis ().m_ChartStyle.Border.BorderStyle = C1.Win.DorviRoBase.BorderStyleEnum.None;

			// Only the first two chart groups are copied, and any extra groups in the bag are
			// ignored.
			if (fromBag._groupsCollection.Count >= 1)
				_chart.ChartGroups._groups[0].Assign (fromBag._groupsCollection[0]);
			if (fromBag._groupsCollection.Count >= 2)
				_chart.ChartGroups._groups[1].Assign (fromBag._groupsCollection[1]);

			_chart.ChartLabels.LabelsCollection.CopyFrom (fromBag._labelsCollection);
			_chart.ChartLabels.AutoArrangement.Assign (fromBag._autoArrangement);

			// Runs after the labels are copied, so "LabelN" tags can find labels by index.
			AssignImages ();

			// BackColor, ForeColor, Font can be specified in designer, but not set to object field (can be local properties)
			if (_chart.BackColor != _chart.Style.BackColor)
				_chart.BackColor = _chart.Style.BackColor;
			if (_chart.ForeColor != _chart.Style.ForeColor)
				_chart.ForeColor = _chart.Style.ForeColor;
			if (_chart.Font != _chart.Style.Font )
				_chart.Font = _chart.Style.Font;

			// Closes the bracket opened by BeginAssign.
			_chart.EndAssign ();
		}

		/// <summary>
		/// Attaches images from the chart's parallel _images and _imageTags arrays, which are
		/// matched by position.
		/// </summary>
		private void AssignImages ()
		{
			Image[] Imgs = _chart._images;
			string[] ImgTags = _chart._imageTags;
			// Nothing is attached unless both arrays exist and have equal length, but they are
			// cleared afterwards either way.
			if ((Imgs != null) && (ImgTags != null) && (Imgs.Length == ImgTags.Length))
			{
				for (int i=0; i<Imgs.Length; ++i)
				{
					switch (ImgTags[i])
					{
						case "Header": _chart.Header.Image = Imgs[i];
							break;
						case "Footer": _chart.Footer.Image = Imgs[i];
							break;
						default:
							// "Label3" loses its first five characters, leaving "3", so image i
							// goes to label 3. A bad number or index is swallowed and that image
							// is skipped.
							if (ImgTags[i].StartsWith ("Label"))
							{
								try
								{
									int index = int.Parse (ImgTags[i].Remove (0, 5));
									_chart.ChartLabels[index].Image = Imgs[i];
								}
								catch {}
							}
							break;
					}
				}
			}
			
			// Clearing both arrays means the same images are never applied a second time.
			_chart._images = null;
			_chart._imageTags = null;
		}

		/// <summary>
		/// In owner mode, sets the chart's layoutState back to 0. A standalone bag does nothing.
		/// </summary>
		protected override void ResetState ()
		{
			if (_chart != null)
				_chart.layoutState = 0;
			return;
		}

	}
}
