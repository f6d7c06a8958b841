using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace C1.Win.DorviRo
{	
	/// <summary>
	/// Collection of chart labels.
	/// </summary>
	[System.ComponentModel.Editor(typeof(LabelsCollection.c1CollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class LabelsCollection:CollectionBase
	{		
		private ChartLabels _parent;
		// set by the design assembly's LabelsCollectionEditor while its dialog edits the labels
		internal bool m_useEditorClearBehavior;

		/// <exclude/>
		public LabelsCollection()
		{
		}

		//copies the labels of another collection into this one
		internal void CopyLabelsFrom(LabelsCollection src)
		{
			ChartLabel cl;
			Label l;     

			foreach (Label labl in src)
			{				
				// Each copy is built with this collection's default label style, not the source's,
				// then takes the source's settings.
				cl = labl._label.CreateWithStyle(_chart, _parent._defaultLabelStyle);
				cl.CopyFrom(labl._label); 
    			l = new Label(cl);                  
    	        // AddLabel goes through List, so OnInsert runs and may name or style the copy.
    	        AddLabel(l);  
			}			
		}

		/// <exclude/>
		public LabelsCollection(ChartLabels labels)
		{
			_parent = labels;
		}
	
		#region ** object model 

		/// <summary>
		/// Gets the specified label from the collection by name.
		/// </summary>
		[ChartDescription("Gets the specified label from the collection by name")]
		public Label this[string name]
		{
			get
			{
				for (int i=0; i<this.Count; i++)
				{
					Label label = this[i] as Label;
					// The first label with a matching name wins; null is returned when none
					// matches.
					if (label.Name == name)
						return label;
				} 
				return null;
			}
		}

		/// <summary>
		/// Gets the specified label from the collection by numeric index.
		/// </summary>
		[ChartDescription("Gets the specified label from the collection by numeric index")]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		public Label this[int index]
		{
			get
			{
				return (Label)this.InnerList[index];
			}
		}	

		#endregion

        #region ** private

		internal void SetOwner(ChartLabels labels)
		{
			_parent = labels;
		}

		internal void NotifyOwner()
		{
			if (_parent != null)
				_parent.InvalidateChart();
		}

		///<exclude/>
		internal DorviRo _chart
		{
			get
			{
				if (_parent == null)
					return null;
				return _parent._chart;
			}
		}

		internal void InitializeLabel(ChartLabel label)
		{
			if (_chart != null)
			{
				// set the label's chart reference to the label object model
				if (label._chart == null)
				   label._chart = _chart;
				
				//set the current styles used for the label
				if ( label.Style == null)
				{
					// A label without a style gets a child of the shared default style, so changes
					// to the default reach it.
					C1.Win.DorviRoBase.baseChartStyle cs = _parent._defaultLabelStyle.CreateChildStyle((string)null);	
					label.StyleName = cs.GetStyleName();
					label.setStyle(cs); 				
				}

				//set the current name for the label
				if (label.labelName == null || label.labelName.Length==0)
				{
					// Names are tried as Label0, Label1, and so on until one is free, e.g. with
					// Label0 and Label1 taken the new label gets Label2.
					int nIndex = 0;
					while (true)
					{
						string name = "Label" + nIndex.ToString();
						long hash = name.GetHashCode();
						bool unique = true;
						foreach (Label l in this)
						{
							// Names are compared by hash code, so a different name with an equal
							// hash also counts as taken.
							if (hash == l.Name.GetHashCode())
							{
								unique = false;
								break;
							}
						}
						if (unique)
						{
							label.labelName = name;
							break;
						}
						else
						{
							nIndex++;
						}
					} 
				}            
			}
		}

		internal int AddLabel(Label label)
		{
             // Going through List rather than InnerList runs the OnInsert and OnInsertComplete
             // hooks.
             return List.Add(label);
		}

		internal void InsertLabel(int index, Label label)
		{
			List.Insert(index, label);
		}        

		#endregion
	
		#region ** public

		/// <summary>
		/// Collection editor for the chart labels collection.
		/// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public class c1CollectionEditor : C1.Win.DorviRoBase.c1CollectionEditor
		{
			///<exclude/>
			public c1CollectionEditor(Type type): base(type)
			{			
			}

			/// <summary>
			/// Destroys an instance of the type defined for this collection
			/// instance is being removed from the collection.
			/// </summary>
			/// <param name="inst">Instance of the type to destroy.</param>
			protected override void DestroyInstance(object inst)
			{
				// Before clearing the name, the removed label is notified of the change and
				// disposed, both found by reflection, so these members must keep those names.
				base.DestroyInstance(inst);
				System.Type type1 = inst.GetType();
				System.Reflection.BindingFlags bf1 = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

				System.Reflection.MethodInfo miNotifyChanges = type1.GetMethod("NotifyChanges", bf1);
				miNotifyChanges.Invoke(inst, null);

				miNotifyChanges = type1.GetMethod("Dispose");
				miNotifyChanges.Invoke(inst, null);

				System.Reflection.PropertyInfo pi = type1.GetProperty("Name", bf1);
				pi.SetValue(inst, "", null);
			}

			///<exclude/>
			protected override object CreateInstance(Type type)
			{
				// New Label items are made by the edited collection so they are named and styled
				// like any other label.
				if (type.Equals(typeof(Label)) && m_value != null)
				{					
					LabelsCollection coll = m_value as LabelsCollection;
					if (coll != null)
						return coll.AddNewLabel();
				}
				return base.CreateInstance(type);
			}

			///<exclude/>
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				if (value is LabelsCollection)
				{
					LabelsCollection coll = (LabelsCollection)value;
					// The editor takes its chart from the collection, which is null when the
					// collection has no owner.
					m_chart = coll._chart;
				}
				return base.EditValue (context, provider, value);
			}

			/// <summary>
			/// Notifies the owner of the edited collection that it has changed.
			/// </summary>
			protected override void OnEditObjectChanged(object value)
			{
				if (value != null && value is LabelsCollection)
				{
					LabelsCollection coll = (LabelsCollection)value;
					coll.NotifyOwner();
				}
			}
		}

		/// <summary>
		/// AddNewLabel method.
		/// Adds a new Label to the collection and returns the new label added as a Label object.
		/// </summary>
		/// <returns>The new label has been added.</returns>
		public Label AddNewLabel() 
		{
			// InnerList is used directly, so OnInsert and OnInsertComplete do not run and the
			// chart is not invalidated here; naming is done explicitly first.
			Label l = new Label(new ChartLabel());
			InitializeLabel(l._label);
			this.InnerList.Add (l);
			return l;
		}

		/// <summary>
		/// InsertNewLabel method.
		/// Adds a new Label to the collection and returns the new label added as a Label object.
		/// </summary> 
        /// <param name="index">Item's zero based index.</param>
		/// <returns>The new label has been added.</returns>
		/// <example>
		/// This example adds a custom label at the beginning of the collection. </para>
		/// <code lang="Visual Basic" >
		/// Private Sub Page1_Load(sender As Object, e As System.EventArgs) Handles MyBase.Load
		///		Dim lb As C1.Win.DorviRo.Label   
		///		////Insert a new custom label at the beginning of the CustomLabels collection. 
		///		lb = DorviRo1.ChartArea.ChartLabels.LabelsCollection.InsertNewLabel(0)
		///		lb.Compass = LabelCompassEnum.NorthEast
		///		lb.Text = "Custom label displayed at the top right corner of the chart"                  
		/// End Sub
		/// </code>
		/// <code lang="C#" >
		/// private System.Void ExampleCode()
		/// {
		///		C1.Win.DorviRo.Label lb;   
		///		//Insert a new custom label at the beginning of the CustomLabels collection. 
		///		lb = DorviRo1.ChartArea.ChartLabels.LabelsCollection.InsertNewLabel(0);
		/// 	lb.Compass = LabelCompassEnum.NorthEast;
		///		lb.Text = "Custom label displayed at the top right corner of the chart";                 
		/// }
		/// </code>
		/// </example>
		public Label InsertNewLabel(int index) 
		{
			Label l = new Label(new ChartLabel());
			InitializeLabel(l._label);
			// The index must be within 0 through Count, or InnerList throws.
			this.InnerList.Insert (index, l);
			return l;
		}  

		/// <summary>
		/// Specified label how will be removed from the collection.
		/// </summary>
		///<param name="label">Specified label which is to be removed.</param>
		/// <example>
		/// This example removes a label from the collection. </para>
		/// <code lang="Visual Basic" >
		/// // Removes a specified label from the collection.
		/// DorviRo1.ChartArea.ChartLabels.LabelsCollection.Remove(lb)
		/// </code>
		/// <code lang="C#" >
		/// // Removes a specified label from the collection.
		/// DorviRo1.ChartArea.ChartLabels.LabelsCollection.Remove(lb);
		/// </code>
		/// </example>
		public void Remove(Label label)
		{
			this.List.Remove (label);  
		}

		/// <summary>
		/// RemoveAll labels how will be removed from the collection.
		/// </summary>
		///<remarks>Indexes and the <see cref="Label"/> reference of the labels will be invalid.</remarks>
		public void RemoveAll()
		{
			Label label;
			// Labels are disposed before Clear, because Clear does not call OnRemove for each
			// item.
			for (int i=this.Count-1; i>=0; i--)
			{
				label = this[i];
				label.Dispose();
			}
			this.Clear();
			NotifyOwner();
		}

		protected override void OnInsert(int index, object value)
		{
			// Runs before the item is stored, so the uniqueness check on names does not see the
			// new label itself.
			InitializeLabel(((Label)value)._label);
			base.OnInsert (index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			NotifyOwner();
		}

        /// <summary>
        /// Removal of the item.
        /// </summary>
        /// <param name="index">Item's index.</param>
        /// <param name="value">Value of the item.</param>
        protected override void OnRemove(int index, object value)
		{
			Label l = (Label)value;
			// Every label removed through List is disposed here, so a removed label must not be
			// reused.
			l.Dispose();			
			NotifyOwner();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			NotifyOwner();
		}

		#endregion
	}

	#region ** ChartLabels
 
	///<exclude/>
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public class ChartLabels
	{
		#region ** privates

		private DorviRo m_chart = null;
		private C1.Win.DorviRoBase.baseChartStyle m_defaultLabelStyle;
		private LabelsCollection labelCollection;
		private int labelID;

		/// <summary>
		/// Returns the current id and then advances, so ids start at 0 and are never repeated by
		/// this instance.
		/// </summary>
		internal int NextLabelId()
		{
			int ret = labelID;
			labelID++;
			return ret;
		}
		#endregion

		#region ** constructors

		/// <exclude/>
		public ChartLabels()
		{				
			labelCollection = new LabelsCollection (this);
			arrangement.owner = this;
		}

		/// <exclude/>
		public ChartLabels(DorviRo chart)  
		{
			m_chart = chart;			
			// This constructor needs a non-null chart; the parameterless one leaves the chart and
			// default style null.
			m_defaultLabelStyle = new C1.Win.DorviRoBase.baseChartStyle (m_chart.AddChildStyle ("LabelStyleDefault", m_chart.Style._style));
			m_defaultLabelStyle.BackColor = System.Drawing.Color.Transparent;			

			m_defaultLabelStyle.setAsDefaultStyle();
			m_defaultLabelStyle.StyleChanged += new C1.Win.DorviRoBase.baseChartStyleEventHandler (_OnDefaultStyleChanged);
			labelCollection = new LabelsCollection (this);
			arrangement.owner = this;
		}
		#endregion
		
		#region ** object model

		/// <summary>
		/// Gets a reference to the default labels style.
		/// This is the style from which all labels inherit.
		/// </summary>        
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		[ChartDescription("Gets the DefaultLabelStyle.  All labels inherit from this Style.")]	
		public Style DefaultLabelStyle
		{
			get
			{
				// Each call wraps the shared default style in a new Style object.
				return new Style (m_defaultLabelStyle);
			}
		}
	
		/// <summary>
		/// Gets the collection of Labels.
		/// </summary>
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		[ChartDescription("Gets the LabelsCollection")]
		public LabelsCollection LabelsCollection		
		{
			get{return labelCollection;}
		}

		/// <summary>
		/// Gets the specified Label from the collection.   
		/// </summary>
		[ChartDescription("Gets the specified label from the collection by numerical index")]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		public Label this[int index]
		{
			get{return labelCollection[index];}
		}

		/// <summary>
		/// Retrieves an item by name.
		/// </summary>
		/// <param name="name">Item's name.</param>   
		[ChartDescription("Gets the specified label from the collection by name")]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		public Label this[string name]
		{
			get{return labelCollection[name];}
		}
		#endregion

		#region ** private

		///<exclude/>
		internal void SetChart(DorviRo chart)
		{
			m_chart = chart;
		}

		///<exclude/>
		internal void ApplyStyle(C1.Util.Styles.Style s)
		{
			// The handler is detached while the base style changes so that change does not
			// invalidate the chart.
			m_defaultLabelStyle.StyleChanged -= new C1.Win.DorviRoBase.baseChartStyleEventHandler(_OnDefaultStyleChanged);
			m_defaultLabelStyle.SetBaseStyle(s);
			m_defaultLabelStyle.StyleChanged += new C1.Win.DorviRoBase.baseChartStyleEventHandler (_OnDefaultStyleChanged);
		}

		///<exclude/>
		internal void MergeDefaultStyle (C1.Win.DorviRoBase.baseChartStyle cs) 
		{
			m_defaultLabelStyle.RebindStyle(cs.utilStyle());		
		}

		///<exclude/>
		internal DorviRo _chart		
		{
			get{return m_chart;}
		}

		///<exclude/>
		internal C1.Win.DorviRoBase.baseChartStyle _defaultLabelStyle
		{
			get{return m_defaultLabelStyle;}
			set
			{
				m_defaultLabelStyle = value;
				InvalidateChart();
			}
		}
	
		///<exclude/>
		internal int Count
		{
			get{return labelCollection.Count;}
		}		

		internal int LabelIndexAt(int XCoord, int YCoord)
		{
			int nresult;
			HitTestLabel(XCoord,YCoord,out nresult);
			return nresult;
		}

		/// <summary>
		/// Gets the label from pixel coordinates.
		/// </summary>
		/// <param name="XCoord">XCoord of the pixel.</param>
		/// <param name="YCoord">YCoord of the pixel.</param>
		/// <param name="LabelIndex">Receives the index of the label found (or -1 if None).</param>
		/// <returns></returns>
		public bool LabelFromCoord(int XCoord, int YCoord, ref int LabelIndex)
		{
			int nresult;
			LabelIndex= HitTestLabel(XCoord,YCoord,out nresult); 
			return LabelIndex >= 0; 
		}

		internal int HitTestLabel(int XCoord, int YCoord, out int resultCode)
		{
			int count = labelCollection.Count;
			int nresult;
			if (count > 0)
			{
				// Searched from last to first, so the label drawn on top, which is drawn last, is
				// the one found.
				for (int i= count-1; i>= 0; i--)
				{
					ChartLabel l = this[i]._label;
					if (l!=null)
						if (l.Visible)
						{											
							nresult = l.getRegionCode(XCoord,YCoord);
	
							// A region code of 0 means the point misses the label.
							if (nresult!=0)
							{
								resultCode = nresult;
								return i;
							}
						}
				}
			}
			resultCode = 0;
			// No hit gives index -1 and result code 0.
			return -1;
		}

		///<exclude/>
		internal void SetLabels(LabelsCollection collection)
		{
			labelCollection = collection;
		}

		//ensures that the labels are correctly drawn
		///<exclude/>
		internal void DrawLabels(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{					   
			int count = labelCollection.Count;
			if (count > 0) 
			{
				// the Auto labels are placed by the arrangement and drawn where it put them
				ArrangeLabels(g, r);
				for (int i = 0; i < count; i++)
				{		
					Label label = this[i];	
					ChartLabel lob = label._label;

					if (lob.Visible)
					{
						if (lob.Compass != LabelCompassEnum.Auto)
		    			    lob.Draw(g,r);
						else if (!lob.m_size.IsEmpty)
							lob.DrawConnector(g, r);
					}
				}
			}
		}

		///<exclude/>
		internal void AutoPositionLabels (System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{	
			int count = labelCollection.Count;
			for (int i = 0; i < count; i++)
			{		
				Label label = this[i];
				ChartLabel lob = label._label;

				if (lob.Visible)									
				{					
					lob.AutoPosition(g,r);
				}
			}
		}

		///<exclude/>
		internal void PaintLabels (System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{			
			int count = labelCollection.Count;
			for (int i = 0; i < count; i++)
			{		
				Label label = this[i];
				ChartLabel lob = label._label;

				if (lob.Visible)									
				{					
					lob.DrawConnector(g,r); 
				}
			}					
		}								

		///<exclude/>
		internal void InvalidateChart ()
		{			
			// Does nothing without a chart; an owner made with the parameterless constructor has
			// none until SetChart.
			if (m_chart != null)
				m_chart.Invalidate();			
		}			

		private void _OnDefaultStyleChanged(object sender, C1.Win.DorviRoBase.baseChartStyleEventArgs e)
		{		
			this.InvalidateChart();
		}

		#endregion		

		#region ** auto-arrangement (joined from 068's copy of ChartLabels)

		internal AutoLabelArrangement arrangement = new AutoLabelArrangement();

		// the labels as the last arrangement placed them, with the anchors and sizes it started from; null: arrange
		// again at the next drawing
		private C1.Win.DorviRoBase.LeaderLine[] m_CachedRectInfo = null;
		private System.Drawing.Rectangle m_LastPlotRect = System.Drawing.Rectangle.Empty;
		private System.Drawing.Rectangle[] m_LastAnchors = null;

		// label boxes (LeaderLine) and obstacle rectangles that other parts of the chart add to the arrangement
		internal ArrayList extraItems = new ArrayList();
		internal ArrayList extraRects = new ArrayList();

		/// <summary>
		/// Gets the AutoLabelArrangement object which controls label arrangement.
		/// </summary>
		[ChartDescription("Gets the AutoLabelArrangement object which controls label arrangement.")]
		public AutoLabelArrangement AutoArrangement
		{
			get{return arrangement;}
		}

		/// <summary>
		/// Arranges the labels whose compass is Auto again at the next drawing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void Arrange()
		{
			InvalidateLabels();
		}

		internal void ClearCachedLabels()
		{
			m_CachedRectInfo = null;
		}

		internal void InvalidateLabels()
		{
			ClearCachedLabels();
			if (m_chart != null)
				InvalidateChart();
		}

		/// <summary>
		/// Places the visible labels whose compass is Auto (through LabelPlacer) so that they keep off each other,
		/// the other labels, the plot area's edges and, with the DataPoint option of the decimation method, the
		/// plotted points; a label that finds no free place is not drawn. The result is kept until the anchors,
		/// the sizes or the plot area change.
		/// </summary>
		internal void ArrangeLabels(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			ChartPanel pp = m_chart._chartarea.GetPlotAreaCore();
			System.Drawing.Rectangle plotRect = System.Drawing.Rectangle.FromLTRB(pp._left, pp._top, pp._right, pp._bottom);

			ArrayList labelCache = new ArrayList();
			ArrayList anchors = new ArrayList();
			ArrayList occlusionCache = new ArrayList();
			int count = labelCollection.Count;
			for (int i = 0; i < count; i++)
			{
				ChartLabel cl = this[i]._label;
				if (cl == null || !cl.Visible)
					continue;
				cl.AutoPosition(g, r);
				if (!cl.IsPositioned)
					continue;
				if (cl.Compass == LabelCompassEnum.Auto)
				{
					// an Auto label is centred on its anchor by AutoPosition
					System.Drawing.Point anchor = new System.Drawing.Point(cl.m_location.X + cl.m_size.Width / 2, cl.m_location.Y + cl.m_size.Height / 2);
					C1.Win.DorviRoBase.LeaderLine crInfo = new C1.Win.DorviRoBase.LeaderLine(anchor, cl.m_size, arrangement.offsetValue);
					crInfo.Tag = cl;
					labelCache.Add(crInfo);
					anchors.Add(new System.Drawing.Rectangle(anchor, cl.m_size));
				}
				else
					occlusionCache.Add(cl._rect);
			}

			System.Drawing.Rectangle[] lastAnchors = (System.Drawing.Rectangle[])anchors.ToArray(typeof(System.Drawing.Rectangle));
			if (plotRect != m_LastPlotRect || !SameRects(lastAnchors, m_LastAnchors))
				ClearCachedLabels();
			m_LastPlotRect = plotRect;
			m_LastAnchors = lastAnchors;

			if (m_CachedRectInfo == null)
			{
				// Extra items are placed after the chart's own labels in the same array.
				int numberLabelRects = labelCache.Count + extraItems.Count;
				if (numberLabelRects == 0)
				{
					m_CachedRectInfo = new C1.Win.DorviRoBase.LeaderLine[0];
					return;
				}
				C1.Win.DorviRoBase.LeaderLine[] validLabels = new C1.Win.DorviRoBase.LeaderLine[numberLabelRects];
				labelCache.CopyTo(validLabels);
				// guarantee that extra label objects use the auto arrangement settings
				foreach (C1.Win.DorviRoBase.LeaderLine advLabelInfo in extraItems)
					advLabelInfo.priority = arrangement.offsetValue;
				extraItems.CopyTo(validLabels, labelCache.Count);

				C1.Win.DorviRoBase.LabelPlacer mgr = new C1.Win.DorviRoBase.LabelPlacer(validLabels);
				int numberOcclusionRects = occlusionCache.Count + extraRects.Count;
				if (numberOcclusionRects > 0)
				{
					System.Drawing.Rectangle[] occlusionRects = new System.Drawing.Rectangle[numberOcclusionRects];
					occlusionCache.CopyTo(occlusionRects);
					extraRects.CopyTo(occlusionRects, occlusionCache.Count);
					mgr.Obstacles = occlusionRects;
				}
				mgr.Bounds = plotRect;
				mgr.ApplyArrangement(arrangement);
				// Data point anchors are supplied only for decimation with the DataPoint option.
				if ((arrangement.Options & AutoLabelArrangementOptions.DataPoint) > 0 && arrangement.Method == AutoLabelArrangementMethodEnum.Decimation)
					mgr.Anchors = GetDataPointPositions();
				mgr.Arrange();
				m_CachedRectInfo = mgr.Labels;
			}

			foreach (C1.Win.DorviRoBase.LeaderLine labelRect in m_CachedRectInfo)
			{
				ChartLabel cl = labelRect.Tag as ChartLabel;
				if (cl == null)
					continue;
				// a label the placer gave up is not drawn
				if (labelRect.IsSelected)
					cl.m_size = System.Drawing.Size.Empty;
				else
					cl.SetArrangedLocation(labelRect.Bounds.Location, labelRect.Location, labelRect.GetAnchorPoint());
			}
		}

		private static bool SameRects(System.Drawing.Rectangle[] a, System.Drawing.Rectangle[] b)
		{
			if (a == null || b == null || a.Length != b.Length)
				return false;
			for (int i = 0; i < a.Length; i++)
				if (a[i] != b[i])
					return false;
			return true;
		}

		/// <summary>
		/// The pixel positions of the plotted points of the XY groups, so the placer can keep labels off them.
		/// Returns null when there are none.
		/// </summary>
		private System.Drawing.Point[] GetDataPointPositions()
		{
			ArrayList list = new ArrayList();
			for (int i = 0; i < m_chart.ChartGroups.Count; i++)
			{
				ChartGroup cg = m_chart.ChartGroups[i];
				if (cg.ChartType != Chart2DTypeEnum.XYPlot || cg._plotCache == null)
					continue;
				iPlotCache cache = cg._plotCache;
				for (int si = 0; si < cg.ChartData.SeriesList.Count; si++)
				{
					int n = cg.ChartData.SeriesList[si].Length;
					for (int j = 0; j < n; j++)
					{
						System.Drawing.Point p = cache.GetScreenPoint(si, j);
						if (p != PointD.EmptyPoint)
							list.Add(p);
					}
				}
			}
			if (list.Count > 0)
				return (System.Drawing.Point[])list.ToArray(typeof(System.Drawing.Point));
			return null;
		}

		#endregion
	}	
	#endregion	

	#region ** AutoLabelArrangement (joined from 068's copy of ChartLabels)

	/// <summary>
	/// The settings of the labels' auto-arrangement: the sides tried, the method, the offset from the anchor and the
	/// iterations of the annealing.
	/// </summary>
	[Browsable(true)]
	[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	[EditorBrowsable(EditorBrowsableState.Always)]
	public class AutoLabelArrangement : C1.Win.DorviRoBase.AutoLabelArrangement
	{
		internal ChartLabels owner;

		/// <summary>
		/// Any change to the arrangement settings clears the label cache and repaints; nothing
		/// happens before an owner is set.
		/// </summary>
		protected override void NotifyChanges()
		{
			if (owner != null)
				owner.InvalidateLabels();
		}

		/// <summary>
		/// Gets or sets the options of label arrangement.
		/// </summary>
		[ChartDescription("Gets or sets the options of label arrangment.")]
		[System.Xml.Serialization.XmlAttribute()]
		[DefaultValue(AutoLabelArrangementOptions.Default)]
		[RefreshProperties(RefreshProperties.All)]
		[Editor(typeof(C1.Win.DorviRoBase.FlagEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public AutoLabelArrangementOptions Options
		{
			get{return (AutoLabelArrangementOptions)placement;}
			set
			{
				placement = (C1.Win.DorviRoBase.ChartFlags)value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the method of label arrangement.
		/// </summary>
		[ChartDescription("Gets or sets the method of label arrangment.")]
		[System.Xml.Serialization.XmlAttribute()]
		[DefaultValue(AutoLabelArrangementMethodEnum.Decimation)]
		public AutoLabelArrangementMethodEnum Method
		{
			get{return (AutoLabelArrangementMethodEnum)strategy;}
			set
			{
				strategy = (C1.Win.DorviRoBase.Orientation2)value;
				NotifyChanges();
			}
		}

		internal void CopyFrom(AutoLabelArrangement auto)
		{
			if (auto!=null)
			{
				// things that drive NotifyChanges aren't transfered
				placement = auto.placement;
				maxIterations = auto.maxIterations;
				offsetValue = auto.offsetValue;
				strategy = auto.strategy;
			}
		}
	}
	#endregion

	#region ** ChartDataSeriesEventArgs
	/// <summary>
	/// Event arguments for chart data series.
	/// </summary>	
	public class ChartDataSeriesEventArgs : EventArgs
	{
		/// <exclude/>
		public ChartDataSeriesEventArgs()
		{
		}
	}
	#endregion	

	/// <summary>
	/// enum-like <see cref="PropertyGrid"/> editor for the data type types we support
	/// </summary>
	public class DataTypeEditor : C1.Win.DorviRoBase.BaseEnumEditor
	{
		/// <summary>
		/// instantiate
		/// </summary>
		public DataTypeEditor()
		{
		}

		/// <summary>
		/// These are the value types we support.
		/// </summary>
		internal static Type[] SupportedTypes = new Type[] 
			{                                                        
				typeof (float), 
				typeof(double), 
				typeof(DateTime), 
				typeof(short),
				typeof(int),
				typeof(long),
				typeof(decimal)
			};
    
        private string[] GetTypeNames()
        {
            string[] types = new string[SupportedTypes.Length];
            for (int i = 0; i < SupportedTypes.Length; i++)
                types[i] = SupportedTypes[i].Name;
            return types;
        }
    
        // types are shown by their names
        protected override string stringFromObject(object o)
        {
            Type type = (Type)o;
            return type.Name;
        }
        protected override object objectFromString(string s)
        {
            // Supported types are all in the System namespace, so the short list name is made a
            // full name for Type.GetType.
            if (!s.StartsWith("System."))
                s = "System." + s;
            // Returns null for a name that does not resolve, and the base editor then keeps the
            // old value.
            return Type.GetType(s);
        }
        
        // fill the list with the names of the supported types
        protected override void FillListBox(ListBox box,  ITypeDescriptorContext context) 
        {
            string[] values = GetTypeNames();
            box.Items.AddRange(values);
        }


        /// <exclude />
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {   if (context?.Instance != null)
            {
                if (context.Instance is C1.Win.DorviRo.ChartDataArray)
                {
                    C1.Win.DorviRo.ChartDataArray cda = (C1.Win.DorviRo.ChartDataArray)context.Instance;
                    // Point data has no type choice, so no drop-down is offered.
                    if (cda.dataKind == ChartSeriesData.ValueSlot.Point)
                        return UITypeEditorEditStyle.None;
                }
                return UITypeEditorEditStyle.DropDown;
            }
			return base.GetEditStyle (context);

        }



    }
}
