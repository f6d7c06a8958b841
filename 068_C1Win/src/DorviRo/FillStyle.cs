using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Serialization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Design-time converter for FillStyle that lists only the properties relevant to the current
	/// FillType, in a fixed order.
	/// </summary>
	internal class FillStyleConverter:C1.Win.DorviRoBase.dorviRoTypeConverter
	{
		/// <summary>
		/// Display order for the filtered property list; names missing from the filtered set are
		/// ignored by Sort.
		/// </summary>
		static string[] sortArray = { "FillType", "Color1", "Color2", "Alpha", "GradientStyle", "HatchStyle", "Image" };
		/// <summary>
		/// Name lists are matched with IndexOf, so a property is kept when its name appears
		/// anywhere in the string, including as a substring of a longer name.
		/// </summary>
		static string soNone = "FillType Alpha Color1";
		static string soNoneHatch = "FillType Alpha Color1 Color2 HatchStyle";
		static string soNoneGradient = "FillType Alpha Color1 Color2 GradientStyle";
		static string soNoneTexture = "FillType Image";

		public override PropertyDescriptorCollection GetProperties(
			ITypeDescriptorContext context,
			object obj,
			Attribute[] attributes)
		{
			// Filtering happens only for a real design-time context with attributes; otherwise the
			// base converter's list is returned unchanged.
			if (context != null && attributes != null)
			{				
				// see whether liens should be shown for this property:
				bool showSub = false;
				// Filtering applies only when the request asks for browsable properties; any other
				// request gets the base list.
				foreach (Attribute a in attributes)
				{
					if (a is BrowsableAttribute)
					{
						BrowsableAttribute ba = (BrowsableAttribute)a;
						if (ba.Browsable)
						{
							showSub = true;
							break;
						}
					}
				}
				if (showSub)
				{
					FillStyle fill = obj as FillStyle;
					if (fill != null)
					{
						// Filter properties based on FillType
						PropertyDescriptorCollection fillTypePropertyDescriptorCollection = new PropertyDescriptorCollection(null);
						PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(obj, attributes);
						foreach (PropertyDescriptor pd in pdc)
						{
							// FillType is read on every loop pass, so all properties are filtered
							// against the same fill type for the whole call.
							switch (fill.FillType)
							{
								case FillTypeEnum.Hatch:
									if(soNoneHatch.IndexOf(pd.Name)!=-1)
										fillTypePropertyDescriptorCollection.Add(pd);										
									break;
								case FillTypeEnum.Gradient:
									if(soNoneGradient.IndexOf(pd.Name)!=-1)
										fillTypePropertyDescriptorCollection.Add(pd);										
									break;
								case FillTypeEnum.Texture:
									if(soNoneTexture.IndexOf(pd.Name)!=-1)
										fillTypePropertyDescriptorCollection.Add(pd);										
									break;
								case FillTypeEnum.SolidColor:
									if(soNone.IndexOf(pd.Name)!=-1)
										fillTypePropertyDescriptorCollection.Add(pd);										
									break;
							}
						}
						// sort properties by FillType
						return fillTypePropertyDescriptorCollection.Sort(FillStyleConverter.sortArray);
					}
				}
			}			
			// Reached when there is no context, no attributes, no browsable request, or the object
			// is not a FillStyle.
			return base.GetProperties(context, obj, attributes);
		}
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}

	/// <summary>
	/// This class represents a fill for a chart element. A chart element, such as a 
	/// <see cref="ChartDataSeries">data series </see> or the <see cref="DorviRo">chart</see>
	/// itself, has a Fill property, which in turn has the properties <see cref="FillType"/>, 
	/// <see cref="Color1"/>,<see cref="Color2"/>, <see cref="GradientStyle"/>, 
	/// <see cref="HatchStyle"/>, <see cref="Image"/> and <see cref="Alpha"/>.
	/// </summary>
	/// <remarks>
	/// <para>Setting the various properties of a FillStyle object results in a change 
	/// in the visual appearence of the chart element it belongs to.
	///  When you "adjust" chart properties directly using the chart object model, what you are 
	/// really doing is setting up the attributes that in turn direct how the chart will appear the 
	/// next time it is repainted. When you set the various properties of a chart element, you make the 
	/// equivalent changes to your graphic, but these changes are displayed immediately, making this a 
	/// more interactive exercise than adjusting chart properties using the chart object model.
	///  </para>
	///  <para>When the <see cref="FillType"/> property is set to Gradient, the gradient pattern is drawn using 
	/// the entire bounding rectangle that would define the chart element. In the case of a data series, 
	/// the gradient for the series would be drawn as a whole over the entire rectangle occupied by the 
	/// chart, rather than repeating the gradient for each element of the series that occupies a portion 
	/// of that rectangle.
	/// </para>
	/// <example><para>Following example changes the data series fill of the first chart data series to a
	/// gradient fill. The gradient fill mode takes the two colors given as <see cref="Color1"/> and
	/// <see cref="Color2"/>, and fills the area with a gradient of both colors with respect to the current
	/// value of <see cref="GradientStyle"/>:
	/// </para>
	/// <para>[Visual Basic] 
	/// <code>
	/// With DorviRo1.ChartGroups(0)
	///  .ChartData(0).Fill.FillType = C1.Win.DorviRo.FillTypeEnum.Gradient
	///  .ChartData(0).Fill.Color1 = Color.DarkRed
	///  .ChartData(0).Fill.Color2 = Color.Red
	///  .ChartData(0).Fill.GradientStyle = C1.Win.DorviRo.GradientStyleEnum.DiagonalBack
	/// End With
	/// </code>
	/// [C#]
	/// <code>
	/// with(DorviRo1.ChartGroups[0])
	/// {
	///   ChartData[0].Fill.FillType = C1.Win.DorviRo.FillTypeEnum.Gradient;
	///   ChartData[0].Fill.Color1 = Color.DarkRed;
	///   ChartData[0].Fill.Color2 = Color.Red;
	///   ChartData[0].Fill.GradientStyle = C1.Win.DorviRo.GradientStyleEnum.DiagonalBack;
	/// }
	/// </code>
	/// </para></example>
	/// </remarks>
	/// <seealso cref="FillTypeEnum"/>
	/// <seealso cref="GradientStyleEnum"/>
	/// <seealso cref="HatchStyleEnum"/>
	/// <seealso cref="LineStyle"/>
	/// <seealso cref="SymbolStyle"/>
	/// <seealso cref="Styles"/>
	[TypeConverter(typeof(FillStyleConverter))]
	[Editor(typeof(FillStyleEditor), typeof(UITypeEditor))]
	public class FillStyle:IDisposable
	{
		#region Private Memebers
		/// <summary>
		/// Color1 defaults to Color.Empty; CreateGradientBrush returns null for an empty color, so
		/// a gradient gets no brush until Color1 is set.
		/// </summary>
		Color _c1 = Color.Empty;
		Color _c2 = Color.White;
		FillTypeEnum _fillType = FillTypeEnum.SolidColor;
		GradientStyleEnum _gradientStyle = GradientStyleEnum.Horizontal;
		HatchStyleEnum _hatchStyle = HatchStyleEnum.Horizontal;
		Image _img = null;
		/// <summary>
		/// 255 is fully opaque; lower values are applied to Color1 and Color2 only when those
		/// colors are opaque themselves.
		/// </summary>
		internal byte _alpha = 255;

		internal iNotifyChanges changeNotifier = null;

		/// <summary>
		/// Brushes are cached and reused across paints; each is disposed when a setting it depends
		/// on changes, and all of them in Dispose.
		/// </summary>
		private SolidBrush _solidBrush = null;
		private TextureBrush _textureBrush = null;
		private HatchBrush _hatchBrush = null;
		private Brush _gradientBrush = null;
		#endregion
		#region Public Members
		/// <summary>
		/// Constructs an instance of the <see cref="FillStyle"/> object.
		/// </summary>		
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public FillStyle()
		{
		}
		/// <summary>
		/// Constructs an instance of the <see cref="FillStyle"/> object with a specific parent.
		/// </summary>		
		/// <param name="parent">Specifies the parent of this instance.
		/// Parent must be set to an object that implements the <see cref="iNotifyChanges"/>
		/// interface.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public FillStyle(iNotifyChanges parent)
		{
			changeNotifier = parent;
		}
		/// <summary>
		/// Release any memory and objects used by this instance.
		/// </summary>		
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void Dispose()
		{
			// Releases every cached brush and also the fill image, so an image shared through
			// CopyFrom or passed to the Image setter is disposed here too.
			if (_solidBrush != null)
			{
				_solidBrush.Dispose();
				_solidBrush = null;
			}
			if (_textureBrush != null)
			{
				_textureBrush.Dispose();
				_textureBrush = null;
			}
			if (_hatchBrush != null)
			{
				_hatchBrush.Dispose();
				_hatchBrush = null;
			}
			if(_gradientBrush!=null)
			{
				_gradientBrush.Dispose();
				_gradientBrush = null;
			}
			if (_img != null)
			{
				_img.Dispose();
				_img = null;
			}
		}
		/// <summary>
		/// Drops the texture, hatch and gradient brushes after a color or alpha change. The solid
		/// brush is kept because GetBrush updates its color in place.
		/// </summary>
		private void ResetCache()
		{
			if (_textureBrush != null)
			{
				_textureBrush.Dispose();
				_textureBrush = null;
			}
			if (_hatchBrush != null)
			{
				_hatchBrush.Dispose();
				_hatchBrush = null;
			}
			if(_gradientBrush!=null)
			{
				_gradientBrush.Dispose();
				_gradientBrush = null;
			}
		}
		internal void NotifyOwner()
		{
			if (changeNotifier != null) 
				changeNotifier.NotifyChanges();
		}
		/// <summary>
		/// Copies the settings but not the owner or cached brushes. The image is shared by
		/// reference, so disposing either FillStyle disposes it for both.
		/// </summary>
		internal void CopyFrom(FillStyle style)
		{
			_alpha = style._alpha;
			_c1 = style._c1;
			_c2 = style._c2;
			_fillType = style._fillType;
			_gradientStyle = style._gradientStyle;
			_hatchStyle = style._hatchStyle;
			_img = style._img;
			ResetCache();
		}
		/// <summary>
		/// Gets or sets the fill color.
		/// </summary>		
		/// <remarks>
		/// <para>If <see cref="FillType"/> property is set to SolidColor, Color1 specifies a 
		/// solid color.
		/// </para>
		/// <para>If FillType is Gradient, the colors Color1 and <see cref="Color2"/>
		///  are used for the gradient category (for more information, see the Remarks
		///  of the <see cref="FillStyle"/> class).
		/// </para>
		/// <para>If FillType is Hatch, Color1 determines the solid background
		/// color of the hatch.
		/// </para>
		/// <para>If FillType is Texture, Color1 is ignored.
		/// </para>
		/// </remarks>
		[RefreshProperties(RefreshProperties.All)]
		[C1.Util.Localization.Localized("Gets or sets the fill color")]
		[XmlAttribute()]
		public Color Color1
		{
			// When the owner is a data series or point style, Color1 mirrors that owner's
			// LineStyle.Color and the stored _c1 is not used.
			get 
			{
				if (changeNotifier is ChartDataSeries)
					return ((ChartDataSeries)changeNotifier).LineStyle.Color;
				else if (changeNotifier is PointStyle)
					return ((PointStyle)changeNotifier).LineStyle.Color;
				return _c1; 
			}
			set 
			{
				// The comparison uses the stored _c1, not the mirrored line color, so assigning a
				// value equal to _c1 has no effect even if the line color differs.
				if (_c1 != value)
				{
					_c1 = value;
					// Support binding between Fill.Color1 and ChartDataSeries'/PointStyle' LinesStyle.Color
					if (changeNotifier is ChartDataSeries)
						((ChartDataSeries)changeNotifier).LineStyle.Color = value;
					else if (changeNotifier is PointStyle)
						((PointStyle)changeNotifier).LineStyle.Color = value;
					// Clear cached brushes before notifying, so a repaint triggered by the owner
					// builds brushes with the new color.
					ResetCache();
					NotifyOwner();
				}
			}
		}
		/// <summary>
		/// Color1 is serialized only for owners other than a series or point style; for those the
		/// color is persisted through the line style.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeColor1()
		{
			if (changeNotifier == null)
				return false;
			else if (!(changeNotifier is ChartDataSeries) && !(changeNotifier is PointStyle))
				return true;
			else
				return false;
		}
		/// <summary>
		/// Gets or sets the second fill color.
		/// </summary>		
		/// <remarks>
		/// <para>Color2 has an effect only when <see cref="FillType"/> property is set to
		///  HatchFill or GradientFill.
		/// </para>
		/// </remarks>
		[RefreshProperties(RefreshProperties.All)]
		[C1.Util.Localization.Localized("Gets or sets the second fill color")]
		[XmlAttribute()]
		public Color Color2
		{
			get { return _c2; }
			set 
			{
				if (_c2 != value)
				{
					_c2 = value;
					ResetCache();
					NotifyOwner();
				}
			}
		}
		/// <summary>
		/// Indicates that Color2 should be serialized.
		/// </summary>
		/// <value>
		/// True if Color2 differs from white. Used internally.
		/// </value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeColor2()
		{
			return (_c2 != Color.White);
		}
		/// <summary>
		/// Gets or sets the FillType value.
		/// </summary>		
		/// <value>
		/// This property can contain one of the values defined in the <see cref="FillTypeEnum"/>
		/// enumeration. The default value is <see cref="FillTypeEnum.SolidColor"/>.
		/// </value>
		/// <remarks>
		/// <para>If SolidColor is selected, the <see cref="Color1"/> property is used as fill color.
		/// </para>
		/// <para>It Hatch is selected, the colors <see cref="Color1"/> and <see cref="Color2"/>
		/// and the value of <see cref="HatchStyle"/> are used to calculate the fill pattern.
		/// </para>
		/// <para>If Gradient is selected, the colors <see cref="Color1"/> and <see cref="Color2"/>
		/// are used to calculate a gradient to fill a chart element.
		/// </para>
		/// If Texture is selected, the <see cref="Image"/> property is used to calculate the
		/// fill pattern.
		/// </remarks>
		[DefaultValue(FillTypeEnum.SolidColor)]
		[XmlAttribute()]
		[C1.Util.Localization.Localized("Gets or sets the fill type")]
		[RefreshProperties(RefreshProperties.All)]
		public FillTypeEnum FillType 
		{ 
			get { return _fillType; }
			set 
			{ 
				// Switching type leaves cached brushes alone; GetBrush picks a brush by the
				// current type each time.
				if(_fillType!=value)
				{
					_fillType = value; 
					NotifyOwner();
				}
			}
		}
		/// <summary>
		/// Gets or sets the GradientStyle value.
		/// </summary>		
		/// <value>
		/// This property can contain one of the values defined in the <see cref="GradientStyleEnum"/>
		/// enumeration. The default value is <see cref="GradientStyleEnum.Horizontal"/>.
		/// </value>
		/// <remarks>
		/// <para>GradientStyle is used only if <see cref="FillType"/> is set to Gradient. In this
		/// mode, <see cref="Color1"/> and <see cref="Color2"/> are used to calculate a gradient
		/// with a specific style.
		/// </para>
		/// </remarks>
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.All)]
		[C1.Util.Localization.Localized("Gets or sets the fill gradient style")]
		[DefaultValue(GradientStyleEnum.Horizontal)]
		public GradientStyleEnum GradientStyle
		{
			get { return _gradientStyle; }
			set 
			{
				if (_gradientStyle != value)
				{
					_gradientStyle = value;
					// Only the gradient brush depends on this setting. The owner is notified only
					// when the change is visible, which is when the gradient fill is active.
					if (_gradientBrush != null)
					{
						_gradientBrush.Dispose();
						_gradientBrush = null;
					}
					if(_fillType == FillTypeEnum.Gradient)					
						NotifyOwner();
				}
			}
		}
		/// <summary>
		/// Gets or sets the HatchStyle value.
		/// </summary>		
		/// <value>
		/// This property can contain one of the values defined in the <see cref="HatchStyleEnum"/>
		/// enumeration. The default value is <see cref="HatchStyleEnum.Horizontal"/>.
		/// </value>
		/// <remarks>
		/// <para>A hatch fill pattern (included in the HatchStyle enumeration) with the specified 
		/// colors Color1 and Color2 and with a specified HatchStyle value.
		/// <note type="note">
		/// The property is used only when <see cref="FillType"/> is equal to Hatch.
		/// </note>
		/// </para>
		/// </remarks>
		[XmlAttribute()]
		[RefreshProperties(RefreshProperties.All)]
		[C1.Util.Localization.Localized("Gets or sets the fill hatch style")]
		[DefaultValue(HatchStyleEnum.Horizontal)]
		public HatchStyleEnum HatchStyle
		{
			get { return _hatchStyle; }
			set 
			{
				if (_hatchStyle != value)
				{
					_hatchStyle = value;
					// Only the hatch brush depends on the hatch style, and a repaint is requested
					// only when hatch fill is active.
					if (_hatchBrush != null)
					{
						_hatchBrush.Dispose();
						_hatchBrush = null;
					}
					if(_fillType == FillTypeEnum.Hatch)
						NotifyOwner();
				}
			}
		}
		/// <summary>
		/// Gets or sets the fill image.
		/// </summary>		
		/// <value>
		/// <para>This property can contain an object of type Image.
		/// </para>
		/// </value>
		/// <remarks>
		/// <para>The Image property can contain any image used to fill the area of a chart element.
		/// </para>
		/// <para>The image is rendered using a <see cref="TextureBrush"/> object.
		/// Therefore, the rendering behavior of the image with the various <see cref="WrapMode"/>
		/// settings is equal to the behavior, described in the description of the
		/// <see cref="TextureBrush"/> class.
		/// </para>
		/// </remarks>
		/// <example>
		///	<para>Following example assigns an image from disk to the fill image property of the series style:
		/// </para>
		///	<para>[Visual Basic]
		/// <code>
		/// With DorviRo1.ChartGroups(0)
		/// .ChartData(0).Fill.FillType = C1.Win.DorviRo.FillTypeEnum.Texture
		/// .ChartData(0).Fill.Image = Image.FromFile("c:\winnt\clouds.jpg")
		/// End With
		/// </code>
		/// [C#]<code>
		/// with(DorviRo1.ChartGroups[0])
		/// {
		///		ChartData[0].Fill.FillType = C1.Win.DorviRo.FillTypeEnum.Texture;
		///		ChartData[0].Fill.Image = Image.FromFile("c:\winnt\clouds.jpg");
		/// }
		/// </code>
		/// </para>
		/// </example>
		[RefreshProperties(RefreshProperties.All)]
		[C1.Util.Localization.Localized("Gets or sets the fill image")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Image Image
		{
			get { return _img; }
			set 
			{
				// The old image is not disposed here; only the texture brush built from it is
				// released.
				if (_img != value)
				{
					if (_textureBrush != null)
					{
						_textureBrush.Dispose();
						_textureBrush = null;
					}
					_img = value;
					if(_fillType == FillTypeEnum.Texture)
						NotifyOwner();
				}
			}
		}
		/// <summary>
		/// Gets or sets the fill alpha value(transparacy).
		/// </summary>		
		/// <value>
		/// This property contains a value from 0 to 255.
		/// </value>
		/// <remarks>
		/// <para>By reducting this property, it is possible to define a fill with a transparancy. The
		/// default vale of the property is 255.
		/// </para>
		/// </remarks>
		[DefaultValue((byte)255)]
		[XmlAttribute()]
		[C1.Util.Localization.Localized("Gets or sets the fill alpha value(transparancy)")]
		[RefreshProperties(RefreshProperties.All)]
		public byte Alpha
		{
			get { return this._alpha; }
			set 
			{
				if (this._alpha != value)
				{
					this._alpha = value;
					// Alpha is part of every brush color, so all cached brushes are reset.
					ResetCache();
					NotifyOwner();
				}
			}
		}
		#endregion
		#region Internal Members
		/// <summary>
		/// True when every setting except Color1 is at its default. Used together with
		/// ShouldSerializeColor1 to tell a default fill.
		/// </summary>
		internal bool IsDefaultExcludingColor1
		{
			get
			{
				return (this._fillType == FillTypeEnum.SolidColor &&
					this._hatchStyle == HatchStyleEnum.Horizontal &&
					this._gradientStyle == GradientStyleEnum.Horizontal &&
					this._img == null &&
					this._alpha == 255 &&
					!ShouldSerializeColor2());
			}
		}
		internal bool IsDefault
		{
			get
			{
				return IsDefaultExcludingColor1 &&
					!ShouldSerializeColor1();
			}
		}

		// gets the full opaque color combining alpha and color1
		internal Color AlphaColor1
		{
			get
			{
				// An explicit alpha already in Color1 takes priority over Alpha. For example,
				// Color1 with A=128 stays at 128 whatever Alpha is; an opaque red with Alpha=100
				// gives ARGB(100,255,0,0).
				if (Color1.A != 255 || this._alpha == 255)
					return Color1;
				return Color.FromArgb(this._alpha, Color1);
			}
		}
		// gets the full opaque color combining alpha and color2
		internal Color AlphaColor2
		{
			get
			{
				// Same rule as AlphaColor1, applied to Color2.
				if (Color2.A != 255 || this._alpha == 255)
					return Color2;
				return Color.FromArgb(this._alpha, Color2);
			}
		}
		/// <summary>
		/// Returns the brush for this fill over r. The result is owned and cached by this
		/// FillStyle, so callers must not dispose it. The result can be null for a zero-size or
		/// degenerate gradient.
		/// </summary>
		internal Brush GetBrush(RectangleF r)
		{
			// alpha is applied according to the color alpha
			Color c1 = this.AlphaColor1;
			Color c2 = this.AlphaColor2;
			switch (this._fillType)
			{
				case FillTypeEnum.Gradient:
					// GradientStyle None falls through to the solid brush.
					if (this._gradientStyle != GradientStyleEnum.None)
					{
						// Returns null rather than a solid brush when the area has no size.
						if (r.Width == 0f || r.Height == 0f)
							return null;
						// A gradient depends on r, so it is rebuilt on every call; the previous
						// one is disposed first. A brush returned by an earlier call becomes
						// unusable.
						if (this._gradientBrush != null)
							this._gradientBrush.Dispose();
						this._gradientBrush = FillStyle.CreateGradientBrush(c1, c2, r, this._gradientStyle);
						return this._gradientBrush;
					}
					break;
				case FillTypeEnum.Hatch:
					if (this._hatchStyle != HatchStyleEnum.None)
					{
						if (this._hatchBrush == null)
						{
							// HatchBrush takes the foreground color first, so Color2 draws the
							// hatch lines and Color1 the background.
							this._hatchBrush = new System.Drawing.Drawing2D.HatchBrush((HatchStyle)this._hatchStyle, c2, c1);
						}
						return this._hatchBrush;
					}
					break;
				case FillTypeEnum.Texture:
					if (this._img != null)
					{
						if (this._textureBrush == null)
						{
							try
							{
								// If the brush cannot be built from the image, the code falls back
								// to the solid Color1 brush. No texture brush is cached, so the
								// next call tries again.
								this._textureBrush = new TextureBrush(_img, System.Drawing.Drawing2D.WrapMode.Tile);
							}
							catch
							{
								this._textureBrush = null;
								break; // return solid color brush
							}
						}
						return this._textureBrush;
					}
					break;
			}
			// This fallback serves solid fills and any fill type whose brush could not be built.
			// The cached brush has its color updated in place.
			if (this._solidBrush != null)
			{
				if (this._solidBrush.Color != c1)
					this._solidBrush.Color = c1;
			}
			else
			{
				this._solidBrush = new SolidBrush(c1);
			}
			return this._solidBrush;
		}
		/// <summary>
		/// Builds a new brush that the caller owns. Returns null for an empty color, for a
		/// rectangle with width or height of 1 or less, or for an unhandled style.
		/// </summary>
		internal static Brush CreateGradientBrush(Color c1, Color c2, RectangleF r, GradientStyleEnum gradientMode)
		{
			PointF p1 = PointF.Empty;
			PointF p2 = PointF.Empty;
			if (c1.IsEmpty || c2.IsEmpty || r.Width <= 1 || r.Height <= 1)
				return null;
			switch (gradientMode)
			{
				case GradientStyleEnum.Horizontal:
				{
					p1.X = r.Left;
					p1.Y = r.Top;
					p2.X = r.Right;
					p2.Y = r.Top;
					return new LinearGradientBrush(p1, p2, c1, c2);
				}
				case GradientStyleEnum.Vertical:
				{
					p1.X = r.Left;
					p1.Y = r.Top;
					p2.X = r.Left;
					p2.Y = r.Bottom;
					return new LinearGradientBrush(p1, p2, c1, c2);
				}
				// Runs from the bottom-left corner to the top-right one.
				case GradientStyleEnum.Diagonal://Forward
				{
					p1.X = r.Left;
					p1.Y = r.Bottom;
					p2.X = r.Right;
					p2.Y = r.Top;
					return new LinearGradientBrush(p1, p2, c1, c2);
				}
				case GradientStyleEnum.DiagonalBack:
				{
					p1.X = r.Left;
					p1.Y = r.Top;
					p2.X = r.Right;
					p2.Y = r.Bottom;
					return new LinearGradientBrush(p1, p2, c1, c2);
				}
				case GradientStyleEnum.Radial:
				{
					// Fits an ellipse around r that has the same aspect ratio as r. rx² = (w/2)² +
					// (w/h)²·(h/2)², so for w=200 and h=100: wh=4, rx=sqrt(10000+4·2500)+1=142 and
					// ry=sqrt(10000/4+2500)+1=71. This is r scaled by √2, and the +1 makes sure
					// every corner lies inside the path.
					float rcx = (r.Left + r.Right) * 0.5f;
					float rcy = (r.Top + r.Bottom) * 0.5f;
					GraphicsPath gp = new GraphicsPath();
					double wh = (double)r.Width / r.Height;
					wh *= wh;
					double w2 = r.Width * 0.5;
					w2 *= w2;
					double h2 = r.Height * 0.5;
					h2 *= h2;
					int rx = (int)Math.Sqrt(w2 + wh * h2) + 1;
					int ry = (int)Math.Sqrt(w2 / wh + h2) + 1;
					gp.AddEllipse(rcx - rx, rcy - ry, rx * 2, ry * 2);
					PathGradientBrush pgb = new PathGradientBrush(gp);
					pgb.CenterPoint = new PointF(rcx, rcy);
					pgb.CenterColor = c1;
					pgb.SurroundColors = new Color[] { c2 };
					return pgb;
				}
				case GradientStyleEnum.FromCenter:
				{
					PointF[] pts = new PointF[] { 
						new PointF(r.Left, r.Top),
						new PointF(r.Left, r.Bottom),
						new PointF(r.Right, r.Bottom),
						new PointF(r.Right, r.Top) };

					PathGradientBrush pgb = new
						PathGradientBrush(pts);
					pgb.CenterPoint =
						new PointF((r.Left + r.Right) / 2f, (r.Top + r.Bottom) / 2f);
					pgb.CenterColor = c1;
					// One surround color for each of the four corners, so the edges are evenly
					// Color2.
					pgb.SurroundColors = new Color[] { c2, c2, c2, c2 };
					return pgb;
				}
				case GradientStyleEnum.VerticalCenter:
				{
					float rcy = (r.Top + r.Bottom) * 0.5f;
					PointF[] pts = new PointF[] { 
						new PointF(r.Left, r.Top),
						new PointF(r.Left, rcy),
						new PointF(r.Left, r.Bottom),
						new PointF(r.Right, r.Bottom),
						new PointF(r.Right, rcy),
						new PointF(r.Right, r.Top) };

					// No CenterPoint is set, so GDI+ uses its own computed center of the six
					// points.
					PathGradientBrush pgb = new
						PathGradientBrush(pts);
					pgb.CenterColor = c1;
					// Points at mid-height carry Color1, so the centre band stays Color1 and the
					// top and bottom fade to Color2.
					pgb.SurroundColors = new Color[] { c2, c1, c2, c2, c1, c2 };
					return pgb;
				}
				case GradientStyleEnum.HorizontalCenter:
				{
					float rcx = (r.Left + r.Right) * 0.5f;
					PointF[] pts = new PointF[] { 
						new PointF(r.Left, r.Top),
						new PointF(r.Left, r.Bottom),
						new PointF(rcx, r.Bottom),
						new PointF(r.Right, r.Bottom),
						new PointF(r.Right, r.Top),
						new PointF(rcx, r.Top) };

					PathGradientBrush pgb = new
						PathGradientBrush(pts);
					pgb.CenterColor = c1;
					// Points at mid-width carry Color1, giving a vertical Color1 band that fades
					// to Color2 at the left and right edges.
					pgb.SurroundColors = new Color[] { c2, c2, c1, c2, c2, c1 };
					return pgb;
				}
				case GradientStyleEnum.DiagonalCenter:
				{
					PointF[] pts = new PointF[] { 
						new PointF(r.Left, r.Top),
						new PointF(r.Left, r.Bottom),
						new PointF(r.Right, r.Bottom),
						new PointF(r.Right, r.Top) };

					PathGradientBrush pgb = new
						PathGradientBrush(pts);
					pgb.CenterColor = c1;
					// Top-left and bottom-right corners take Color1; the other two take Color2.
					pgb.SurroundColors = new Color[] { c1, c2, c1, c2 };
					return pgb;
				}
				case GradientStyleEnum.DiagonalBackCenter:
				{
					PointF[] pts = new PointF[] { 
						new PointF(r.Left, r.Top),
						new PointF(r.Left, r.Bottom),
						new PointF(r.Right, r.Bottom),
						new PointF(r.Right, r.Top) };

					PathGradientBrush pgb = new
						PathGradientBrush(pts);
					pgb.CenterColor = c1;
					// Bottom-left and top-right corners take Color1; the other two take Color2.
					pgb.SurroundColors = new Color[] { c2, c1, c2, c1 };
					return pgb;
				}
			}
			return null;
		}
		#endregion
	}
}
