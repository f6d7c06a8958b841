using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
#if !COMPACTFRAMEWORK
using System.Security.Permissions;
#endif

namespace C1.Win.GaldaZo
{
	internal class VsrCustom
	{
		#region Base

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
		internal class Base : IVisualStyleRenderer
		{
			#region IVisualStyleRenderer Members

			public VisualStyle VisualStyle
			{
				get { return VisualStyle.Custom; }
			}

			public void UpdateProperties(object target)
			{
			}

			public void ResetProperties(object target)
			{
			}

			public bool IsStyledProperty(string propName)
			{
				return false;
			}

			public bool PropertyHasStyleValue(object target, string name, object value)
			{
				return false;
			}

			public string[] StyledProperties
			{
				get { return null; }
			}

			public void ThemeChanged()
			{
			}

			#endregion
		}

		#endregion

		#region TextBox
		internal class TextBox : VsrCustom.Base, IVsrTextBox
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

			public void SetCustomBackColor(Color color)
			{
			}

			public void DrawBorder(C1TextBox tbox, Graphics g, Rectangle rect)
			{
			}

			public void MouseEnter(C1TextBox tbox)
			{
			}

			public void MouseLeave(C1TextBox tbox)
			{
			}

			public void FocusEnter(C1TextBox tbox)
			{
			}

			public void FocusLeave(C1TextBox tbox)
			{
			}

			public bool IsStyledDisabledColor
			{
				get { return false; }
			}

			public bool OnWmEnable(C1TextBox tbox, ref Message m)
			{
				return false;
			}
			#endregion IVsrTextBox
		}

		#endregion

		#region DropDownControl

		internal class DropDownControl : VsrCustom.TextBox, IVsrDropDownControl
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

			public void DrawButtons(C1DropDownControl c1dd, Graphics g, Rectangle upBtnRc, Rectangle downBtnRc, Rectangle comboBtnRc, Rectangle modalBtnRc, Rectangle customBtnRc)
			{
			}

			public int InterButtonGap
			{
				get { return 0; }
			}

			#endregion IVsrDropDownControl
		}

		#endregion

		#region DbNavigator

		internal class DbNavigator : VsrCustom.Base, IVsrDbNavigator
		{
			#region IVsrDbNavigator members

			public void DrawBorder(C1DbNavigator dbnav)
			{
				VsrSystem.DrawUtil.DrawBorder(dbnav, dbnav.BorderStyle, dbnav.XpTheme);
			}

			public Padding TextboxPadding
			{
				get { return new Padding(0, 0, 0, 0); }
			}

			#endregion
		}
		#endregion

		#region Toolbar

		internal class Toolbar : VsrCustom.Base, IVsrToolBar
		{
			#region IVsrToolBar members

			public bool IsOwnerDraw
			{
				get { return false; }
			}

			public int AdditionalWidth
			{
				get { return 0; }
			}

			public void DrawButton(Graphics g, ToolBarButton btn, bool hot, bool pressed)
			{
			}
			#endregion
		}

		#endregion

		#region Label

		internal class Label : VsrCustom.Base, IVsrLabel
		{
			#region IVsrLabel members

			Color IVsrLabel.DefaultBorderColor
			{
				get { return Color.Empty; }
			}

			public bool CanDrawBorder(Control lbl)
			{
				return false;
			}

			public void DrawBorder(Control lbl, Graphics g, Rectangle rect)
			{
			}
			
			public bool IsStyledDisabledColor
			{
				get { return false; }
			}

			public bool OnWmEnable(Control lbl, ref Message m)
			{
				return false;
			}

			public void DrawThemedText(C1Label lbl, Graphics g)
			{
			}
			#endregion
		}
		#endregion

		#region StyledButton

		internal class StyledButton : VsrCustom.Base, IVsrButton
		{
			#region IVsrButton members

			public bool IsOwnerDraw
			{
				get { return false; }
			}

			public void DrawButton(Graphics g, ButtonBase btn, bool hot, bool pressed)
			{
			}

			public void DrawDropDownPortion(Graphics g, Image img, Rectangle dropDownBounds, bool buttonHot, bool dropDownHot, bool pressed, bool enabled, bool rightToLeft)
			{
			}

			public int DropDownButtonWidth
			{
				get { return 18; }
			}

			#endregion
		}

		#endregion

		#region CheckBox

		internal class CheckBox : VsrCustom.Label, IVsrCheckBox
		{
			#region IVsrCheckBox members
			public bool StyledButtons
			{
				get { return false; }
			}

			public void DrawButton(Graphics g, ButtonBase btn, bool hot, CheckState state, IVsrButton btnRenderer)
			{
			}
			#endregion
		}

		#endregion

		#region MonthCalendar

		internal class MonthCalendar : VsrCustom.Base, IVsrMonthCalendar
		{
			#region IVsrMonthCalendar members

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

			public void DrawLeftArrow(Image image, Rectangle rect, bool pressed, bool enabled)
			{
			}

			public void DrawRightArrow(Image image, Rectangle rect, bool pressed, bool enabled)
			{
			}
			#endregion
		}
		#endregion

		#region Calculator

		internal class Calculator : VsrCustom.Base, IVsrCalculator
		{
			#region IVsrCalculator members
			#endregion
		}

		#endregion

		#region RangeSlider
		internal class RangeSlider : VsrCustom.Base, IVsrRangeSlider
		{
			public Color BarBackColor
			{
				get { return Color.Empty; }
			}
			public Color BarBorderColor
			{
				get { return Color.Empty; }
			}
			public Color BarDisabledBackColor
			{
				get { return Color.Empty; }
			}
			public Color BarDisabledBorderColor
			{
				get { return Color.Empty; }
			}
			public Color BarSelectedAreaColor
			{
				get { return Color.Empty; }
			}

			public Color ThumbBackColor
			{
				get { return Color.Empty; }
			}
			public Color ThumbBorderColor
			{
				get { return Color.Empty; }
			}
			public Color ThumbHotBackColor
			{
				get { return Color.Empty; }
			}
			public Color ThumbHotBorderColor
			{
				get { return Color.Empty; }
			}
			public Color ThumbPressedBackColor
			{
				get { return Color.Empty; }
			}
			public Color ThumbPressedBorderColor
			{
				get { return Color.Empty; }
			}
			public Color ThumbDisabledBackColor
			{
				get { return Color.Empty; }
			}
			public Color ThumbDisabledBorderColor
			{
				get { return Color.Empty; }
			}
			public int ThumbCornerRadius
			{
				get { return 0; }
			}
			public Padding ThumbPadding
			{
				get { return new Padding(0); }
			}

			public void SetRangeSliderStyle(C1RangeSlider rangeSlider)
			{
			}

			public Brush GetRangeSliderBarBrush(Rectangle rect, bool enabled, int angle)
			{
				return new SolidBrush(Color.Empty);
			}
			public Brush GetRangeSliderThumbBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle)
			{
				return new SolidBrush(Color.Empty);
			}
		}
		#endregion
	}
}
