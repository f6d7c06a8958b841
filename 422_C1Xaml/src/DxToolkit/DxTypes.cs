/*
 * Declares the shared enums and two interfaces of the DirectX toolkit layer. The enums cover
 * alignment, docking, flow, orientation, key, pointer and mouse input, and style item kinds.
 * IDxEffect exposes a Direct2D image with its pixel size and takes an effect. IDxProxy lets a
 * DxProvider reach a XAML control for back color, cursor, tooltip and layout completion.
 */
using System;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.DxToolkit
{
	enum DxAlignment
	{
		Near,
		Far,
		Center,
		Spread
	}

	enum DxDockStyle
	{
		Top,
		Bottom,
		Left,
		Right,
		Fill
	}

	enum DxFlowDirection
	{
		LeftToRight,
		TopDown,
		RightToLeft,
		BottomUp
	}

	enum DxKeyExInfo
	{
		None,
		Left,
		Right,
		NumPad,
		Navigation,
		Browser,
		Media,
		Mouse,
		Gamepad,
		IME,
		Oem
	}

	/// <summary>
	/// Each button is a distinct bit, so several held buttons combine in one value.
	/// </summary>
	[Flags]
	enum DxMouseButtons
	{
		None		= 0x000,
		Left		= 0x001,
		Right		= 0x002,
		Middle		= 0x004,
		XButton1	= 0x008,
		XButton2	= 0x010,
		/// <summary>
		/// 0x007 is Left|Right|Middle (1|2|4); masking with it drops XButton1 and XButton2.
		/// </summary>
		CaptureMask	= 0x007
	}

	enum DxOrientation
	{
		Horizontal,
		Vertical
	}

	enum DxPointerDeviceType
	{
		None,
		Mouse,
		Pen,
		Touch
	}

	enum DxPointerEventType
	{
		Clicked,
		DoubleClicked,
		Moved,
		QueryStatus,
		Pressed,
		Released,
		Canceled,
		WheelChanged // mouse
	}

	enum DxStyleChangeAction
	{
		None,
		Invalidate,
		SetDirty
	}

	enum DxStyleItemType
	{
		Bitmap,
		Brush,
		Color,
		Effect,
		Flag,
		Float,
		Font,
		Integer,
		String,
		TimeSpan
	}

	interface IDxEffect : IDisposable
	{
		C1.Util.DX.Direct2D.Image Image { get; }
		int ImagePixelWidth { get; }
		int ImagePixelHeight { get; }
		void SetEffect(C1.Util.DX.Direct2D.Effect effect);
	}

	interface IDxProxy
	{
		Windows.UI.Xaml.Controls.Control Control { get; }
		C1.Util.DX.ColorF GetBackColor(DxProvider provider);
		bool NotifyLayoutCompleted(DxProvider provider);
		void SetCursor(int cursorID);
		void SetToolTip(string text, bool fromTouch);
	}
}
