using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Drawing.Design;
using System.Data;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Determines all settings for elevation plotting.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DElevation
	{
		private bool mbDropLines, mbDepthCue;
		private byte mbyTransparency = 255;
		private Color mMeshColorTop = Color.Black, mMeshColorBottom = Color.Black;
		private Color mShadedColorTop = Color.White, mShadedColorBottom = Color.DarkGray;
		private bool mbIsMeshed = true, mbIsShaded = true;
		internal Pen MeshTopPen, MeshBottomPen;
		internal SolidBrush ShadedTopBrush, ShadedBottomBrush, GrayBrush;
		private INotifyChanges mOwner;
		internal INotifyChanges Owner
		{
			// Setting the owner also rebuilds the pens and brushes, so an instance made with the
			// parameterless constructor gets its drawing objects here.
			set
			{
				mOwner = value;
				RebuildGraphics();
			}
		}

		internal Chart3DElevation() {}
		internal Chart3DElevation(INotifyChanges owner)
		{
			mOwner = owner;
			RebuildGraphics();
		}

		internal Chart3DElevation(
			bool IsMeshed,
			bool IsShaded,
			bool drop,
			bool depth,
			byte trans,
			Color meshtop,
			Color meshbottom,
			Color shadtop,
			Color shadbottom
			)
		{
			mbIsMeshed = IsMeshed;
			mbIsShaded = IsShaded;
			mbDropLines = drop;
			mbDepthCue = depth;
			mbyTransparency = trans;
			mMeshColorTop = meshtop;
			mMeshColorBottom = meshbottom;
			mShadedColorTop  = shadtop;
			mShadedColorBottom = shadbottom;
			RebuildGraphics();
		}

		/// <summary>
		/// Always creates new pens and brushes, so earlier instances are replaced rather than
		/// updated. The shaded and gray brushes take their alpha from Transparency, while the mesh
		/// pens stay opaque.
		/// </summary>
		internal void RebuildGraphics()
		{
			MeshTopPen			= new Pen(mMeshColorTop, 0);
			MeshBottomPen		= new Pen(mMeshColorBottom, 0);
			ShadedTopBrush		= new SolidBrush(Color.FromArgb(mbyTransparency, mShadedColorTop));
			ShadedBottomBrush	= new SolidBrush(Color.FromArgb(mbyTransparency, mShadedColorBottom));
			GrayBrush			= new SolidBrush(Color.FromArgb(mbyTransparency, Color.Gray));
		}

		/// <summary>
		/// Gets or sets whether the plot drops to min y axis.
		/// </summary>
		[DefaultValue(false),XmlAttribute, LocalizedDescription("Points drop lines")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool DropLines
		{
			get { return mbDropLines;}
			set
			{
				mbDropLines = value;
				notifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the points depth cue.
		/// </summary>
		[LocalizedDescription("Size of point symbols depends on distance")]
		[DefaultValue(false)]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool DepthCue
		{
			get { return mbDepthCue;}
			set
			{
				mbDepthCue = value;
				notifyChanges();
			}
		}

		/// <summary>
		/// Only the alpha of brushes that already exist is changed, and the RGB is kept. Before
		/// RebuildGraphics runs the brushes are null and nothing happens.
		/// </summary>
		private void updatePens()
		{
			if(ShadedTopBrush		!= null)
				ShadedTopBrush.Color		= Color.FromArgb(mbyTransparency, ShadedTopBrush.Color);
			if(ShadedBottomBrush	!= null)
				ShadedBottomBrush.Color	= Color.FromArgb(mbyTransparency, ShadedBottomBrush.Color);
			if(GrayBrush		!= null)
				GrayBrush.Color		= Color.FromArgb(mbyTransparency, GrayBrush.Color);
		}

		/// <summary>
		/// Gets or sets the transparency.
		/// </summary>
		[DefaultValue((byte)255)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets transparency of data plotting")]
		[XmlAttribute]
		public byte Transparency
		{
			get { return mbyTransparency;}
			set
			{
				mbyTransparency = value;
				updatePens();
				notifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the top mesh color.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(typeof(Color), "Black")]
		[LocalizedDescription("Mesh top color")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color MeshTopColor
		{
			get { return mMeshColorTop; }
			set
			{
				mMeshColorTop = value;
				// Until the pens exist, meaning before an owner is set or before the constructor
				// that builds them runs, the colour is only stored and no redraw is requested.
				// RebuildGraphics picks the stored colour up later.
				if(MeshTopPen!=null)
				{
					MeshTopPen.Color = value;
					notifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the bottom mesh color.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(typeof(Color), "Black")]
		[LocalizedDescription("Mesh bottom color")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color MeshBottomColor
		{
			get { return mMeshColorBottom; }
			set
			{
				mMeshColorBottom = value;
				// Until the pen exists the colour is only stored and nothing is redrawn.
				if(MeshBottomPen!=null)
				{
					MeshBottomPen.Color = value;
					notifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the top surface color. [Obsolete]Use ShadedTopColor instead of it.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color SurfaceTopColor
		{
			get { return ShadedTopColor; }
			set { ShadedTopColor = value; }
		}

		/// <summary>
		/// Gets or sets the top shaded color.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(typeof(Color), "White")]
		[LocalizedDescription("Shaded top color")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color ShadedTopColor
		{
			get { return mShadedColorTop; }
			set
			{
				mShadedColorTop = value;
				// Until the brush exists the colour is only stored and nothing is redrawn. Once it
				// exists, the new colour is given the current transparency as its alpha.
				if(ShadedTopBrush!=null)
				{
					ShadedTopBrush.Color = Color.FromArgb(mbyTransparency, value);
					notifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the bottom surface color. [Obsolete]Use ShadedBottomColor instead of it.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color SurfaceBottomColor
		{
			get { return ShadedBottomColor; }
			set { ShadedBottomColor = value; }
		}

		/// <summary>
		/// Gets or sets the bottom shaded color.
		/// </summary>
		[XmlAttribute]
		[LocalizedDescription("Shaded bottom color")]
		[DefaultValue(typeof(Color), "DarkGray")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color ShadedBottomColor
		{
			get { return mShadedColorBottom; }
			set
			{
				mShadedColorBottom = value;
				// Until the brush exists the colour is only stored and nothing is redrawn. Once it
				// exists, the new colour is given the current transparency as its alpha.
				if(ShadedBottomBrush!=null)
				{
					ShadedBottomBrush.Color = Color.FromArgb(mbyTransparency, value);
					notifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the surface is meshed.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(true)]
		[LocalizedDescription("Is plotting meshed")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool IsMeshed
		{
			get { return mbIsMeshed;}
			set
			{
				mbIsMeshed = value;
				notifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets whether the surface is shaded.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Is plotting shaded")]
		public bool IsShaded
		{
			get { return mbIsShaded;}
			set
			{
				mbIsShaded = value;
				notifyChanges();
			}
		}

		private void notifyChanges()
		{
			if(mOwner != null)
				mOwner.NotifyChanges();
		}

		/// <summary>
		/// Must match the DefaultValue attributes on the properties, or designer serialization
		/// writes the wrong result.
		/// </summary>
		internal bool HasDefaultValues()
		{
			return !mbDropLines &&
				!mbDepthCue &&
				mbyTransparency == 255 &&
				mMeshColorTop.Equals(Color.Black) &&
				mMeshColorBottom.Equals(Color.Black) &&
				mShadedColorTop.Equals(Color.White) &&
				mShadedColorBottom.Equals(Color.DarkGray) &&
				mbIsMeshed &&
				mbIsShaded;
		} //HasDefaultValues
	} // Elevation


	/// <summary>
	/// Represents a group of chart layers. Each VeldeRix object can contain multiple <see cref="Chart3DGroup"/> objects.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DGroup : INotifyChanges
	{
		private Chart3DGroups			mParent;
		private string					mstrName = "";
		private Chart3DTypeEnum mChartType = Chart3DTypeEnum.Surface;
		private Chart3DSurface	mSurface;
		private Chart3DBar				mBar;
		private Chart3DElevation		mElevation;
		private Chart3DContour			mContour;
		private Chart3DData				mChartData = new Chart3DData();

		internal Chart3DGroup() {}

		internal Chart3DGroup(Chart3DGroups parent, string name)
		{
			mParent = parent;
			mstrName = name;
			Initialize();
		}

		/// <summary>
		/// Sub-objects that already exist are reused and only the missing ones are created. After
		/// that every owner and data link is set again, so this is safe to call whenever the parent
		/// changes. mParent must not be null here, because its chart is read without a check.
		/// </summary>
		internal void Initialize()
		{
			if(mSurface == null)
				mSurface = new Chart3DSurface();

			if(mBar == null)
				mBar = new Chart3DBar(this, mChartData);

			if(mElevation == null)
				mElevation = new Chart3DElevation(this);

			if(mContour == null)
				mContour = new Chart3DContour(this, mChartData);

			mSurface.Owner = this;

			mBar.Owner = this;
			mBar.Data = mChartData;

			mElevation.Owner = this;

			mContour.Owner = this;
			mContour.Data = mChartData;

			mChartData.mCtrl = mParent.chart;
			// Data that is already loaded is told to recompute, except while a template is being
			// saved.
			if(mChartData.Set != null && !mChartData.mCtrl.isSavingTemplate)
				mChartData.NotifyChanges();
		}

		internal Chart3DGroups Parent
		{
			get { return mParent; }
			set
			{
				mParent = value;
				Initialize();
			}
		}

		/// <summary>
		/// Gets the chart surface object.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the surface object")]
		public Chart3DSurface Surface
		{
			get { return mSurface; }
			set { mSurface = value; }
		}
		/// <summary>
		/// Determines whether the property value should be serialized.
		/// </summary>
		/// <returns>TRUE if the object should be serialized , FALSE if not.</returns>
		public bool ShouldSerializeSurface()
		{
			return !mSurface.IsDefaultMesh();
		}

		/// <summary>
		/// Gets the chart bar object.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the bar object")]
		public Chart3DBar Bar
		{
			get { return mBar; }
			set { mBar = value; }
		}
		/// <summary>
		/// Determines whether the property value should be serialized.
		/// </summary>
		/// <returns>TRUE if the object should be serialized , FALSE if not.</returns>
		public bool ShouldSerializeBar()
		{
			return !mBar.IsDefault();
		}

		/// <summary>
		/// Gets the chart elevation object.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the elevation object")]
		public Chart3DElevation Elevation
		{
			get { return mElevation; }
			set { mElevation = value; }
		}
		/// <summary>
		/// Determines whether the property value should be serialized.
		/// </summary>
		/// <returns>TRUE if the object should be serialized , FALSE if not.</returns>
		public bool ShouldSerializeElevation()
		{
			return !mElevation.HasDefaultValues();
		}

		/// <summary>
		/// Gets the chart contour object
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the contour object")]
		public Chart3DContour Contour
		{
			get{ return mContour; }
			set{ mContour = value; }
		}
		/// <summary>
		/// Determines whether the property value should be serialized.
		/// </summary>
		/// <returns>TRUE if the object should be serialized , FALSE if not.</returns>
		public bool ShouldSerializeContour()
		{
			return !mContour.IsDefaultState();
		}

		/// <summary>
		/// Gets or sets the kind of Chart. Example: Sets chart kind to surface chart.
		/// </summary>
		[DefaultValue(Chart3DTypeEnum.Surface)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets type of chart")]
		[XmlAttribute]
		public Chart3DTypeEnum ChartType
		{
			get { return mChartType; }
			set
			{
				// Setting the same type again does nothing, so no data refresh, axis recalculation
				// or redraw happens.
				if(mChartType != value)
				{
					mChartType = value;
					RefreshChart();
					// When contouring or zoning is on, only the contour is notified and the group
					// notification is skipped. Otherwise the group tells its parent collection,
					// which marks the control dirty and redraws it.
					if(mContour != null)
					{
						if(mContour.IsContoured || mContour.IsZoned)
						{
							mContour.NotifyChanges();
							return;
						}
						else
							NotifyChanges();
					}
					else
						NotifyChanges();
				}
			}
		} // ChartType

		internal void RefreshChart()
		{
			// Refreshes the data set and then the axis bounds so that a new chart type is laid out
			// against current data. The axes are left alone while a template is being saved.
			if(ChartData != null && ChartData.Set != null)
				ChartData.Set.Refresh();

			if(mParent != null && !mParent.chart.isSavingTemplate)
			{
				mParent.chart.ChartArea.AxisX.RecalculateRange();
				mParent.chart.ChartArea.AxisY.RecalculateRange();
				mParent.chart.ChartArea.AxisZ.RecalculateRange();
				mParent.chart.ChartArea.View.boundsFitted = false;
			}
		}
		
		internal void InvalidateView()
		{
			if(mParent != null && mParent.chart != null && mParent.chart.ChartArea != null && mParent.chart.ChartArea.View != null)
				mParent.chart.ChartArea.View.boundsFitted = false;
		}

		/// <summary>
		/// Gets the chart data object.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the chart data object")]
		public Chart3DData ChartData
		{
			// While a template is being saved the data is hidden on get and dropped on set, so the
			// saved template holds no data.
			get
			{
				if(mParent != null && mParent.chartControl != null && mParent.chartControl.isSavingTemplate)
					return null;
				else
					return mChartData;
			}
			set
			{
				if(mParent != null && mParent.chartControl != null && mParent.chartControl.isSavingTemplate)
					mChartData = null;
				else
					mChartData = value;
			}
		}
		/// <summary>
		/// Notification method called by objects added to this collection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if(mParent != null)
				mParent.NotifyChanges();
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return "Chart3DGroup";
		}
	} // Chart3DGroup

	/// <summary>
	/// Represents chart data label.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DDataLabel : Notifier, ICloneable
	{
		private string mstrText = "";
		private int mnIndex;

		object ICloneable.Clone()
		{
			return new Chart3DDataLabel(mstrText, mnIndex);
		}

		/// <summary>
		/// Initializes a new instance of the Chart3DDataLabel class.
		/// </summary>
		public Chart3DDataLabel(){}
		internal Chart3DDataLabel(INotifyChanges owner)
			:base(owner)
		{}
		internal Chart3DDataLabel( string Text, int Index )
		{
			mstrText = Text;
			mnIndex = Index;
		}

		/// <summary>
		/// Gets or sets the text of the chart data label.
		/// </summary>
		[LocalizedDescription("Gets or set label text")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public string Text
		{
			get { return mstrText; }
			set
			{
				mstrText = value;
				NotifyChanges();
			}
		}
		/// <summary>
		///  Gets or sets the index of the chart data label.
		/// </summary>
		[XmlAttribute]
		[LocalizedDescription("Gets or set index for label")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Index
		{
			get { return mnIndex; }
			set
			{
				mnIndex = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// An empty text shows "DataLabel" so the label still reads as something in editors.
			if(mstrText.Length == 0)
				return "DataLabel";
			else
				return mstrText;
		}
	} // Chart3DDataLabel

	/// <summary>
	/// Represents a collection of data labels.
	/// </summary>
	[Editor(typeof(Chart3DDataLabelsCollectionEditor), typeof(UITypeEditor))]
	public class Chart3DDataLabelsCollection : NotifiersCollection
	{
		internal Chart3DDataLabelsCollection() : base(null){}
		/// <summary>
		/// Gets or sets data label.
		/// </summary>
		public Chart3DDataLabel this[int index]
		{
			get { return (Chart3DDataLabel)List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Gets data label by text.
		/// </summary>
		public Chart3DDataLabel this[string text]
		{
			get
			{
				// Returns the first label whose text matches exactly, comparing case-sensitively,
				// or null when none matches.
				int count = Count;
				for(int n = 0; n < count; n++)
				{
					Chart3DDataLabel lbl = this[n];
					if(lbl.Text == text)
						return lbl;
				}
				return null;
			}
		}
		/// <summary>
		/// Adds data label to collection.
		/// </summary>
		public Chart3DDataLabel AddNewLabel()
		{
			Chart3DDataLabel lbl = new Chart3DDataLabel();
			List.Add(lbl);
			return lbl;
		}

		/// <summary>
		/// Adds data label to collection.
		/// </summary>
		public int Add(Chart3DDataLabel label)
		{
			return List.Add(label);
		}

		/// <summary>
		/// Adds data label to collection by index and text.
		/// </summary>
		public int Add(int index, string text)
		{
			Chart3DDataLabel label = new Chart3DDataLabel();
			// Each assignment raises a notification, but the new label has no owner yet when they
			// run.
			label.Index = index;
			label.Text  = text;
			return List.Add( label );
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return Count.ToString(CultureInfo.CurrentCulture)+" labels";
		}

		/// <summary>
		/// Retrieves a value indicating whether the specified object is contained in the collection.
		/// </summary>
		/// <param name="lbl">An Object to find in the collection</param>
		/// <returns>true if the item is in the collection; otherwise, false.</returns>
		public bool Contains( Chart3DDataLabel lbl )
		{
			return List.Contains( lbl );
		}
	
		/// <summary>
		/// Copies the entire collection to a compatible one-dimensional Array, 
		/// starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">A System.Array representing the one-dimensional array that is the destination of the values copied from the collection</param>
		/// <param name="index">The zero-based index in the array at which copying begins.</param>
		/// <exception cref="ArgumentNullException">array is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException">index is equal to or greater than the length of array the number of elements in 
		/// the source ICollection is greater than the available space from index to the end of the 
		/// destination array.</exception>
		public void CopyTo( Chart3DDataLabel[] array, int index )
		{
			List.CopyTo( array, index );
		}
	
	
			
		/// <summary>
		/// Returns the zero-based index of a specified item.
		/// </summary>
		/// <param name="lbl">Contour label</param>
		/// <returns>The zero-based index of the item, or -1 if the object is not in the list. </returns>
		public int IndexOf( Chart3DDataLabel lbl )
		{
			return List.IndexOf( lbl );
		}
	
		/// <summary>
		/// Inserts the item into the list at specified index.
		/// </summary>
		/// <param name="index">The zero-based index where the item has to be inserted.</param>
		/// <param name="lbl">Contour label to insert.</param>
		/// <exception cref="ArgumentOutOfRangeException">Index was out of range. Must be non-negative and less than the size of the collection.</exception>
		///	<exception cref="NotSupportedException">The collection is read-only.</exception>
		public void Insert( int index, Chart3DDataLabel lbl )
		{
			List.Insert( index, lbl );
		}
	
		/// <summary>
		/// Removes the first occurrence of a specific object from the collection.
		/// </summary>
		/// <param name="lbl">An Object to remove.</param>
		/// <exception cref="NotSupportedException">The collection is read-only.</exception>
		/// <exception cref="ArgumentException">Object was of an invalid type.</exception>
		public void Remove( Chart3DDataLabel lbl )
		{
			List.Remove( lbl );
		}
	}

	/// <summary>
	/// Represents style for 3D chart.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DStyle  : Notifier
	{
		private Chart3DSymbolStyle mSymbolStyle;
		/// <summary>
		/// Gets or sets the sumbol style.
		/// </summary>
		[LocalizedDescription("Gets or sets the SymbolStyle which specifies the color, size, and shape of points in scatter plots.")]
		public Chart3DSymbolStyle SymbolStyle
		{
			get { return mSymbolStyle; }
			set
			{
				mSymbolStyle = value;
				// A null style is accepted and stored, and only a non-null one gets the owner.
				if(mSymbolStyle != null)
					mSymbolStyle.SetOwner(m_owner);
				NotifyChanges();
			}
		}

		private Chart3DLineStyle mLineStyle;
		/// <summary>
		/// Gets or sets the line style.
		/// </summary>
		[LocalizedDescription("Gets or sets the LineStyle which specifies the color, pattern, and thickness of drop lines in scatter plots.")]
		public Chart3DLineStyle LineStyle
		{
			get { return mLineStyle; }
			set
			{
				mLineStyle = value;
				if(mLineStyle != null)
					mLineStyle.SetOwner(m_owner);
				NotifyChanges();
			}
		}
		/// <summary>
		/// Initializes a new instance of the Chart3DStyle class.
		/// </summary>
		public Chart3DStyle()
		{
			mSymbolStyle = new Chart3DSymbolStyle();
			mLineStyle = new Chart3DLineStyle();
		}

		/// <summary>
		/// Initializes a new instance of the Chart3DStyle class with specified symbol style and line style.
		/// </summary>
		public Chart3DStyle(Chart3DSymbolStyle sstyle, Chart3DLineStyle lstyle)
		{
			mSymbolStyle = sstyle;
			mLineStyle = lstyle;
		}

		/// <summary>
		/// Sets the <see cref="INotifyChanges"/> owner to the given object and to
		/// the nested symbol and line styles.
		/// </summary>
		/// <param name="owner"><see cref="INotifyChanges"/> to bind to.</param>
		protected internal override void SetOwner(INotifyChanges owner)
		{
			base.SetOwner(owner);
			// Both nested styles are assumed non-null here. The two-argument constructor accepts
			// nulls, and those would throw at this point.
			mSymbolStyle.SetOwner(m_owner);
			mLineStyle.SetOwner(m_owner);
		}

		/// <summary>
		/// Returns as string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return "Chart3DStyle";
		}
	}

	/// <summary>
	/// Represents a collection of chart styles.
	/// </summary>
	[Editor(typeof(Chart3DStylesCollectionEditor), typeof(UITypeEditor))]
	public class Chart3DStylesCollection : NotifiersCollection
	{
		internal Chart3DGroups parentGroups;

		internal Chart3DStylesCollection() : base(null){}

		internal Chart3DGroups Parent
		{
			get { return parentGroups; }
			set
			{
				parentGroups = value;
				// Each existing style is given the new owner, and each style passes it on to its
				// symbol and line styles.
				foreach(object o in this)
					((Chart3DStyle)o).SetOwner(parentGroups);
			}
		}

		/// <summary>
		/// Gets or sets the style.
		/// </summary>
		public Chart3DStyle this[int index]
		{
			get
			{
				// Range is checked here so callers get IndexOutOfRangeException, not the list's
				// own exception.
				if(index < 0 || index >= Count)
					throw new IndexOutOfRangeException();
				Chart3DStyle ret = (Chart3DStyle)List[index];
				// Owner is set again on every read, because styles added straight to the list, or
				// before Parent was set, may hold a stale owner.
				ret.SetOwner(parentGroups); // ensure the right owner is set
				return ret;
			}
			set
			{
				if(index < 0 || index >= Count)
					throw new IndexOutOfRangeException();
				List[index] = value;
				// The setter reads the item back through the getter, which sets the owner again.
				this[index].SetOwner(parentGroups);
			}
		}

		#region Internal
		/// <summary>
		/// Grows the collection with new default styles until the index exists. Each new style goes
		/// through OnInsertComplete and gets generated colours and a shape.
		/// </summary>
		internal Chart3DStyle EnsureStyle(int index)
		{
			while(index >= Count)
				AddNewStyle();
			Chart3DStyle ret = (Chart3DStyle)List[index];
			ret.SetOwner(parentGroups); // ensure the right owner is set
			return ret;
		}
		#endregion Internal

		/// <summary>
		/// Adds style to collection.
		/// </summary>
		public int Add(Chart3DStyle style)
		{
			int n = List.Add(style);
			style.SetOwner(parentGroups);
			return n;
		}

		/// <summary>
		/// Adds style to collection
		/// </summary>
		public Chart3DStyle AddNewStyle()
		{
			Chart3DStyle style = new Chart3DStyle();
			List.Add(style);
			style.SetOwner(parentGroups);
			return style;
		}

		#region Static helper functions
		/// <summary>
		/// Returns enumeration value that is different from others.
		/// </summary>
		static internal int GetEnumValueForIndex(System.Type enumType, int index)
		{
			// we need to return some enum value so different line styles are
			// assigned (it makes more sense being a Line Chart).  We use the
			// enumType and the index and we generate a value that doesn't
			// include the first enum value and is based on the index.
			int max = Enum.GetValues( enumType ).Length; 
			// The result always lies in 1..max-1, so the first enum value is never picked.
			// Example: with max 5, index 0 gives 1, index 3 gives 4 and index 4 gives 1 again. An
			// enum with a single value makes this divide by zero.
			return index % ( max - 1 ) + 1;
		} // GetEnumValueForIndex

		/// <summary>
		/// Returns a color picked by index from the properties of the Color type.
		/// </summary>
		/// <param name="iColor">Index in Color enumerator (using reflection).</param>
		/// <returns>Color from index.</returns>
		static internal Color GetColorForIndex( int iColor )
		{
			Color retColor = Color.Black;
			// Sets iColor to a value in the range 1 to 140
			iColor = ( ( iColor + 16 ) % 140 ) + 1;
			retColor = (Color)typeof( Color ).GetProperties()[ iColor ].GetValue( null, BindingFlags.Instance, null, null, CultureInfo.InvariantCulture );
			return retColor;
		} // GetColorForIndex
		#endregion Static helper functions

		/// <summary>
		/// Provides more specialized processing of Insert on collection.
		/// </summary>
		/// <param name="n">The zero-based index at which to insert value.</param>
		/// <param name="value">The object to insert.</param>
		protected override void OnInsertComplete( int n, Object value )
		{
			base.OnInsertComplete(n, value);
			Chart3DStyle style = null;
			if( value is Chart3DStyle )
				style = (Chart3DStyle)value;
			if( style == null )
				return;

			// Only colours and shapes still unset on the inserted style are filled in, so anything
			// the caller chose is kept. The line colour is offset by 7 from the symbol colour so
			// the two differ for the same index.
			if( style.LineStyle.Color.IsEmpty )
				style.LineStyle.Color = GetColorForIndex(n+7);
			// The shapeAssigned check keeps a NotSet shape that was chosen on purpose from being
			// replaced with a generated one.
			if(style.SymbolStyle.Shape.Equals(SymbolShapeEnum.None) && !style.SymbolStyle.shapeAssigned)
				style.SymbolStyle.Shape = (SymbolShapeEnum) GetEnumValueForIndex( style.SymbolStyle.Shape.GetType(), n ); //set Shape
			if( style.SymbolStyle.Color.IsEmpty )
				style.SymbolStyle.Color = GetColorForIndex(n); // Sets color by index from unit Color.
		} // OnInsertComplete

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return Count.ToString(CultureInfo.CurrentCulture)+" styles";
		}

		/// <summary>
		/// Retrieves a value indicating whether the specified object is contained in the collection.
		/// </summary>
		/// <param name="style">An Object to find in the collection</param>
		/// <returns>true if the item is in the collection; otherwise, false.</returns>
		public bool Contains( Chart3DStyle style )
		{
			return List.Contains( style );
		}
	
		/// <summary>
		/// Copies the entire collection to a compatible one-dimensional Array, 
		/// starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">A System.Array representing the one-dimensional array that is the destination of the values copied from the collection</param>
		/// <param name="index">The zero-based index in the array at which copying begins.</param>
		/// <exception cref="ArgumentNullException">array is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException">index is equal to or greater than the length of array the number of elements in 
		/// the source ICollection is greater than the available space from index to the end of the destination array.</exception>
		public void CopyTo( Chart3DStyle[] array, int index )
		{
			List.CopyTo( array, index );
		}
	
		/// <summary>
		/// Returns the zero-based index of a specified item.
		/// </summary>
		/// <param name="style">Chart style.</param>
		/// <returns>The zero-based index of the item, or -1 if the object is not in the list. </returns>
		public int IndexOf( Chart3DStyle style )
		{
			return List.IndexOf( style );
		}

		/// <summary>
		/// Inserts the item into the list at specified index.
		/// </summary>
		/// <param name="index">The zero-based index where the item has to be inserted.</param>
		/// <param name="style">Chart style to insert.</param>
		/// <exception cref="ArgumentOutOfRangeException">Index was out of range. Must be non-negative and less than the size of the collection.</exception>
		///	<exception cref="NotSupportedException">The collection is read-only.</exception>
		public void Insert( int index, Chart3DStyle style )
		{
			List.Insert( index, style );
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from the collection.
		/// </summary>
		/// <param name="style">An Object to remove.</param>
		/// <exception cref="NotSupportedException">The collection is read-only.</exception>
		/// <exception cref="ArgumentException">Object was of an invalid type.</exception>
		public void Remove( Chart3DStyle style )
		{
			List.Remove( style );
		}
	} // Chart3DStylesCollection

	internal class Chart3DGroupsEventArgs : EventArgs
	{
		public Chart3DGroupsEventArgs()
		{}
	}

	/// <summary>
	/// Represents a DorviRo object's collection of <see cref="Chart3DGroup"/> objects.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DGroups : INotifyChanges
	{
		internal VeldeRix chartControl;

		#region Events
		internal event ChartEventHandler DataChanged;

		internal void DataChangedHandler(Chart3DGroupsEventArgs e)
		{
			if(DataChanged != null)
				DataChanged(this, e);
			// Group0 is read only when at least one group exists. Reading it on an empty
			// collection would create a default group.
			if(ChartGroupsCollection.Count != 0)
				if(Group0.Contour.IsContoured || Group0.Contour.IsZoned)
				{
					Group0.Contour.NotifyChanges();
					return;
				}
			NotifyChanges();
		}
		#endregion Events

		internal Chart3DGroupsCollection groupsCollection = new Chart3DGroupsCollection();

		internal Chart3DContourStyles contourStyles = new Chart3DContourStyles();
		internal Chart3DDataLabelsCollection rowLabels = new Chart3DDataLabelsCollection();
		internal Chart3DDataLabelsCollection columnLabels = new Chart3DDataLabelsCollection();
		internal Chart3DStylesCollection chartStyles = new Chart3DStylesCollection();

		/// <summary>
		/// Every child collection is bound to this object, so changes in them reach NotifyChanges
		/// and redraw the control.
		/// </summary>
		internal Chart3DGroups(VeldeRix parent)
		{
			chartControl = parent;
			groupsCollection.Parent		= this;
			rowLabels.Owner	= this;
			columnLabels.Owner	= this;
			chartStyles.Owner	= this;
			chartStyles.Parent	= this;
		}

		internal VeldeRix chart
		{
			get { return chartControl; }
			set { chartControl = value; }
		}

		/// <summary>
		/// Notification method called by objects added to this collection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			// Marks the control dirty before invalidating so that the next paint rebuilds the
			// chart rather than reusing the previous image.
			if(chartControl != null)
			{
				chartControl.Dirty = true;
				chartControl.Invalidate();
			}
		}

		internal void RefreshFirstGroupData()
		{
			// Reading index 0 on an empty collection first creates the default group, so this does
			// not throw on an empty collection.
			groupsCollection[0].ChartData.NotifyChanges();
		}

		/// <summary>
		/// Gets the collection of all group objects: ChartData, Surface, Bar, etc.
		/// </summary>
		[LocalizedDescription("Gets chart groups collection")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DGroupsCollection ChartGroupsCollection
		{
			get{ return groupsCollection; }
		}

		/// <summary>
		/// Gets or sets the group of chart surface.
		/// </summary>
		public Chart3DGroup this[ int index ]
		{
			get{ return groupsCollection[index]; }
			set{ groupsCollection[index] = value; }
		}

		/// <summary>
		/// Gets chart style collection.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets contour styles collection")]
		public Chart3DStylesCollection ChartStyles
		{
			get{ return chartStyles; }
		}

		/// <summary>
		/// Gets contour style collection.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets contour styles collection")]
		public Chart3DContourStyles ContourStyles
		{
			get{ return contourStyles; }
		}

		/// <summary>
		/// Gets row data labels collection.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets row labels collection")]
		public Chart3DDataLabelsCollection RowLabels
		{
			get{ return rowLabels; }
		}

		/// <summary>
		/// Gets column labels collection
		/// </summary>
		[LocalizedDescription("Gets column labels collection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DDataLabelsCollection ColumnLabels
		{
			get{ return columnLabels; }
		}

		/// <summary>
		/// Gets or sets the first group of chart surface.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets chart group")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DGroup Group0
		{
			get{ return this[ 0 ]; }
		}
	}

	/// <summary>
	/// A collection of Chart3DGroup objects.
	/// </summary>
	[Editor(typeof(Chart3DGroupsCollectionEditor), typeof(UITypeEditor))]
	public class Chart3DGroupsCollection : System.Collections.ReadOnlyCollectionBase
	{
		private Chart3DGroups mParent;

		internal Chart3DGroupsCollection() {}

		internal Chart3DGroups Parent
		{
			get { return mParent; }
			set
			{
				mParent = value;
				// Each group is given the new parent, which runs its Initialize again.
				foreach(object o in this)
					((Chart3DGroup)o).Parent = mParent;
			}
		}
		
		internal void EnsureDefaultGroup()
		{
			if(Count == 0)
			{
				// Added through InnerList, so the parent is set only by the group's own
				// constructor and not through Add.
				InnerList.AddRange(new Chart3DGroup[]{new Chart3DGroup(mParent, "Group1")});
				InnerList.TrimToSize();
			}
		}

		/// <summary>
		/// Gets chart group.
		/// </summary>
		public Chart3DGroup this[int index]
		{
			get
			{
				// An empty collection gets a default group first, so index 0 is always valid. Any
				// other index outside the range still throws.
				if(Count == 0)
					EnsureDefaultGroup();
				return (Chart3DGroup)InnerList[ index ];
			}
			set{ InnerList[ index ] = value; }
		}

		/// <summary>
		/// Adds chart group.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public int Add( Chart3DGroup group )
		{
			int index = InnerList.Add(group);
			InnerList.TrimToSize();
			// Setting Parent runs Initialize on the group, which needs this collection's parent to
			// be set already.
			group.Parent = Parent;
			return index;
		}

		/// <summary>
		/// Clears collection.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void ClearGroups()
		{
			InnerList.Clear();
		}

		/// <summary>
		/// Determines whether an element is in the collection.
		/// </summary>
		/// <param name="grp">Chart group.</param>
		/// <returns>true if grp is found in the collection; otherwise, false.</returns>
		public bool Contains( Chart3DGroup grp )
		{
			return InnerList.Contains( grp );
		}

		/// <summary>
		/// Copies the entire collection to a one-dimensional array.
		/// </summary>
		/// <param name="array">A one-dimensional array that is the destination of the elements copied from collection.
		/// The array must have zero-based indexing.</param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		public void CopyTo( Chart3DGroup[] array, int index )
		{
			InnerList.CopyTo( array, index );
		}

		/// <summary>
		/// Searches for the specified Chart3DGroup and returns the zero-based index of the first occurrence within the collection.
		/// </summary>
		/// <param name="grp">The Chart3DGroup to locate in the collection.</param>
		/// <returns>The zero-based index of the first occurrence of grp within the collection, if found; 
		/// otherwise, –1.</returns>
		public int IndexOf( Chart3DGroup grp )
		{
			return InnerList.IndexOf( grp );
		}
	} // Chart3DGroupsCollection

	/// <summary>
	/// A collection of Chart3DGroup objects for internal purposes only.
	/// </summary>
	public class Chart3DGroupsCollectionSerializer : System.Collections.CollectionBase
	{
		private Chart3DGroups mParent;

		internal Chart3DGroupsCollectionSerializer() {}

		internal Chart3DGroups Parent
		{
			get { return mParent; }
			set { mParent = value; }
		}
		
		internal void EnsureDefaultGroup()
		{
			if(Count == 0)
			{
				InnerList.AddRange(new Chart3DGroup[]{new Chart3DGroup(mParent, "Group1")});
				InnerList.TrimToSize();
			}
		}

		/// <summary>
		/// Gets chart group.
		/// </summary>
		internal Chart3DGroup this[int index]
		{
			get
			{
				if(Count == 0)
					EnsureDefaultGroup();
				return (Chart3DGroup)InnerList[ index ];
			}
			set{ InnerList[ index ] = value; }
		}

		/// <summary>
		/// Adds chart group.
		/// </summary>
		internal int AddGroup(Chart3DGroup group)
		{
			int index = InnerList.Add(group);
			InnerList.TrimToSize();
			group.Parent = Parent;
			return index;
		}

		/// <summary>
		/// Clears collection.
		/// </summary>
		internal void ClearGroups()
		{
			InnerList.Clear();
		}
	} // Chart3DGroupsCollectionSerializer
}
