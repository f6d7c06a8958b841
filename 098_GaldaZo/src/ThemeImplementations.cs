/*
 * Provides placeholder theme objects for the control theme interfaces of C1.Win.GaldaZo, nested in
 * one otherwise empty class. NoOpBaseTheme answers the core contract: it reports a Custom style,
 * renders nothing, rejects every value and lists no properties. Each derived class adds one
 * control interface whose members return neutral values and whose paint and event methods do
 * nothing. The drop-down theme extends the text-box theme and the check-box theme extends the
 * label theme. Only a few members do real work: the text box reports system colors, the navigator
 * paints a border, and the range slider returns fresh brushes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using C1.Win.GaldaZo;
using ButtonRenderer = C1.Win.GaldaZo.ButtonRenderer;

internal class ThemeImplementations
{
	public ThemeImplementations()
	{
	}

	#region NoOpBaseTheme
	/// <summary>
	/// Shared base for every no-op theme here; its members are public, so derived classes expose
	/// them directly.
	/// </summary>
	internal class NoOpBaseTheme : IThemeCore
	{
		public NoOpBaseTheme()
		{
		}

		#region properties

		#region Style specifics

		public VisualStyle VisualStyle
		{
			get
			{
				return VisualStyle.Custom;
			}
		}

		#endregion

		#endregion

		#region General

		/// <summary>
		/// Attach and detach keep no reference to the control, and the instance holds no state at
		/// all.
		/// </summary>
		public void OnAttach(Object cont)
		{
		}

		public void OnDetach(Object cont)
		{
		}

		/// <summary>
		/// Returns false for every element name, the arguments are not read.
		/// </summary>
		public bool CanRender(string element)
		{
			return false;
		}

		/// <summary>
		/// Returns false for any control, element and value.
		/// </summary>
		public bool ValidateValue(Object c, string element, object currentValue)
		{
			return false;
		}

		#endregion

		/// <summary>
		/// Returns null rather than an empty array, so a caller that enumerates it with foreach
		/// must check for null first or it throws.
		/// </summary>
		public string[] SupportedProperties
		{
			get
			{
				return null;
			}
		}

		#region serialization

		public void ThemeChanged()
		{
		}

		#endregion
	}
	#endregion

	#region NoOpTextBoxTheme

	/// <summary>
	/// The four ITextBoxTheme2 colors are explicit, so they are reachable only through that
	/// interface. They map to the system Window, WindowText, GrayText and WindowFrame colors and
	/// follow the user's system color settings.
	/// </summary>
	internal class NoOpTextBoxTheme : NoOpBaseTheme, ITextBoxTheme2
	{
		#region ITextBoxTheme2 Members

		Color ITextBoxTheme2.WindowColor
		{
			get { return SystemColors.Window; }
		}

		Color ITextBoxTheme2.WindowTextColor
		{
			get { return SystemColors.WindowText; }
		}

		Color ITextBoxTheme2.GrayTextColor
		{
			get { return SystemColors.GrayText; }
		}

		Color ITextBoxTheme2.FrameColor
		{
			get { return SystemColors.WindowFrame; }
		}

		/// <summary>
		/// Returns false for any text box, and the three color setters that follow discard their
		/// argument.
		/// </summary>
		public bool ShouldDrawBorder(C1TextBox textbox)
		{
			return false;
		}

		public void SetBorderColor(Color color)
		{
		}

		public void SetFocusColor(Color color)
		{
		}

		public void SetHoverColor(Color color)
		{
		}

		/// <summary>
		/// Painting and the mouse and focus hooks below are empty, and ProcessMessage returns false
		/// for every message, leaving m unchanged.
		/// </summary>
		public void PaintBackground(C1TextBox textbox, Graphics g, Rectangle bounds)
		{
		}

		public void OnMouseEnter(C1TextBox textbox)
		{
		}

		public void OnMouseLeave(C1TextBox textbox)
		{
		}

		public void OnGotFocus(C1TextBox textbox)
		{
		}

		public void OnLostFocus(C1TextBox textbox)
		{
		}

		public bool IsTransparent
		{
			get { return false; }
		}

		public bool ProcessMessage(C1TextBox textBox, ref Message m)
		{
			return false;
		}

		#endregion

		public NoOpTextBoxTheme()
		{
		}
	}

	#endregion

	#region NoOpDropDownTheme

	/// <summary>
	/// Inherits the text-box members and adds drop-down members that report a non-flat control with
	/// no arrow and an arrow width of 0. PaintDropDown draws nothing in any of the rectangles
	/// passed.
	/// </summary>
	internal class NoOpDropDownTheme : NoOpTextBoxTheme, IDropDownTheme
	{
		#region IDropDownTheme members
		
		public bool IsFlat
		{
			get
			{
				return false;
			}
		}

		public bool ShowsArrow
		{
			get
			{
				return false;
			}
		}

		public void PaintDropDown(
			C1DropDownControl c1dd, 
			Graphics g, 
			Rectangle clientRect, 
			Rectangle rectFromTopToBar, 
			Rectangle rectHorzBar, 
			Rectangle rectFromLeftToBar, 
			Rectangle rectFromBottomToBar)
		{
		}

		public int ArrowWidth
		{
			get
			{
				return 0;
			}
		}

		#endregion

		public NoOpDropDownTheme()
		{ }
	}

	#endregion

	#region NoOpDbNavigatorTheme
	internal class NoOpDbNavigatorTheme : NoOpBaseTheme, IDbNavigatorTheme
	{
		#region IDbNavigatorTheme Members

		/// <summary>
		/// Unlike the other no-op themes this one draws: it passes the navigator, its BorderStyle
		/// and its ThemeHelper to SystemRenderers.Navigator.PaintBorder. A null navigator throws
		/// NullReferenceException when BorderStyle is read.
		/// </summary>
		public void PaintNavigator(C1DbNavigator navigator)
		{
			SystemRenderers.Navigator.PaintBorder(navigator, navigator.BorderStyle, navigator.ThemeHelper);
		}

		/// <summary>
		/// Zero on all four sides, so items get no inset from this theme.
		/// </summary>
		public Padding ItemPadding
		{
			get
			{
				return new Padding(0, 0, 0, 0);
			}
		}

		#endregion

		public NoOpDbNavigatorTheme()
		{
		}
	}
	#endregion

	#region NoOpToolStripButtonTheme

	/// <summary>
	/// Reports the button as never pressed, paints nothing and gives an image offset of 0.
	/// </summary>
	internal class NoOpToolStripButtonTheme : NoOpBaseTheme, IToolStripButtonTheme
	{
		#region IToolStripButtonTheme members
			
		public bool IsPressed
		{
			get
			{
				return false;
			}
		}

		public void PaintButton(
			Graphics g, 
			ToolStripButton stb, 
			bool pressed, 
			bool focused)
		{
		}

		public int ImageOffset
		{
			get
			{
				return 0;
			}
		}

		#endregion members

		public NoOpToolStripButtonTheme()
		{
		}
	}

	#endregion

	#region NoOpLabelTheme
	/// <summary>
	/// ShadowColor is an explicit IBorderColorProvider member returning Color.Empty. The public
	/// members that follow disable the theme for every control, paint nothing and show no focus
	/// rectangle. They pass every message on by returning false.
	/// </summary>
	internal class NoOpLabelTheme : NoOpBaseTheme, IBorderColorProvider
	{
		#region IBorderColorProvider members

		Color IBorderColorProvider.ShadowColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public bool IsEnabledForControl(Control label)
		{
			return false;
		}

		public void PaintControl(Control label, Graphics graphics, Rectangle bounds)
		{
		}

		public bool ShowsFocusRect
		{
			get
			{
				return false;
			}
		}

		public bool ProcessControlMessage(Control label, ref Message m)
		{
			return false;
		}

		public void PaintLabel(C1Label lbl, Graphics graphics)
		{
		}
		#endregion

		public NoOpLabelTheme()
		{
		}
	}

	#endregion

	#region NoOpButtonTheme

	/// <summary>
	/// ButtonRenderer here is the C1.Win.GaldaZo type, through the alias at the top of the file,
	/// not the Windows Forms class.
	/// </summary>
	internal class NoOpButtonTheme : NoOpBaseTheme, ButtonRenderer
	{
		#region ButtonRenderer members

		public bool IsFocused
		{
			get
			{
				return false;
			}
		}

		public void PaintItem(
			Graphics graphics, 
			ButtonAppearance btn, 
			bool isRadioButton, 
			bool checkAlign)
		{
		}

		public void PaintImage(System.Drawing.Graphics g, System.Drawing.Image image,
			System.Drawing.Rectangle br, bool isChecked, 
			bool pressed, bool focus, bool hot,
			bool disabled)
		{
		}

		/// <summary>
		/// The one nonzero value in this class: IconSize reports 18, while both paint methods draw
		/// nothing.
		/// </summary>
		public int IconSize
		{
			get
			{
				return 18;
			}
		}

		#endregion

		public NoOpButtonTheme()
		{
		}
	}
	#endregion

	#region NoOpCheckBoxTheme
	/// <summary>
	/// Takes the label members from NoOpLabelTheme and adds a check box that is never indeterminate
	/// and paints nothing, whatever checkedState or checkRadioBtnStyle is passed.
	/// </summary>
	internal class NoOpCheckBoxTheme : NoOpLabelTheme, ICheckBoxTheme
	{
		#region ICheckBoxTheme members

		public bool IsIndeterminate
		{
			get
			{
				return false;
			}
		}

		public void PaintCheckBox(
			Graphics graphics, 
			ButtonAppearance btn, 
			bool useDimmed, 
			CheckState checkedState,
			ButtonRenderer checkRadioBtnStyle)
		{
		}

		#endregion

		public NoOpCheckBoxTheme()
		{
		}
	}
	#endregion

	#region NoOpTrackBarTheme
	internal class NoOpTrackBarTheme : NoOpBaseTheme, ITrackBarTheme
	{
		#region properties

		#region Style specifics

		/// <summary>
		/// Every ITrackBarTheme property in this region is explicit, reachable only through the
		/// interface; its colors are Color.Empty and its fonts are null.
		/// </summary>
		Color ITrackBarTheme.TrackColor
		{
			get
			{
				return Color.Empty;
			}
		}

		Color ITrackBarTheme.ThumbColor
		{
			get
			{
				return Color.Empty;
			}
		}

		Color ITrackBarTheme.TickColor
		{
			get
			{
				return Color.Empty;
			}
		}

		Color ITrackBarTheme.TickLabelColor
		{
			get
			{
				return Color.Empty;
			}
		}

		Font ITrackBarTheme.LabelFont
		{
			get
			{
				return null;
			}
		}

		Font ITrackBarTheme.ValueFont
		{
			get
			{
				return null;
			}
		}

		Font ITrackBarTheme.TitleFont
		{
			get
			{
				return null;
			}
		}

		Color ITrackBarTheme.HoverThumbColor
		{
			get
			{
				return Color.Empty;
			}
		}

		Color ITrackBarTheme.PressedThumbColor
		{
			get
			{
				return Color.Empty;
			}
		}

		Color ITrackBarTheme.DisabledThumbColor
		{
			get
			{
				return Color.Empty;
			}
		}

		Color ITrackBarTheme.RangeColor
		{
			get
			{
				return Color.Empty;
			}
		}

		Color ITrackBarTheme.HoverRangeColor
		{
			get
			{
				return Color.Empty;
			}
		}

		Color ITrackBarTheme.DisabledRangeColor
		{
			get
			{
				return Color.Empty;
			}
		}

		Color ITrackBarTheme.FocusColor
		{
			get
			{
				return Color.Empty;
			}
		}

		/// <summary>
		/// A TickFrequency of 1, with ShowsTicks and SnapsToTicks both true, asks for a tick at
		/// every value and snapping to each one.
		/// </summary>
		int ITrackBarTheme.TickFrequency
		{
			get
			{
				return 1;
			}
		}

		int ITrackBarTheme.TickOffset
		{
			get
			{
				return 0;
			}
		}

		bool ITrackBarTheme.ShowsTicks
		{
			get
			{
				return true;
			}
		}

		bool ITrackBarTheme.SnapsToTicks
		{
			get
			{
				return true;
			}
		}

		#endregion			

		#endregion

		/// <summary>
		/// Both image paint methods are public, do nothing and leave image unchanged.
		/// </summary>
		public void PaintThumbImage(
			Image image, 
			Rectangle bounds, 
			bool pressed, 
			bool hot)
		{
		}

		public void PaintTrackImage(
			Image image, 
			Rectangle bounds, 
			bool pressed, 
			bool hot)
		{
		}

		public NoOpTrackBarTheme()
		{
		}
	}
	#endregion

	#region NoOpDefaultTheme
	/// <summary>
	/// Adds no members, so everything IDefaultTheme requires is already provided by NoOpBaseTheme.
	/// </summary>
	internal class NoOpDefaultTheme : NoOpBaseTheme, IDefaultTheme
	{
		public NoOpDefaultTheme()
		{
		}	
	}
	#endregion

	#region NoOpRangeSliderTheme
	/// <summary>
	/// Every IRangeSliderTheme color here is Color.Empty. The slider reports no highlight, no thumb
	/// spacing, a rectangular thumb and zero track padding.
	/// </summary>
	internal class NoOpRangeSliderTheme : NoOpBaseTheme, IRangeSliderTheme
	{
		#region IRangeSliderTheme members

		public bool IsHighlighted
		{
			get
			{
				return false;
			}
		}

		public Color TrackBackColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color TrackBorderColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color TrackHoverColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color TrackPressedColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color TrackDisabledColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color ThumbBackColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color ThumbBorderColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color ThumbHoverColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color ThumbPressedColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color ThumbDisabledColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color SliderTickColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color LabelColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color SelectionColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color SelectionBorderColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color SelectionHoverColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color SelectionPressedColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color SelectionDisabledColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color SliderFocusColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color SliderShadowColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public Color GlowColor
		{
			get
			{
				return Color.Empty;
			}
		}

		public int ThumbSpacing
		{
			get
			{
				return 0;
			}
		}

		public ThumbType ThumbStyle
		{
			get
			{
				return ThumbType.Rectangle;
			}
		}

		public Padding TrackPadding
		{
			get
			{
				return new Padding(0);
			}
		}

		public void PaintSlider(C1RangeSlider rCtrl)
		{
		}

		/// <summary>
		/// Returns a new SolidBrush on every call even though its color is Color.Empty; the caller
		/// owns it and must dispose it to free the GDI+ brush. CreateThumbBrush behaves the same.
		/// </summary>
		public Brush CreateTrackBrush(Rectangle rect, bool selected, int borderSize)
		{
			return new SolidBrush(Color.Empty);
		}

		public Brush CreateThumbBrush(Rectangle rect, bool sel, bool bLeftThumb, bool bRightThumb, int borderSize)
		{
			return new SolidBrush(Color.Empty);
		}

		#endregion members

		public NoOpRangeSliderTheme()
		{
		}
	}
	#endregion
}
