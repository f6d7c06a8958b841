/*
 * Supplies renderers for the Custom visual style, one nested class per control kind, all built on
 * a shared Base that implements IVisualStyleRenderer. Almost every member reports that nothing is
 * styled: drawing methods have empty bodies, and owner-draw and can-draw flags are false. Default
 * colors are system colors for the text box and Color.Empty or null elsewhere. The one renderer
 * that paints is DbNavigator, which hands its border to VsrSystem.DrawUtil.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	internal class VsrCustom
	{
		/// <summary>
		/// Common base for every renderer here: property updates and resets do nothing and no
		/// property counts as styled. StyledProperties is null rather than an empty array, so code
		/// enumerating it has to check for null first.
		/// </summary>
		internal class Base : IVisualStyleRenderer
		{
			#region IVisualStyleRenderer Members

			public VisualStyle VisualStyle
			{
				get { return VisualStyle.Custom; }
			}

			public void UpdateProperties(object target) { }
			public void ResetProperties(object target) { }
			public bool IsStyledProperty(string propName) { return false; }
			public bool PropertyHasStyleValue(object target, string name, object value) { return false; }
			public string[] StyledProperties { get { return null; } }
			public void ThemeChanged() { }

			#endregion IVisualStyleRenderer Members
		}

		#region C1TextBox renderers

		/// <summary>
		/// The default colors come from SystemColors, so they follow the current Windows palette.
		/// They are explicit interface implementations, reachable only through an IVsrTextBox
		/// reference. CanDrawBorder is false and DrawBorder is empty, so no border is ever painted,
		/// and the SetCustom color methods discard their arguments.
		/// </summary>
		internal class TextBox : Base, IVsrTextBox
		{
			#region IVsrTextBox Members

			Color IVsrTextBox.DefaultBackground
			{
				get { return SystemColors.Window; }
			}

			Color IVsrTextBox.DefaultForeground
			{
				get { return SystemColors.WindowText; }
			}

			Color IVsrTextBox.DefaultDisabledForeground
			{
				get { return SystemColors.GrayText; }
			}

			Color IVsrTextBox.DefaultBorderColor
			{
				get { return SystemColors.WindowFrame; }
			}

			public bool CanDrawBorder(C1TextBox tbox)
			{
				return false;
			}

			public void SetCustomBackColor(Color color) { }
			public void SetCustomForeColor(Color color) { }
			public void SetCustomDisabledForeColor(Color color) { }
			public void DrawBorder(C1TextBox tbox, Graphics g, Rectangle rect) { }
			public void MouseEnter(C1TextBox tbox) { }
			public void MouseLeave(C1TextBox tbox) { }
			public void FocusEnter(C1TextBox tbox) { }
			public void FocusLeave(C1TextBox tbox) { }
			public bool IsStyledDisabledColor
			{
				get { return false; }
			}

			/// <summary>
			/// Returns false for every message passed in and leaves m untouched.
			/// </summary>
			public bool OnWmEnable(C1TextBox tbox, ref Message m)
			{
				return false;
			}

			#endregion IVsrTextBox Members
		}

		/// <summary>
		/// Keeps the text-box behaviour and adds button members that do nothing. No buttons are
		/// drawn, none are redrawn when the drop-down closes, and the gap between buttons is 0.
		/// </summary>
		internal class DropDownControl : TextBox, IVsrDropDownControl
		{
			#region IVsrDropDownControl Members

			public bool CanDrawButtons
			{
				get { return false; }
			}

			public bool RedrawButtonsOnDropDownClosed
			{
				get { return false; }
			}

			public void DrawButtons(C1DropDownControl c1dd, Graphics g, Rectangle upBtnRc, Rectangle downBtnRc, Rectangle comboBtnRc, Rectangle modalBtnRc, Rectangle customBtnRc) { }
			public int InterButtonGap
			{
				get { return 0; }
			}
			#endregion IVsrDropDownControl Members
		}

		/// <summary>
		/// The only member in this file that paints. The border is drawn by VsrSystem.DrawUtil
		/// using the navigator's own BorderStyle and XpTheme settings. TextboxPadding is zero on
		/// all four sides.
		/// </summary>
		internal class DbNavigator : Base, IVsrDbNavigator
		{
			public void DrawBorder(C1DbNavigator dbnav)
			{
				VsrSystem.DrawUtil.DrawBorder(dbnav, dbnav.BorderStyle, dbnav.XpTheme);
			}

			public Padding TextboxPadding
			{
				get { return new Padding(0, 0, 0, 0); }
			}
		}

		/// <summary>
		/// Not owner-drawn and adds no extra width; DrawButton ignores every argument.
		/// </summary>
		internal class Toolbar : Base, IVsrToolBar
		{
			public bool IsOwnerDraw
			{
				get { return false; }
			}

			public int AdditionalWidth
			{
				get { return 0; }
			}

			public void DrawButton(Graphics g, ToolStripButton btn, bool hot, bool pressed) { }
		}

		#endregion C1TextBox renderers

		#region Label and Button renderers

		/// <summary>
		/// The default border color is Color.Empty and the border is never drawn. DrawThemedText,
		/// declared outside the interface region, is also empty.
		/// </summary>
		internal class Label : Base, IVsrLabel
		{
			#region IVsrLabel Members

			Color IVsrLabel.DefaultBorderColor
			{
				get { return Color.Empty; }
			}

			public bool CanDrawBorder(Control lbl)
			{
				return false;
			}

			public void DrawBorder(Control lbl, Graphics g, Rectangle rect) { }
			public bool IsStyledDisabledColor
			{
				get { return false; }
			}

			public bool OnWmEnable(Control lbl, ref Message m)
			{
				return false;
			}

			#endregion IVsrLabel Members

			public void DrawThemedText(C1Label lbl, Graphics g)
			{
			}
		}

		/// <summary>
		/// Draws neither the button nor its drop-down portion. Even so, DropDownButtonWidth reports
		/// a fixed 18 rather than 0.
		/// </summary>
		internal class StyledButton : Base, IVsrButton
		{
			public bool IsOwnerDraw
			{
				get { return false; }
			}

			public void DrawButton(Graphics g, ButtonBase btn, bool hot, bool pressed) { }

			public void DrawDropDownPortion(Graphics g, Image img, Rectangle dropDownBounds, bool buttonHot, bool dropDownHot, bool pressed, bool enabled, bool rightToLeft) { }

			public int DropDownButtonWidth
			{
				get { return 18; }
			}
		}

		#endregion

		/// <summary>
		/// Derives from Label, so the label's no-op members also serve the check box. StyledButtons
		/// is false, and DrawButton ignores the passed state and button renderer.
		/// </summary>
		internal class CheckBox : Label, IVsrCheckBox	
		{
			public bool StyledButtons
			{
				get { return false; }
			}

			public void DrawButton(Graphics g, ButtonBase btn, bool hot, CheckState state, IVsrButton btnRenderer) { }
		}


		/// <summary>
		/// Every default color is Color.Empty and every default font is null, all through explicit
		/// interface members. The other defaults are a day-name length of 1, a title height of 0,
		/// arrows on the caption and paging by one month. Both arrow methods leave the image
		/// unchanged.
		/// </summary>
		internal class MonthCalendar : Base, IVsrMonthCalendar
		{
			#region IVsrMonthCalendar Members

			Color IVsrMonthCalendar.DefaultBackground
			{
				get { return Color.Empty; }
			}

			Color IVsrMonthCalendar.DefaultForeground
			{
				get { return Color.Empty; }
			}

			Color IVsrMonthCalendar.DefaultTitleBackColor
			{
				get { return Color.Empty; }
			}

			Color IVsrMonthCalendar.DefaultTitleForeColor
			{
				get { return Color.Empty; }
			}

			Font IVsrMonthCalendar.DefaultTitleFont
			{
				get { return null; }
			}

			Font IVsrMonthCalendar.DefaultDayNamesFont
			{
				get { return null; }
			}

			Font IVsrMonthCalendar.DefaultDaysFont
			{
				get { return null; }
			}

			Color IVsrMonthCalendar.DefaultLineColor
			{
				get { return Color.Empty; }
			}

			Color IVsrMonthCalendar.DefaultOtherMonthForeground
			{
				get { return Color.Empty; }
			}

			Color IVsrMonthCalendar.DefaultSelectedBackground
			{
				get { return Color.Empty; }
			}

			Color IVsrMonthCalendar.DefaultSelectedForeground
			{
				get { return Color.Empty; }
			}

			Color IVsrMonthCalendar.DefaultTodayBorder
			{
				get { return Color.Empty; }
			}

			Color IVsrMonthCalendar.DefaultArrowColor
			{
				get { return Color.Empty; }
			}

			Color IVsrMonthCalendar.DefaultDayNamesColor
			{
				get { return Color.Empty; }
			}

			int IVsrMonthCalendar.DefaultDayNameLength
			{
				get { return 1; }
			}

			int IVsrMonthCalendar.DefaultTitleHeight
			{
				get { return 0; }
			}

			bool IVsrMonthCalendar.DefaultArrowOnCaption
			{
				get { return true; }
			}

			bool IVsrMonthCalendar.DefaultPageByOneMonth
			{
				get { return true; }
			}

			public void DrawLeftArrow(Image image, Rectangle rect, bool pressed, bool enabled) { }
			public void DrawRightArrow(Image image, Rectangle rect, bool pressed, bool enabled) { }

			#endregion IVsrMonthCalendar Members
		}

		/// <summary>
		/// Declares nothing of its own; IVsrCalculator is satisfied by what Base already
		/// implements.
		/// </summary>
		internal class Calculator : Base, IVsrCalculator
		{
		}

		#region Range Slider

		/// <summary>
		/// Every color is Color.Empty, the corner radius is 0 and the padding is zero on all sides.
		/// </summary>
		internal class RangeSlider : Base, IVsrRangeSlider
		{
			#region Public properties

			public Color BarBackColor
			{
				get
				{
					return Color.Empty;
				}
			}
			public Color BarBorderColor
			{
				get
				{
					return Color.Empty;
				}
			}
			public Color BarDisabledBackColor
			{
				get
				{
					return Color.Empty;
				}
			}
			public Color BarDisabledBorderColor
			{
				get
				{
					return Color.Empty;
				}
			}
			public Color BarSelectedAreaColor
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
			public Color ThumbHotBackColor
			{
				get
				{
					return Color.Empty;
				}
			}
			public Color ThumbHotBorderColor
			{
				get
				{
					return Color.Empty;
				}
			}
			public Color ThumbPressedBackColor
			{
				get
				{
					return Color.Empty;
				}
			}
			public Color ThumbPressedBorderColor
			{
				get
				{
					return Color.Empty;
				}
			}
			public Color ThumbDisabledBackColor
			{
				get
				{
					return Color.Empty;
				}
			}
			public Color ThumbDisabledBorderColor
			{
				get
				{
					return Color.Empty;
				}
			}
			public int ThumbCornerRadius
			{
				get
				{
					return 0;
				}
			}
			public Padding ThumbPadding
			{
				get
				{
					return new Padding(0);
				}
			}
			#endregion Public properties

			/// <summary>
			/// Leaves the slider exactly as it is.
			/// </summary>
			public void SetRangeSliderStyle(C1RangeSlider rangeSlider)
			{
			}

			/// <summary>
			/// The themed renderer can return null, but this method always returns a new
			/// SolidBrush, allocated afresh on each call. Color.Empty has zero alpha, so filling
			/// with this brush paints nothing visible.
			/// </summary>
			public Brush GetRangeSliderBarBrush(Rectangle rect, bool enabled, int angle)
			{
				return new SolidBrush(Color.Empty);
			}

			/// <summary>
			/// Returns the same transparent brush whatever the rect, state flags or angle.
			/// </summary>
			public Brush GetRangeSliderThumbBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle)
			{
				return new SolidBrush(Color.Empty);
			}
		}
		#endregion Range Slider
	}
}
