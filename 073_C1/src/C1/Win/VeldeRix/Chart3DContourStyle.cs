using System;
using System.Drawing;
using System.Drawing.Text;

using System.ComponentModel;
using C1.Util.Licensing;
using System.Security.Permissions;
using System.Xml.Serialization;
using C1.Win.DorviRoBase;


namespace C1.Win.VeldeRix
{
#if REPEATED_TYPE // built from 234_C1's copy
	/// <summary>
	/// Contour zone style.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DContourStyle
	{
		private Color fillColor;
		private Chart3DLineStyle lineStyle = new Chart3DLineStyle();

		public Chart3DContourStyle()
		{
			lineStyle.Color = Color.Black;
			lineStyle.Pattern = LinePatternEnum.Solid;
		}
		/// <summary>
		/// Creates chart 3d contour style
		/// </summary>
		/// <param name="fillColor">Fill color</param>
		/// <param name="lineColor">Line color</param>
		/// <param name="width">Line thickness</param>
		/// <param name="pattern">Line pattern</param>
		public Chart3DContourStyle(Color fillColor, Color lineColor, float width, LinePatternEnum pattern)
		{
			this.fillColor = fillColor;
			lineStyle.Color = lineColor;
			lineStyle.Thickness = width;
			lineStyle.Pattern = pattern;
		}

		#region Properties
		/// <summary>
		/// Gets or set zone fill color
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Gets or set zone fill color")]
		[XmlAttribute()]
		public Color FillColor
		{
			get { return fillColor; }
			set
			{
				fillColor = value;
				OnChanged();
			}
		}
		/// <summary>
		/// Gets or set line style for drawing contours
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Gets or set line style for drawing contours")]
		public Chart3DLineStyle LineStyle
		{
			get { return lineStyle; }
			set
			{
				lineStyle = value;
				OnChanged();
			}
		}
		#endregion

		#region Event
		protected internal event EventHandler Changed;

		private void OnChanged(EventArgs e)
		{
			if (Changed != null)
				Changed(this, e);
		}
		private void OnChanged()
		{
			OnChanged(EventArgs.Empty);
		}
		#endregion

		#region internal methods

		internal bool isLineDefault
		{
			get
			{
				if (LineStyle.Thickness == 0 &&
					LineStyle.Color == Color.Black &&
					LineStyle.Pattern == LinePatternEnum.Solid) return true;

				return false;
			}
		}

		public override string ToString()
		{
			return "Chart3DContourStyle";
		}
		#endregion

	}
#endif

#if REPEATED_TYPE // built from 234_C1's copy
	/// <summary>
	/// Contour styles collection. 
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DContourStyles
	{
		internal Chart3DContourStylesCollection ContourStyles = new Chart3DContourStylesCollection();
		internal Chart3DColorsCollection ColorsCollection = new Chart3DColorsCollection();

		internal Chart3DContourStyles()
		{
			ContourStyles.GradientColors = ColorsCollection;
			ColorsCollection.OwnerStyles = ContourStyles;
		}

		#region Properties
		#region Public
		/// <summary>
		/// Gets colors collection for contour
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[CollectionElementType(typeof (Color))]
		[DescriptionText("Gets colors collection for contour")]
		public Chart3DColorsCollection Colors
		{
			get {   return ColorsCollection;	}
		}

		/// <summary>
		/// Returns whether the color collection should be serialized.
		/// </summary>
		/// <remarks>
		/// The XmlSerializer checks if there is a custom method that begins with ShouldSerialize, followed by 
		/// the property name. If the method returns true, then the property will be serialized. This method is 
		/// called directly by the XmlSerializer.
		/// </remarks>
		public bool ShouldSerializeColors()
		{
			// Colours are written only for a custom set other than the default black-red pair.
			// Presets are restored from ColorSet instead.
			return ColorSet == ColorSetEnum.Custom && !ColorsCollection.IsBlackRedPair();
		}

		/// <summary>
		/// Gets or set first color for contour
		/// </summary>
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Gets or set first color for contour")]
		internal Color Color1
		{
			get { return ContourStyles.StartColor; }
			set
			{
				ContourStyles.StartColor = value;
			}
		}
		/// <summary>
		/// Gets or set second color for contour
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Gets or set second color for contour")]
		[XmlAttribute]
		internal Color Color2
		{
			get { return ContourStyles.EndColor; }
			set
			{
				ContourStyles.EndColor = value;
			}
		}
		/// <summary>
		/// Gets contour style collection
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CollectionElementType(typeof (Chart3DContourStyle))]
		[DescriptionText("Gets contour style collection")]
		public Chart3DContourStylesCollection Styles
		{
			get{	return ContourStyles; }
		}
		/// <summary>
		/// Returns whether the style collection should be serialized.
		/// </summary>
		/// <remarks>
		/// The XmlSerializer checks if there is a custom method that begins with ShouldSerialize, followed by 
		/// the property name. If the method returns true, then the property will be serialized. This method is 
		/// called directly by the XmlSerializer.
		/// </remarks>
		public bool ShouldSerializeStyles()
		{
			return !ContourStyles.isDefault;
		}
		#endregion
		#region Indexer
		/// <summary>
		/// Indexer.
		/// </summary>
		public Chart3DContourStyle this[int i]
		{
			get{ return Styles[i];	}
		}
		#endregion
		#region Internal
		/// <summary>
		/// Gets or sets predefined colors for contour styles
		/// </summary>
		[XmlAttribute]
		[DefaultValue(ColorSetEnum.Custom)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Gets or sets predefined colors for contour styles")]
		public ColorSetEnum ColorSet
		{
			get
			{
				// Styles that differ from the generated gradient are reported as Custom, whatever
				// preset the colour list holds.
				if (ContourStyles.isDefault == false) return ColorSetEnum.Custom;
				return ColorsCollection.ColorSet;
			}
			set
			{
				ColorsCollection.ColorSet = value;
				
				// Custom leaves the current colours and styles untouched. A preset reloads the
				// colours in the setter and then regenerates the styles.
				if (value != ColorSetEnum.Custom)
				{
					ContourStyles.Rebuild();
				}
			}
		}
		internal ColorSetEnum ColorSetInternal
		{
			get
			{
				return ColorsCollection.ColorSet;
			}
		}
		#endregion
		#endregion

		public void Reset()
		{
			ColorsCollection.ResetToDefault();
			Styles.ResetStyles();

			// Level styles are cleared only when the collection has an owner. The owner is
			// notified only when it has a level collection.
			if (ContourStyles.Owner != null)
			{
				Chart3DContourLevelsCollection cll = ContourStyles.Owner.Levels;
				if (cll != null)
				{
					foreach (Chart3DContourLevel clev in cll)
					{
						clev.levelStyle = null;
					}

					ContourStyles.Owner.NotifyChanges();
				}
			}
		}
		internal bool IsDefaultSettings()
		{
			return !ShouldSerializeColors() && !ShouldSerializeStyles() && ColorSet == ColorSetEnum.Custom;
		}
	}
#endif


#if REPEATED_TYPE // built from 234_C1's copy
	/// <summary>
	/// Collection of contour colors. 
	/// </summary>
	[Editor(typeof (Chart3DColorsCollection.Editor), typeof ( System.Drawing.Design.UITypeEditor))]
	public class Chart3DColorsCollection : System.Collections.CollectionBase
	{

		#region Variables and consts
		
		// store the color set..
		private ColorSetEnum m_colorSet;
		
		// these arrays allow us to detect if there is a seeded color collection setup.
		internal static Color[] RainbowColors = {Color.Red, Color.Orange, Color.Yellow, Color.Green, Color.SkyBlue, Color.Blue, Color.Violet};
		internal static Color[] RevRainbowColors = { Color.Violet, Color.Blue, Color.SkyBlue, Color.Green, Color.Yellow, Color.Orange, Color.Red };
		internal static Color[] BlackWhiteColors = { Color.Black, Color.White };
		internal static Color[] WhiteBlackColors = { Color.White, Color.Black };
		internal static Color[] GreenBlueColors = { Color.Green, Color.Blue };
		internal static Color[] RedWhiteColors = { Color.Red, Color.White };
		internal static Color[] BluePinkColors = { Color.Blue, Color.Pink };
		internal static Color[] BlueWhiteRedColors = { Color.Blue, Color.White, Color.Red };
		internal static Color[]	BlackRedYellowColors = { Color.Black, Color.Red, Color.Yellow };
		internal static Color[] GreenPurpleYellowColors = { Color.Green, Color.Purple, Color.Yellow };

		// Editor is the default editor for chart colors property..
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public class Editor : c1CollectionEditor
		{
			public Editor(Type type) : base(type) {}
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object obj)
			{
				if (obj is Chart3DColorsCollection)
				{
					Chart3DColorsCollection clrs = (Chart3DColorsCollection)obj;
					// The owner chain from the colours up to the chart must already be set before
					// the designer edits them.
					m_chart = clrs.OwnerStyles.Owner.Owner.Parent.chart;
				}
				object tmp = base.EditValue (context, provider, obj);
				Chart3DColorsCollection newVal = null;
				if (tmp is Chart3DColorsCollection)
				{
					newVal = (Chart3DColorsCollection)tmp;
				}
				if (newVal != null)
				{
					// Edited colours regenerate the zone styles.
					newVal.OwnerStyles.Rebuild();
				}
				return tmp;
			}
		}
		#endregion


		internal Chart3DContourStylesCollection OwnerStyles;
		/// <summary>
		/// Determines if the current color set matches a seeded style collection..
		/// </summary>
		/// <param name="clrs">Color collection</param>
		/// <returns></returns>
		private bool isSameStyleColors(Color[] clrs)
		{
			if (clrs.Length != this.Count)
				return false;

			for (int i=0; i<clrs.Length; i++)
			{
				if (clrs[i] != this[i])
					return false;
			}
			return true;
		}

		//Determines the current style of the color set..
		private void setColorSet()
		{
			switch(m_colorSet)
			{
				// refreshes colors list
				case ColorSetEnum.Rainbow:
					if (!isSameStyleColors(RainbowColors))
						m_colorSet=ColorSetEnum.Custom;
					break;
				case ColorSetEnum.RevRainbow:
					if (!isSameStyleColors(RevRainbowColors))
						m_colorSet=ColorSetEnum.Custom;
					break;
				case ColorSetEnum.BlackWhite:
					if (!isSameStyleColors(BlackWhiteColors))
						m_colorSet=ColorSetEnum.Custom;
					break;
				case ColorSetEnum.WhiteBlack:
					if (!isSameStyleColors(WhiteBlackColors))
						m_colorSet=ColorSetEnum.Custom;
					break;
				case ColorSetEnum.BlackRedYellow:
					if (!isSameStyleColors(BlackRedYellowColors))
						m_colorSet=ColorSetEnum.Custom;
					break;
				case ColorSetEnum.BluePink:
					if (!isSameStyleColors(BluePinkColors))
						m_colorSet=ColorSetEnum.Custom;
					break;
				case ColorSetEnum.BlueWhiteRed:
					if (!isSameStyleColors(BlueWhiteRedColors))
						m_colorSet=ColorSetEnum.Custom;
					break;
				case ColorSetEnum.GreenBlue:
					if (!isSameStyleColors(GreenBlueColors))
						m_colorSet=ColorSetEnum.Custom;
					break;
				case ColorSetEnum.GreenPurpleYellow:
					if (!isSameStyleColors(GreenPurpleYellowColors))
						m_colorSet=ColorSetEnum.Custom;
					break;
				case ColorSetEnum.RedWhite:
					if (!isSameStyleColors(RedWhiteColors))
						m_colorSet=ColorSetEnum.Custom;
					break;
			}
		}

		// ctor..
		internal Chart3DColorsCollection()
		{
		}

		#region proeprties
		#region Internal
		internal ColorSetEnum ColorSet
		{
			get
			{
				// The stored preset is demoted to Custom once the list no longer matches its
				// colour table exactly, in count and order. The getter can therefore change state.
				this.setColorSet();
				return m_colorSet;
			}
			set
			{
				// Setting the current value again does not reload the colours, so edits made to a
				// preset stay until the value changes.
				if (value == m_colorSet)
					return;
				m_colorSet = value;
				// Custom, and any value without a case here, keeps the existing colours.
				switch (value)
				{
					case ColorSetEnum.Rainbow:
						this.Clear();
						this.InnerList.AddRange((Color[])RainbowColors);
						break;
					case ColorSetEnum.RevRainbow:
						this.Clear();
						this.InnerList.AddRange((Color[]) RevRainbowColors);
						break;
					case ColorSetEnum.BlackWhite:
						this.Clear();
						this.InnerList.AddRange((Color[]) BlackWhiteColors);
						break;
					case ColorSetEnum.WhiteBlack:
						this.Clear();
						this.InnerList.AddRange((Color[]) WhiteBlackColors);
						break;
					case ColorSetEnum.BlackRedYellow:
						this.Clear();
						this.InnerList.AddRange((Color[]) BlackRedYellowColors);
						break;
					case ColorSetEnum.BluePink:
						this.Clear();
						this.InnerList.AddRange((Color[]) BluePinkColors);
						break;
					case ColorSetEnum.BlueWhiteRed:
						this.Clear();
						this.InnerList.AddRange((Color[]) BlueWhiteRedColors);
						break;
					case ColorSetEnum.GreenBlue:
						this.Clear();
						this.InnerList.AddRange((Color[]) GreenBlueColors);
						break;
					case ColorSetEnum.GreenPurpleYellow:
						this.Clear();
						this.InnerList.AddRange((Color[]) GreenPurpleYellowColors);
						break;
					case ColorSetEnum.RedWhite:
						this.Clear();
						this.InnerList.AddRange((Color[]) RedWhiteColors);
						break;
				}			
			}

		}
		#endregion
		#endregion

		#region Internal
		/// <summary>
		/// Any list with fewer than two colours, including an empty one, is replaced by the
		/// black-red pair.
		/// </summary>
		internal void EnsureMinimumColors()
		{
			if (Count < 2)
			{
				Clear();
				List.Add(Color.Black);
				List.Add(Color.Red);
			}
		}
		internal void ResetToDefault()
		{
			// The preset is set to Custom directly so that Clear and the re-adds do not consult
			// the preset tables.
			m_colorSet = ColorSetEnum.Custom;
			Clear();
			List.Add(Color.Black);
			List.Add(Color.Red);
		}
		internal bool IsBlackRedPair()
		{
			if (Count == 2)
			{
				if (this[0] == Color.Black && this[1] == Color.Red)
					return true;
			}
			return false;
		}
		#endregion

		#region Indexer
		/// <summary>
		/// Indexer.
		/// </summary>
		public Color this[int i]
		{
			get{	return (Color)this.InnerList[i]; }
			set{this.List[i] = value;}
		}
		#endregion

		#region Class specific
		public int Add(Color clr) { return List.Add(clr);}
		public bool Contains(Color clr) { return List.Contains(clr); }
		public void CopyTo(Color[] array, int index) { List.CopyTo(array, index);}
		public int IndexOf(Color clr) { return List.IndexOf(clr);}
		public void Remove(Color clr) { List.Remove(clr);}
		public void Insert(int index, Color clr) { List.Insert(index, clr);} 
		#endregion
		#region Events
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			Color oldClr = (Color)oldValue;
			Color newClr = (Color)newValue;
			// Replacing a colour with a different one regenerates the zone styles and marks the
			// set as Custom. Replacing it with an equal colour does neither.
			if (!oldClr.Equals(newClr))
			{
				OwnerStyles.Rebuild();
				m_colorSet = ColorSetEnum.Custom;
			}
		}

		#endregion
	}
#endif

	/// <summary>
	/// Collection of chart 3d contour zones styles. 
	/// </summary>
	[Editor(typeof (Chart3DContourStylesCollectionEditor), typeof ( System.Drawing.Design.UITypeEditor))]
	public class Chart3DContourStylesCollection : System.Collections.CollectionBase
	{
		internal Chart3DContour Owner;
		
		#region Variables and consts
		internal Chart3DColorsCollection GradientColors;
		private int styleCount = 100;
		internal Color EndColor = Color.Red;
		internal Color StartColor = Color.Black;
		#endregion

		internal Chart3DContourStylesCollection()
		{
		}

		#region Methods

		private Color GetStyledColor(double pos)
		{
			return GetStyledColor(pos, StartColor, EndColor);
		}

		private Color GetStyledColor(double pos, Color color1, Color color2)
		{
			// Pos is clamped to 0..1. For black to red at 0.5, r = 0 + 255 * 0.5 = 127.5 before
			// rounding. The result is always opaque.
			if (pos < 0) pos = 0;
			if (pos > 1) pos = 1;
			int r1 = color1.R;
			int r2 = color2.R;
			int g1 = color1.G;
			int g2 = color2.G;
			int b1 = color1.B;
			int b2 = color2.B;

			int r = ChartDrawing.RoundToInt(r1 + (r2 - r1)*pos);
			int g = ChartDrawing.RoundToInt(g1 + (g2 - g1)*pos);
			int b = ChartDrawing.RoundToInt(b1 + (b2 - b1)*pos);
			return Color.FromArgb(r, g, b);
		}

		/// <summary>
		/// Hue is wrapped once into 0..360, so inputs within one turn outside that range are
		/// handled. The channel ramps from p1 to p2 over 0..60, holds p2 to 180, ramps back down to
		/// 240, and stays at p1 after that.
		/// </summary>
		private float RGB(float p1, float p2, float hue)
		{
			if (hue > 360) hue = hue - 360;
			if (hue < 0) hue = hue + 360;
			if(hue < 60) return p1 + (p2 - p1) * hue/60f;
			if(hue < 180) return p2;
			if(hue < 240) return p1 + (p2 - p1) * (240f - hue)/60f;
			return p1;
		}

		private Color GetStyledColorHLS(float pos)
		{
			if (pos < 0) pos = 0;
			if (pos > 1) pos = 1;
			// Hue, saturation and brightness are each interpolated linearly, so the hue moves the
			// short or long way round according to the raw difference.
			float hue = StartColor.GetHue() + ((float)((EndColor.GetHue() - StartColor.GetHue())*pos));
			float saturation = StartColor.GetSaturation() + ((float)((EndColor.GetSaturation() - StartColor.GetSaturation())*pos));
			float brightness = StartColor.GetBrightness() + ((float)((EndColor.GetBrightness() - StartColor.GetBrightness())*pos));
			float q;
			// The usual HSL-to-RGB split at brightness 0.5 gives the upper value q, and p = 2 *
			// brightness - q.
			if (brightness <= 0.5)
			{
				q= brightness*(1 + saturation);
			}
			else
			{
				q = brightness + saturation - brightness*saturation;
			}
			float p = 2*brightness - q;
			float r = RGB(p, q, hue + 120);
			float g = RGB(p, q, hue);
			float b = RGB(p, q, hue - 120);
			// Each channel is rounded half up to 0..255 by adding 0.5 before truncating.
			int ir = (int) (r*255 + 0.5);
			int ig = (int) (g*255 + 0.5);
			int ib = (int) (b*255 + 0.5);
			return Color.FromArgb(ir, ig, ib);
		}

		#endregion

		#region Events

		internal bool NotificationsEnabled = true;

		/// <summary>
		/// Refresh members styles. 
		/// Should be call when number of styles has changed
		/// </summary>
		internal void Rebuild()
		{
			//Add new styles if need
			if (Count != styleCount)
			{
				Clear();
				for (int i = 0; i < styleCount; i++)
				{
					Add(new Chart3DContourStyle());
				}
			}
			
			// This guarantees the two colours needed by FillStyleColors, replacing any shorter
			// list with black and red.
			GradientColors.EnsureDefaultColors();
			FillStyleColors();
			OnChanged();
		}

		private void FillStyleColors()
		{
			// This suppresses the owner notification that each FillColor set would otherwise raise
			// through OnStyleChanged, 100 times for the default count. The caller sends a single
			// OnChanged afterwards.
			NotificationsEnabled = false;

			//Create styles color based on number of colors and style count
			//if color count is 5, then the range is devided by 4
			int prevIndex = -1;
			int innerCount = 0;
			// This is the number of styles per colour band, which needs at least two colours;
			// Rebuild and ResetStyles ensure that first. With 100 styles and 5 colours, native =
			// 100 / 4 = 25.
			double native = styleCount/(float)(GradientColors.Count - 1);
			for(int i = 0; i < styleCount; i++)
			{
				// This gives the band of style i. With 100 styles and 5 colours, i = 0..24 maps to
				// band 0 and i = 75..99 to band 3, so colorIndex + 1 never exceeds the last colour
				// index.
				int colorIndex = ChartDrawing.Floor(i*(float)(GradientColors.Count - 1)/styleCount);
				if (colorIndex != prevIndex)
				{
					innerCount = 0;
					prevIndex = colorIndex;
				}
				else
				{
					innerCount++;
				}
				// Position within the band runs from 0 up to (native - 1) / native, for example 0
				// to 0.96. The next band's start colour is therefore reached only by that band's
				// first style.
				this[i].FillColor = GetStyledColor(innerCount/native, GradientColors[colorIndex], GradientColors[colorIndex + 1]);
			}
			NotificationsEnabled = true;
		}
		internal void ResetStyles()
		{
			styleCount = 100;
			Clear();
			for (int i = 0; i < styleCount; i++)
			{
				Add(new Chart3DContourStyle());
			}

			GradientColors.EnsureDefaultColors();
			FillStyleColors();
			OnChanged();
		}
		private void OnStyleChanged(object sender, EventArgs e)
		{
			OnChanged();
		}
		private void OnChanged()
		{
			if (NotificationsEnabled)
				if (Owner != null)
					Owner.NotifyChanges();
		}
		#endregion
		#region Methods
		/// <summary>
		/// Checks if the current style is a default..
		/// </summary>
		/// <returns></returns>
		internal bool isDefault
		{
			get
			{
				if (Count != styleCount)
					return false;

				if (GradientColors.Count < 2)
					return false;

				// This must reproduce the band arithmetic of FillStyleColors exactly. Otherwise
				// freshly generated styles would not be recognised as default and would be
				// serialized.
				int prevIndex =-1;
				int innerCount = 0;
				double native = styleCount/(float)(GradientColors.Count - 1);
				for(int i = 0; i < styleCount; i++)
				{
					int colorIndex = ChartDrawing.Floor(i*(float)(GradientColors.Count - 1)/styleCount);
					if (!colorIndex.Equals(prevIndex))
					{
						innerCount = 0;
						prevIndex = colorIndex;
					}
					else
					{
						innerCount++;
					}
					Color col1 = this[i].FillColor;
					Color col2 = GetStyledColor(innerCount/native, GradientColors[colorIndex], GradientColors[colorIndex + 1]);
					if (col1 != col2) 
						return false;
					// A style also counts as non-default when its line has been changed away from
					// thickness 0, black and solid.
					if (!this[i].isLineDefault) return false;
				}
				return true;
			}
		}
		/// <summary>
		/// Adds contour style to collection
		/// </summary>
		/// <param name="style">Style to add</param>
		/// <returns></returns>
		public int Add(Chart3DContourStyle style)
		{
			// Only this method subscribes the style's Changed event. Insert and AddStyles add
			// styles without the subscription.
			int index = List.Add(style);
			this[index].Changed += new EventHandler(OnStyleChanged);
			return index;
		}
		internal void AddStyles(Chart3DContourStyle[] arr)
		{
			InnerList.AddRange(arr);
		}


		public bool Contains(Chart3DContourStyle style) { return List.Contains(style); }
		public void CopyTo(Chart3DContourStyle[] array, int index) { List.CopyTo(array, index);}
		public int IndexOf(Chart3DContourStyle style) { return List.IndexOf(style);}
		public void Insert(int index, Chart3DContourStyle style) { List.Insert(index, style);} 
		public void Remove(Chart3DContourStyle style) { List.Remove(style);} 
		#endregion

		#region Indexer
		/// <summary>
		/// Indexer.
		/// </summary>
		public Chart3DContourStyle this[int i]
		{
			get{return (Chart3DContourStyle)List[i];}
		}

		#endregion
	}

	/// <summary>
	/// Collection of chart 3d contour levels. 
	/// </summary>
	[Editor(typeof (Chart3DContourLevelsCollection.Editor), typeof ( System.Drawing.Design.UITypeEditor))]
	public class Chart3DContourLevelsCollection : System.Collections.CollectionBase
	{
		internal Chart3DContour Owner;

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public Chart3DContourLevelsCollection(){}

		#region Indexer
		/// <summary>
		/// Indexer.
		/// </summary>
		public Chart3DContourLevel this[int i]
		{
			get{ return (Chart3DContourLevel)List[i]; }	
		}
		#endregion

		#region Methods
		internal void SortLevels()
		{
			// The sort relies on the levels' own comparison, since InnerList.Sort uses
			// IComparable.
			InnerList.Sort();
		}

		/// <summary>
		/// Called when level line style has changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnLineStyleChanged(object sender, EventArgs e)
		{
			OnChanged();
		}
		/// <summary>
		/// Should be called by aggregating contour object when changing is occurred.
		/// Calls NotifyChange method of aggregating object.
		/// </summary>
		private void OnChanged()
		{
			if (this.Owner != null)
				Owner.NotifyChanges();
		}
		#endregion

		#region class specific
		/// <summary>
		/// Adds contour level to collection
		/// </summary>
		/// <param name="level"> Level to add</param>
		/// <returns></returns>
		public int Add(Chart3DContourLevel level) 
		{
			int ret = List.Add(level);
			return ret;
		}
		/// <summary>
		/// Adds contour level with specified value to collection
		/// </summary>
		/// <param name="value">Contour level value</param>
		/// <returns></returns>
		public int Add(double value) 
		{
			int index = Add(new Chart3DContourLevel(value)); 
			if (Owner != null)
			{
				// Adding a value switches the owner to manual levels. Adding a level object
				// through the other Add does not.
				Owner.autoDistribution = false;
			}
			OnChanged();
			return index;
		}
		/// <summary>
		/// Removes level with specified value from collection
		/// </summary>
		/// <param name="value">Value of level to remove</param>
		public void Remove(double value) 
		{
			for(int i = 0; i < Count; i++)
			{
				// Levels are matched by exact double equality, and only the first match is
				// removed.
				if (this[i].Level == value)
				{
					this.RemoveAt(i);
					// An explicit removal switches the owner to manual levels.
					if (Owner != null)
						Owner.autoDistribution = false;
					OnChanged();
					return;
				}
			}
		}

		// called by our contour manager class.. so we don't mess with styles...
		internal void AddLevels(double[] arr)
		{
			// Levels are added without changing autoLevels or notifying the owner.
			// OnInsertComplete still subscribes their Changed events.
			foreach (double d in arr)
			{
				double dd = (double)d;
				this.Add(new Chart3DContourLevel(dd));
			}
		}

		internal double[] GetManualLevels()
		{
			// This returns null when there is no owner or when levels are distributed
			// automatically, so callers must treat null as meaning no manual levels.
			if ((Owner == null) || (Owner.AutoDistribution == true))
			{
				return null;
			}
			double[] d = (double[])Array.CreateInstance(typeof(double), this.Count);
			for(int i=0; i<Count; i++)
			{
				d[i] = this[i].Level;
			}
			return d;
		}
		internal double[] GetLevelValues()
		{
			double[] d = (double[])Array.CreateInstance(typeof(double), this.Count);
			for(int i=0; i<Count; i++)
			{
				d[i] = this[i].Level;
			}
			return d;
		}
		
		#endregion
		#region Chart Events
		/// <summary>
		/// Notify contour when new level has added via Add method
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			// Each inserted level forwards its Changed event to the owner, however it was
			// inserted.
			if (value is Chart3DContourLevel)
			{
				Chart3DContourLevel cl = (Chart3DContourLevel)value;
				cl.Changed += new EventHandler(OnLineStyleChanged);
			}
		}

		/// <summary>
		/// Returns if levels collection contains specified item
		/// </summary>
		/// <param name="lvl"></param>
		/// <returns></returns>
		public bool Contains(Chart3DContourLevel lvl) { return List.Contains(lvl); }
		/// <summary>
		/// Copy collection items to array
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public void CopyTo(Chart3DContourLevel[] array, int index) { List.CopyTo(array, index);}
		/// <summary>
		/// Returns index of item
		/// </summary>
		/// <param name="lvl"></param>
		/// <returns></returns>
		public int IndexOf(Chart3DContourLevel lvl) { return List.IndexOf(lvl);}
		/// <summary>
		/// Removes item
		/// </summary>
		/// <param name="lvl"></param>
		public void Remove(Chart3DContourLevel lvl) { List.Remove(lvl);} 
		/// <summary>
		/// Insert item into specified position
		/// </summary>
		/// <param name="index"></param>
		/// <param name="lvl"></param>
		public void Insert(int index, Chart3DContourLevel lvl) { List.Insert(index, lvl);} 
		#endregion

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public class Editor : c1PreorderedReadOnlyCollectionEditor
		{
			public Editor(Type type) : base(type){}				
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object obj)
			{
				object res = base.EditValue (context, provider, obj);
				Chart3DContourLevelsCollection levels2 = null;
				if (res is Chart3DContourLevelsCollection)
				{
					levels2 = (Chart3DContourLevelsCollection)res;
				}
				if (levels2 != null)
				{
					// The owner is notified once after the edit, since editing alone may not raise
					// notifications.
					levels2.OnChanged();
				}
				return res;
			}
		}
	}
	#region Custom Editors
#if REPEATED_TYPE // built from 234_C1's copy
	/// <summary>
	/// Summary description for Chart3DContourStylesCollectionEditor.
	/// </summary>
	internal class Chart3DContourStylesCollectionEditor : c1CollectionEditor
	{
		public Chart3DContourStylesCollectionEditor(Type type)
			: base(type)
		{
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value is Chart3DContourStylesCollection)
			{
				Chart3DContourStylesCollection collection = (Chart3DContourStylesCollection)value;
				// The owner chain from the styles up to the chart must already be set before the
				// designer edits them.
				m_chart = collection.Owner.Owner.Parent.chart;
			}
			return base.EditValue(context, provider, value);
		}
	}
#endif
	#endregion
}
