using System;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.DorviRoBase;
using C1.Util.Localization;

namespace C1.Win.DorviRo 
{ 	
	/// <summary>
	/// The ChartLabel object for Cx.Chart.
	/// </summary> 
	[TypeConverter(typeof(HiddenPropsTypeConverter))]
	public class Label
	{
		private ChartLabel _m_Label;
		private Style	_m_Style;

		/// <summary>
		/// Indicates if the Size property has been modified.
		/// </summary>
		internal bool sizeSet = false;

		/// <summary>
		/// Constructor
		/// </summary>
		public Label()
		{
			_m_Label = new ChartLabel();
		}

		internal Label(ChartLabel label)
		{
			_m_Label = label;
		}

		internal ChartLabel _label
		{
			get
			{
				return _m_Label;
			}
		}

		///<exclude/>
		public void Dispose()
		{
			if (_m_Label != null)
				_m_Label.Dispose();
		}

		/// <summary>
		/// Notifies the ChartLabels collection that the number of labels has changed
		/// </summary>
		internal void NotifyChartChanged()
		{
			if (_m_Label != null)
				_m_Label.NotifyChanges();
		}

		/// <summary>
		/// Gets or sets the attachment data for the label
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the attachment data for the label")]
		public AttachMethodData AttachMethodData
		{
			get
			{
				return _m_Label.AttachMethodData;
			}
			set
			{
				_m_Label.AttachMethodData = value;
			}
		}

		/// <summary>
		/// Gets or sets the label attachment method
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the label attachment method")]		
		[XmlAttribute]
		public AttachMethodEnum AttachMethod
		{
			get
			{
				return _m_Label.AttachMethod;
			}
			set
			{
				_m_Label.AttachMethod = value;
			}
		}

		/// <summary>
		/// Gets or sets whether a connecting line is drawn to an associated data point
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets whether a connecting line is drawn to an associated data point")]
		[XmlAttribute]
		public bool Connected
		{
			get
			{
				return _m_Label.Connected;
			}
			set
			{
				_m_Label.Connected = value;
			}
		}

		/// <summary>
		/// Gets or sets the offset distance from an associated data point
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the offset distance from an associated data point")]
		[XmlAttribute]
		public int Offset
		{
			get
			{
				return _m_Label.Offset;
			}
			set
			{
				_m_Label.Offset = value;
			}
		}

		/// <summary>
		/// Gets or sets the rotation angle in degrees of the label,
		/// overriding the Rotation value set in the style.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the rotation angle in degrees of the label, overriding the Rotation value set in the style.")]
		[XmlAttribute]
		[DefaultValue(0)]
		public int RotationOverride
		{
			get
			{
				return _m_Label.RotationOverride;
			}
			set
			{
				_m_Label.RotationOverride = value;
			}
		}

		/// <summary>
		/// Gets or sets the position of the label relative it's specified location
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the position of the label relative it's specified location")]
		[XmlAttribute]
		public LabelCompassEnum Compass
		{
			get
			{
				return _m_Label.Compass;
			}
			set
			{
				_m_Label.Compass = value;
			}
		}

		internal baseChartStyle _style
		{
			get
			{
				return _m_Label.Style;
			}
		}

		/// <summary>
		/// Gets the Style object of the label.  Inherits from the ChartLabels.DefaultLabelStyle property
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets the Style object of the label.  Inherits from the ChartLabels.DefaultLabelStyle property")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]		
		public Style Style
		{
			get 
			{
				// The wrapper is created on first access and then cached, so every later call
				// returns the same Style instance.
				if (_m_Style == null)
					_m_Style = Style.FromBase(_m_Label.Style);
				return _m_Style;
			}
		}

		/// <exclude/>
		public bool ShouldSerializeStyle()
		{
			// The style is serialized only when some of its values were set explicitly rather than
			// inherited.
			return Style._style._ExplicitlySet();
		}

		/// <exclude/>
		public void ResetStyle()
		{
			Style._style._ResetExplicit();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[XmlAttribute]
		internal string StyleName
		{
			get { return _m_Label.StyleName; }
			set { _m_Label.StyleName = value; }
		}

		/// <summary>
		/// Gets the location of the label in chart control client coordinates.
		/// </summary>
		[C1Description("Gets the location of the label in chart control client coordinates.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlAttribute]
		public Point Location
		{
			get
			{
				return _m_Label.Location;
			}
			set
			{
				// A label with no underlying ChartLabel ignores the new location.
				if(_m_Label != null)
				{
					_m_Label._setLocation(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of the label in chart control client coordinates.
		/// Modifying this value will change SizeDefault.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the size of the label in chart control client coordinates.  Modifying this value will change SizeDefault.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlAttribute]
		public Size Size
		{
			get
			{
				return _m_Label.Size;
			}
			set
			{
				_m_Label.Size = value;
				// Records that Size was assigned. The flag is set after the underlying label
				// accepts the value.
				sizeSet = true;
			}

		}

		/// <summary>
		/// Gets or sets the default size of the object.
		/// Negative values will allow autopositioning.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the default size of the object.  Negative values will allow autopositioning.")]
		[XmlAttribute]
		public Size SizeDefault
		{
			get
			{
				return _m_Label.SizeDefault;
			}
			set
			{
				_m_Label.SizeDefault = value;
			}

		}

		/// <exclude/>
		public bool ShouldSerializeSizeDefault()
		{
			// (-1,-1) is the value ResetSizeDefault restores, so only other sizes are serialized.
			return !(_m_Label.SizeDefault.Width == -1 && _m_Label.SizeDefault.Height == -1);
		}

		/// <exclude/>
		public void ResetSizeDefault()
		{
			_m_Label.SizeDefault = new Size(-1,-1);
		}

		/// <summary>
		/// Get or sets the text of the label.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Get or sets the text of the label.")]
		public string Text
		{
			get
			{
				return _m_Label.Text;
			}
			set
			{
				_m_Label.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets the label name
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the label name")]
		[XmlAttribute]
		public string Name
		{
			get
			{
				// Returns null instead of throwing when there is no underlying label.
				// AttachChartLabel calls Name on every label in the collection.
				if (_m_Label == null)
					return null;
				return _m_Label.Name;
			}
			set
			{
				_m_Label.Name = value;
			}
		}

		/// <summary>
		/// Gets or sets the label visibility
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets or sets the label visibility")]
		[XmlAttribute]
		public bool Visible
		{
			get
			{
				return _m_Label.Visible;
			}
			set
			{
				_m_Label.Visible = value;
			}
		}

		/// <summary>
		/// Gets or sets the tooltip text.
		/// </summary>
		[C1Description("Gets or sets the tooltip text.")]
		public string TooltipText
		{
			get { return _m_Label.TooltipText; }
			set { _m_Label.TooltipText = value; }
		}

		/// <summary>
		/// Gets or sets the image for the label.
		/// </summary>
		[Editor(typeof(ImageLabelEditor), typeof(UITypeEditor))]
        [DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image Image
		{
			// The image is kept on the label's own chart style and is not a separate field.
			get { return _m_Label.m_ChartStyle.Image; }
			set { _m_Label.m_ChartStyle.Image = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetHiddenProperties() 
		{
			// With no web chart nothing is hidden. Otherwise TooltipText is hidden from the
			// property list.
			if (_m_Label._chart.m_webChart == null) 
			{
				return null;
			}
			return new String[] { "TooltipText" };
		}
	}

	/// <summary>
	/// The LabelsCollection object is the collection for ChartLabels in the Cx.Chart.
	/// </summary>
	[Editor(typeof(LabelsCollectionEditor), typeof(UITypeEditor))]
	public class LabelsCollection : CollectionBase
	{
		ChartLabels _m_ChartLabels;
		internal bool suppressClearing;

		/// <exclude/>
		public LabelsCollection()
		{}

		/// <exclude/>
		internal void CopyFrom(LabelsCollection source)
		{
            // Clear disposes the current labels unless suppressClearing is set.
            Clear();

            foreach (Label l in source)
            {
            	// Each source label is cloned against this collection's chart and default label
            	// style, and then takes the source label's values.
            	ChartLabel cl= l._label._Clone(_m_ChartLabels._chart,_m_ChartLabels._defaultLabelStyle);
            	cl._Assign(l._label);
			    Label newLabel = new Label(cl);
			    // AddLabel goes through List, so OnInsert attaches the label and the owner is
			    // notified after each copy.
			    AddLabel(newLabel);
            }
		}
        /// <summary>
        /// LabelsCollection Constructor
        /// </summary>
        /// <param name="labels">ChartLabels object.</param>
        public LabelsCollection(ChartLabels labels)
		{
			_m_ChartLabels = labels;
		}

		/// <exclude/>
		internal void SetOwner(ChartLabels labels)
		{
			_m_ChartLabels = labels;
		}

		/// <summary>
		/// Notify the labels collection has changed,
		/// and migth need to be redrawn.
		/// </summary>
		internal void RefreshOwner()
		{
			if (_m_ChartLabels != null)
				_m_ChartLabels._notifyLabelsChanged();
		}

		/// <summary>
		/// Returns a Label from the collection given a numeric index.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets the specified label from the collection by numeric index")]
		public Label this[int index]
		{
			get 
			{
				return (Label)InnerList[index];
			}
		}

		/// <summary>
		/// Returns a Label from the collection given its name.
		/// </summary>
		[C1Description("Gets the specified label from the collection by name")]
		public Label this[string name]
		{
			get
			{
				// A linear search that returns the first label whose name matches, or null if none
				// does.
				for (int i=0, l=Count; i<l; ++i)
				{
					Label label = this[i];
					if (label.Name == name)
						return label;
				}
				return null;
			}
		}

		internal DorviRo _chart
		{
			get 
			{
				// Null until an owner is set through the constructor or SetOwner.
				if (_m_ChartLabels == null)
					return null;
				return _m_ChartLabels._chart;
			}
		}

		internal void AttachChartLabel(ChartLabel label)
		{
			// Without an owning chart nothing is attached, styled or named, and the label keeps
			// whatever it already had.
			if(_chart != null)
			{
				if (label._chart == null)
				{
					label._chart = _chart;
				}
				// A label with no style takes the collection's default label style, and records
				// that style's name along with it.
				if (label.Style == null)
				{
					baseChartStyle style = (baseChartStyle)_m_ChartLabels._defaultLabelStyle._getStyle(null);
					label.StyleName = style._name;
					label.setStyle(style);
				}
				// Only unnamed labels get a generated name, tried as Label0, Label1 and so on
				// until one is free. If Label0 and Label2 exist, the new label gets Label1.
				if (label.labelName == null || label.labelName.Length == 0)
				{
					int i = 0;
					while (true)
					{
						String labelName = "Label" + i.ToString();
						// Names are compared by their hash codes rather than by string equality.
						long newLabelNameHash = labelName.GetHashCode();
						bool notFoundName = true;
						// Every existing label is scanned for each candidate name, so naming costs
						// grow with the square of the label count.
						foreach (Label l in this)
						{
							if (newLabelNameHash == l.Name.GetHashCode()) 
							{
								notFoundName = false;
							}
						}
						if (notFoundName) 
						{
							label.labelName = labelName;
							break;
						}
						i++;
					}
				}
			}
		}

		internal int AddLabel(Label label)
		{
			return (List.Add(label));
		}

		internal void InsertLabel(int index, Label label)
		{
			List.Insert(index, label);
		}
  
		/// <summary>
		/// Add a new label to the collection, can use defaults.
		/// </summary>
		public Label AddNewLabel()
		{
			Label label = new Label(new ChartLabel());

			AttachChartLabel(label._label);
			// Adding straight to InnerList skips OnInsert and OnInsertComplete, so the label is
			// attached here first, and the owner is not told to redraw.
			InnerList.Add(label);
			return label;
		}
 
		/// <summary>
		/// Insert a new label in the collection, can use default properties
		/// </summary>
		public Label InsertNewLabel(int index)
		{
			Label label = new Label(new ChartLabel());

			AttachChartLabel(label._label);
			// Inserting straight into InnerList skips the collection hooks, so the label is
			// attached explicitly above and no redraw notice is sent.
			InnerList.Insert(index, label);
			return label;
		}

		/// <summary>
		/// Removes the label collectibles from collection
		/// </summary>
		public void Remove(Label label)
		{
			List.Remove(label);
		}

		/// <summary>
		/// Removes all the labels in the collection
		/// </summary>
		public void RemoveAll()
		{
			// Walks backwards, disposing each label before the list is cleared.
			for (int i=Count-1; i>=0; --i)
				this[i].Dispose();
			Clear();
			// Notifies the owner in addition to the notice OnClearComplete sends.
			RefreshOwner();
		}

		/// <summary>
		/// Gets the index of the specifed label.
		/// </summary>
		public int IndexOf(Label lbl)
		{
			return List.IndexOf(lbl);
		}

		/// <exclude/>
		protected override void OnInsert(int index, Object value)
		{
			// Attaches the label to the chart before the base list stores it, so it has a chart,
			// style and name by the time it is in the list.
			AttachChartLabel(((Label)value)._label);
			base.OnInsert (index, value);
		}

		/// <exclude/>
		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete (index, value);
			// The owner is notified only after the insert completes, so the redraw sees the new
			// label.
			RefreshOwner();
		}

		/// <exclude/>
		protected override void OnRemove(int index, Object value)
		{
			((Label)value).Dispose();
			// A removed label is disposed and the owner is notified before the base list takes it
			// out.
			RefreshOwner();
		}

		/// <exclude/>
		protected override void OnClear()
		{
			// When suppressClearing is set, the labels are dropped from the list without being
			// disposed.
			if (!suppressClearing)
			{
				// Disposal runs before base.OnClear because the items are still reachable through
				// the indexer here.
				for (int i=Count-1; i>=0; --i)
					this[i].Dispose();
			}
			base.OnClear();
		}

		/// <exclude/>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			// The owner is notified after the list is empty, so the redraw sees no labels.
			RefreshOwner();
		}
	}
}
