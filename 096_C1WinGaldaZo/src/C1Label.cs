using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Globalization;
using System.Reflection;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;
using C1.Util;
using C1.Util.Win;
using C1.Win.GaldaZo.Internal;
using System.Runtime.InteropServices;
using C1.Win.C1Themes.Shared;
using System.ComponentModel.Design;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// A class that displays the formatted value.
	/// </summary>
	[LicenseProvider()]
	[Designer(typeof(C1LabelDesigner))]
	[ToolboxBitmap(typeof(C1Label), "C1Label.png")]
	[DefaultProperty("Value")]
	public partial class C1Label : Label, IGaldaZoControl, ICustomTypeDescriptor, ISupportInitialize, IC1ThemeControl, IC1ThemeControlEx, IC1ThemeControlEx2
	{
		/// <summary>
		/// Theme values read under RootPath when a theme is applied: font, corner setting,
		/// backgrounds, borders and fore color brushes for the default and disabled states.
		/// </summary>
		internal class ThemeDescriptor
		{
			private System.Drawing.Font font;
			private int corners;
			private ThemeBrushHelper defaultBrushHelper;
			private ThemeBrushHelper disabledBrushHelper;
			private ThemedBorder defaultBorder;
			private ThemedBorder disabledBorder;
			private System.Drawing.Brush defaultForeColorBrush;
			private System.Drawing.Brush disabledForeColorBrush;

			internal ThemeDescriptor(C1ThemeProxy themeProxy, C1Label label)
			{
				var root = label.RootPath;

				// Without a theme font, the label's current font is used.
				if (themeProxy.HasValue(root + "Font"))
				{
					Font = themeProxy.GetFont(root + "Font");
				}
				else
				{
					Font = label.Font;
				}

				Corners = themeProxy.GetInt(root + "Corners", 0);

				DefaultBrushHelper = new ThemeBrushHelper();
				DefaultBrushHelper.ThemeBrush = ThemeBrushHelper.CreateThemeBrush(themeProxy, root + "Default\\Background");

				DisabledBrushHelper = new ThemeBrushHelper();
				DisabledBrushHelper.ThemeBrush = ThemeBrushHelper.CreateThemeBrush(themeProxy, root + "Disabled\\Background");

				DefaultBorder = new ThemedBorder();
				DefaultBorder.ReadBorder(themeProxy, root + "Default\\Border");

				DisabledBorder = new ThemedBorder();
				DisabledBorder.ReadBorder(themeProxy, root + "Disabled\\Border");

				DefaultForeColorBrush = new SolidBrush(label.ForeColor);

				// Without a themed disabled fore color, GrayText is used.
				if (themeProxy.HasValue(root + "Disabled\\ForeColor"))
				{
					DisabledForeColorBrush = new SolidBrush(themeProxy.GetColor(root + "Disabled\\ForeColor"));
				}
				else
				{
					DisabledForeColorBrush = new SolidBrush(System.Drawing.SystemColors.GrayText);
				}
			}

			public System.Drawing.Font Font
			{
				get { return font; }
				set { font = value; }
			}

			public int Corners
			{
				get { return corners; }
				set { corners = value; }
			}

			public ThemeBrushHelper DefaultBrushHelper
			{
				get { return defaultBrushHelper; }
				set { defaultBrushHelper = value; }
			}

			public ThemeBrushHelper DisabledBrushHelper
			{
				get { return disabledBrushHelper; }
				set { disabledBrushHelper = value; }
			}

			public ThemedBorder DefaultBorder
			{
				get { return defaultBorder; }
				set { defaultBorder = value; }
			}

			public ThemedBorder DisabledBorder
			{
				get { return disabledBorder; }
				set { disabledBorder = value; }
			}

			public System.Drawing.Brush DefaultForeColorBrush
			{
				get { return defaultForeColorBrush; }
				set { defaultForeColorBrush = value; }
			}

			public System.Drawing.Brush DisabledForeColorBrush
			{
				get { return disabledForeColorBrush; }
				set { disabledForeColorBrush = value; }
			}
		}

#pragma warning disable 0169
		private static readonly object EventVisualStyleChanged = new object();
		private static readonly object EventCultureInfoSetup = new object();
		private static readonly object EventFormatError = new object();
		private static readonly object EventFormatting = new object();
		private static readonly object EventFormatted = new object();
		private static readonly object EventDataTypeChanged = new object();
		private static readonly object EventValueChanged = new object();
		private static readonly object EventBindingFormatting = new object();
		private static readonly object EventBorderColorChanged = new object();
		internal bool CustomBackColor
		{
			get { return customBackColor; }
			set { customBackColor = value; }
		}
#pragma warning restore 0169

		private VisualStyle visualStyle = VisualStyle.System;
		private IVsrLabel visualStyleRenderer;
		private AmbientPropertyWatcher visualStyleMonitor;

		private MaskInfo maskInfo;
		private FormatInfo formatInfo;
		private bool isDesignerGridDataType;

		private Type localDataType = typeof(String);
		private object localValue = DBNull.Value;
		private Boolean localUseFieldStyle = true;
		private Color localBorderColor = SystemColors.WindowFrame;

		private Boolean localUserCultureOverride = true;

		private bool localCaseSensitive = false;
		private FormatTypeEnum localFormatType = FormatTypeEnum.DefaultFormat;
		private string localCustomFormat = "";
		private string localNullText = "";
		private bool localEmptyAsNull = false;
		private bool localTrimStart = false;
		private bool localTrimEnd = true;
		private bool localCurrentTimeZone = true;
		private int localCulture;
		private TimeSpan localGMTOffset;

		/// <summary>
		/// The flag starts true so property assignments made during construction do not format
		/// text. Each constructor clears it at the end.
		/// </summary>
		private Boolean isInitializing = true;

		private string localDataField = "";

		private System.ComponentModel.PropertyDescriptor fieldDescriptor = null;

		private CultureInfo fi;

		private C1.Win.GaldaZo.DaylightTimeAdjustmentEnum localDaylightTimeAdjustment;

		private object lastValueBeforeNull;

		private bool isStyleChanging;
		private Padding labelBorder;
		private Win32.RECT nonClientArea;
		private Padding localPadding;
		private bool isInternalChange;
		private string _rootPath = null;
		private bool customBackColor = false;
		private bool useTheme = false;
		private C1ThemeProxy themeProxy = null;

		private C1.Win.GaldaZo.Internal.SuperErrorProviderWrapper errorProvider = new C1.Win.GaldaZo.Internal.SuperErrorProviderWrapper();

		/// <overload>Initializes a new instance of the <see cref="C1Label"/> class.</overload>
		/// <summary>
		/// Initializes a new instance of the <see cref="C1Label"/> class.
		/// </summary>
		public C1Label()	: base()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Label), this);

			visualStyleRenderer = (IVsrLabel)VisualStyleDescriptor.GetRenderer(this.GetType(), VisualStyle.System, null);

			visualStyleMonitor = new AmbientPropertyWatcher(this, "VisualStyle");

			DataBindings.CollectionChanged += new CollectionChangeEventHandler(DataBindings_CollectionChanged);

			CreateCultureInfo();

			maskInfo = new MaskInfo(this, true);
			formatInfo = new FormatInfo(this, FormatTargetEnum.ForDisplay, new FormatErrorDelegate(OnFormatError), new FormatDelegate(OnFormatting), new FormatDelegate(OnFormatted));

			localGMTOffset = new TimeSpan(0);

			isInitializing = false;
		}
		/// <summary>
		/// Same setup as the public constructor, but without license validation.
		/// </summary>
		internal C1Label(bool isInternal)
		{
			visualStyleRenderer = (IVsrLabel)VisualStyleDescriptor.GetRenderer(this.GetType(), VisualStyle.System, null);

			visualStyleMonitor = new AmbientPropertyWatcher(this, "VisualStyle");

			DataBindings.CollectionChanged += new CollectionChangeEventHandler(DataBindings_CollectionChanged);

			CreateCultureInfo();

			maskInfo = new MaskInfo(this, true);
			formatInfo = new FormatInfo(this, FormatTargetEnum.ForDisplay, new FormatErrorDelegate(OnFormatError), new FormatDelegate(OnFormatting), new FormatDelegate(OnFormatted));

			localGMTOffset = new TimeSpan(0);

			isInitializing = false;
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (formatInfo != null)
				{
					((IDisposable)formatInfo).Dispose();
					formatInfo = null;
				}

				if (maskInfo != null)
				{
					((IDisposable)maskInfo).Dispose();
					maskInfo = null;
				}
				visualStyleRenderer = null;

				if (visualStyleMonitor != null)
					visualStyleMonitor.Dispose();
				visualStyleMonitor = null;
			}
			base.Dispose (disposing);
		}

		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")
		]
		[MergableProperty(true)]
		[RefreshPropertiesAttribute(RefreshProperties.Repaint)]
		public VisualStyle VisualStyle
		{
			get { return visualStyle; }
			set 
			{
				// isStyleChanging blocks re-entry, because renderer updates can set styled
				// properties whose setters call back into VisualStyle.
				if (isStyleChanging || this.VisualStyle == value)
					return;

				try
				{
					isStyleChanging = true;
					visualStyle = value;
					if (visualStyle == VisualStyle.Custom)
					{
						visualStyleRenderer.ResetProperties(this);
					}
					else
					{
						// The base style is set before UpdateProperties, because it may replace
						// the renderer that then applies the style's values.
						VisualStyleBaseStyle = value;
						visualStyleRenderer.UpdateProperties(this);
					}

					OnVisualStyleChanged(EventArgs.Empty);	
				
				}
				finally
				{
					isStyleChanging = false;
				}
			}
		}

		/// <summary>
		/// Resets the visual style of the control to its default value (for the inherited class).
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		protected virtual void ResetVisualStyle()
		{
			// An ambient visual style is left alone. Otherwise the style goes to Custom and the
			// monitor returns the control to the ambient value.
			if (visualStyleMonitor.CanApply) 
				return;

			VisualStyle = VisualStyle.Custom;
			visualStyleMonitor.Refresh();
		}

		/// <summary>
		/// Gets a value indicating whether the VisualStyle property should be persisted (for the inherited class).
		/// </summary>
		/// <returns>Returns true if the property should be persisted; otherwise returns false.</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		protected virtual bool ShouldSerializeVisualStyle()
		{
			if (visualStyleMonitor.CanApply) 
				return false;

			return VisualStyle != VisualStyle.Custom;
		}

		/// <summary>
		/// Gets the effective visual style based on the system's visual style.
		/// </summary>
		[ Browsable(false) ]
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		[ RefreshPropertiesAttribute(RefreshProperties.Repaint) ]
		public VisualStyle VisualStyleBaseStyle
		{
			get { return visualStyleRenderer.VisualStyle; }
			set
			{
				// Replacing the renderer turns theme drawing off, keeping useTheme true only while
				// the theme renderer is installed.
				if (visualStyleRenderer.VisualStyle != value)
				{
					useTheme = false;
					visualStyleRenderer = (IVsrLabel)VisualStyleDescriptor.GetRenderer(this.GetType(), value, null);				
				}

				// From the VisualStyle setter, visualStyle already equals value here, so
				// VisualStyleChanged is raised only once there.
				if (visualStyle != value)
					OnVisualStyleChanged(EventArgs.Empty);
			}
		}

		[DefaultValue(null)]
		public override System.Windows.Forms.BorderStyle BorderStyle
		{
			get { return base.BorderStyle; }
			set 
			{
				if (base.BorderStyle != value)
				{
					base.BorderStyle = value;
					// A border style the current visual style does not supply switches the control
					// to the Custom style.
					if (visualStyleRenderer.IsStyledProperty("BorderStyle") && !visualStyleRenderer.PropertyHasStyleValue(this, "BorderStyle", value))
						VsrHelper.SetVisualStyle(this, VisualStyle.Custom);
				}
			}
		}

		/// <summary>
		/// Resets the visual style base style of the control to its default value (for the inherited class).
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		protected virtual void ResetVisualStyleBaseStyle()
		{
			if (visualStyleMonitor.CanApply) 
				return;

			VisualStyleBaseStyle = VisualStyle.System;
		}

		/// <summary>
		/// Gets a value indicating whether the VisualStyleBaseStyle property should be persisted (for the inherited class).
		/// </summary>
		/// <returns>Returns true if the property should be persisted; otherwise returns false.</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		protected virtual bool ShouldSerializeVisualStyleBaseStyle()
		{
			if (visualStyleMonitor.CanApply) 
				return false;

			return (VisualStyleBaseStyle != VisualStyle.System);
		}

		/// <summary>
		/// Indicates whether the <see cref="BorderStyle"/> property should be persisted.
		/// </summary>
		/// <returns>True if the <see cref="BorderStyle"/> property should be persisted, false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBorderStyle()
		{
			return true;
		}

		/// <summary>
		/// Gets or sets the border color of the control.
		/// </summary>
		[RefreshPropertiesAttribute(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		[C1Category("Appearance")]
		[C1Description("Common.BorderColor", "Gets or sets the border color of the control.")]
		public Color BorderColor
		{
			get
			{
				// Outside Custom style, a color the renderer regards as the style's own value is
				// returned as stored. A customized color is also returned, and otherwise the
				// renderer's default is used.
				if (VisualStyle != VisualStyle.Custom && visualStyleRenderer.PropertyHasStyleValue(this, "BorderColor", localBorderColor))
					return localBorderColor;
				if (ShouldSerializeBorderColor())
					return localBorderColor;
				return visualStyleRenderer.DefaultBorderColor;
			}
			set
			{
				if (visualStyleRenderer.IsStyledProperty("BorderColor") && !visualStyleRenderer.PropertyHasStyleValue(this, "BorderColor", value))
					VsrHelper.SetVisualStyle(this, VisualStyle.Custom);

				localBorderColor = value;
				// QueryBorderSize depends on BorderColor, so the control is resized or its handle
				// recreated so the frame is recalculated.
				if (AutoSize)
					AdjustSize();
				else
					RecreateHandle();
				InvalidateNc();
				OnBorderColorChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="BorderColor"/> property
		/// should be persisted.
		/// </summary>
		/// <returns>True if the <see cref="BorderColor"/> property should be persisted;
		/// false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBorderColor()
		{
			// A color equal to the style's value or to WindowFrame is not persisted.
			if (visualStyleRenderer.PropertyHasStyleValue(this, "BorderColor", localBorderColor))
				return false;
			return localBorderColor != System.Drawing.SystemColors.WindowFrame;
		}

		/// <summary>
		/// Resets the value of the <see cref="BorderColor"/> property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetBorderColor()
		{
			this.localBorderColor = System.Drawing.SystemColors.WindowFrame;
			OnBorderColorChanged(EventArgs.Empty);
		}

		/// <summary>
		/// <para>Occurs when the <see cref="BorderColor"/> property has changed.</para>
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("Common.BorderColorChanged", "Occurs when the BorderColor property has changed.")]
		public event EventHandler BorderColorChanged
		{
			add 
			{ 
				this.Events.AddHandler(EventBorderColorChanged, value); 
			}
			remove
			{ 
				this.Events.RemoveHandler(EventBorderColorChanged, value);  
			}
		}

		/// <summary>
		/// <para>Occurs when the <see cref="VisualStyle"/> property has changed.</para>
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		public event EventHandler VisualStyleChanged
		{
			add 
			{ 
				this.Events.AddHandler(EventVisualStyleChanged, value); 
			}
			remove
			{ 
				this.Events.RemoveHandler(EventVisualStyleChanged, value);  
			}
		}

		/// <summary>
		/// Indicates whether to honor the ColumnStyle properties defined on the C1ViewColumn object that this control is bound to.
		/// </summary>
		[
		C1Category("Format"),
		C1Description("C1Label.UseColumnStyles", "Indicates whether to honor the ColumnStyle properties defined on the C1ViewColumn object that this control is bound to."),
		DefaultValue(true)
		]
		public bool UseFieldStyle
		{
			get { return localUseFieldStyle; }
			set
			{
				if (localUseFieldStyle != value)
				{
					localUseFieldStyle = value;
					SetFormatInfo();
				}
			}
		}

		/// <summary>
		/// <para>The culture ID.</para>
		/// </summary>
		/// <remarks>
		/// <para>The culture ID. If 0, the culture of the current thread manifests. If 127, the 
		/// InvariantCulture is applied.</para>
		/// </remarks>
		[
		C1Category("Format"),
		C1Description("C1Label.Culture", "The culture ID."),
		DefaultValue(0),
		Localizable(true),
		TypeConverter(typeof(C1.Win.GaldaZo.Design.CultureConverter))
		]
		public int Culture
		{
			get { return localCulture; }
			set
			{
				if (localCulture != value)
				{
					localCulture = value;
					// During initialization the culture is rebuilt once in EndInit, so the order
					// in which Culture and UserCultureOverride are set does not matter.
					if (!isInitializing)
						RecreateCultureInfo();
				}
			}
		}

		/// <summary>
		/// <para>The property returns the culture name.</para>
		/// </summary>
		/// <remarks>
		/// <para>The property returns the culture name.</para>
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public string CultureName
		{
			get { return C1.Win.GaldaZo.Design.CultureConverter.CodeToString(localCulture); }
		}

	
		/// <summary>
		/// <para>If True, current user regional settings override the selected culture.</para>
		/// </summary>
		/// <remarks>
		/// <para>If True, current user regional settings override the selected culture.</para>
		/// </remarks>
		[
		C1Category("Format"),
		C1Description("C1Label.UserCultureOverride", "If True, current user regional settings override the selected culture."),
		Localizable (true), 
		DefaultValue(true)
		]
		public Boolean UserCultureOverride
		{
			get { return localUserCultureOverride; }
			set 
			{
				if (localUserCultureOverride != value)
				{
					localUserCultureOverride = value;
					// For culture 0 or 127 the override flag is not used, so the culture is not
					// rebuilt.
					if (!isInitializing && localCulture != 0 && localCulture != 127)
						RecreateCultureInfo();
				}
			}
		}


		/// <summary>
		/// <para>The property returns the culture info object.</para>
		/// </summary>
		/// <remarks>
		/// <para>The property returns the culture info object.</para>
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		public CultureInfo CultureInfo
		{
			get 
			{ 
				// In design mode the current culture is reported regardless of the Culture
				// setting.
				if (!this.DesignMode)
					return fi; 
				return CultureInfo.CurrentCulture;
			}
		}
	

		/// <summary>
		/// <para>Format used to display the value.</para>
		/// </summary>
		/// <remarks>
		/// <para>Format used to display the value.</para>
		/// </remarks>
		[
		C1Category("Format"),
		C1Description("C1Label.FormatInfo", "Format used to display the value."),
		Localizable (true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public FormatInfo FormatInfo
		{
			get 
			{
				return formatInfo;
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="FormatInfo"/> property should be persisted.
		/// </summary>
		/// <returns>True if the <see cref="FormatInfo"/> property should be persisted,
		/// false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeFormatInfo()
		{
			return Util.IsObjectSerialized(formatInfo);
		}

		/// <summary>
		/// Resets the value of <see cref="FormatInfo"/> property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetFormatInfo()
		{
			formatInfo.Reset();
		}
		/// <summary>
		/// <para>Edit mask settings.</para>
		/// </summary>
		/// <remarks>
		/// <para>Edit mask settings.</para>
		/// </remarks>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Localizable (true),
		C1Category("Format"),
		C1Description("C1Label.MaskInfo", "Edit mask settings.")
		]
		public MaskInfo MaskInfo
		{
			get { return maskInfo; }
		}

		/// <summary>
		/// Indicates whether the <see cref="MaskInfo"/> property should be persisted.
		/// </summary>
		/// <returns>True if the <see cref="MaskInfo"/> property should be persisted,
		/// false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeMaskInfo()
		{
			return Util.IsObjectSerialized(maskInfo);
		}

		/// <summary>
		/// Resets the value of <see cref="MaskInfo"/> property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetMaskInfo()
		{
			maskInfo.Reset();
		}

		/// <summary>
		/// <para>True if string comparisons are case-sensitive; otherwise, False.</para>
		/// </summary>
		/// <remarks>
		/// <para>True if string comparisons are case-sensitive; otherwise, False.</para>
		/// </remarks>
		[
		C1Category("Behavior"),
		C1Description("C1Label.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False."),
		DefaultValue(false),
		Localizable (true),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool CaseSensitive
		{
			get { return localCaseSensitive; }
			set { localCaseSensitive = value; }
		}

		/// <summary>
		/// <para>Enumeration value determining the formatting metod, including standard .NET format specifiers, custom and programmatic formatting.</para>
		/// </summary>
		/// <remarks>
		/// <para>Enumeration value determining the formatting metod, including standard .NET format specifiers, custom and programmatic formatting.</para>
		/// </remarks>
		[
		C1Category("Format"),
		C1Description("C1Label.FormatType", "Enumeration value determining the formatting metod, including standard .NET format specifiers, custom and programmatic formatting."),
		DefaultValue(FormatTypeEnum.DefaultFormat),
		TypeConverter(typeof(FormatTypeConverter)),
		Localizable (true),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public FormatTypeEnum FormatType
		{
			get { return localFormatType; }
			set { localFormatType = value; }
		}

		/// <summary>
		/// <para>Custom format specifier used if FormatType = FormatTypeEnum.CustomFormat.</para>
		/// </summary>
		/// <remarks>
		/// <para>Custom format specifier used if FormatType = FormatTypeEnum.CustomFormat.</para>
		/// </remarks>
		[
		C1Category("Format"),
		C1Description("C1Label.CustomFormat", "Custom format specifier used if FormatType = FormatTypeEnum.CustomFormat."),
		DefaultValue(""),
		Localizable (true),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public string CustomFormat
		{
			get
			{ 
				return localCustomFormat; 
			}
			set 
			{
				localCustomFormat = (value != null) ? value : "";
				UpdateText();
			}
		}




		/// <summary>
		/// <para>String representing a DbNull value.</para>
		/// </summary>
		/// <remarks>
		/// <para>String representing a DbNull value.</para>
		/// </remarks>
		[
		C1Category("Format"),
		C1Description("C1Label.NullText", "String representing a DbNull value."),
		DefaultValue(""),
		Localizable (true),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public string NullText
		{
			get { return localNullText; }
			set 
			{
				localNullText = (value != null) ? value : ""; 
			}
		}

		/// <summary>
		/// <para>If True, empty strings are interpreted as null values (DbNull).</para>
		/// </summary>
		/// <remarks>
		/// <para>If True, empty strings are interpreted as null values (DbNull).</para>
		/// </remarks>
		[
		C1Category("Format"),
		C1Description("C1Label.EmptyAsNull", "If True, empty strings are interpreted as null values (DbNull)."),
		DefaultValue(false),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool EmptyAsNull
		{
			get { return localEmptyAsNull; }
			set 
			{
				localEmptyAsNull = value; 
				UpdateText();
			}
		}

		/// <summary>
		/// <para>If True, leading spaces are removed.</para>
		/// </summary>
		/// <remarks>
		/// <para>If True, leading spaces are removed.</para>
		/// </remarks>
		[
		C1Category("Format"),
		C1Description("C1Label.TrimStart", "If True, leading spaces are removed."),
		DefaultValue(false),
		Localizable (true),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool TrimStart
		{
			get { return localTrimStart; }
			set 
			{
				localTrimStart = value; 
				UpdateText();
			}
		}

		/// <summary>
		/// <para>If True, trailing spaces are removed.</para>
		/// </summary>
		/// <remarks>
		/// <para>If True, trailing spaces are removed.</para>
		/// </remarks>
		[
		C1Category("Format"),
		C1Description("C1Label.TrimEnd", "If True, trailing spaces are removed."),
		DefaultValue(true),
		Localizable (true),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool TrimEnd
		{
			get { return localTrimEnd; }
			set 
			{
				localTrimEnd = value; 
				UpdateText();
			}
		}

		/// <summary>
		/// <para>If True, the control’s stored Value is in current time zone; otherwise, the Value is adjusted to the time zone defined by the GMTOffset property.</para>
		/// </summary>
		[
		C1Category("Date-Time"),
		C1Description("C1Label.CurrentTimeZone", "If True, the control’s stored Value is in current time zone; otherwise, the Value is adjusted to the time zone defined by the GMTOffset property."),
		DefaultValue(true),
		RefreshProperties(RefreshProperties.All),
		Localizable (true)
		]
		public bool CurrentTimeZone
		{
			get { return localCurrentTimeZone; }
			set 
			{
				localCurrentTimeZone = value; 
				UpdateText();
			}
		}

		/// <summary>
		/// <para>The time zone of the Value property used if CurrentTimeZone = False.</para>
		/// </summary>
		[
		C1Category("Date-Time"),
		C1Description("C1Label.GMTOffset", "The time zone of the Value property used if CurrentTimeZone = False."),
		Localizable (true),
		TypeConverter(typeof(GMTOffsetPropertyConverter)),
		MergableProperty(false)
		]
		public System.TimeSpan GMTOffset
		{
			get { return localGMTOffset; }
			set 
			{
				// Only the hour and minute parts are kept. Days, seconds and finer parts are
				// dropped, so 5:30:45 becomes 5:30:00 and 1.02:00 becomes 2:00.
				localGMTOffset = new TimeSpan(value.Hours, value.Minutes, 0); 
				UpdateText();
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="GMTOffset"/> property 
		/// should be persisted.
		/// </summary>
		/// <returns>True if the <see cref="GMTOffset"/> property should be persisted,
		/// false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeGMTOffset()
		{
			// GMTOffset and DaylightTimeAdjustment are persisted only when CurrentTimeZone is
			// false, because only then are they used.
			return !localCurrentTimeZone;
		}

		/// <summary>
		/// <para>The value specified in the GMTOffset property can be advanced or set back due to daylight-saving time changes (used only if CurrentTimeZone = False).</para>
		/// </summary>
		[
		C1Category("Date-Time"),
		C1Description("C1Label.DaylightTimeAdjustment", "The value specified in the GMTOffset property can be advanced or set back due to daylight-saving time changes (used only if CurrentTimeZone = False)."),
		Localizable (true),
		TypeConverter(typeof(DaylightTimeAdjustmentPropertyConverter)),
		MergableProperty(false)
		]
		public DaylightTimeAdjustmentEnum DaylightTimeAdjustment
		{
			get { return localDaylightTimeAdjustment; }
			set 
			{
				localDaylightTimeAdjustment = value; 
				UpdateText();
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="DaylightTimeAdjustment"/> property
		/// should be persisted.
		/// </summary>
		/// <returns>True if the <see cref="DaylightTimeAdjustment"/> property should be persisted,
		/// false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeDaylightTimeAdjustment()
		{
			return !localCurrentTimeZone && localDaylightTimeAdjustment != DaylightTimeAdjustmentEnum.NoAdjustments;
		}

		/// <summary>
		/// Gets or sets the object that contains data about the control.
		/// </summary>
		[
		C1Category("Data"),
		C1Description("C1Label.Tag", "Gets or sets the object that contains data about the control."),
		DefaultValue(""),
		Bindable(BindableSupport.No),
		TypeConverter(typeof(StringConverter)),
		Localizable (true)
		]
		public new object Tag
		{
			get { return base.Tag; }
			set { base.Tag = value; }
		}

		/// <summary>
		/// Gets or sets an ErrorProvider object used to indicate error state of the control.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("C1Label.ErrorProvider", "Gets or sets an ErrorProvider object used to indicate error state of the control."),
		DefaultValue(null),
		TypeConverter(typeof(ErrorProviderConverter))
		]
		public System.Windows.Forms.ErrorProvider ErrorProvider
		{
			get { return errorProvider.GetErrorProvider(this); }
			set 
			{ 
				errorProvider.SetErrorProvider(value);
			}
		}

		/// <summary>
		/// Gets or sets the text displayed in the C1Label.
		/// </summary>
		[
		Bindable(BindableSupport.No),
		TypeConverter(typeof(TextPropertyConverter)),
		MergableProperty(false)
		]
		public override string Text
		{
			get 
			{ 
				return base.Text; 
			}
			set 
			{
				// At run time the displayed text follows Value through UpdateText, which writes
				// base.Text directly. Only design mode, initialization or a detached text may set
				// it here.
				if (isInitializing || textDetached || this.DesignMode)
					base.Text = value; 
				else
					throw new Exception(GaldaZoStrings.errTextPropertyIsReadonly);
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="Text"/> property
		/// should be persisted.
		/// </summary>
		/// <returns>True if the <see cref="Text"/> property should be persisted;
		/// false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeText()
		{
			return textDetached && !Util.IsStringEmpty(base.Text);
		}

		bool textDetached = false;
		/// <summary>
		/// <para>Specifies whether the Value and Text properties can be set independently.</para>
		/// </summary>
		[
		C1Category("Data"),
		C1Description("C1Label.TextDetached", "Specifies whether the Value and Text properties can be set independently."),
		DefaultValue(false),
		RefreshProperties(RefreshProperties.All)
		]
		public bool TextDetached
		{
			get { return textDetached; }
			set 
			{
				bool old = textDetached;
				textDetached = value;
				// Clearing TextDetached removes the first "Text" binding, because any remaining
				// "Text" binding makes DataBindings_CollectionChanged set TextDetached back to
				// true. The text is then reformatted from Value.
				if (!textDetached && old)
				{
					// remove text property binding
					if (DataBindings["Text"] != null) 
						for (int i = 0; i < DataBindings.Count; i++)
						if (String.Compare(DataBindings[i].PropertyName, "Text", false, CultureInfo.InvariantCulture) == 0) 
						{
							DataBindings.RemoveAt(i);
							break;
						}
					UpdateText();
				}
			}
		}

		object dataSource;
		/// <summary>
		/// <para>The data source object to which the control is bound.</para>
		/// </summary>
		/// <remarks>
		/// <para>The data source object to which the control is bound.</para>
		/// </remarks>
		[
		C1Category("Data"),
		C1Description("C1Label.DataSource", "The data source object to which the control is bound."),
		DefaultValue(null),
		TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design"),
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		MergableProperty(false),
		]
		public object DataSource 
		{
			get 
			{ 
				return dataSource; 
			}
			set 
			{
				if (!object.Equals(value, dataSource))
				{
					try
					{
						AddDataBinding(value, localDataField);
						if (value == null)
							localDataField = "";
					}
					catch (Exception)
					{
						// If binding fails, the source is still kept but with no field, so the
						// control stays unbound.
						dataSource = value;
						localDataField = "";
					}
				}
			}
		}

		[MergableProperty(false)]
		[C1Category("Data")]
		[C1Description("C1Label.DataField", "The field of the data source object to which the control is bound.")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string DataField 
		{
			get { return localDataField; }
			set 
			{
				// Without a source the field is only remembered, to be used when DataSource is
				// set.
				if (dataSource == null)
				{
					localDataField = value;
					return;
				}
				string oldField = localDataField;
				try
				{
					AddDataBinding(dataSource, value);
				}
				catch (Exception)
				{
					// A field that cannot be bound is rolled back to the previous field.
					AddDataBinding(dataSource, oldField);
				}
			}
		}

		/// <summary>
		/// <para>Type of the Value property.</para>
		/// </summary>
		/// <remarks>
		/// <para>Type of the Value property.</para>
		/// </remarks>
		[
		C1Category("Data"),
		C1Description("C1Label.DataType", "Type of the Value property."),
		TypeConverter(typeof(DataTypeConverter)),
		DefaultValue(typeof(String)),
		RefreshProperties(RefreshProperties.All)
		]
		public Type DataType
		{
			get { return localDataType; }
			set
			{
				if (value != localDataType)
				{
					// The stored value is converted to the new type unless it is DBNull or the new
					// type is Object. A failed conversion throws before localDataType changes, so
					// the old type is kept.
					if (!Util.IsObjectDbNull(localValue) && !value.Equals(typeof(Object)))
					{
						localValue = Util.ChangeType(localValue, value, CultureInfo);
						// The remembered pre-null value is dropped after a type change.
						lastValueBeforeNull = null;
					}
					localDataType = value;
					OnDataTypeChanged(EventArgs.Empty);
					UpdateText();
				}
			}
		}

		/// <summary>
		/// <para>Gets or sets a value indicating whether the Value is DbNull.</para>
		/// </summary>
		/// <remarks>
		/// <para>Gets or sets a value indicating whether the Value is DbNull.</para>
		/// </remarks>
		[
		C1Category("Data"),
		C1Description("C1Label.ValueIsDbNull", "Gets or sets a value indicating whether the Value is DbNull."),
		DefaultValue(false),
		DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool ValueIsDbNull
		{
			get { return Util.IsObjectDbNull(localValue); }
			set { if (value) Value = DBNull.Value; }
		}

		/// <summary>
		/// <para>The main bindable property of a GaldaZo control.</para>
		/// </summary>
		/// <remarks>
		/// <para>The main bindable property of a GaldaZo control.</para>
		/// </remarks>
		[
		C1Category("Data"),
		C1Description("C1Label.Value", "The main bindable property of a GaldaZo control."),
		Bindable(BindableSupport.Yes),
		RefreshProperties(RefreshProperties.Repaint),
		TypeConverter(typeof(MultitypeValueConverter)),
		Localizable (true),
		Editor(typeof(MultitypeValueEditor), typeof(UITypeEditor))
		]
		public object Value
		{
			get { return localValue; }
			set
			{
				if (isDesignerGridDataType && !Util.IsObjectDbNull(value))
					return;

				if ((value == null && localValue != null) || !value.Equals(localValue))
				{
					// Non-null values are stored converted to DataType unless they already have
					// that type or DataType is Object. A failed conversion throws before anything
					// is stored.
					if (!Util.IsObjectDbNull(value))
					{
						if (value.GetType().Equals(localDataType) || localDataType.Equals(typeof(Object)))
							localValue = value;
						else
							localValue = Util.ChangeType(value, localDataType, CultureInfo);
					}
					else
					{
						// Before switching to DBNull, the last non-null value is remembered.
						// Repeated null assignments keep the earlier value.
						if (!Util.IsObjectDbNull(localValue)) 
							lastValueBeforeNull = localValue;
						localValue = DBNull.Value;
					}
					OnValueChanged(EventArgs.Empty);
				}
				// The text is reformatted even when the value did not change, so format-related
				// changes still reach the display.
				UpdateText();
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="Value"/> property
		/// should be persisted.
		/// </summary>
		/// <returns>True if the <see cref="Value"/> property should be persisted;
		/// false otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeValue()
		{
			return !Util.IsObjectDbNull(localValue);
		}

		/// <summary>
		/// <para>Last value before database becoming Null.</para>
		/// </summary>
		/// <remarks>
		/// <para>Last value before database becoming Null.</para>
		/// </remarks>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)
		]
		public object LastValueBeforeNull
		{
			get { return lastValueBeforeNull; }
			set { lastValueBeforeNull = value; }
		}

		/// <summary>
		/// Gets the flat style appearance of the label control.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)
		]
		public new System.Windows.Forms.FlatStyle FlatStyle
		{
			get { return base.FlatStyle;}
			set { base.FlatStyle = value; }
		}

		/// <summary>
		/// Specifies the padding within the control.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1Label.Padding", "Specifies the padding within the control.")]
		[Localizable(true)]
		public new Padding Padding 
		{
			get { return localPadding; }
			set 
			{ 
				localPadding = value; 
				AdjustPadding(); 
			}
		}

		private void AdjustPadding()
		{
			// When themed, the padding given to the base control is the user padding plus the
			// theme border thickness. For example, Padding 2 on every side and a border of 1 give
			// a base padding of 3, so text clears the drawn border.
			Padding padding = localPadding;
			if (useTheme)
			{
				padding.Left += labelBorder.Left;
				padding.Top += labelBorder.Top;
				padding.Right += labelBorder.Right;
				padding.Bottom += labelBorder.Bottom;
			}
			// The assignment is skipped when nothing changed, so no needless layout pass is
			// triggered.
			if (!base.Padding.Equals(padding))
				base.Padding = padding;
		}

		/// <summary>
		/// Clears the formatted text from the control.
		/// </summary>
		public override void ResetText()
		{
			if (!textDetached)
				UpdateText();
			else
				base.ResetText();
		}

		#region Format events

		/// <summary>
		/// <para>Occurs when CultureInfo has been set up.</para>
		/// </summary>
		[C1Category("Format")]
		[C1Description("C1Label.CultureInfoSetup", "CultureInfo can be set up (on startup) or has been changed.")]
		public event CultureInfoSetupEventHandler CultureInfoSetup
		{
			add 
			{ 
				this.Events.AddHandler(EventCultureInfoSetup, value); 
			}
			remove
			{ 
				this.Events.RemoveHandler(EventCultureInfoSetup, value);  
			}
		}

		/// <summary>
		/// <para>Occurs when an error has happened while the control is formatting the stored value.</para>
		/// </summary>
		[
		C1Category("Format"),
		C1Description("C1Label.FormatError", "Error occured while formatting the stored value.")
		]
		public event FormatErrorEventHandler FormatError
		{
			add 
			{ 
				this.Events.AddHandler(EventFormatError, value); 
			}
			remove
			{ 
				this.Events.RemoveHandler(EventFormatError, value); 
			}
		}

		/// <summary>
		/// <para>Occurs when the control is formatting the stored value.</para>
		/// </summary>
		[
		C1Category("Format"),
		C1Description("C1Label.Formatting", "Formatting the value programmatically.")
		]
		public event FormatEventHandler Formatting
		{
			add 
			{ 
				this.Events.AddHandler(EventFormatting, value); 
			}
			remove
			{ 
				this.Events.RemoveHandler(EventFormatting, value); 
			}
		}

		/// <summary>
		/// <para>Occurs when the control has formatted the stored value.</para>
		/// </summary>
		[
		C1Category("Format"),
		C1Description("C1Label.Formatted", "Occurs after the value has been formatted.")
		]
		public event FormatEventHandler Formatted
		{
			add 
			{ 
				this.Events.AddHandler(EventFormatted, value); 
			}
			remove
			{ 
				this.Events.RemoveHandler(EventFormatted, value); 
			}
		}
		#endregion

		/// <summary>
		/// <para>Occurs when the DataType property has changed.</para>
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1Label.DataTypeChanged", "Occurs when the DataType property changes.")]
		public event EventHandler DataTypeChanged
		{
			add 
			{ 
				this.Events.AddHandler(EventDataTypeChanged, value); 
			}
			remove
			{ 
				this.Events.RemoveHandler(EventDataTypeChanged, value);  
			}
		}

		/// <summary>
		/// <para>Occurs when the Value has changed.</para>
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1Label.ValueChanged", "Occurs when the Value changes.")]
		public event EventHandler ValueChanged
		{
			add 
			{ 
				this.Events.AddHandler(EventValueChanged, value); 
			}
			remove
			{ 
				this.Events.RemoveHandler(EventValueChanged, value);  
			}
		}

		/// <summary>
		/// <para>Occurs when the Value is required by the datasource.</para>
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1Label.BindingFormatting", "Occurs when Value is retrieved from the data source.")]
		public event ConvertEventHandler BindingFormatting
		{
			add 
			{ 
				this.Events.AddHandler(EventBindingFormatting, value); 
			}
			remove
			{ 
				this.Events.RemoveHandler(EventBindingFormatting, value);  
			}
		}

		/// <summary>
		/// <para>Occurs when the BackgroundImage property value has changed.</para>
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler BackgroundImageChanged
		{
			add
			{
				base.BackgroundImageChanged += value;
			}
			remove
			{
				base.BackgroundImageChanged -= value;
			}
		}

		/// <summary>
		/// Fires the <see cref="BorderColorChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> object that contains event data.</param>
		protected virtual void OnBorderColorChanged(EventArgs e)
		{
			EventHandler handler = this.Events[EventBorderColorChanged] as EventHandler;
			if (handler != null) 
				handler(this, e);
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			if (visualStyleRenderer.IsStyledProperty("ForeColor") && !visualStyleRenderer.PropertyHasStyleValue(this, "ForeColor", ForeColor))
				VsrHelper.SetVisualStyle(this, VisualStyle.Custom);

			base.OnForeColorChanged(e);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			if (visualStyleRenderer.IsStyledProperty("BackColor") && !visualStyleRenderer.PropertyHasStyleValue(this, "BackColor", BackColor))
				VsrHelper.SetVisualStyle(this, VisualStyle.Custom);

			// Every BackColor change marks the color as custom, including changes made by a style.
			// ThemeChanged clears the mark afterwards.
			CustomBackColor = true;

			base.OnBackColorChanged(e);
		}

		/// <summary>
		/// <para>Error occured while formatting the stored value.</para>
		/// </summary>
		/// <param name="e">Contains information about the error with formatting the stored value.</param>
		protected virtual void OnFormatError(FormatErrorEventArgs e)
		{
			FormatErrorEventHandler handler = this.Events[EventFormatError] as FormatErrorEventHandler;
			if (handler != null) 
				handler(this, e);
		}

		/// <summary>
		/// <para>Fires VisualStyleChanged event.</para>
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> object that contains event data.</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			EventHandler handler = this.Events[EventVisualStyleChanged] as EventHandler;
			if (handler != null) 
				handler(this, e);
		}

		#region Protected

		/// <summary>
		/// This member overrides <see cref="Control.WndProc"/>.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case Win32.WM_ENABLE:
					// When the renderer styles disabled colors, it may take over WM_ENABLE fully,
					// and then the base handler is skipped.
					if (visualStyleRenderer.IsStyledDisabledColor)
					{
						if (visualStyleRenderer.OnWmEnable(this, ref m))
							return;
					}
					break;

				// Returning early skips default frame painting. This happens when the border is
				// None, where there is nothing to paint, and after NeedRedrawFrame has drawn the
				// border itself.
				case Win32.WM_NCPAINT:
					if (NeedRedrawFrame())
					{
						m.Result = IntPtr.Zero;
						return;
					}
					break;

				// WM_NCCALCSIZE never reaches the base handler, so the frame is always exactly
				// QueryBorderSize wide, whatever border the base control would reserve for its
				// BorderStyle.
				case Win32.WM_NCCALCSIZE:
					WmNcCalcSize(ref m);
					return;
			}
			base.WndProc(ref m);
		}

		private void WmNcCalcSize(ref Message msg)
		{
			// The original proposed rectangle is kept in nonClientArea before it is shrunk,
			// because NeedRedrawFrame draws the frame over the full window size, not over the
			// client area left after the border.
			Win32.RECT nr = nonClientArea = (Win32.RECT)
				msg.GetLParam(typeof(Win32.RECT));
			Size border = QueryBorderSize();
			nr.Deflate(border.Width, border.Height);
			Marshal.StructureToPtr(nr, msg.LParam, true);
		}

		private Size QueryBorderSize()
		{
			// Fixed3D reserves 2 px per side only under the System base style, and FixedSingle
			// reserves 1 px. A Transparent or Empty BorderColor reserves nothing, so changing
			// BorderColor can change the client area.
			if (BorderStyle == BorderStyle.Fixed3D
				&& BorderColor != Color.Transparent 
				&& BorderColor != Color.Empty
				&& VisualStyleBaseStyle == VisualStyle.System)
			{
				return new Size(2, 2);
			}
			else if (BorderStyle == BorderStyle.FixedSingle
				&& BorderColor != Color.Transparent 
				&& BorderColor != Color.Empty)
			{
				return new Size(1, 1);
			}
			return new Size(0, 0);
		}
		#endregion 

		#region Private
		/// <summary>
		/// <para>Fires CultureInfoSetup event.</para>
		/// </summary>
		/// <param name="e">Contains culture information.</param>
		protected virtual void OnCultureInfoSetup(CultureInfoSetupEventArgs e)
		{
			CultureInfoSetupEventHandler handler = this.Events[EventCultureInfoSetup] as CultureInfoSetupEventHandler;
			
			if (handler != null) 
				handler(this, e);
		}

		/// <summary>
		/// <para>Fires the Resize event.</para>
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> object that contains event data.</param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
		}

		/// <summary>
		/// <para>Fires Formatting event.</para>
		/// </summary>
		/// <param name="e">Contains formatting information.</param>
		protected virtual void OnFormatting(FormatEventArgs e)
		{
			FormatEventHandler handler = this.Events[EventFormatting] as FormatEventHandler;
			if (handler != null) 
				handler(this, e);
		}

		/// <summary>
		/// <para>Fires Formatted event.</para>
		/// </summary>
		/// <param name="e">Contains formatting information.</param>
		protected virtual void OnFormatted(FormatEventArgs e)
		{
			FormatEventHandler handler = this.Events[EventFormatted] as FormatEventHandler;
			if (handler != null) 
				handler(this, e);
		}

		/// <summary>
		/// <para>Fires DataTypeChanged event.</para>
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> object that contains event data.</param>
		protected virtual void OnDataTypeChanged(EventArgs e)
		{
			EventHandler handler = this.Events[EventDataTypeChanged] as EventHandler;
			if (handler != null) 
				handler(this, e);
		}

		/// <summary>
		/// <para>Fires ValueChanged event.</para>
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> object that contains event data.</param>
		protected virtual  void OnValueChanged(EventArgs e)
		{
			EventHandler handler = this.Events[EventValueChanged] as EventHandler;
			if (handler != null) 
				handler(this, e);
		}

		/// <summary>
		/// <para>Fires BindingFormatting event.</para>
		/// </summary>
		/// <param name="e">Contains convertion information.</param>
		protected virtual void OnBindingFormatting(ConvertEventArgs e)
		{
			ConvertEventHandler handler = this.Events[EventBindingFormatting] as ConvertEventHandler;
			if (handler != null) 
				handler(this, e);
		}

#endregion //Protected

		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
		private bool NeedRedrawFrame()
		{
			// A themed label has BorderStyle None and draws its border box in OnPaint, so the
			// default non-client painting is left to run.
			if (useTheme)
				return false;

			if (!visualStyleRenderer.CanDrawBorder(this))
				return false;

			if (BorderStyle == BorderStyle.None || useTheme)
				return true;

			IntPtr hdc = Win32.GetWindowDC(this.Handle);
			try
			{
				// The origin is 0,0 because GetWindowDC gives a device context for the whole
				// window, including the non-client frame.
				Rectangle screenRectangle = new Rectangle(
					0, 0, nonClientArea.Width, nonClientArea.Height);
				using (Graphics g = Graphics.FromHdc(hdc))
				{
					visualStyleRenderer.DrawBorder(this, g, screenRectangle);
				}
			}
			finally
			{
				Win32.ReleaseDC(Handle, hdc);
			}
			return true;
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			// Inside a FlowLayoutPanel the base measurement is used unchanged, with no text,
			// border or theme additions.
			if (Parent != null && Parent is FlowLayoutPanel)
			{
				return base.GetPreferredSize(proposedSize);
			}

			Size result = new Size();
	
			Size baseSize = base.GetPreferredSize(proposedSize);
			if (IsHandleCreated)
			{
				SizeF textSize = new SizeF();
				IntPtr hdc = Win32.GetWindowDC(this.Handle);
				try
				{
					using(Graphics graphics = Graphics.FromHdc(hdc))
					{
						// Text is measured with GDI+ or GDI to match the renderer chosen by
						// UseCompatibleTextRendering, so the measured size matches the drawn text.
						if (this.UseCompatibleTextRendering)
#pragma warning disable 0618
							textSize = graphics.MeasureString(Text, Font);
#pragma warning restore 0618
						else
							textSize = TextRenderer.MeasureText(Text, Font);
					}
				}
				finally
				{
					Win32.ReleaseDC(this.Handle, hdc);
				}

				// Each dimension is the larger of the measured text plus padding plus theme
				// border, and the base preferred size. For example, text 40.2 x 13 with Padding 1
				// gives 41 + 2 = 43 wide, if that exceeds the base width.
				result.Height = Math.Max((int)Math.Ceiling(textSize.Height) + Padding.Vertical + labelBorder.Vertical, baseSize.Height);
				result.Width = Math.Max((int)Math.Ceiling(textSize.Width) + Padding.Horizontal + labelBorder.Horizontal, baseSize.Width);

				// The frame from QueryBorderSize is added on both sides. Fixed3D under the System
				// style turns 43 x 15 into 47 x 19.
				Size border = QueryBorderSize();
				result.Height += border.Height * 2;
				result.Width += border.Width * 2;
			}
			else
			{
				// Before a handle exists there is no device context to measure with, so the base
				// size is returned.
				result = baseSize;
			}
			return result;
		}

		internal void AdjustSize()
		{
			if (AutoSize)
				Size = PreferredSize;
		}

		internal virtual TextFormatFlags CreateTextFormatFlags(Size constrainingSize)
		{
			TextFormatFlags flags = Util.CreateTextFormatFlags(this, TextAlign, AutoEllipsis, UseMnemonic, ShowKeyboardCuesInternal);

			// Word breaking is dropped when the text fits on one line within the constraint, so
			// single-line text is not wrapped by the TextBoxControl rules.
			if (!Util.TextRequiresWordBreak(Text, Font, constrainingSize, flags))
				flags &= ~(TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);
			return flags;
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			if (useTheme)
			{
				if (Parent != null)
				{
					// This paints the parent's background and content under the label, translated
					// by the label's position, so the themed box is drawn over what the parent
					// shows there. The container keeps the translation from leaking into the
					// renderer's drawing.
					GraphicsContainer state = e.Graphics.BeginContainer();
					e.Graphics.TranslateTransform(-Left, -Top);

					Rectangle rect = e.ClipRectangle;
					rect.Offset(Left, Top);
					PaintEventArgs eargs = new PaintEventArgs(e.Graphics, rect);

					InvokePaintBackground(Parent, eargs);
					InvokePaint(Parent, eargs);
					e.Graphics.EndContainer(state);
				}

				((C1LabelThemeRenderer)visualStyleRenderer).DrawThemedLabelBox(this, e.Graphics);
				visualStyleRenderer.DrawThemedText(this, e.Graphics);
			}
			else
				base.OnPaint(e);
		}

		#region DataBinding support

		internal void InvalidateNc()
		{
			Invalidate();
			// The parent's area under the control is invalidated with its children, so the frame
			// in the non-client area is repainted too.
			if (Parent != null)
				Parent.Invalidate(Bounds, true);
		}

		internal IVisualStyleRenderer VisualStyleRenderer
		{
			get { return visualStyleRenderer; }
		}

		void ISupportInitialize.BeginInit()
		{
			isInitializing = true;
			((ISupportInitialize)maskInfo).BeginInit();
		}

		void ISupportInitialize.EndInit()
		{
			// RecreateCultureInfo calls UpdateText while isInitializing is still true, where it
			// has no effect. The text is formatted only after the flag is cleared below.
			RecreateCultureInfo();
			((ISupportInitialize)maskInfo).EndInit();
			isInitializing = false;
			// In the designer, a label whose text is not detached shows its Name in place of a
			// formatted value.
			if (this.DesignMode && !textDetached)
				base.Text = this.Name;
			UpdateText();
		}

		/// <summary>
		/// This is the constructor variant, which raises no CultureInfoSetup event and does not
		/// format text.
		/// </summary>
		void CreateCultureInfo()
		{
			// 0 selects the current thread's culture and 127 the invariant culture. Any other
			// value is treated as a culture ID, and the user's regional settings apply when the
			// override flag is set.
			if (this.localCulture == 0)
				fi = CultureInfo.CurrentCulture;
			else if (this.localCulture == 127)
				fi = CultureInfo.InvariantCulture;
			else
				fi = new CultureInfo(this.localCulture, this.localUserCultureOverride);
		}

		void RecreateCultureInfo()
		{
			if (this.localCulture == 0)
				fi = CultureInfo.CurrentCulture;
			else if (this.localCulture == 127)
				fi = CultureInfo.InvariantCulture;
			else
				fi = new CultureInfo(this.localCulture, this.localUserCultureOverride);
			
			OnCultureInfoSetup(new CultureInfoSetupEventArgs(fi));
			if (maskInfo != null)
				maskInfo.UpdateContent();

			UpdateText();
		}

		void UpdateText()
		{
			// Text is written only outside initialization and design mode, and only while
			// TextDetached is false. Formatting uses the value converted to local time with the
			// current thread's calendar.
			if (!isInitializing && !textDetached && !this.DesignMode)
				base.Text = formatInfo.Format(Util.ToLocalTime(localValue, localCurrentTimeZone, localGMTOffset, localDaylightTimeAdjustment, System.Threading.Thread.CurrentThread.CurrentCulture.Calendar));
		}

		private void AddDataBinding(object value, string newField)
		{
			// Only one Value binding exists at a time. A new binding is added only for a non-null
			// source and a non-empty field; otherwise only the source is stored.
			Binding b = DataBindings["Value"];
			if (b != null)
				DataBindings.Remove(b);

			if (!Util.IsObjectDbNull(value) && !Util.IsStringEmpty(newField))
				DataBindings.Add(new Binding("Value", value, newField)); 
			else
				dataSource = value;
		}

		private void DataBindings_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			// A binding on Text means text is supplied independently of Value, so the text is
			// detached automatically.
			if (DataBindings["Text"] != null) 
				TextDetached = true;

			Binding b = DataBindings["Value"];
			if (b != null)
			{
				// A change to some other binding while a Value binding exists is ignored, so the
				// stored source and field are not refreshed for it.
				if (e.Element != null)
					if (!e.Element.Equals(b))
						return;

				// In design mode a bound label ignores non-null Value assignments, so the designer
				// cannot overwrite the bound value.
				fieldDescriptor = null;
				isDesignerGridDataType = this.DesignMode;
				dataSource = b.DataSource;
				localDataField = b.BindingMemberInfo.BindingMember;
				if (this.DesignMode && b.BindingManagerBase != null)
				{
					SetFormatInfo();
					if (FieldDescriptor != null)
					{
						// If the current value cannot be converted to the field's type, the value
						// is cleared first. The DataType setter skips conversion for DBNull, so
						// the second attempt only switches the type.
						try
						{
							DataType = FieldDescriptor.PropertyType;
						}
						catch (Exception)
						{
							Value = DBNull.Value;
							DataType = FieldDescriptor.PropertyType;
						}
					}
				}
			}
			else 
			{
				fieldDescriptor = null;
				isDesignerGridDataType = false;
				localDataField = "";
			}
		}

		private object FormatBindingValue(object val)
		{
			// Handlers may replace e.Value. The desired type passed to them is the current
			// DataType.
			ConvertEventArgs cevent = new ConvertEventArgs(val, DataType);
			OnBindingFormatting(cevent);
			return cevent.Value;
		}

		private object Parsing(object val)
		{
			return val;
		}

		private PropertyDescriptor FieldDescriptor 
		{
			get 
			{ 
				// The descriptor is cached once found until the Value binding changes. It stays
				// null while the Value binding has no CurrencyManager, and the lookup then runs again.
				if (fieldDescriptor == null) 
				{
					Binding b = DataBindings["Value"];
					CurrencyManager cm = b != null ? b.BindingManagerBase as CurrencyManager : null; 
					if (b != null && cm != null)
					{
						PropertyDescriptorCollection pdc = cm.GetItemProperties();
						fieldDescriptor = pdc[b.BindingMemberInfo.BindingField];
					} 
				}
				return fieldDescriptor; 
			}
		}

		private void SetFormatInfo()
		{
		
			if (UseFieldStyle && FieldDescriptor != null)
			{
				IDictionary info = GetColumnInfo(FieldDescriptor);
				if (info != null)
				{
					// Field styles only fill in a format that has not been customized. An empty
					// column format leaves FormatType unchanged.
					if (!ShouldSerializeFormatInfo())
					{
						this.FormatInfo.CustomFormat = (string)info["Format"];
						if (this.FormatInfo.CustomFormat.Length > 0)
							this.FormatInfo.FormatType = FormatTypeEnum.CustomFormat;
					}
					// Column null text fills NullText only when it is empty. A null entry becomes
					// "" through the setter.
					if (NullText == null || NullText == String.Empty)
						NullText = (string)info["NullText"];
				}
			}
		}

		private IDictionary GetColumnInfo(PropertyDescriptor pd)
		{
			// The column info method is found by name on the descriptor's runtime type and used
			// only when it takes no parameters. Otherwise null is returned.
			MethodInfo mi = pd.GetType().GetMethod("C1DataGetColumnInfo");
			IDictionary res = null;
			if (mi != null && mi.GetParameters().Length == 0)
				res = mi.Invoke(pd, null) as IDictionary;
			return res;
		}

		#endregion

		#region Implement IGaldaZoControl

		int IGaldaZoControl.GetMaxLength()
		{
			// A label has no input length limit.
			return int.MaxValue;
		}
		CalendarType IGaldaZoControl.GetCalendarType()
		{
			return CalendarType.Default;
		}
		Calendar IGaldaZoControl.GetEditCalendar()
		{
			return this.CultureInfo.DateTimeFormat.Calendar;
		}
		Calendar IGaldaZoControl.GetDisplayCalendar()
		{
			return this.CultureInfo.DateTimeFormat.Calendar;
		}
		CultureInfo IGaldaZoControl.GetCultureInfo()
		{
			return this.CultureInfo;
		}

		bool IGaldaZoControl.GetCaseSensitive()
		{
			return this.CaseSensitive;
		}
		FormatTypeEnum IGaldaZoControl.GetFormatType()
		{
			return this.FormatType;
		}
		bool IGaldaZoControl.GetCopyWithLiterals()
		{
			return true;
		}
		TypeRestrictionEnum IGaldaZoControl.GetTypeRestriction()
		{
			return TypeRestrictionEnum.AnyType;
		}
		string IGaldaZoControl.GetNullText()
		{
			return this.NullText;
		}
		bool IGaldaZoControl.GetEmptyAsNull()
		{
			return this.EmptyAsNull;
		}
		string IGaldaZoControl.GetErrorMessage()
		{
			return "";
		}
		bool IGaldaZoControl.GetTrimStart()
		{
			return this.TrimStart;
		}
		bool IGaldaZoControl.GetTrimEnd()
		{
			return this.TrimEnd;
		}
		string IGaldaZoControl.GetCustomFormat()
		{
			return this.CustomFormat;
		}
		MaskInfo IGaldaZoControl.GetMaskInfo()
		{
			return MaskInfo;
		}
		bool IGaldaZoControl.IsEditMaskSerialized()
		{
			return false;
		}
		Type IGaldaZoControl.GetDataType()
		{
			return DataType;
		}

		string IGaldaZoControl.GetText()
		{
			return base.Text;
		}
		void IGaldaZoControl.SetText(string text, bool raiseTextChanged)
		{
			base.Text = text;
		}
		void IGaldaZoControl.InternalSetText(string text)
		{
			base.Text = text;
		}

		int IGaldaZoControl.GetSelStart()
		{
			return 0;
		}
		int IGaldaZoControl.GetSelLength()
		{
			return 0;
		}

		void IGaldaZoControl.Select(int start, int length)
		{
		}

		void IGaldaZoControl.SelectAll()
		{
		}

		void IGaldaZoControl.StoredValueChanged()
		{
			// Only ValueChanged is raised here. The text is not reformatted.
			OnValueChanged(new EventArgs());
		}

		System.Windows.Forms.ErrorProvider IGaldaZoControl.GetErrorProvider()
		{
			return this.ErrorProvider;
		}

		bool IGaldaZoControl.IsErrorState()
		{
			return false;
		}

		void IGaldaZoControl.TabToNextControl(bool forward, bool postpone)
		{
		}

		void IGaldaZoControl.Update()
		{
			UpdateText();
		}
		#endregion


		#region ICustomTypeDescriptor Members

		AttributeCollection System.ComponentModel.ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		string System.ComponentModel.ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);		
		}

		string System.ComponentModel.ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);		
		}

		TypeConverter System.ComponentModel.ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);		
		}

		EventDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);		
		}

		PropertyDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);		
		}

		object System.ComponentModel.ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);		
		}

		EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);		
		}

		EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);		
		}

		private PropertyDescriptorCollection WrapProperties(
			PropertyDescriptorCollection props)
		{
			// At run time the Value descriptor is wrapped so values coming from a binding pass
			// through BindingFormatting first. Values going back to the source are passed
			// unchanged by Parsing. Design mode sees the plain descriptors.
			if (this.DesignMode)
				return props;
			PropertyDescriptor[] res = new PropertyDescriptor[props.Count];
			for (int i = 0; i < props.Count; i++)
			{
				PropertyDescriptor pd = props[i];
				if (pd.Name == "Value")
					res[i] = new ValuePropertyDescriptor(pd, 
						new BindingValueChangeDelegate(FormatBindingValue),
						new BindingValueChangeDelegate(Parsing));
				else
					res[i] = pd;
			}

			return new PropertyDescriptorCollection(res);
		}
		PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties()
		{
			return WrapProperties(TypeDescriptor.GetProperties(this, true));		
		}

		PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return WrapProperties(TypeDescriptor.GetProperties(this, true));		
		}

		object System.ComponentModel.ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;	
		}

		#endregion


		#region IC1ThemeControl
		/// <summary>
		/// Gets the default root path.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal string DefaultThemeRootPath
		{
			get { return @"GaldaZo\C1Label\"; }
		}
		bool IC1ThemeControlEx.UseTheme
		{
			get { return useTheme; }
		}
		bool IC1ThemeControlEx.CanChangeProperty(string property)
		{
			if (!useTheme || isInternalChange)
				return true;

			// Font is locked only when the theme itself supplies a font for this root path.
			if (property == "Font" && themeProxy.HasValue(RootPath + "Font"))
				return false;

			// While a theme is active, a VisualStyle change is cancelled by throwing
			// CheckoutException.Canceled instead of returning false.
			if (property == "VisualStyle")
			{
				throw CheckoutException.Canceled;
			}

			// The properties listed here are driven by the theme, so they are locked while it is
			// active. Any other property may change.
			return Array.IndexOf<string>(new string[] {
				"Padding",
				"BackColor",
				"ForeColor",
				"BorderStyle"
			}, property) == -1;
		}
		C1ThemeProxy IC1ThemeControlEx.ThemeProxy
		{
			get { return themeProxy; }
		}
		string IC1ThemeControlEx2.RootPath
		{
			get { return RootPath; }
			set { RootPath = value; }
		}

		/// <summary>
		/// A null value means the default path. Keys are built by appending names such as "Font",
		/// so a custom path needs a trailing backslash, as the default has.
		/// </summary>
		internal string RootPath
		{
			get
			{
				if (_rootPath == null)
				{
					return DefaultThemeRootPath;
				}
				return _rootPath;
			}
			set
			{
				_rootPath = value;
			}
		}

		/// <summary>
		/// Handles the theme changed event of <see cref="C1.Win.C1Themes.C1ThemeController"/> component.
		/// </summary>
		/// <param name="theme">The <see cref="C1.Win.C1Themes.Theme"/> object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			if (theme == null)
			{
				themeProxy = null;
				useTheme = false;
				labelBorder = new Padding();
				AdjustPadding();
			}
			else
			{
				themeProxy = new C1ThemeProxy(theme);
				if (themeProxy.GetEnum<VisualStyle>(RootPath + "VisualStyle", VisualStyle.Custom) == VisualStyle.Custom)
				{
					// isInternalChange makes CanChangeProperty allow the Padding, Font, ForeColor,
					// BorderStyle and VisualStyle assignments below, which a theme otherwise
					// locks. It must be cleared again at the end.
					isInternalChange = true;

					VisualStyle = VisualStyle.Custom;

					// The border thickness comes from the Default or Disabled theme branch
					// according to Enabled at the time the theme is applied.
					if (Enabled)
						labelBorder = themeProxy.GetThickness(RootPath + "Default\\Border\\Thickness", new Padding());
					else
						labelBorder = themeProxy.GetThickness(RootPath + "Disabled\\Border\\Thickness", new Padding());

					Padding = themeProxy.GetThickness(RootPath + "Padding", Padding);
					
					AdjustPadding();

					if (themeProxy.HasValue(RootPath + "Font"))
						this.Font = themeProxy.GetFont(RootPath + "Font");

					if (themeProxy.HasValue(RootPath + "Default\\ForeColor"))
						this.ForeColor = themeProxy.GetColor(RootPath + "Default\\ForeColor");

					// The themed renderer draws its own border inside the client area, so the
					// window frame is removed. With BorderStyle None, QueryBorderSize reserves
					// nothing.
					BorderStyle = System.Windows.Forms.BorderStyle.None;

					useTheme = true;
					AdjustPadding();
					// ThemeDescriptor reads label.Font and label.ForeColor as fallbacks, so it is
					// built after the theme font and fore color have been applied above.
					visualStyleRenderer = new C1.Win.GaldaZo.C1LabelThemeRenderer(new ThemeDescriptor(themeProxy, this));
					isInternalChange = false;
				}
				else
				{
					useTheme = false;
					// A theme that names a non-Custom visual style is not drawn from theme keys.
					// The control falls back to a built-in style and drops the proxy.
					this.VisualStyle = VisualStyle.Office2010Blue;
					themeProxy = null;
				}

			}
			this.Invalidate();
			// OnBackColorChanged sets this flag on every BackColor change, including ones made
			// while the theme was applied, so it is cleared last.
			this.CustomBackColor = false;
		}
		#endregion 
	}
}
