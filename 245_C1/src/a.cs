/*
 * Maps control types and visual styles to shared renderer objects, and holds the appearance values
 * that a style supplies. A caller passes a control type to GetRenderer. FirstCache reduces that
 * type to one of the registered types, then GetRenderer builds the Office, System or Custom
 * renderer for that type and style and keeps it in a static cache for later calls. Each
 * ControlAppearance subclass fills its own AppearanceSettings instance from its constructor
 * through OnPopulateParams. SystemStyle fills it from the system colors and the default control
 * font and exposes one shared instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.GaldaZo;
using VisualStyle = C1.Win.GaldaZo.VisualStyle;

#region styles

/// <summary>
/// Holds the appearance settings of a control and provides the renderers for the visual styles.
/// </summary>
internal abstract class ControlAppearance
{
	#region types

	/// <summary>
	/// Cache key pairing a visual style with a registered control type; as a struct with no
	/// equality overrides, two keys match in the dictionary when both fields are equal under the
	/// default value-type comparison.
	/// </summary>
	private struct RendererKey
	{
		private readonly Type _type;
		private readonly VisualStyle _visualStyle;

		public RendererKey(VisualStyle visualStyle, Type type)
		{
			_visualStyle = visualStyle;
			_type = type;
		}
	}

	/// <summary>
	/// Mutable set of colors, fonts and border values; fields that an OnPopulateParams override
	/// leaves alone keep these defaults, so BackColor, InputBackColor, CaptionForeColor and
	/// BaseColor stay Color.Empty unless an override sets them.
	/// </summary>
	public class AppearanceSettings
	{
		public System.Drawing.Color BackColor = Color.Empty;
		public System.Drawing.Color ForeColor = Color.Black;
		public System.Drawing.Color InputBackColor = Color.Empty;
		public System.Drawing.Color InputForeColor = Color.Black;
		public System.Drawing.Font ButtonFont = new Font(@"Tahoma", 8f);
		public System.Drawing.Font InputFont = new Font(@"Tahoma", 8f);
		public System.Drawing.Font LabelFont = new Font(@"Tahoma", 8f);
		public System.Drawing.Color CaptionForeColor = Color.Empty;
		/// <summary>
		/// ToOpaqueColor forces full alpha, so these hex literals carry only the red, green and
		/// blue bytes.
		/// </summary>
		public System.Drawing.Color DisabledColor = ToOpaqueColor(0xB3B3B3);
		public System.Drawing.Color HoverColor = ToOpaqueColor(0xFBC84F);
		public System.Drawing.Color HighlightTextColor = Color.Black;
		public System.Drawing.Color HotTrackColor = ToOpaqueColor(0xBB5503);
		public System.Drawing.Color BaseColor = Color.Empty;
		public System.Drawing.Color BorderColor = Color.Black;
		public int BorderWidth = 1;
		public int Margin;
		public bool ShowBorder;
		public bool Transparent = true;
	}
	#endregion

	#region fields

	/// <summary>
	/// Registered control types in match order, filled once by the static constructor; FirstCache
	/// returns the first entry that matches, so a type that derives from or implements several
	/// entries maps to the earliest one.
	/// </summary>
	private static readonly List<Type> _tClasses = null;

	/// <summary>
	/// Renderer cache keyed by visual style and registered type; GetRenderer writes to it under a
	/// lock on this dictionary, and only for calls without a nested style.
	/// </summary>
	private static Dictionary<RendererKey, IThemeAware> _styles =
		new Dictionary<RendererKey, IThemeAware>();
	#endregion

	#region constructor

	/// <summary>
	/// Calls the subclass override before the subclass constructor body has run, so an override can
	/// rely on _styleData, which its field initializer has already created, but not on state that a
	/// derived constructor body sets.
	/// </summary>
	public ControlAppearance()
	{
		OnPopulateParams(_styleData);
	}

	/// <summary>
	/// The order of these additions is the order FirstCache tests in, so C1DropDownControl is tried
	/// before C1TextBox, and C1RangeSlider last.
	/// </summary>
	static ControlAppearance()
	{
		_tClasses = new List<Type>(8);
		_tClasses.Add(typeof (C1DropDownControl));
		_tClasses.Add(typeof (C1TextBox));
		_tClasses.Add(typeof (C1Label));
		_tClasses.Add(typeof (C1DbNavigator));
		_tClasses.Add(typeof (C1Button));
		_tClasses.Add(typeof (IToolBar));
		_tClasses.Add(typeof (DateEditMonthCalendar));
		_tClasses.Add(typeof(NumericEditCalculator));
		_tClasses.Add(typeof(C1CheckBox));
		_tClasses.Add(typeof(C1RangeSlider));
	}
	#endregion

	#region utilities

	/// <summary>
	/// Reduces any control type to the registered type it equals, derives from or implements,
	/// testing entries in list order; an unregistered type yields null, which matches none of
	/// GetRenderer's branches. For example, a class deriving from C1Button, and from no earlier
	/// entry, maps to typeof(C1Button).
	/// </summary>
	private static Type FirstCache(Type t)
	{
		foreach (Type type in _tClasses)
		{
			// GetInterfaces lets interface entries such as IToolBar match implementing classes,
			// which IsSubclassOf alone would not.
			if (t == type || t.IsSubclassOf(type) || t.GetInterfaces().Contains(type))
				return type;
		}

		return null;
	}
	#endregion

	#region abstract methods & properties

	/// <summary>
	/// Gets the <see cref="C1.Win.GaldaZo.VisualStyle"/> of this style.
	/// </summary>
	public abstract VisualStyle StyleVisualStyle { get; }
	/// <summary>
	/// Populates the style's parameters.
	/// </summary>
	/// <param name="styleData"><see cref="AppearanceSettings"/> for populating the style parameters.</param>
	protected abstract void OnPopulateParams(AppearanceSettings styleData);

	/// <summary>
	/// Created by its field initializer before the base constructor body runs, then filled by
	/// OnPopulateParams; Appearance hands out this same instance, so changes made through it or
	/// through SetBaseColor are seen by every holder.
	/// </summary>
	private readonly AppearanceSettings _styleData = new AppearanceSettings();

	#endregion

	#region overridable & base class

	/// <summary>
	/// Determines whether the visual style is one of the Office styles.
	/// </summary>
	public static bool IsOfficeStyle(VisualStyle type)
	{
		// Only the six Office 2007 and 2010 values count; System, Custom and any other value
		// return false.
		switch (type)
		{
			case VisualStyle.Office2007Blue:
			case VisualStyle.Office2007Silver:
			case VisualStyle.Office2007Black:
			case VisualStyle.Office2010Blue:
			case VisualStyle.Office2010Silver:
			case VisualStyle.Office2010Black:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Probes the color of the specifed theme.
	/// </summary>
	/// <param name="type"><see cref="T:VisualStyle"/>.</param>
	/// <returns>Returns the color of the specifed theme, <see cref="T:Color"/>.</returns>
	internal static Color GetStyleColor(VisualStyle type)
	{
		// The Silver pair and the Black pair return the same colors in both Office generations,
		// and only Blue differs between 2007 and 2010; non-Office styles fall back to
		// SystemColors.Control.
		switch (type)
		{
			case VisualStyle.Office2007Blue:
				return ToOpaqueColor(0xEAF2FB);
			case VisualStyle.Office2007Silver:
				return ToOpaqueColor(0xE8EAEC);
			case VisualStyle.Office2007Black:
				return ToOpaqueColor(0xE8E8E8);
			case VisualStyle.Office2010Blue:
				return ToOpaqueColor(0xEAF2FF);
			case VisualStyle.Office2010Silver:
				return ToOpaqueColor(0xE8EAEC);
			case VisualStyle.Office2010Black:
				return ToOpaqueColor(0xE8E8E8);
			default:
				return SystemColors.Control;
		}
	}

	/// <summary>
	/// Creates the opaque System.Drawing.Color.
	/// </summary>
	/// <param name="argb">The ARGB value of the new System.Drawing.Color structure.</param>
	/// <returns>The System.Drawing.Color that this method creates.</returns>
	protected static Color ToOpaqueColor(int argb)
	{
		// Color.FromArgb(int) takes the top byte as alpha, which a six-digit literal leaves at
		// zero; the outer call replaces it with 255. For example, 0xEAF2FB becomes alpha 255, red
		// 0xEA, green 0xF2, blue 0xFB.
		return Color.FromArgb(0xff, Color.FromArgb(argb));
	}

	/// <summary>
	/// Visual color that shouldn't be used by the style.
	/// </summary>
	protected Color PlaceholderColor
	{
		get { return Color.DeepPink; }
	}

	/// <summary>
	/// Gets the entire style's setting values.
	/// </summary>
	public AppearanceSettings Appearance
	{
		get { return _styleData; }
	}
	#endregion

	#region ** Internals

	/// <summary>
	/// Writes into the same settings object that Appearance returns.
	/// </summary>
	internal void SetBaseColor(Color color)
	{
		this._styleData.BaseColor = color;
	}
	#endregion

	#region static methods

	/// <summary>
	/// Returns a renderer for the control type and style, or null when the type is unregistered or
	/// its branch has no case for the style. Without a nested style, a cached renderer is returned
	/// at once; with one, a fresh renderer is built on every call. Example: typeof(C1Label) with
	/// Office2007Silver builds an OfficeLabelRenderer, applies Office2007Silver to it and stores it
	/// under that key, and the next identical call returns that same object.
	/// </summary>
	public static IThemeAware GetRenderer(Type type, VisualStyle visualStyle, VisualStyle2 nestedStyle = null)
	{
		IThemeAware style = null;
		type = FirstCache(type);
		// The lookup uses the mapped type, so all subclasses of one registered type share one
		// cached renderer per style.
		if (nestedStyle == null && _styles.TryGetValue(new RendererKey(visualStyle, type), out style))
			return style;

		// Each branch pairs a registered type with one Office renderer for all six Office styles,
		// one System renderer and one Custom renderer; any other style leaves style null.
		lock (_styles)
		{
			if(type == typeof(C1.Win.GaldaZo.C1DropDownControl))
			{
				switch(visualStyle)
				{
					case VisualStyle.Office2007Blue:
					case VisualStyle.Office2007Black:
					case VisualStyle.Office2007Silver:
					case VisualStyle.Office2010Blue:
					case VisualStyle.Office2010Black:
					case VisualStyle.Office2010Silver:
						style = new RendererBase.OfficeDropDownRenderer();
						break;
					case VisualStyle.System:
						style = new StyleHelper.SystemDropDownRenderer();
						break;
					case VisualStyle.Custom:
						style = new DefaultThemeRenderers.DropDownDefaults();
						break;
				}
			}
			else if(type == typeof(C1.Win.GaldaZo.C1TextBox))
			{
				switch(visualStyle)
				{
					case VisualStyle.Office2007Blue:
					case VisualStyle.Office2007Black:
					case VisualStyle.Office2007Silver:
					case VisualStyle.Office2010Blue:
					case VisualStyle.Office2010Black:
					case VisualStyle.Office2010Silver:
						style = new RendererBase.OfficeTextBoxRenderer();
						break;
					case VisualStyle.System:
						style = new StyleHelper.SystemTextBoxRenderer();
						break;
					case VisualStyle.Custom:
						style = new DefaultThemeRenderers.TextBoxDefaults();
						break;
				}
			}
			else if(type == typeof(C1.Win.GaldaZo.C1Label))
			{
				switch(visualStyle)
				{
					case VisualStyle.Office2007Blue:
					case VisualStyle.Office2007Black:
					case VisualStyle.Office2007Silver:
					case VisualStyle.Office2010Blue:
					case VisualStyle.Office2010Black:
					case VisualStyle.Office2010Silver:
						style = new RendererBase.OfficeLabelRenderer();
						break;
					case VisualStyle.System:
						style = new StyleHelper.SystemLabelRenderer();
						break;
					case VisualStyle.Custom:
						style = new DefaultThemeRenderers.ControlDefaults();
						break;
				}
			}
			else if(type == typeof(C1.Win.GaldaZo.C1DbNavigator))
			{
				switch(visualStyle)
				{
					case VisualStyle.Office2007Blue:
					case VisualStyle.Office2007Black:
					case VisualStyle.Office2007Silver:
					case VisualStyle.Office2010Blue:
					case VisualStyle.Office2010Black:
					case VisualStyle.Office2010Silver:
						style = new RendererBase.OfficeDbNavigatorRenderer();
						break;
					case VisualStyle.System:
						style = new StyleHelper.SystemDbNavigatorRenderer();
						break;
					case VisualStyle.Custom:
						style = new DefaultThemeRenderers.DbNavigatorDefaults();
						break;
				}
			}
			else if(type == typeof(C1.Win.GaldaZo.C1Button))
			{
				switch(visualStyle)
				{
					case VisualStyle.Office2007Blue:
					case VisualStyle.Office2007Black:
					case VisualStyle.Office2007Silver:
					case VisualStyle.Office2010Blue:
					case VisualStyle.Office2010Black:
					case VisualStyle.Office2010Silver:
						style = new RendererBase.OfficeButtonRenderer();
						break;
					case VisualStyle.System:
						style = new StyleHelper.SystemButtonRenderer();
						break;
					case VisualStyle.Custom:
						style = new DefaultThemeRenderers.ImageButtonDefaults();
						break;
				}
			}
			else if(type == typeof(C1.Win.GaldaZo.IToolBar))
			{
				switch(visualStyle)
				{
					case VisualStyle.Office2007Blue:
					case VisualStyle.Office2007Black:
					case VisualStyle.Office2007Silver:
					case VisualStyle.Office2010Blue:
					case VisualStyle.Office2010Black:
					case VisualStyle.Office2010Silver:
						style = new RendererBase.OfficeToolBarRenderer();
						break;
					case VisualStyle.System:
						style = new StyleHelper.SystemToolBarRenderer();
						break;
					case VisualStyle.Custom:
						style = new DefaultThemeRenderers.ToolStripButtonDefaults();
						break;
				}
			}
			else if(type == typeof(C1.Win.GaldaZo.DateEditMonthCalendar))
			{
				switch(visualStyle)
				{
					case VisualStyle.Office2007Blue:
					case VisualStyle.Office2007Black:
					case VisualStyle.Office2007Silver:
					case VisualStyle.Office2010Blue:
					case VisualStyle.Office2010Black:
					case VisualStyle.Office2010Silver:
						style = new RendererBase.OfficeCalendarRenderer();
						break;
					case VisualStyle.System:
						style = new StyleHelper.SystemCalendarRenderer();
						break;
					case VisualStyle.Custom:
						style = new DefaultThemeRenderers.ImageRenderDefaults();
						break;
				}
			}
			else if(type == typeof(C1.Win.GaldaZo.NumericEditCalculator))
			{
				switch(visualStyle)
				{
					case VisualStyle.Office2007Blue:
					case VisualStyle.Office2007Black:
					case VisualStyle.Office2007Silver:
					case VisualStyle.Office2010Blue:
					case VisualStyle.Office2010Black:
					case VisualStyle.Office2010Silver:
						style = new RendererBase.OfficeCalculatorRenderer();
						break;
					case VisualStyle.System:
						style = new StyleHelper.SystemCalculatorRenderer();
						break;
					case VisualStyle.Custom:
						style = new DefaultThemeRenderers.CustomCalculatorRenderer();
						break;
				}
			}
			else if (type == typeof(C1.Win.GaldaZo.C1CheckBox))
			{
				switch(visualStyle)
				{
					case VisualStyle.Office2007Blue:
					case VisualStyle.Office2007Black:
					case VisualStyle.Office2007Silver:
					case VisualStyle.Office2010Blue:
					case VisualStyle.Office2010Black:
					case VisualStyle.Office2010Silver:
						style = new RendererBase.OfficeCheckBoxRenderer();
						break;
					case VisualStyle.System:
						style = new StyleHelper.SystemCheckBoxRenderer();
						break;
					case VisualStyle.Custom:
						style = new DefaultThemeRenderers.CheckBoxDefaults();
						break;
				}
			}
			else if(type == typeof(C1.Win.GaldaZo.C1RangeSlider))
			{
				switch(visualStyle)
				{
					case VisualStyle.Office2007Blue:
					case VisualStyle.Office2007Black:
					case VisualStyle.Office2007Silver:
					case VisualStyle.Office2010Blue:
					case VisualStyle.Office2010Black:
					case VisualStyle.Office2010Silver:
						style = new RendererBase.OfficeRangeSliderRenderer();
						break;
					case VisualStyle.System:
						style = new StyleHelper.SystemRangeSliderRenderer();
						break;
					case VisualStyle.Custom:
						style = new DefaultThemeRenderers.RangeSliderDefaults();
						break;
				}
			}
			// A nested style is applied through ApplyParentStyle, and the cast requires the built
			// renderer to derive from OfficeRendererBase. Without a nested style, only renderers
			// of that base get ApplyVisualStyle, and System and Custom renderers are stored as
			// built.
			if(nestedStyle != null)
			{
				((RendererBase.OfficeRendererBase)style).ApplyParentStyle(nestedStyle);
			}
			else if(style is RendererBase.OfficeRendererBase)
			{
				((RendererBase.OfficeRendererBase)style).ApplyVisualStyle(visualStyle);
			}

			// Renderers tailored by a nested style stay out of the cache, since the key holds only
			// the visual style and type; a null result for an unsupported combination is cached
			// like any other.
			if (nestedStyle == null)
			{
				_styles[new RendererKey(visualStyle, type)] = style;
			}
		}

		return style;
	}
	#endregion
}

#endregion

#region systemstyle

/// <summary>
/// Style for VisualStyle.System that takes every color from SystemColors and every font from
/// Control.DefaultFont.
/// </summary>
internal class SystemStyle : ControlAppearance
{
	public SystemStyle()
		: base()
	{
	}

	public override VisualStyle StyleVisualStyle
	{
		get { return VisualStyle.System; }
	}
	/// <summary>
	/// Overwrites every settings field: borders are shown at width 2 instead of the default 1,
	/// Margin is set to zero, and Transparent is turned off where the default leaves it on.
	/// </summary>
	protected override void OnPopulateParams(AppearanceSettings styleData)
	{
		styleData.BackColor = SystemColors.Window;
		styleData.ForeColor = SystemColors.WindowText;
		styleData.InputBackColor = SystemColors.Window;
		styleData.InputForeColor = SystemColors.WindowText;
		styleData.InputFont = Control.DefaultFont;
		styleData.LabelFont = Control.DefaultFont;
		styleData.ButtonFont = Control.DefaultFont;
		styleData.CaptionForeColor = SystemColors.WindowText;
		styleData.DisabledColor = SystemColors.GrayText;
		styleData.HoverColor = SystemColors.Highlight;
		styleData.HighlightTextColor = SystemColors.HighlightText;
		styleData.HotTrackColor = SystemColors.HotTrack;
		styleData.BaseColor = SystemColors.WindowText;
		styleData.BorderColor = SystemColors.WindowText;
		styleData.BorderWidth = 2;
		styleData.Margin = 0;
		styleData.Transparent = false;
		styleData.ShowBorder = true;
	}

	/// <summary>
	/// Shared instance built during type initialization; the base constructor fills its settings
	/// once.
	/// </summary>
	public static readonly SystemStyle Instance = new SystemStyle();
}
#endregion
