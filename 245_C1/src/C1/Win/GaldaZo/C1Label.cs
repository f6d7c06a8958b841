/*
 * Shows a typed Value as read-only label text. Value is converted to DataType, adjusted for time
 * zone, and formatted through FormatInfo into base.Text, so Text itself throws on assignment
 * unless TextDetached, design mode or initialization allows it. DataSource and DataField keep at
 * most one "Value" entry in DataBindings, and OnDataBindingsChanged copies the binding's source,
 * member and design-time column style back into the fields. Painting, borders and theme queries go
 * through a renderer chosen by VisualStyleBaseStyle; ThemeChanged can instead install a
 * LabelRenderer with a ThemeStyle snapshot and set useTheme. The initializing flag holds back text
 * and culture updates between BeginInit and EndInit.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Util.Win;
using static C1.Util.Win.Win32;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;
using C1.Win.Themes.Shared;
using Microsoft.Win32;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// The control passes itself to MaskInfo and FormatInfo as their owner through the
	/// IInputBehavior interface. It implements ICustomTypeDescriptor so that, at run time, the
	/// Value property descriptor it reports can be wrapped with the binding conversion callbacks.
	/// </summary>
	[ToolboxBitmap(typeof(C1Label), "C1Label.png")]
	[Designer(typeof(C1LabelDesigner))]
	[C1Description("C1Label", "Represents a read-only data bound control that displays formatted data.")]
	[LicenseProvider(typeof(global::C1LicenseProvider))]
	[DefaultProperty("Value")]
	public class C1Label : System.Windows.Forms.Label, IInputBehavior, ICustomTypeDescriptor, ISupportInitialize, IVisualStyled, IC1ThemeControl, IRootPathHost, IThemeHost
	{
		/// <summary>
		/// The style the user chose. VisualStyleBaseStyle reads the renderer's own style, which can
		/// differ from this field.
		/// </summary>
		private VisualStyle visualStyle = VisualStyle.System;

		/// <summary>
		/// Replaced by the VisualStyleBaseStyle setter and by ThemeChanged, so any cached reference
		/// to it can go stale after a style or theme change.
		/// </summary>
		private global::IControlRenderer renderer;

		/// <summary>
		/// When its CanApply is true, the ambient value governs: VisualStyle and
		/// VisualStyleBaseStyle are not serialized and their Reset methods do nothing.
		/// </summary>
		private global::AmbientPropertyWatcher ambientWatcher;

		private MaskInfo maskInfo;

		private FormatInfo formatInfo;

		/// <summary>
		/// True while a Value binding exists in the designer. The Value setter then accepts only
		/// null or DBNull.
		/// </summary>
		private bool boundAtDesignTime;

		/// <summary>
		/// Cache for ValuePropertyDescriptor. It is cleared whenever the Value binding is added,
		/// replaced or removed.
		/// </summary>
		private PropertyDescriptor valueDescriptor;

		/// <summary>
		/// 0 selects CultureInfo.CurrentCulture, 127 selects InvariantCulture, and any other value
		/// is passed to the CultureInfo constructor as a culture ID.
		/// </summary>
		private int culture = 0;

		private CultureInfo cultureInfo;

		private FormatTypeEnum formatType;

		private bool emptyAsNull;

		private bool trimStart;

		private bool caseSensitive;

		private bool textDetached;

		/// <summary>
		/// Only hours and minutes are kept (see the GMTOffset setter).
		/// </summary>
		private TimeSpan gmtOffset;

		private object dataSource;

		private string dataField = "";

		private Type dataType = typeof(string);

		/// <summary>
		/// DBNull.Value stands for "no value". A null passed to the Value setter is also stored as
		/// DBNull.
		/// </summary>
		private object currentValue = System.DBNull.Value;

		/// <summary>
		/// Set when Value goes from a real value to null/DBNull. Cleared when a DataType change
		/// converts the current value.
		/// </summary>
		private object lastValueBeforeNull;

		private bool useFieldStyle = true;

		private bool userCultureOverride = true;

		private string customFormat = "";

		private string nullText = "";

		private bool trimEnd = true;

		private bool currentTimeZone = true;

		private DaylightTimeAdjustmentEnum daylightTimeAdjustment;

		private global::ErrorDisplayHelper errorHelper = new global::ErrorDisplayHelper();

		/// <summary>
		/// Starts true so that the constructor's work does not format text; the constructor clears
		/// it at the end, and BeginInit sets it again until EndInit.
		/// </summary>
		private bool initializing = true;

		private global::LabelProvider uiaProvider;

		/// <summary>
		/// The padding as the user set it. base.Padding holds this plus themeBorderThickness while
		/// a theme is in use.
		/// </summary>
		private Padding userPadding;

		/// <summary>
		/// True only inside ThemeChanged's themed branch, so that IThemeHost.CanChangeProperty lets
		/// the theme set properties it otherwise blocks.
		/// </summary>
		private bool applyingTheme;

		/// <summary>
		/// The window rectangle captured by HandleNcCalcSize before it is shrunk. PaintNonClient
		/// uses its width and height as the clip area.
		/// </summary>
		private Win32.RECT nonClientRect;

		/// <summary>
		/// Border thickness read from the theme. It is added to user padding and to the preferred
		/// size only while useTheme is true (padding) or non-zero (size).
		/// </summary>
		private Padding themeBorderThickness;

		private string themeRootPath;

		/// <summary>
		/// Set by OnForeColorChanged and cleared at the end of ThemeChanged.
		/// </summary>
		private bool foreColorChangedByUser = false;

		private Color borderColor = System.Drawing.SystemColors.WindowFrame;

		private bool backColorChangedByUser = false;

		/// <summary>
		/// True only after ThemeChanged installs a LabelRenderer. It switches OnPaint,
		/// PaintNonClient and ApplyPadding to their themed paths.
		/// </summary>
		private bool useTheme = false;

		private global::ThemeProxy themeProxy;

		/// <summary>
		/// Re-entry guard for the VisualStyle setter.
		/// </summary>
		private bool settingVisualStyle = false;

		/// <summary>
		/// The font last applied from a theme. ThemeChanged compares it with Font to decide whether
		/// Font still comes from the theme and may be reset.
		/// </summary>
		private Font themeFont;

		/// <summary>
		/// Raised on every VisualStyle assignment, including unchanged or re-entrant ones.
		/// </summary>
		internal event EventHandler VisualStyleChangedInternal;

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

		[C1Category("Appearance")]
		[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		public VisualStyle VisualStyle
		{
			get
			{
				return visualStyle;
			}
			set
			{
				// A nested assignment made while the renderer applies or removes a theme is
				// ignored here. Only the internal event below still fires.
				if (!settingVisualStyle && VisualStyle != value)
				{
					try
					{
						settingVisualStyle = true;
						// The field is set before VisualStyleBaseStyle runs, so that setter sees
						// visualStyle == value and raises no second VisualStyleChanged; the single
						// event comes from OnVisualStyleChanged below.
						visualStyle = value;
						// System removes the theme from the current renderer. Any other style
						// first swaps in a renderer for that style, so ApplyTheme runs on the new
						// renderer and not the old one.
						if (visualStyle == VisualStyle.System)
						{
							renderer.RemoveTheme(this);
						}
						else
						{
							VisualStyleBaseStyle = value;
							renderer.ApplyTheme(this);
						}
						OnVisualStyleChanged(EventArgs.Empty);
					}
					finally
					{
						settingVisualStyle = false;
					}
				}
				// Runs outside the guard, so listeners are notified even when nothing changed.
				RaiseVisualStyleChangedInternal();
			}
		}

		private void RaiseVisualStyleChangedInternal()
		{
			if (this.VisualStyleChangedInternal != null)
			{
				this.VisualStyleChangedInternal(this, new EventArgs());
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void ResetVisualStyle()
		{
			// Does nothing while the ambient value applies; otherwise it sets Custom and lets the
			// watcher refresh.
			if (!ambientWatcher.CanApply)
			{
				VisualStyle = VisualStyle.Custom;
				ambientWatcher.Refresh();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeVisualStyle()
		{
			// An ambient-supplied style is not written to designer code.
			if (ambientWatcher.CanApply)
			{
				return false;
			}
			return VisualStyle != VisualStyle.System;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public VisualStyle VisualStyleBaseStyle
		{
			get
			{
				// Reports the renderer's style rather than the visualStyle field.
				return renderer.ThemeVisualStyle;
			}
			set
			{
				// Getting a renderer for a different style drops useTheme. From then on, painting
				// and padding use the unthemed paths until a new theme is applied.
				if (renderer.ThemeVisualStyle != value)
				{
					useTheme = false;
					renderer = (global::IControlRenderer)global::ControlAppearance.GetRenderer(GetType(), value, null);
				}
				// Raises VisualStyleChanged when the base style is set directly to something other
				// than VisualStyle.
				if (visualStyle != value)
				{
					OnVisualStyleChanged(EventArgs.Empty);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void ResetVisualStyleBaseStyle()
		{
			if (!ambientWatcher.CanApply)
			{
				VisualStyleBaseStyle = VisualStyle.System;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeVisualStyleBaseStyle()
		{
			if (ambientWatcher.CanApply)
			{
				return false;
			}
			return VisualStyleBaseStyle != VisualStyle.System;
		}

		[DefaultValue(null)]
		public override BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
				if (base.BorderStyle != value)
				{
					base.BorderStyle = value;
					// If BorderStyle is a theme property and TryGetThemeValue returns false for
					// the new value, the control is switched to VisualStyle.Custom.
					if (renderer.IsThemeProperty("BorderStyle") && !renderer.TryGetThemeValue(this, "BorderStyle", value))
					{
						global::ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBorderStyle()
		{
			// Always true, so BorderStyle is written to designer code even when it equals the base
			// default.
			return true;
		}

		[C1Category("Appearance")]
		[C1Description("Common.BorderColor", "Gets or sets the border color of the control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		public Color BorderColor
		{
			get
			{
				// The getter takes the first that applies: the field when a non-System style's
				// TryGetThemeValue accepts it; the field when it differs from WindowFrame and the
				// theme does not accept it; otherwise the renderer's BorderColorValue.
				if (VisualStyle != VisualStyle.System && renderer.TryGetThemeValue(this, "BorderColor", borderColor))
				{
					return borderColor;
				}
				if (ShouldSerializeBorderColor())
				{
					return borderColor;
				}
				return renderer.BorderColorValue;
			}
			set
			{
				// A colour the theme does not accept turns the style into Custom. This check runs
				// even when the value is unchanged.
				if (renderer.IsThemeProperty("BorderColor") && !renderer.TryGetThemeValue(this, "BorderColor", value))
				{
					global::ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
				}
				if (value != borderColor)
				{
					borderColor = value;
					// The border colour decides whether GetBorderSize reserves 0, 1 or 2 pixels.
					// So either the size is recomputed, or the handle is recreated so the
					// non-client calculation in WndProc runs again; RefreshFrame then redraws the
					// frame.
					if (AutoSize)
					{
						UpdateAutoSize();
					}
					else
					{
						RecreateHandle();
					}
					RefreshFrame();
					OnBorderColorChanged(EventArgs.Empty);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBorderColor()
		{
			// A value the theme accepts is not serialized; otherwise only a colour other than
			// WindowFrame is.
			if (renderer.TryGetThemeValue(this, "BorderColor", borderColor))
			{
				return false;
			}
			return borderColor != System.Drawing.SystemColors.WindowFrame;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetBorderColor()
		{
			// The reset raises BorderColorChanged but does not resize, recreate the handle or
			// refresh the frame as the setter does.
			borderColor = System.Drawing.SystemColors.WindowFrame;
			OnBorderColorChanged(EventArgs.Empty);
		}

		[C1Description("C1Label.UseColumnStyles", "Indicates whether to honor the ColumnStyle properties defined on the C1ViewColumn object that this control is bound to.")]
		[C1Category("Format")]
		[DefaultValue(true)]
		public bool UseFieldStyle
		{
			get
			{
				return useFieldStyle;
			}
			set
			{
				if (useFieldStyle != value)
				{
					useFieldStyle = value;
					// Toggling re-reads the bound column's format and null text; turning it off
					// does not undo values already copied.
					ApplyFieldStyle();
				}
			}
		}

		[C1Category("Format")]
		[C1Description("C1Label.Culture", "The culture ID.")]
		[DefaultValue(0)]
		[TypeConverter(typeof(CultureConverter))]
		[Localizable(true)]
		public int Culture
		{
			get
			{
				return culture;
			}
			set
			{
				if (culture != value)
				{
					culture = value;
					// During initialization the ID is only stored; EndInit builds the CultureInfo.
					if (!initializing)
					{
						UpdateCultureInfo();
					}
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public string CultureName
		{
			get
			{
				return CultureConverter.CodeToString(culture);
			}
		}

		[C1Category("Format")]
		[C1Description("C1Label.UserCultureOverride", "If True, current user regional settings override the selected culture.")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool UserCultureOverride
		{
			get
			{
				return userCultureOverride;
			}
			set
			{
				if (userCultureOverride != value)
				{
					userCultureOverride = value;
					// The override flag only affects cultures built from an explicit ID, so 0 and
					// 127 need no rebuild.
					if (!initializing && culture != 0 && culture != 127)
					{
						UpdateCultureInfo();
					}
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public CultureInfo CultureInfo
		{
			get
			{
				// At run time this returns the field. In the designer it always returns
				// CurrentCulture, whatever Culture says.
				if (!DesignMode)
				{
					return cultureInfo;
				}
				return CultureInfo.CurrentCulture;
			}
		}

		[Localizable(true)]
		[C1Category("Format")]
		[C1Description("C1Label.FormatInfo", "Format used to display the value.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FormatInfo FormatInfo
		{
			get
			{
				return formatInfo;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeFormatInfo()
		{
			return global::TextHelper.HasSerializableProperties(formatInfo);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetFormatInfo()
		{
			formatInfo.Reset();
		}

		[Localizable(true)]
		[C1Category("Format")]
		[C1Description("C1Label.MaskInfo", "Edit mask settings.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MaskInfo MaskInfo
		{
			get
			{
				return maskInfo;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeMaskInfo()
		{
			return global::TextHelper.HasSerializableProperties(maskInfo);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetMaskInfo()
		{
			maskInfo.Reset();
		}

		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1Label.CaseSensitive", "True if string comparisons are case-sensitive; otherwise, False.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool CaseSensitive
		{
			get
			{
				return caseSensitive;
			}
			set
			{
				caseSensitive = value;
			}
		}

		[C1Category("Format")]
		[C1Description("C1Label.FormatType", "Enumeration value determining the formatting metod, including standard .NET format specifiers, custom and programmatic formatting.")]
		[TypeConverter(typeof(FormatTypeConverter))]
		[DefaultValue(FormatTypeEnum.DefaultFormat)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public FormatTypeEnum FormatType
		{
			get
			{
				return formatType;
			}
			set
			{
				formatType = value;
			}
		}

		[C1Category("Format")]
		[C1Description("C1Label.CustomFormat", "Custom format specifier used if FormatType = FormatTypeEnum.CustomFormat.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		[Localizable(true)]
		public string CustomFormat
		{
			get
			{
				return customFormat;
			}
			set
			{
				// Null is stored as "". Text is re-formatted at once here, while the NullText and
				// FormatType setters leave Text until the next UpdateText.
				customFormat = ((value != null) ? value : "");
				UpdateText();
			}
		}

		[C1Category("Format")]
		[C1Description("C1Label.NullText", "String representing a DbNull value.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		[Localizable(true)]
		public string NullText
		{
			get
			{
				return nullText;
			}
			set
			{
				nullText = ((value != null) ? value : "");
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		[C1Category("Format")]
		[C1Description("C1Label.EmptyAsNull", "If True, empty strings are interpreted as null values (DbNull).")]
		public bool EmptyAsNull
		{
			get
			{
				return emptyAsNull;
			}
			set
			{
				emptyAsNull = value;
				UpdateText();
			}
		}

		[C1Category("Format")]
		[C1Description("C1Label.TrimStart", "If True, leading spaces are removed.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool TrimStart
		{
			get
			{
				return trimStart;
			}
			set
			{
				trimStart = value;
				UpdateText();
			}
		}

		[C1Category("Format")]
		[C1Description("C1Label.TrimEnd", "If True, trailing spaces are removed.")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Localizable(true)]
		public bool TrimEnd
		{
			get
			{
				return trimEnd;
			}
			set
			{
				trimEnd = value;
				UpdateText();
			}
		}

		[C1Category("Date-Time")]
		[C1Description("C1Label.CurrentTimeZone", "If True, the control`s stored Value is in current time zone; otherwise, the Value is adjusted to the time zone defined by the GMTOffset property.")]
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool CurrentTimeZone
		{
			get
			{
				return currentTimeZone;
			}
			set
			{
				currentTimeZone = value;
				UpdateText();
			}
		}

		[C1Category("Date-Time")]
		[C1Description("C1Label.GMTOffset", "The time zone of the Value property used if CurrentTimeZone = False.")]
		[TypeConverter(typeof(GMTOffsetPropertyConverter))]
		[MergableProperty(false)]
		[Localizable(true)]
		public TimeSpan GMTOffset
		{
			get
			{
				return gmtOffset;
			}
			set
			{
				// The Days, Seconds and smaller components are dropped. For example, 1.05:30:45
				// becomes 05:30:00.
				gmtOffset = new TimeSpan(value.Hours, value.Minutes, 0);
				UpdateText();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeGMTOffset()
		{
			// The offset is only written to designer code when CurrentTimeZone is false.
			return !currentTimeZone;
		}

		[C1Category("Date-Time")]
		[C1Description("C1Label.DaylightTimeAdjustment", "The value specified in the GMTOffset property can be advanced or set back due to daylight-saving time changes (used only if CurrentTimeZone = False).")]
		[TypeConverter(typeof(DaylightTimeAdjustmentPropertyConverter))]
		[MergableProperty(false)]
		[Localizable(true)]
		public DaylightTimeAdjustmentEnum DaylightTimeAdjustment
		{
			get
			{
				return daylightTimeAdjustment;
			}
			set
			{
				daylightTimeAdjustment = value;
				UpdateText();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeDaylightTimeAdjustment()
		{
			// The adjustment matters only when CurrentTimeZone is false, and None is not written.
			if (!currentTimeZone)
			{
				return DaylightTimeAdjustment != DaylightTimeAdjustmentEnum.None;
			}
			return false;
		}

		[C1Category("Data")]
		[C1Description("C1Label.Tag", "Gets or sets the object that contains data about the control.")]
		[DefaultValue("")]
		[Bindable(BindableSupport.No)]
		[TypeConverter(typeof(StringConverter))]
		[Localizable(true)]
		public new object Tag
		{
			get
			{
				return base.Tag;
			}
			set
			{
				base.Tag = value;
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1Label.ErrorProvider", "Gets or sets an ErrorProvider object used to indicate error state of the control.")]
		[TypeConverter(typeof(ErrorProviderConverter))]
		[DefaultValue(null)]
		public ErrorProvider ErrorProvider
		{
			get
			{
				return errorHelper.GetErrorProvider(this);
			}
			set
			{
				errorHelper.SetErrorProvider(value);
			}
		}

		[MergableProperty(false)]
		[Bindable(BindableSupport.No)]
		[TypeConverter(typeof(TextPropertyConverter))]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// Assignment passes through only during initialization, when detached, or in the
				// designer; otherwise it throws with the localized read-only message.
				if (initializing || textDetached || DesignMode)
				{
					base.Text = value;
					return;
				}
				throw new Exception(GaldaZoStrings.errTextPropertyIsReadonly);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeText()
		{
			// Only a detached, non-empty Text is serialized; otherwise Text is derived from Value.
			if (textDetached)
			{
				return !global::TextHelper.IsNullOrEmptyString(base.Text);
			}
			return false;
		}

		[DefaultValue(false)]
		[C1Category("Data")]
		[C1Description("C1Label.TextDetached", "Specifies whether the Value and Text properties can be set independently.")]
		[RefreshProperties(RefreshProperties.All)]
		public bool TextDetached
		{
			get
			{
				return textDetached;
			}
			set
			{
				bool flag = textDetached;
				textDetached = value;
				// On the change from detached to attached, the first binding whose property name
				// is exactly "Text" is removed, so a bound Text no longer competes with the
				// formatted value. Text is then rebuilt from Value.
				if (!textDetached && flag)
				{
					if (base.DataBindings["Text"] != null)
					{
						for (int i = 0; i < base.DataBindings.Count; i++)
						{
							if (string.Compare(base.DataBindings[i].PropertyName, "Text", false, CultureInfo.InvariantCulture) == 0)
							{
								base.DataBindings.RemoveAt(i);
								break;
							}
						}
					}
					UpdateText();
				}
			}
		}

		[DefaultValue(null)]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Data")]
		[C1Description("C1Label.DataSource", "The data source object to which the control is bound.")]
		[MergableProperty(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public object DataSource
		{
			get
			{
				return dataSource;
			}
			set
			{
				// SetValueBinding is tried with the current field. If it throws, the source is
				// kept without a binding and the field is cleared. A null source also clears the
				// field.
				if (!object.Equals(value, dataSource))
				{
					try
					{
						SetValueBinding(value, dataField);
						if (value == null)
						{
							dataField = "";
						}
					}
					catch (Exception)
					{
						dataSource = value;
						dataField = "";
					}
				}
			}
		}

		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
		[MergableProperty(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Data")]
		[C1Description("C1Label.DataField", "The field of the data source object to which the control is bound.")]
		public string DataField
		{
			get
			{
				return dataField;
			}
			set
			{
				// With no source, the field is only stored and used when DataSource is later set.
				if (dataSource == null)
				{
					dataField = value;
					return;
				}
				string text = dataField;
				try
				{
					// The old field is kept so that a failed rebind can restore the previous
					// binding. An exception from that restore is not caught.
					SetValueBinding(dataSource, value);
				}
				catch (Exception)
				{
					SetValueBinding(dataSource, text);
				}
			}
		}

		[DefaultValue(typeof(string))]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(DataTypeConverter))]
		[C1Description("C1Label.DataType", "Type of the Value property.")]
		[C1Category("Data")]
		public Type DataType
		{
			get
			{
				return dataType;
			}
			set
			{
				if (value != dataType)
				{
					// The current value is converted to the new type unless it is null/DBNull or
					// the new type is object. A conversion exception leaves DataType unchanged;
					// OnDataBindingsChanged relies on this by clearing Value and retrying.
					if (!global::TextHelper.IsNullOrDBNull(currentValue) && !value.Equals(typeof(object)))
					{
						currentValue = global::TextHelper.ConvertValue(currentValue, value, CultureInfo);
						lastValueBeforeNull = null;
					}
					dataType = value;
					OnDataTypeChanged(EventArgs.Empty);
					UpdateText();
				}
			}
		}

		[Browsable(false)]
		[C1Category("Data")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(false)]
		[C1Description("C1Label.ValueIsDbNull", "Gets or sets a value indicating whether the Value is DbNull.")]
		public bool ValueIsDbNull
		{
			get
			{
				return global::TextHelper.IsNullOrDBNull(currentValue);
			}
			set
			{
				if (value)
				{
					Value = System.DBNull.Value;
				}
			}
		}

		[C1Category("Data")]
		[TypeConverter(typeof(MultitypeValueConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("C1Label.Value", "Gets or sets the current DataType representation of the visual information contained in the control.")]
		[Bindable(BindableSupport.Yes)]
		[Localizable(true)]
		[Editor(typeof(MultitypeValueEditor), typeof(UITypeEditor))]
		public object Value
		{
			get
			{
				return currentValue;
			}
			set
			{
				// A design-time bound control takes only null/DBNull, so the designer does not
				// keep a sample value.
				if (boundAtDesignTime && !global::TextHelper.IsNullOrDBNull(value))
				{
					return;
				}
				// Equal values skip the conversion and ValueChanged, but Text is still rebuilt
				// below.
				if ((value == null && currentValue != null) || !value.Equals(currentValue))
				{
					if (!global::TextHelper.IsNullOrDBNull(value))
					{
						// A value whose runtime type is exactly DataType, or any value when
						// DataType is object, is stored as is. Other values, such as a string when
						// DataType is Int32, go through TextHelper.ConvertValue with CultureInfo.
						if (value.GetType().Equals(dataType) || dataType.Equals(typeof(object)))
						{
							currentValue = value;
						}
						else
						{
							currentValue = global::TextHelper.ConvertValue(value, dataType, CultureInfo);
						}
					}
					else
					{
						// Only a real value is remembered, so repeated null assignments keep the
						// last non-null value.
						if (!global::TextHelper.IsNullOrDBNull(currentValue))
						{
							lastValueBeforeNull = currentValue;
						}
						currentValue = System.DBNull.Value;
					}
					OnValueChanged(EventArgs.Empty);
				}
				UpdateText();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeValue()
		{
			// Only a non-null Value is written to designer code.
			return !global::TextHelper.IsNullOrDBNull(currentValue);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object LastValueBeforeNull
		{
			get
			{
				return lastValueBeforeNull;
			}
			set
			{
				lastValueBeforeNull = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new FlatStyle FlatStyle
		{
			get
			{
				return base.FlatStyle;
			}
			set
			{
				base.FlatStyle = value;
			}
		}

		[C1Category("Layout")]
		[C1Description("C1Label.Padding", "Specifies the padding within the control.")]
		[Localizable(true)]
		public new Padding Padding
		{
			get
			{
				return userPadding;
			}
			set
			{
				// The stored user value is combined with the theme thickness in ApplyPadding.
				userPadding = value;
				ApplyPadding();
			}
		}

		private void ApplyPadding()
		{
			// For example, user padding 2 on every side and a theme thickness of 1 give
			// base.Padding 3 on every side. Without a theme, base.Padding equals the user padding.
			Padding padding = userPadding;
			if (useTheme)
			{
				padding.Left += themeBorderThickness.Left;
				padding.Top += themeBorderThickness.Top;
				padding.Right += themeBorderThickness.Right;
				padding.Bottom += themeBorderThickness.Bottom;
			}
			// Assigning only on a difference avoids an extra layout pass when nothing changed.
			if (!base.Padding.Equals(padding))
			{
				base.Padding = padding;
			}
		}

		public override void ResetText()
		{
			// A detached Text resets like a plain label; otherwise resetting means reformatting
			// the current Value.
			if (textDetached)
			{
				base.ResetText();
			}
			else
			{
				UpdateText();
			}
		}

		[C1Category("Property Changed")]
		[C1Description("Common.BorderColorChanged", "Occurs when the BorderColor property has changed.")]
		public event EventHandler BorderColorChanged;

		[C1Category("Property Changed")]
		[C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		public event EventHandler VisualStyleChanged;

		[C1Category("Format")]
		[C1Description("C1Label.CultureInfoSetup", "CultureInfo can be set up (on startup) or has been changed.")]
		public event CultureInfoSetupEventHandler CultureInfoSetup;

		[C1Category("Format")]
		[C1Description("C1Label.FormatError", "Error occured while formatting the stored value.")]
		public event FormatErrorEventHandler FormatError;

		[C1Category("Format")]
		[C1Description("C1Label.Formatting", "Formatting the value programmatically.")]
		public event FormatEventHandler Formatting;

		[C1Category("Format")]
		[C1Description("C1Label.Formatted", "Occurs after the value has been formatted.")]
		public event FormatEventHandler Formatted;

		[C1Description("C1Label.DataTypeChanged", "Occurs when the DataType property changes.")]
		[C1Category("Property Changed")]
		public event EventHandler DataTypeChanged;

		[C1Category("Property Changed")]
		[C1Description("C1Label.ValueChanged", "Occurs when the Value changes.")]
		public event EventHandler ValueChanged;

		[C1Category("Data")]
		[C1Description("C1Label.BindingFormatting", "Occurs when Value is retrieved from the data source.")]
		public event ConvertEventHandler BindingFormatting;

		/// <summary>
		/// The renderer is created first because overrides such as OnForeColorChanged query it. The
		/// binding handler is attached before any binding can be added. InitCultureInfo runs before
		/// MaskInfo and FormatInfo exist, which is why it does not use UpdateCultureInfo.
		/// </summary>
		public C1Label()
			: base()
		{
			global::ComponentRegistry.m_a(typeof(C1Label));
			renderer = (global::IControlRenderer)global::ControlAppearance.GetRenderer(GetType(), VisualStyle.System, null);
			ambientWatcher = new global::AmbientPropertyWatcher(this, "VisualStyle");
			DataBindings.CollectionChanged += OnDataBindingsChanged;
			InitCultureInfo();
			maskInfo = new MaskInfo(this, true);
			formatInfo = new FormatInfo(this, FormatTargetEnum.ForDisplay, OnFormatError, OnFormatting, OnFormatted);
			gmtOffset = new TimeSpan(0L);
			initializing = false;
		}

		/// <summary>
		/// Same set-up as the public constructor, without the ComponentRegistry call.
		/// </summary>
		internal C1Label(bool isDropDown)
			: base()
		{
			renderer = (global::IControlRenderer)global::ControlAppearance.GetRenderer(GetType(), VisualStyle.System, null);
			ambientWatcher = new global::AmbientPropertyWatcher(this, "VisualStyle");
			DataBindings.CollectionChanged += OnDataBindingsChanged;
			InitCultureInfo();
			maskInfo = new MaskInfo(this, true);
			formatInfo = new FormatInfo(this, FormatTargetEnum.ForDisplay, OnFormatError, OnFormatting, OnFormatted);
			gmtOffset = new TimeSpan(0L);
			initializing = false;
		}

		protected override void Dispose(bool disposing)
		{
			// Releases the helper objects and unsubscribes the automation provider that
			// UiaProvider subscribed.
			if (disposing)
			{
				((IDisposable)formatInfo)?.Dispose();
				((IDisposable)maskInfo)?.Dispose();
				ambientWatcher?.Dispose();
				uiaProvider?.Unsubscribe();
			}
			base.Dispose(disposing);
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IRawElementProviderSimple UiaElement
		{
			get
			{
				return UiaProvider;
			}
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			// A fore colour the theme does not accept switches the style to Custom. The user flag
			// set here is cleared again at the end of ThemeChanged, after the theme has assigned
			// its own colour.
			if (renderer.IsThemeProperty("ForeColor") && !renderer.TryGetThemeValue(this, "ForeColor", ForeColor))
			{
				global::ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
			}
			ForeColorChangedByUser = true;
			base.OnForeColorChanged(e);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			// Same rule as OnForeColorChanged, applied to BackColor.
			if (renderer.IsThemeProperty("BackColor") && !renderer.TryGetThemeValue(this, "BackColor", BackColor))
			{
				global::ControlPropertyHelper.SetVisualStyle(this, VisualStyle.Custom);
			}
			BackColorChangedByUser = true;
			base.OnBackColorChanged(e);
		}

		protected virtual void OnBorderColorChanged(EventArgs e)
		{
			if (this.BorderColorChanged != null)
			{
				this.BorderColorChanged(this, e);
			}
		}

		protected virtual void OnFormatError(FormatErrorEventArgs e)
		{
			if (this.FormatError != null)
			{
				this.FormatError(this, e);
			}
		}

		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			if (this.VisualStyleChanged != null)
			{
				this.VisualStyleChanged(this, e);
			}
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			switch (m.Msg)
			{
			// The renderer gets this message only for a right-to-left control. When it reports the
			// message handled, the base window procedure is skipped.
			case 10:
				if (renderer.IsControlRightToLeft && renderer.ProcessControlMessage(this, ref m))
				{
					return;
				}
				break;
			// When PaintNonClient returns true it has drawn the frame or chosen to draw nothing,
			// so the result is zero and the base is skipped. False falls through to default
			// handling.
			case 133:
				if (PaintNonClient())
				{
					m.Result = IntPtr.Zero;
					return;
				}
				break;
			// Always handled here without calling the base, so the client rectangle is exactly the
			// one HandleNcCalcSize writes.
			case 131:
				HandleNcCalcSize(ref m);
				return;
			// An automation request with LParam equal to -25 gets this control's LabelProvider.
			// The designer and all other requests go to the base.
			case 61:
				if (m.LParam == (IntPtr)(-25) && !DesignMode)
				{
					m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, UiaElement);
					return;
				}
				break;
			}
			base.WndProc(ref m);
		}

		private void HandleNcCalcSize(ref Message m)
		{
			// The incoming rectangle is kept in nonClientRect before it is deflated by the border
			// size. It is written back into LParam, replacing the old structure.
			RECT rect = (nonClientRect = (RECT)m.GetLParam(typeof(RECT)));
			Size size = GetBorderSize();
			rect.Deflate(size.Width, size.Height);
			Marshal.StructureToPtr(rect, m.LParam, true);
		}

		/// <summary>
		/// Fixed3D with a visible colour and the System base style reserves 2 pixels. FixedSingle
		/// with a visible colour reserves 1. Everything else reserves 0, including Fixed3D under a
		/// non-System base style and any border with a Transparent or Empty colour.
		/// </summary>
		private Size GetBorderSize()
		{
			if (BorderStyle == BorderStyle.Fixed3D && BorderColor != Color.Transparent && BorderColor != Color.Empty && VisualStyleBaseStyle == VisualStyle.System)
			{
				return new Size(2, 2);
			}
			if (BorderStyle == BorderStyle.FixedSingle && BorderColor != Color.Transparent && BorderColor != Color.Empty)
			{
				return new Size(1, 1);
			}
			return new Size(0, 0);
		}

		protected virtual void OnCultureInfoSetup(CultureInfoSetupEventArgs e)
		{
			if (this.CultureInfoSetup != null)
			{
				this.CultureInfoSetup(this, e);
			}
		}

		protected virtual void OnFormatting(FormatEventArgs e)
		{
			if (this.Formatting != null)
			{
				this.Formatting(this, e);
			}
		}

		protected virtual void OnFormatted(FormatEventArgs e)
		{
			if (this.Formatted != null)
			{
				this.Formatted(this, e);
			}
		}

		protected virtual void OnDataTypeChanged(EventArgs e)
		{
			if (this.DataTypeChanged != null)
			{
				this.DataTypeChanged(this, e);
			}
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			if (this.ValueChanged != null)
			{
				this.ValueChanged(this, e);
			}
		}

		protected virtual void OnBindingFormatting(ConvertEventArgs e)
		{
			if (this.BindingFormatting != null)
			{
				this.BindingFormatting(this, e);
			}
		}

		internal bool ShowKeyboardCuesInternal
		{
			get
			{
				return base.ShowKeyboardCues;
			}
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Unrestricted = true)]
		private bool PaintNonClient()
		{
			// Themed controls leave the frame to default handling. Controls the renderer does not
			// report as hot also return false.
			if (useTheme)
			{
				return false;
			}
			if (!renderer.IsHotControl(this))
			{
				return false;
			}
			// With no border there is nothing to draw, but returning true still suppresses the
			// default non-client painting.
			if (BorderStyle == BorderStyle.None || useTheme)
			{
				return true;
			}
			// Draws on the window DC, whose origin is the window corner, clipped to the size
			// captured at the last non-client calculation. The DC is released even if painting
			// throws.
			IntPtr windowDC = C1.Util.Win.Win32.GetWindowDC(base.Handle);
			try
			{
				Rectangle clipRect = new Rectangle(0, 0, nonClientRect.Width, nonClientRect.Height);
				using (Graphics graphics = Graphics.FromHdc(windowDC))
				{
					renderer.PaintControl(this, graphics, clipRect);
				}
			}
			finally
			{
				C1.Util.Win.Win32.ReleaseDC(base.Handle, windowDC);
			}
			return true;
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			// Inside a FlowLayoutPanel, the base size is used unchanged.
			if (base.Parent != null && base.Parent is FlowLayoutPanel)
			{
				return base.GetPreferredSize(proposedSize);
			}
			System.Drawing.Size empty = System.Drawing.Size.Empty;
			System.Drawing.Size preferredSize = base.GetPreferredSize(proposedSize);
			// With a handle, the text is measured the same way it is drawn (GDI+ or TextRenderer).
			// Each dimension is at least the base preferred size, plus the border on both sides.
			// Example: text 40×13, user padding 2, no theme, base 30×15, FixedSingle gives
			// max(44,30)+2 = 46 by max(17,15)+2 = 19.
			if (base.IsHandleCreated)
			{
				System.Drawing.SizeF zero = System.Drawing.SizeF.Empty;
				IntPtr windowDC = C1.Util.Win.Win32.GetWindowDC(base.Handle);
				try
				{
					using (Graphics graphics = Graphics.FromHdc(windowDC))
					{
						if (UseCompatibleTextRendering)
						{
							zero = graphics.MeasureString(Text, Font);
						}
						else
						{
							zero = TextRenderer.MeasureText(Text, Font);
						}
					}
				}
				finally
				{
					C1.Util.Win.Win32.ReleaseDC(base.Handle, windowDC);
				}
				// Padding here is the user padding (the new property), so the theme thickness is
				// added separately rather than twice.
				empty.Height = System.Math.Max((int)System.Math.Ceiling(zero.Height) + Padding.Vertical + themeBorderThickness.Vertical, preferredSize.Height);
				empty.Width = System.Math.Max((int)System.Math.Ceiling(zero.Width) + Padding.Horizontal + themeBorderThickness.Horizontal, preferredSize.Width);
				System.Drawing.Size size = GetBorderSize();
				empty.Height += size.Height * 2;
				empty.Width += size.Width * 2;
			}
			else
			{
				empty = preferredSize;
			}
			return empty;
		}

		internal void UpdateAutoSize()
		{
			if (AutoSize)
			{
				base.Size = base.PreferredSize;
			}
		}

		internal virtual TextFormatFlags GetTextFormatFlags(Size size)
		{
			// Word breaking is removed when the text fits the given width, so single-line text is
			// laid out without wrapping.
			TextFormatFlags textFormatFlags = global::TextHelper.CreateTextBoxFormatFlags(this, base.TextAlign, base.AutoEllipsis, base.UseMnemonic, base.ShowKeyboardCues);
			if (!global::TextHelper.TextExceedsWidth(Text, Font, size, textFormatFlags))
			{
				textFormatFlags &= ~(TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak);
			}
			return textFormatFlags;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Without a theme, the standard label painting is used.
			if (!useTheme)
			{
				base.OnPaint(e);
			}
			else
			{
				if (base.Parent != null)
				{
					// The parent's background and paint are drawn into this control's area.
					// Shifting the graphics by the control's position and the clip by the same
					// amount makes the themed label appear over whatever the parent draws.
					GraphicsContainer container = e.Graphics.BeginContainer();
					e.Graphics.TranslateTransform(-base.Left, -base.Top);
					Rectangle clipRectangle = e.ClipRectangle;
					clipRectangle.Offset(base.Left, base.Top);
					PaintEventArgs paintEventArgs = new PaintEventArgs(e.Graphics, clipRectangle);
					InvokePaintBackground(base.Parent, paintEventArgs);
					InvokePaint(base.Parent, paintEventArgs);
					e.Graphics.EndContainer(container);
				}
				((global::LabelRenderer)renderer).PaintLabel2(this, e.Graphics);
				// The cast relies on renderer being the LabelRenderer that ThemeChanged installs
				// together with useTheme. VisualStyleBaseStyle clears useTheme whenever it swaps
				// the renderer.
				renderer.PaintLabel(this, e.Graphics);
			}
		}

		private void InitCultureInfo()
		{
			// Same selection as UpdateCultureInfo, but without the event, mask update or reformat,
			// since the constructor calls it before MaskInfo and FormatInfo exist.
			if (culture == 0)
			{
				cultureInfo = CultureInfo.CurrentCulture;
			}
			else if (culture == 127)
			{
				cultureInfo = CultureInfo.InvariantCulture;
			}
			else
			{
				cultureInfo = new CultureInfo(culture, userCultureOverride);
			}
		}

		private void UpdateCultureInfo()
		{
			if (culture == 0)
			{
				cultureInfo = CultureInfo.CurrentCulture;
			}
			else if (culture == 127)
			{
				cultureInfo = CultureInfo.InvariantCulture;
			}
			else
			{
				cultureInfo = new CultureInfo(culture, userCultureOverride);
			}
			// Order matters: handlers see the new culture first, then the edit mask is rebuilt,
			// and only then is Text reformatted with both.
			OnCultureInfoSetup(new CultureInfoSetupEventArgs(cultureInfo));
			if (maskInfo != null)
			{
				maskInfo.ReapplyEditMask();
			}
			UpdateText();
		}

		private void UpdateText()
		{
			// Text is rebuilt only after initialization, when attached, and outside the designer.
			// The value is first adjusted for CurrentTimeZone, GMTOffset and
			// DaylightTimeAdjustment using the calendar of the thread's current culture rather
			// than CultureInfo, and then formatted.
			if (!initializing && !textDetached && !DesignMode)
			{
				base.Text = formatInfo.Format(global::TextHelper.ToLocalTimeAdjusted(currentValue, currentTimeZone, gmtOffset, daylightTimeAdjustment, CultureInfo.CurrentCulture.Calendar));
			}
		}

		private void SetValueBinding(object src, string prop)
		{
			// The existing Value binding is always removed first, so at most one exists. Adding
			// the new binding raises CollectionChanged, and OnDataBindingsChanged then fills
			// dataSource and dataField; the callers catch exceptions thrown from here.
			System.Windows.Forms.Binding binding = base.DataBindings["Value"];
			if (binding != null)
			{
				base.DataBindings.Remove(binding);
			}
			if (!global::TextHelper.IsNullOrDBNull(src) && !global::TextHelper.IsNullOrEmptyString(prop))
			{
				base.DataBindings.Add(new System.Windows.Forms.Binding("Value", src, prop));
			}
			else
			{
				// With no usable source or member, only the source is stored and no binding is
				// created.
				dataSource = src;
			}
		}

		private void OnDataBindingsChanged(object sender, CollectionChangeEventArgs e)
		{
			// Any Text binding forces detached mode, so the binding can assign Text without
			// hitting the read-only exception.
			if (base.DataBindings["Text"] != null)
			{
				TextDetached = true;
			}
			System.Windows.Forms.Binding binding = base.DataBindings["Value"];
			if (binding != null)
			{
				// While a Value binding exists, events about other bindings do not touch the
				// stored source and field.
				if (e.Element != null && !e.Element.Equals(binding))
				{
					return;
				}
				valueDescriptor = null;
				boundAtDesignTime = DesignMode;
				dataSource = binding.DataSource;
				dataField = binding.BindingMemberInfo.BindingMember;
				// In the designer, the column's format, null text and property type are copied in.
				// If the current value cannot be converted to the column type, Value is cleared to
				// DBNull and the type change is retried, which then cannot fail on conversion.
				if (DesignMode && binding.BindingManagerBase != null)
				{
					ApplyFieldStyle();
					if (ValuePropertyDescriptor != null)
					{
						try
						{
							DataType = ValuePropertyDescriptor.PropertyType;
						}
						catch (Exception)
						{
							Value = System.DBNull.Value;
							DataType = ValuePropertyDescriptor.PropertyType;
						}
					}
				}
			}
			else
			{
				// With no Value binding, the cached descriptor and field are cleared; dataSource
				// is left as it was.
				valueDescriptor = null;
				boundAtDesignTime = false;
				dataField = "";
			}
		}

		private object FormatBoundValue(object val)
		{
			// BindingFormatting handlers may replace the value before it is handed on; the target
			// type offered to them is DataType.
			ConvertEventArgs convertEventArgs = new ConvertEventArgs(val, DataType);
			OnBindingFormatting(convertEventArgs);
			return convertEventArgs.Value;
		}

		private object ParseBoundValue(object val)
		{
			// Values travel back to the source unchanged.
			return val;
		}

		private PropertyDescriptor ValuePropertyDescriptor
		{
			get
			{
				// The descriptor is cached after the first successful lookup until the Value
				// binding changes.
				if (valueDescriptor == null)
				{
					// Only a CurrencyManager supplies item properties. For any other manager the
					// result stays null and is looked up again on the next access. The lookup uses
					// BindingField, the last part of the binding member.
					System.Windows.Forms.Binding binding = base.DataBindings["Value"];
					CurrencyManager currencyManager = (binding != null) ? (binding.BindingManagerBase as CurrencyManager) : null;
					if (binding != null && currencyManager != null)
					{
						PropertyDescriptorCollection itemProperties = currencyManager.GetItemProperties();
						valueDescriptor = itemProperties[binding.BindingMemberInfo.BindingField];
					}
				}
				return valueDescriptor;
			}
		}

		private void ApplyFieldStyle()
		{
			// The column's settings are copied only when the user has not set them. The format is
			// copied only if FormatInfo has nothing serializable, and a non-empty format also
			// switches FormatType to CustomFormat. NullText is filled only while empty.
			if (UseFieldStyle && ValuePropertyDescriptor != null)
			{
				IDictionary dictionary = GetColumnInfo(ValuePropertyDescriptor);
				if (dictionary != null)
				{
					if (!ShouldSerializeFormatInfo())
					{
						FormatInfo.CustomFormat = (string)dictionary["Format"];
						if (FormatInfo.CustomFormat.Length > 0)
						{
							FormatInfo.FormatType = FormatTypeEnum.CustomFormat;
						}
					}
					if (NullText == null || NullText == string.Empty)
					{
						NullText = (string)dictionary["NullText"];
					}
				}
			}
		}

		private IDictionary GetColumnInfo(PropertyDescriptor pd)
		{
			// A public parameterless method with this name is looked up on the descriptor's
			// runtime type by reflection. Descriptors without it, or with a result that is not an
			// IDictionary, give null.
			Type type = pd.GetType();
			MethodInfo method = type.GetMethod("C1DataGetColumnInfo");
			IDictionary result = null;
			if (method != null && method.GetParameters().Length == 0)
			{
				result = method.Invoke(pd, null) as IDictionary;
			}
			return result;
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			// noCustomTypeDesc: true makes TypeDescriptor skip this ICustomTypeDescriptor
			// implementation and so avoids recursing into it. Both overloads return the same
			// wrapped set.
			return WrapProperties(TypeDescriptor.GetProperties(this, noCustomTypeDesc: true));
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return WrapProperties(TypeDescriptor.GetProperties(this, noCustomTypeDesc: true));
		}

		private PropertyDescriptorCollection WrapProperties(PropertyDescriptorCollection Props)
		{
			// In the designer the plain descriptors are returned. At run time the Value descriptor
			// is replaced by a ConvertingPropertyDescriptor holding FormatBoundValue and
			// ParseBoundValue, and every other descriptor stays at the same index.
			if (DesignMode)
			{
				return Props;
			}
			PropertyDescriptor[] array = new PropertyDescriptor[Props.Count];
			for (int i = 0; i < Props.Count; i++)
			{
				System.ComponentModel.PropertyDescriptor propertyDescriptor = Props[i];
				if (propertyDescriptor.Name == "Value")
				{
					array[i] = new global::ConvertingPropertyDescriptor(propertyDescriptor, FormatBoundValue, ParseBoundValue);
				}
				else
				{
					array[i] = propertyDescriptor;
				}
			}
			return new PropertyDescriptorCollection(array);
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, noCustomTypeDesc: true);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, noCustomTypeDesc: true);
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, noCustomTypeDesc: true);
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, noCustomTypeDesc: true);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, noCustomTypeDesc: true);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, noCustomTypeDesc: true);
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, noCustomTypeDesc: true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, noCustomTypeDesc: true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, noCustomTypeDesc: true);
		}

		internal void RefreshFrame()
		{
			// Only after initialization, when visible and with a handle: SetWindowPos is called
			// with zero position and size and the flag value 567 on the existing window.
			if (!initializing && base.Visible && base.IsHandleCreated)
			{
				C1.Util.Win.Win32.SetWindowPos(base.Handle, IntPtr.Zero, 0, 0, 0, 0, 567u);
			}
		}

		internal global::IThemeAware ThemeRenderer
		{
			get
			{
				return renderer;
			}
		}

		public void BeginInit()
		{
			// Also starts MaskInfo's initialization, so both are held until EndInit.
			initializing = true;
			((ISupportInitialize)maskInfo).BeginInit();
		}

		public void EndInit()
		{
			// The culture is built while initializing is still true, so the UpdateText inside
			// UpdateCultureInfo is skipped. The flag is cleared only after MaskInfo ends its own
			// initialization, and then Text is rebuilt once. In the designer an attached control
			// shows its Name, although the final UpdateText does nothing there.
			UpdateCultureInfo();
			((ISupportInitialize)maskInfo).EndInit();
			initializing = false;
			if (DesignMode && !textDetached)
			{
				base.Text = base.Name;
			}
			UpdateText();
		}

		/// <summary>
		/// The IInputBehavior members below return fixed answers or forward to this control's
		/// properties, exactly as each body shows. The selection setters are empty, and
		/// ClearSelection only raises ValueChanged.
		/// </summary>
		int IInputBehavior.GetMaskLength()
		{
			return int.MaxValue;
		}

		CalendarType IInputBehavior.GetCalendarType()
		{
			return CalendarType.Default;
		}

		Calendar IInputBehavior.GetCalendar()
		{
			return CultureInfo.DateTimeFormat.Calendar;
		}

		Calendar IInputBehavior.GetDisplayCalendar()
		{
			return CultureInfo.DateTimeFormat.Calendar;
		}

		CultureInfo IInputBehavior.GetCulture()
		{
			return CultureInfo;
		}

		bool IInputBehavior.IsReadOnlyMode()
		{
			return CaseSensitive;
		}

		FormatTypeEnum IInputBehavior.GetFormatType()
		{
			return FormatType;
		}

		bool IInputBehavior.IsOverwriteMode()
		{
			return true;
		}

		TypeRestrictionEnum IInputBehavior.GetRestrictionType()
		{
			return TypeRestrictionEnum.AnyType;
		}

		string IInputBehavior.GetDisplayText()
		{
			return NullText;
		}

		bool IInputBehavior.IsAllowNull()
		{
			return EmptyAsNull;
		}

		string IInputBehavior.GetNullText()
		{
			return "";
		}

		bool IInputBehavior.IsMultiline()
		{
			return TrimStart;
		}

		bool IInputBehavior.IsSelectable()
		{
			return TrimEnd;
		}

		string IInputBehavior.GetEditText()
		{
			return CustomFormat;
		}

		MaskInfo IInputBehavior.GetMaskInfo()
		{
			return MaskInfo;
		}

		bool IInputBehavior.IsFocusable()
		{
			return false;
		}

		Type IInputBehavior.GetValueType()
		{
			return DataType;
		}

		string IInputBehavior.GetPromptText()
		{
			return base.Text;
		}

		void IInputBehavior.SetText(string value, bool fireTextChanged)
		{
			base.Text = value;
		}

		void IInputBehavior.SetDisplayText(string value)
		{
			base.Text = value;
		}

		int IInputBehavior.GetSelectionStart()
		{
			return 0;
		}

		int IInputBehavior.GetSelectionLength()
		{
			return 0;
		}

		void IInputBehavior.SetSelection(int start, int length)
		{
		}

		void IInputBehavior.SelectAll()
		{
		}

		void IInputBehavior.ClearSelection()
		{
			OnValueChanged(EventArgs.Empty);
		}

		System.Windows.Forms.ErrorProvider IInputBehavior.GetErrorProvider()
		{
			return ErrorProvider;
		}

		bool IInputBehavior.HasErrors()
		{
			return false;
		}

		void IInputBehavior.SetValidationState(bool valid, bool showError)
		{
		}

		void IInputBehavior.Validate()
		{
			// Validation of a label only rebuilds Text from Value.
			UpdateText();
		}

		void IVisualStyled.ResetVisualStyle()
		{
			ResetVisualStyle();
		}

		void IVisualStyled.ResetVisualStyleBaseStyle()
		{
			ResetVisualStyleBaseStyle();
		}

		bool IVisualStyled.ShouldSerializeVisualStyle()
		{
			return ShouldSerializeVisualStyle();
		}

		bool IVisualStyled.ShouldSerializeVisualStyleBaseStyle()
		{
			return ShouldSerializeVisualStyleBaseStyle();
		}

		internal global::LabelProvider UiaProvider
		{
			get
			{
				// The provider is created once, but Subscribe is called on every access, including
				// each automation request in WndProc.
				if (uiaProvider == null)
				{
					uiaProvider = new global::LabelProvider(this);
				}
				uiaProvider.Subscribe();
				return uiaProvider;
			}
		}

		protected internal string DefaultThemeRootPath
		{
			get
			{
				// Theme keys are read by appending names such as "Font" or
				// "Default\\Border\\Thickness" to this path, so it ends with a separator.
				return "GaldaZoLegacy\\C1Label\\";
			}
		}

		internal bool ForeColorChangedByUser
		{
			get
			{
				return foreColorChangedByUser;
			}
			set
			{
				foreColorChangedByUser = value;
			}
		}

		internal bool BackColorChangedByUser
		{
			get
			{
				return backColorChangedByUser;
			}
			set
			{
				backColorChangedByUser = value;
			}
		}

		bool IThemeHost.UseTheme
		{
			get
			{
				return useTheme;
			}
		}

		bool IThemeHost.CanChangeProperty(string propertyName)
		{
			// With no theme, or while ThemeChanged itself is applying one, every change is
			// allowed.
			if (!useTheme || applyingTheme)
			{
				return true;
			}
			// Font is blocked only when the theme defines a font under the root path.
			if (propertyName == "Font" && themeProxy.HasValue(ThemeRootPath + "Font"))
			{
				return false;
			}
			if (propertyName == "VisualStyle")
			{
				// Throwing CheckoutException.Canceled cancels a designer attempt to change
				// VisualStyle while a theme is in use.
				throw CheckoutException.Canceled;
			}
			// The four properties the theme supplies are blocked; all others are allowed.
			return Array.IndexOf(new string[4] { "Padding", "BackColor", "ForeColor", "BorderStyle" }, propertyName) == -1;
		}

		global::ThemeProxy IThemeHost.ThemeProxy
		{
			get
			{
				return themeProxy;
			}
		}

		string IRootPathHost.RootPath
		{
			get
			{
				return ThemeRootPath;
			}
			set
			{
				ThemeRootPath = value;
			}
		}

		internal string ThemeRootPath
		{
			get
			{
				if (themeRootPath == null)
				{
					return DefaultThemeRootPath;
				}
				return themeRootPath;
			}
			set
			{
				themeRootPath = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// Removing the theme resets Font only if it still equals the font the theme set, so a
			// font the user chose afterwards is kept.
			if (theme == null)
			{
				themeProxy = null;
				if (Font.Equals(themeFont))
				{
					ResetFont();
					themeFont = null;
				}
				useTheme = false;
				ResetThemeSettings();
			}
			else
			{
				themeProxy = new global::ThemeProxy(theme);
				// The themed branch runs only when the lookup of the "VisualStyle" key under the
				// root path yields System; any other result falls to the Office2010Blue branch
				// below. applyingTheme keeps CanChangeProperty from blocking the assignments that
				// follow.
				if (themeProxy.m_f<VisualStyle>(ThemeRootPath + "VisualStyle", VisualStyle.Custom) == VisualStyle.System)
				{
					applyingTheme = true;
					VisualStyle = VisualStyle.Custom;
					// The border thickness is chosen from the Default or Disabled entry by Enabled
					// at this moment only.
					if (Enabled)
					{
						themeBorderThickness = themeProxy.GetThickness(ThemeRootPath + "Default\\Border\\Thickness", default(Padding));
					}
					else
					{
						themeBorderThickness = themeProxy.GetThickness(ThemeRootPath + "Disabled\\Border\\Thickness", default(Padding));
					}
					// Without a theme Padding entry, the current user padding is kept.
					Padding = themeProxy.GetThickness(ThemeRootPath + "Padding", Padding);
					ApplyPadding();
					if (themeProxy.HasValue(ThemeRootPath + "Font"))
					{
						Font = (themeFont = themeProxy.GetFont(ThemeRootPath + "Font"));
					}
					else if (Font.Equals(themeFont))
					{
						ResetFont();
						themeFont = null;
					}
					if (themeProxy.HasValue(ThemeRootPath + "Default\\ForeColor"))
					{
						ForeColor = themeProxy.GetColor(ThemeRootPath + "Default\\ForeColor");
					}
					// The border is taken over by the theme, and useTheme is set before the
					// renderer is replaced, so the LabelRenderer cast in OnPaint always meets a
					// LabelRenderer here.
					BorderStyle = BorderStyle.None;
					useTheme = true;
					// ThemeStyle is built after Font and ForeColor are set above, so it takes the
					// themed values.
					renderer = new global::LabelRenderer(new ThemeStyle(themeProxy, this));
					applyingTheme = false;
				}
				else
				{
					// A theme whose style is not System is not applied as a theme; the control
					// falls back to a fixed built-in visual style.
					useTheme = false;
					VisualStyle = VisualStyle.Office2010Blue;
					themeProxy = null;
				}
			}
			Invalidate();
			// Cleared last, because the ForeColor assignment above went through OnForeColorChanged
			// and set the user flag.
			BackColorChangedByUser = false;
			ForeColorChangedByUser = false;
		}

		private void ResetThemeSettings()
		{
			// The thickness is zeroed before ApplyPadding, so base.Padding returns to the plain
			// user padding.
			themeBorderThickness = default(Padding);
			ApplyPadding();
			Font = DefaultFont;
			ForeColor = DefaultForeColor;
			ResetVisualStyle();
		}

		/// <summary>
		/// A snapshot of the theme's label settings taken when the theme is applied: font, corner
		/// value, default and disabled backgrounds, borders and text brushes, all read under the
		/// label's ThemeRootPath. It is handed to LabelRenderer and is not refreshed when the
		/// label's properties change later.
		/// </summary>
		internal class ThemeStyle
		{
			private Font font;

			private int corners;

			private global::BackgroundFill background;

			private global::BackgroundFill disabledBackground;

			private global::BoxStyle border;

			private global::BoxStyle disabledBorder;

			private Brush foreBrush;

			private Brush disabledForeBrush;

			internal ThemeStyle(global::ThemeProxy proxy, C1Label label)
			{
				string arg = label.ThemeRootPath;
				if (proxy.HasValue(arg + "Font"))
				{
					// The theme's font is used when present; otherwise the label's current font.
					Font = proxy.GetFont(arg + "Font");
				}
				else
				{
					Font = label.Font;
				}
				// Corners defaults to 0 when the theme has no entry.
				Corners = proxy.GetInt(arg + "Corners", 0);
				Background = new global::BackgroundFill();
				Background.p_a = global::BackgroundFill.m_g(proxy, arg + "Default\\Background");
				DisabledBackground = new global::BackgroundFill();
				DisabledBackground.p_a = global::BackgroundFill.m_g(proxy, arg + "Disabled\\Background");
				Border = new global::BoxStyle();
				Border.Load(proxy, arg + "Default\\Border");
				DisabledBorder = new global::BoxStyle();
				DisabledBorder.Load(proxy, arg + "Disabled\\Border");
				// Takes the label's ForeColor at construction, which ThemeChanged has already set
				// from the theme's Default\\ForeColor when that entry exists.
				ForeBrush = new SolidBrush(label.ForeColor);
				if (proxy.HasValue(arg + "Disabled\\ForeColor"))
				{
					DisabledForeBrush = new SolidBrush(proxy.GetColor(arg + "Disabled\\ForeColor"));
				}
				else
				{
					// Without a theme disabled colour, the system GrayText colour is used.
					DisabledForeBrush = new SolidBrush(System.Drawing.SystemColors.GrayText);
				}
			}

			public Font Font
			{
				get
				{
					return font;
				}
				set
				{
					font = value;
				}
			}

			public int Corners
			{
				get
				{
					return corners;
				}
				set
				{
					corners = value;
				}
			}

			public global::BackgroundFill Background
			{
				get
				{
					return background;
				}
				set
				{
					background = value;
				}
			}

			public global::BackgroundFill DisabledBackground
			{
				get
				{
					return disabledBackground;
				}
				set
				{
					disabledBackground = value;
				}
			}

			public global::BoxStyle Border
			{
				get
				{
					return border;
				}
				set
				{
					border = value;
				}
			}

			public global::BoxStyle DisabledBorder
			{
				get
				{
					return disabledBorder;
				}
				set
				{
					disabledBorder = value;
				}
			}

			/// <summary>
			/// Brushes are created in the constructor; this setter lets a caller swap them
			/// afterwards.
			/// </summary>
			public Brush ForeBrush
			{
				get
				{
					return foreBrush;
				}
				set
				{
					foreBrush = value;
				}
			}

			public Brush DisabledForeBrush
			{
				get
				{
					return disabledForeBrush;
				}
				set
				{
					disabledForeBrush = value;
				}
			}
		}
	}
}
