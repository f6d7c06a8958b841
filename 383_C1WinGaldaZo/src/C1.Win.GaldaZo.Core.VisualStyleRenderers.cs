/*
 * Declares the contracts through which controls get theme-dependent colors, fonts, brushes and
 * drawing from a visual style renderer. Every renderer shares IVisualStyleRenderer: it reports its
 * VisualStyle, lists the property names it styles, can push or reset those properties on a target
 * object, and is told when the theme changes. Per-control interfaces extend that base with drawing
 * calls and default values. The drop-down control renderer builds on the text box one, and the
 * check box renderer builds on the label one, so an implementer of either must supply both member
 * sets.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	internal interface IVisualStyleRenderer
	{
		VisualStyle VisualStyle { get; }
		string[] StyledProperties { get; }
		void UpdateProperties(object target);
		void ResetProperties(object target);
		bool IsStyledProperty(string propName);
		bool PropertyHasStyleValue(object target, string name, object value);
		void ThemeChanged();
	}

	internal interface IVsrButton : IVisualStyleRenderer
	{
		bool IsOwnerDraw { get; }
		void DrawButton(Graphics g, ButtonBase btn, bool hot, bool pressed);
		/// <summary>
		/// Hot state is passed separately for the button and for its drop-down part, so the two
		/// halves can be drawn in different states.
		/// </summary>
		void DrawDropDownPortion(Graphics g, Image img, Rectangle dropDownBounds, bool buttonHot, bool dropDownHot, bool pressed, bool enabled, bool rightToLeft);
		int DropDownButtonWidth { get; }
	}

	internal interface IVsrCheckBox : IVsrLabel, IVisualStyleRenderer
	{
		bool StyledButtons { get; }
		/// <summary>
		/// Unlike IVsrButton.DrawButton, this takes a three-way CheckState instead of a pressed
		/// flag and receives a button renderer as an argument.
		/// </summary>
		void DrawButton(Graphics g, ButtonBase btn, bool hot, CheckState state, IVsrButton btnRenderer);
	}

	internal interface IVsrDbNavigator : IVisualStyleRenderer
	{
		void DrawBorder(C1DbNavigator dbnav);
		Padding TextboxPadding { get; }
	}

	internal interface IVsrDropDownControl : IVsrTextBox, IVisualStyleRenderer
	{
		bool CanDrawButtons { get; }
		bool RedrawButtonsOnDropDownClosed { get; }
		/// <summary>
		/// One rectangle per button kind (up, down, combo, modal, custom) arrives in a single call,
		/// so one implementation draws all of them together.
		/// </summary>
		void DrawButtons(C1DropDownControl c1dd, Graphics g, Rectangle upBtnRc, Rectangle downBtnRc, Rectangle comboBtnRc, Rectangle modalBtnRc, Rectangle customBtnRc);
		int InterButtonGap { get; }
	}

	internal interface IVsrLabel : IVisualStyleRenderer
	{
		Color DefaultBorderColor { get; }
		bool CanDrawBorder(Control lbl);
		void DrawBorder(Control lbl, Graphics g, Rectangle rect);
		bool IsStyledDisabledColor { get; }
		/// <summary>
		/// The window message is passed by reference, so an implementation can change it before the
		/// caller goes on.
		/// </summary>
		bool OnWmEnable(Control lbl, ref Message m);
		void DrawThemedText(C1Label lbl, Graphics g);
	}

	internal interface IVsrMonthCalendar : IVisualStyleRenderer
	{
		Color DefaultBackground { get; }
		Color DefaultForeground { get; }
		Color DefaultTitleBackColor { get; }
		Color DefaultTitleForeColor { get; }
		Font DefaultTitleFont { get; }
		Font DefaultDaysFont { get; }
		Font DefaultDayNamesFont { get; }
		Color DefaultDayNamesColor { get; }
		Color DefaultLineColor { get; }
		Color DefaultOtherMonthForeground { get; }
		Color DefaultSelectedBackground { get; }
		Color DefaultSelectedForeground { get; }
		Color DefaultTodayBorder { get; }
		Color DefaultArrowColor { get; }
		int DefaultDayNameLength { get; }
		int DefaultTitleHeight { get; }
		bool DefaultArrowOnCaption { get; }
		bool DefaultPageByOneMonth { get; }
		void DrawLeftArrow(Image image, Rectangle rect, bool pressed, bool enabled);
		void DrawRightArrow(Image image, Rectangle rect, bool pressed, bool enabled);
	}

	internal interface IVsrRangeSlider : IVisualStyleRenderer
	{
		Color BarBackColor { get; }
		Color BarBorderColor { get; }
		Color BarDisabledBackColor { get; }
		Color BarDisabledBorderColor { get; }
		Color BarSelectedAreaColor { get; }
		Color ThumbBackColor { get; }
		Color ThumbBorderColor { get; }
		Color ThumbHotBackColor { get; }
		Color ThumbHotBorderColor { get; }
		Color ThumbPressedBackColor { get; }
		Color ThumbPressedBorderColor { get; }
		Color ThumbDisabledBackColor { get; }
		Color ThumbDisabledBorderColor { get; }
		int ThumbCornerRadius { get; }
		Padding ThumbPadding { get; }
		void SetRangeSliderStyle(C1RangeSlider rangeSlider);
		Brush GetRangeSliderBarBrush(Rectangle rect, bool enabled, int angle);
		/// <summary>
		/// Like the bar brush it takes an angle with the rectangle, and it adds hot, pressed and
		/// enabled states to match the Thumb colour sets above.
		/// </summary>
		Brush GetRangeSliderThumbBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle);
	}

	internal interface IVsrTextBox : IVisualStyleRenderer
	{
		Color DefaultBackground { get; }
		Color DefaultForeground { get; }
		Color DefaultDisabledForeground { get; }
		Color DefaultBorderColor { get; }
		bool CanDrawBorder(C1TextBox tbox);
		void DrawBorder(C1TextBox tbox, Graphics g, Rectangle rect);
		void MouseEnter(C1TextBox tbox);
		void MouseLeave(C1TextBox tbox);
		void FocusEnter(C1TextBox tbox);
		void FocusLeave(C1TextBox tbox);
		bool IsStyledDisabledColor { get; }
		bool OnWmEnable(C1TextBox tbox, ref Message m);
		/// <summary>
		/// These setters take user-chosen colours, alongside the Default getters that report the
		/// styled ones.
		/// </summary>
		void SetCustomBackColor(Color color);
		void SetCustomForeColor(Color color);
		void SetCustomDisabledForeColor(Color color);
	}

	internal interface IVsrToolBar : IVisualStyleRenderer
	{
		bool IsOwnerDraw { get; }
		int AdditionalWidth { get; }
		void DrawButton(Graphics g, ToolStripButton btn, bool hot, bool pressed);
	}
}
