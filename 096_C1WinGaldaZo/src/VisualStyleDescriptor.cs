/*
 * Maps a control type and a VisualStyle to a renderer object, and supplies style-dependent colors
 * and month-calendar display settings. GetRenderer first reduces the requested type to one of the
 * base types registered in s_supportedTypes. It then returns a cached renderer or builds one for
 * the style family: the six Office 2007/2010 styles share the VsrOffice2007 renderers, while
 * System and Custom each have their own. Renderers built without a theme descriptor are told their
 * style and cached per (style, type) pair, and those built with a descriptor are configured with
 * it and returned uncached. Subclasses supply VisualStyle and tune the per-instance
 * MonthCalendarProps through AdjustMonthCalendarProps, which the base constructor calls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.GaldaZo
{
	internal abstract class VisualStyleDescriptor
	{
		#region IVisualStyleRenderer.GetRenderer
		/// <summary>
		/// Dictionary key for the renderer cache; as a struct without an Equals override it uses
		/// the default value-type equality, so two keys match when both the style and the
		/// normalized type are equal.
		/// </summary>
		struct RendererKey
		{
			private VisualStyle _visualStyle;
			private Type _targetType;
			public RendererKey(VisualStyle visualStyle, Type targetType)
			{
				_visualStyle = visualStyle;
				_targetType = targetType;
			}
		};
		/// <summary>
		/// Order matters: findSupportedType walks this list front to back and returns the first
		/// entry the type equals or derives from.
		/// </summary>
		static readonly List<Type> s_supportedTypes;
		private static Dictionary<RendererKey, IVisualStyleRenderer> s_rendererCache = new Dictionary<RendererKey, IVisualStyleRenderer>();

		static VisualStyleDescriptor()
		{
			s_supportedTypes = new List<Type>(8);
			s_supportedTypes.Add(typeof(C1DropDownControl));
			s_supportedTypes.Add(typeof(C1TextBox));
			s_supportedTypes.Add(typeof(C1Label));
			s_supportedTypes.Add(typeof(C1DbNavigator));
			s_supportedTypes.Add(typeof(C1Button));
			s_supportedTypes.Add(typeof(HighlightingToolBar));
			s_supportedTypes.Add(typeof(DateEditMonthCalendar));
			s_supportedTypes.Add(typeof(NumericEditCalculator));
			s_supportedTypes.Add(typeof(C1CheckBox));
			s_supportedTypes.Add(typeof(C1RangeSlider));
		}

		/// <summary>
		/// Returns the listed type itself or the first listed base of type, or null when none
		/// applies; for example, any subclass of C1Button maps to typeof(C1Button), so all such
		/// subclasses share one cached renderer per style.
		/// </summary>
		private static Type findSupportedType(Type type)
		{
			foreach (Type sptype in s_supportedTypes)
			{
				if (sptype == type || type.IsSubclassOf(sptype))
					return sptype;
			}
			return null;
		}

		public abstract VisualStyle VisualStyle { get; }

		/// <summary>
		/// Callers may pass any control subclass; only the normalized type and the style select the
		/// renderer class.
		/// </summary>
		public static IVisualStyleRenderer GetRenderer(Type targetType, VisualStyle visualStyle, ThemeDescriptor themeDescriptor = null)
		{
			IVisualStyleRenderer rend = null;
			targetType = findSupportedType(targetType);

			// The cache is consulted only when no theme descriptor is given, because
			// descriptor-configured renderers are never stored.
			if (themeDescriptor == null && s_rendererCache.TryGetValue(new RendererKey(visualStyle, targetType), out rend))
				return rend;
			
			lock(s_rendererCache)
			{
				// If targetType became null or the style matches no case in its branch, rend stays
				// null; on the no-descriptor path that null is cached and returned.
				if (targetType == typeof(C1DropDownControl))
				{
					switch (visualStyle)
					{
						case VisualStyle.Office2007Blue:
						case VisualStyle.Office2007Black:
						case VisualStyle.Office2007Silver:
						case VisualStyle.Office2010Blue:
						case VisualStyle.Office2010Black:
						case VisualStyle.Office2010Silver:
							rend = new VsrOffice2007.DropDownControl();
							break;
						case VisualStyle.System:
							rend = new VsrSystem.DropDownControl();
							break;
						case VisualStyle.Custom:
							rend = new VsrCustom.DropDownControl();
							break;
					}
				}
				else if (targetType == typeof(C1TextBox))
				{
					switch (visualStyle)
					{
						case VisualStyle.Office2007Blue:
						case VisualStyle.Office2007Black:
						case VisualStyle.Office2007Silver:
						case VisualStyle.Office2010Blue:
						case VisualStyle.Office2010Black:
						case VisualStyle.Office2010Silver:
							rend = new VsrOffice2007.TextBox();
							break;
						case VisualStyle.System:
							rend = new VsrSystem.TextBox();
							break;
						case VisualStyle.Custom:
							rend = new VsrCustom.TextBox();
							break;
					}
				}
				else if (targetType == typeof(C1Label))
				{
					switch (visualStyle)
					{
						case VisualStyle.Office2007Blue:
						case VisualStyle.Office2007Black:
						case VisualStyle.Office2007Silver:
						case VisualStyle.Office2010Blue:
						case VisualStyle.Office2010Black:
						case VisualStyle.Office2010Silver:
							rend = new VsrOffice2007.Label();
							break;
						case VisualStyle.System:
							rend = new VsrSystem.Label();
							break;
						case VisualStyle.Custom:
							rend = new VsrCustom.Label();
							break;
					}
				}
				else if (targetType == typeof(C1DbNavigator))
				{
					switch (visualStyle)
					{
						case VisualStyle.Office2007Blue:
						case VisualStyle.Office2007Black:
						case VisualStyle.Office2007Silver:
						case VisualStyle.Office2010Blue:
						case VisualStyle.Office2010Black:
						case VisualStyle.Office2010Silver:
							rend = new VsrOffice2007.DbNavigator();
							break;
						case VisualStyle.System:
							rend = new VsrSystem.DbNavigator();
							break;
						case VisualStyle.Custom:
							rend = new VsrCustom.DbNavigator();
							break;
					}
				}
				else if (targetType == typeof(C1Button))
				{
					switch (visualStyle)
					{
						case VisualStyle.Office2007Blue:
						case VisualStyle.Office2007Black:
						case VisualStyle.Office2007Silver:
						case VisualStyle.Office2010Blue:
						case VisualStyle.Office2010Black:
						case VisualStyle.Office2010Silver:
							rend = new VsrOffice2007.StyledButton();
							break;
						case VisualStyle.System:
							rend = new VsrSystem.StyledButton();
							break;
						case VisualStyle.Custom:
							rend = new VsrCustom.StyledButton();
							break;
					}
				}
				else if (targetType == typeof(HighlightingToolBar))
				{
					switch (visualStyle)
					{
						case VisualStyle.Office2007Blue:
						case VisualStyle.Office2007Black:
						case VisualStyle.Office2007Silver:
						case VisualStyle.Office2010Blue:
						case VisualStyle.Office2010Black:
						case VisualStyle.Office2010Silver:
							rend = new VsrOffice2007.Toolbar();
							break;
						case VisualStyle.System:
							rend = new VsrSystem.Toolbar();
							break;
						case VisualStyle.Custom:
							rend = new VsrCustom.Toolbar();
							break;
					}
				}
				else if (targetType == typeof(DateEditMonthCalendar))
				{
					switch (visualStyle)
					{
						case VisualStyle.Office2007Blue:
						case VisualStyle.Office2007Black:
						case VisualStyle.Office2007Silver:
						case VisualStyle.Office2010Blue:
						case VisualStyle.Office2010Black:
						case VisualStyle.Office2010Silver:
							rend = new VsrOffice2007.MonthCalendar();
							break;
						case VisualStyle.System:
							rend = new VsrSystem.MonthCalendar();
							break;
						case VisualStyle.Custom:
							rend = new VsrCustom.MonthCalendar();
							break;
					}
				}
				else if (targetType == typeof(NumericEditCalculator))
				{
					switch (visualStyle)
					{
						case VisualStyle.Office2007Blue:
						case VisualStyle.Office2007Black:
						case VisualStyle.Office2007Silver:
						case VisualStyle.Office2010Blue:
						case VisualStyle.Office2010Black:
						case VisualStyle.Office2010Silver:
							rend = new VsrOffice2007.Calculator();
							break;
						case VisualStyle.System:
							rend = new VsrSystem.Calculator();
							break;
						case VisualStyle.Custom:
							rend = new VsrCustom.Calculator();
							break;
					}
				}
				else if (targetType == typeof(C1CheckBox))
				{
					switch (visualStyle)
					{
						case VisualStyle.Office2007Blue:
						case VisualStyle.Office2007Black:
						case VisualStyle.Office2007Silver:
						case VisualStyle.Office2010Blue:
						case VisualStyle.Office2010Black:
						case VisualStyle.Office2010Silver:
							rend = new VsrOffice2007.CheckBox();
							break;
						case VisualStyle.System:
							rend = new VsrSystem.CheckBox();
							break;
						case VisualStyle.Custom:
							rend = new VsrCustom.CheckBox();
							break;
					}
				}
				else if (targetType == typeof(C1RangeSlider))
				{
					switch (visualStyle)
					{
						case VisualStyle.Office2007Blue:
						case VisualStyle.Office2007Black:
						case VisualStyle.Office2007Silver:
						case VisualStyle.Office2010Blue:
						case VisualStyle.Office2010Black:
						case VisualStyle.Office2010Silver:
							rend = new VsrOffice2007.RangeSlider();
							break;
						case VisualStyle.System:
							rend = new VsrSystem.RangeSlider();
							break;
						case VisualStyle.Custom:
							rend = new VsrCustom.RangeSlider();
							break;
					}
				}

				// With a descriptor the renderer is configured from it and not cached, so every
				// such call returns a new instance.
				if (themeDescriptor != null)
				{
					((VsrOffice2007.Base)rend).SetThemeDescriptor(themeDescriptor);
				}
				else
				{
					// The cache key includes the style, so Office2007Blue and Office2010Black each
					// get their own VsrOffice2007 instance, and SetVisualStyle tells that shared
					// renderer class which of the six styles it is serving.
					if (rend is VsrOffice2007.Base)
						(rend as VsrOffice2007.Base).SetVisualStyle(visualStyle);
					s_rendererCache[new RendererKey(visualStyle, targetType)] = rend;
				}
			}
			return rend;
		}
		#endregion

		/// <summary>
		/// _monthCalendarProps is created by its field initializer before this body runs, so the
		/// override never receives null; the override does run before any derived constructor body.
		/// </summary>
		public VisualStyleDescriptor()
		{
			AdjustMonthCalendarProps(_monthCalendarProps);
		}

		#region Misc
	    /// <summary>
	    /// True for exactly the six styles that select the VsrOffice2007 renderers in GetRenderer;
	    /// System, Custom and any other value give false.
	    /// </summary>
	    public static bool IsOffice2007Style(VisualStyle visualStyle)
		{
			switch (visualStyle)
			{
				case VisualStyle.Office2007Blue:
				case VisualStyle.Office2007Black:
				case VisualStyle.Office2007Silver:
                case VisualStyle.Office2010Blue:
                case VisualStyle.Office2010Black:
                case VisualStyle.Office2010Silver:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Each Office style has its own disabled color; any other style, including System and
		/// Custom, falls back to SystemColors.Control.
		/// </summary>
		internal static Color DefaultDisabledColor(VisualStyle visualStyle)
		{
			switch (visualStyle)
			{
				case VisualStyle.Office2007Blue:
					return SolidColor(0xeaf2fb);
				case VisualStyle.Office2007Silver:
					return SolidColor(0xe8eaec);
				case VisualStyle.Office2007Black:
					return SolidColor(0xe8e8e8);
                case VisualStyle.Office2010Blue:
                    return SolidColor(0xEAF2FF);
                case VisualStyle.Office2010Silver:
                    return SolidColor(0xE8EAEC);
                case VisualStyle.Office2010Black:
                    return SolidColor(0xE8E8E8);
            }
			return SystemColors.Control;
		}

		/// <summary>
		/// Color.FromArgb(int) reads the value as 0xAARRGGBB, so a 0xRRGGBB literal would otherwise
		/// carry alpha 0 and be fully transparent; the outer call keeps its RGB and forces alpha to
		/// 255.
		/// </summary>
		protected static Color SolidColor(int rgb)
		{
			return Color.FromArgb(255, Color.FromArgb(rgb));
		}

		protected Color TodoColor
		{
			get { return Color.DeepPink;}
		}
		#endregion

		abstract protected void AdjustMonthCalendarProps(MonthCalendarProps mcp);
		/// <summary>
		/// One settings object per descriptor; the property below hands out this same object, so
		/// any change made through it is seen by every later reader of this descriptor.
		/// </summary>
		MonthCalendarProps _monthCalendarProps = new MonthCalendarProps();
		public MonthCalendarProps MonthCalendarProperties
		{
			get {return _monthCalendarProps;}
		}
        /// <summary>
        /// A bag of public mutable fields holding calendar defaults; each instance creates its own
        /// three Font objects, and derived descriptors override values in AdjustMonthCalendarProps.
        /// </summary>
        public class MonthCalendarProps
        {
            // title font
            public Font TitleFont = new Font("Tahoma", 8);

            // day names font
            public Font DayNamesFont = new Font("Tahoma", 8);

            // days font
            public Font DaysFont = new Font("Tahoma", 8);

            // default values
            public Color Background = Color.Empty;
            public Color Foreground = System.Drawing.Color.Black;

            public Color TitleBackColor = Color.Empty;
            public Color TitleForeColor = Color.Black;

            // border color
            public Color LineColor = Color.Empty;

            // foreground color for other month days
            public Color OtherMonthForeground = SolidColor(0xb3b3b3);

            // selection color
            public Color SelectedBackground = SolidColor(0xfbc84f);
            public Color SelectedForeground = Color.Black;

            // default today border color
            public Color TodayBorder = SolidColor(0xbb5503);

            // arrows color
            public Color ArrowColor = Color.Empty;

            // day names color
            public Color DayNamesColor = Color.Black;

            // day name length
            public int DayNameLength = 1;

            // show arrows on the calendar caption or on the bottom

            public bool ArrowsOnCaption = true;

            // title height
            public int TitleHeight;
            public bool PageByOneMonth = false;
        }

		/// <summary>
		/// Mutates the shared settings object in place rather than replacing it, so callers holding
		/// MonthCalendarProperties see the new arrow color.
		/// </summary>
		internal void SetCalArrowColor(Color c)
		{
			this._monthCalendarProps.ArrowColor = c;
		}
	}

}
