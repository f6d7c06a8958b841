/*
 * Keeps a text box in step with its bound value, its culture and its custom-drawn frame. The value
 * flows from currentValue through TextHelper.ToLocalTimeAdjusted into one of two format infos.
 * CommitValue picks the mask, numeric or date-time editor to load it, and IsFormatPending is
 * raised and restored around each programmatic write. Binding changes go through
 * OnDataBindingsChanged, which caches the data source and field, hooks the binding manager's
 * events, and lets UpdateBindingState disable the control when the list has no current row.
 * Window-message helpers size, hit-test and paint the frame from a back buffer, move the text
 * rectangle to align multiline text vertically, and rebuild currentCulture and its calendar from
 * cultureId.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.Globalization;
using C1.Util.Localization;
using C1.Util.Win;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;
using C1.Win.Themes.Shared;

namespace C1.Win.GaldaZo;

public partial class C1TextBox : TextBox, ISupportInitialize, ICustomTypeDescriptor, IInputBehavior, IComparerProvider, IVisualStyled, IEmbeddedEditor, IC1ThemeControl, IRootPathHost, IThemeHost
{
	/// <summary>
	/// Moves the text rectangle of a multiline box down so text sits in the middle or at the bottom
	/// of the inset area. The spare height num comes either from the cached step topMargin or from
	/// measuring, where the rectangle is shrunk until the value read with message 206 changes.
	/// rect.top then moves by num/2 for Middle or by num for Bottom. Single-line boxes and boxes
	/// without a handle are left alone.
	/// </summary>
	[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
	private void AlignTextVertically()
	{
		if (!Multiline || !IsHandleCreated)
		{
			return;
		}
		Win32.RECT rect = new Win32.RECT(ClientRectangle);
		int left;
		int right;
		if (RightToLeft == RightToLeft.No)
		{
			// In left-to-right layout the left inset gets two extra pixels, and right-to-left
			// mirrors this onto the right side; e.g. margins.Left=3 and BorderInset=2 give left=7.
			left = margins.Left + BorderInset + 2;
			right = margins.Right + BorderInset;
		}
		else
		{
			left = margins.Right + BorderInset;
			right = margins.Left + BorderInset + 2;
		}
		rect.Deflate(left, margins.Top + BorderInset, right, margins.Bottom + BorderInset);
		// When margins and border cover the whole client area the rectangle is inverted, and
		// nothing is sent to the control.
		if (rect.left > rect.right || rect.top > rect.bottom)
		{
			return;
		}
		// Top alignment needs no measuring: the bottom only gets the border inset back before the
		// rectangle is applied and leftMargin is reread.
		if (verticalAlignment == VerticalAlignEnum.Top)
		{
			rect.bottom += BorderInset;
			Win32.SendMessageRect(Handle, 179, IntPtr.Zero, ref rect);
			leftMargin = (int)SendWindowMessage(186, IntPtr.Zero, IntPtr.Zero);
			return;
		}
		int num = 0;
		int num2 = rect.bottom - rect.top;
		bool flag = false;
		// A positive topMargin is a cached measurement, so the spare height is num2 minus
		// topMargin times leftMargin. If that is negative but the area holds at least one step,
		// the remainder is used instead; e.g. num2=50 and topMargin=15 give 50-3*15=5.
		if (topMargin > 0)
		{
			// Both margins are packed into one value, right in the high 16 bits and left in the
			// low 16, before leftMargin is reread.
			SendWindowMessage(211, (IntPtr)3, (IntPtr)(right << 16 | left));
			leftMargin = (int)SendWindowMessage(186, IntPtr.Zero, IntPtr.Zero);
			num = num2 - topMargin * leftMargin;
			if (num < 0 && num2 > topMargin)
			{
				num = num2 - num2 / topMargin * topMargin;
			}
		}
		else
		{
			Win32.SendMessageRect(Handle, 180, IntPtr.Zero, ref rect);
			leftMargin = (int)SendWindowMessage(186, IntPtr.Zero, IntPtr.Zero);
			// When leftMargin reads 1, the spare height is simply the area height minus
			// FontHeight.
			if (leftMargin == 1)
			{
				num = num2 - FontHeight;
			}
			else
			{
				// Otherwise the control is scrolled with message 277 (wParam 7) and message 206 is
				// read into num3. When num3 equals leftMargin-1, the same FontHeight rule applies.
				SendWindowMessage(277, (IntPtr)7u, IntPtr.Zero);
				int num3 = (int)SendWindowMessage(206, IntPtr.Zero, IntPtr.Zero);
				if (num3 == leftMargin - 1)
				{
					num = num2 - FontHeight;
				}
				else
				{
					// The search step is half a font height when num3 is positive, else a quarter
					// of the area. Each pass lowers rect.bottom by the step. If message 206 still
					// reads num3, the total cut is kept as num; otherwise bottom goes back to the
					// last good height and the step halves until it reaches zero. Example: num2=80
					// and step 20: the first cut keeps num3, so num=20; the second cut to 40
					// changes it, so bottom returns to top+60 and the step becomes 10.
					int num4 = (num3 > 0) ? (FontHeight / 2) : (num2 / 4);
					while (num4 > 0 && rect.bottom > 0)
					{
						rect.bottom -= num4;
						Win32.SendMessageRect(Handle, 180, IntPtr.Zero, ref rect);
						SendWindowMessage(277, (IntPtr)7u, IntPtr.Zero);
						if ((int)SendWindowMessage(206, IntPtr.Zero, IntPtr.Zero) == num3)
						{
							num = rect.top + num2 - rect.bottom;
						}
						else
						{
							rect.bottom = rect.top + num2 - num;
							num4 >>= 1;
						}
					}
					// After restoring the full height, topMargin is derived as the used height
					// divided by (leftMargin - num3). It is kept only when that division is exact;
					// otherwise it is reset to 0 so the next call measures again.
					rect.bottom = rect.top + num2;
					topMargin = (num2 - num) / (leftMargin - num3);
					if (topMargin * (leftMargin - num3) != num2 - num)
					{
						topMargin = 0;
					}
				}
				// flag records that the measuring path scrolled the control, so a final scroll
				// message is sent at the end.
				flag = true;
			}
		}
		// A spare height of zero or less leaves the top where it is.
		if (num > 0)
		{
			if (verticalAlignment == VerticalAlignEnum.Middle)
			{
				rect.top += num / 2;
			}
			else if (verticalAlignment == VerticalAlignEnum.Bottom)
			{
				rect.top += num;
			}
		}
		// The bottom gets the border inset back and five pixels come off the right edge before the
		// final rectangle is applied with message 179.
		rect.bottom += BorderInset;
		rect.right -= 5;
		Win32.SendMessageRect(Handle, 179, IntPtr.Zero, ref rect);
		// After measuring, a focused box is sent message 183 and an unfocused one is scrolled with
		// wParam 6.
		if (flag)
		{
			if (Focused)
			{
				SendWindowMessage(183, IntPtr.Zero, IntPtr.Zero);
			}
			else
			{
				SendWindowMessage(277, (IntPtr)6u, IntPtr.Zero);
			}
		}
	}

	/// <summary>
	/// Answers the non-client size message. The proposed rectangle in LParam becomes textBounds,
	/// CalcSizeInternal runs, and clientBounds is written back: as a bare rectangle when WParam is
	/// zero, otherwise inside the NCCALCSIZE_PARAMS block. Afterwards all three rectangles are
	/// shifted into window-relative coordinates, which HitTestNonClient and PaintToDeviceContext2
	/// rely on.
	/// </summary>
	private void CalculateNonClientSize(ref Message m)
	{
		textBounds = (Win32.RECT)m.GetLParam(typeof(Win32.RECT));
		CalcSizeInternal();
		if ((int)m.WParam == 0)
		{
			Marshal.StructureToPtr(clientBounds, m.LParam, fDeleteOld: true);
			m.Result = IntPtr.Zero;
		}
		else
		{
			Win32.NCCALCSIZE_PARAMS nCCALCSIZE_PARAMS = (Win32.NCCALCSIZE_PARAMS)m.GetLParam(typeof(Win32.NCCALCSIZE_PARAMS));
			// The new and the old window rectangle slots both receive clientBounds.
			nCCALCSIZE_PARAMS.windowNewRect = (nCCALCSIZE_PARAMS.windowOldRect = clientBounds);
			Marshal.StructureToPtr(nCCALCSIZE_PARAMS, m.LParam, fDeleteOld: true);
			m.Result = (IntPtr)1024;
		}
		// Example: textBounds at left=100, top=40 gives an offset of -100,-40, so textBounds then
		// starts at 0,0.
		int dx = -textBounds.left;
		int dy = -textBounds.top;
		clientBounds.Offset(dx, dy);
		outerBounds.Offset(dx, dy);
		// In a right-to-left multiline box with a vertical scroll bar, outerBounds moves right by
		// one scroll bar width, and PaintToDeviceContext2 subtracts that width again when
		// clipping.
		if (Multiline && (ScrollBars == ScrollBars.Vertical || ScrollBars == ScrollBars.Both) && RightToLeft == RightToLeft.Yes)
		{
			outerBounds.Offset(SystemInformation.VerticalScrollBarWidth, 0);
		}
		textBounds.Offset(dx, dy);
	}

	/// <summary>
	/// Returns true when it has set m.Result itself and false to let default handling run. Parent
	/// must be set, because the screen point is converted through it into window coordinates. A
	/// point outside textBounds gets 0; the border band gets -1 at run time or 1 in the designer;
	/// the interior gets 1 only in single-line boxes.
	/// </summary>
	private bool HitTestNonClient(ref Message m)
	{
		Point point = new Point(Win32.GET_X_LPARAM(m.LParam), Win32.GET_Y_LPARAM(m.LParam));
		point = Parent.PointToClient(point);
		point.Offset(-base.Left, -base.Top);
		if (point.X < 0 || point.X >= textBounds.right || point.Y < 0 || point.Y >= textBounds.bottom)
		{
			m.Result = IntPtr.Zero;
		}
		else if (point.X < BorderWidth || point.Y < BorderHeight || point.X >= textBounds.right - BorderWidth || point.Y >= textBounds.bottom - BorderHeight)
		{
			m.Result = ((!DesignMode) ? ((IntPtr)(-1)) : ((IntPtr)1));
		}
		else
		{
			if (Multiline)
			{
				return false;
			}
			m.Result = (IntPtr)1;
		}
		return true;
	}

	/// <summary>
	/// True only for the eleven integral and floating-point TypeCodes. A Nullable&lt;int&gt;
	/// reports TypeCode.Object and so counts as non-numeric, as do Boolean, Char, DateTime and
	/// String.
	/// </summary>
	private static bool IsNumericType(Type type)
	{
		TypeCode typeCode = Type.GetTypeCode(type);
		switch (typeCode)
		{
		case TypeCode.SByte:
		case TypeCode.Byte:
		case TypeCode.Int16:
		case TypeCode.UInt16:
		case TypeCode.Int32:
		case TypeCode.UInt32:
		case TypeCode.Int64:
		case TypeCode.UInt64:
		case TypeCode.Single:
		case TypeCode.Double:
		case TypeCode.Decimal:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Works out the colors passed to BaseBackColor and BaseForeColor. The back color is BackColor
	/// when it is serialized, or explicitly set under a reset or non-Custom style; otherwise it is
	/// BackColor, or SystemColors.Control when ReadOnly. The fore color is ForeColor, or
	/// NegativeForeColor for a negative value, or DisabledForeColor when disabled.
	/// </summary>
	private void UpdateColors()
	{
		// When a back color was set, activeStyle is restored from savedStyle first.
		if (isBackColorSet)
		{
			activeStyle = savedStyle;
		}
		if (ShouldSerializeBackColor())
		{
			customBackColor = BackColor;
		}
		else if ((isStyleReset || VisualStyle != C1.Win.GaldaZo.VisualStyle.Custom) && controlTracker.IsExplicitlySet("BackColor"))
		{
			customBackColor = BackColor;
		}
		else
		{
			customBackColor = (ReadOnly ? SystemColors.Control : BackColor);
		}
		if (Enabled)
		{
			customSelectionColor = ForeColor;
			if (isNegative && customSelectionColor != NegativeForeColor)
			{
				customSelectionColor = NegativeForeColor;
			}
		}
		else
		{
			customSelectionColor = DisabledForeColor;
		}
		BaseBackColor = customBackColor;
		BaseForeColor = customSelectionColor;
	}

	/// <summary>
	/// Paints the frame through the window's device context, which is released in finally even if
	/// painting throws. m.Result is cleared only when a context was obtained.
	/// </summary>
	private void PaintNonClientArea(ref Message m)
	{
		IntPtr windowDC = Win32.GetWindowDC(m.HWnd);
		if (windowDC != IntPtr.Zero)
		{
			try
			{
				PaintToDeviceContext2(windowDC, backBuffer: true);
			}
			finally
			{
				Win32.ReleaseDC(m.HWnd, windowDC);
			}
			m.Result = IntPtr.Zero;
		}
	}

	/// <summary>
	/// Draws the border, a corner block and the placeholder into bufferGraphics, then renders the
	/// buffer onto hDC. With backBuffer, the clip is textBounds combined in mode 3 with the client
	/// region (or the shifted outer region), and both regions are deleted after rendering. Nothing
	/// happens without bufferGraphics or its Graphics.
	/// </summary>
	private void PaintToDeviceContext2(nint hDC, bool backBuffer = true)
	{
		if (bufferGraphics == null)
		{
			return;
		}
		Graphics graphics = bufferGraphics.Graphics;
		if (graphics == null)
		{
			return;
		}
		graphics.Clear(Color.Transparent);
		DrawBorder(graphics, rightEdge: true);
		int windowLong = Win32.GetWindowLong(Handle, -16);
		bool num = (windowLong & 0x200000) != 0;
		// When both tested window-style bits are set, a block one vertical scroll bar wide and one
		// horizontal scroll bar high is filled just above the bottom border. It goes at the left
		// edge when extended style bit 0x4000 is set, otherwise at the right.
		if ((windowLong & 0x100000) != 0 & num)
		{
			int num2 = Win32.GetWindowLong(Handle, -20);
			int num3 = SystemInformation.HorizontalScrollBarHeight;
			int num4 = SystemInformation.VerticalScrollBarWidth;
			int num5 = textBounds.bottom - BorderHeight - num3;
			if ((num2 & 0x4000) != 0)
			{
				graphics.FillRectangle(SystemBrushes.Control, BorderWidth, num5, num4, num3);
			}
			else
			{
				graphics.FillRectangle(SystemBrushes.Control, textBounds.right - BorderWidth - num4, num5, num4, num3);
			}
		}
		nint num6 = IntPtr.Zero;
		nint num7 = IntPtr.Zero;
		if (borderStyleBase != BorderStyle.None)
		{
			DrawBorder(graphics, rightEdge: false);
		}
		DrawPlaceholderText(graphics, new Rectangle(ClientRectangle.X, SystemInformation.BorderSize.Width, ClientRectangle.Width, ClientRectangle.Height));
		if (backBuffer)
		{
			num6 = Win32.CreateRectRgnIndirect(ref textBounds);
			// In right-to-left with style bit 0x200000 set, the second region is outerBounds moved
			// left by a scroll bar width, reversing the offset CalculateNonClientSize may add.
			if (RightToLeft == RightToLeft.Yes & num)
			{
				int verticalScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
				Win32.RECT rect = new Win32.RECT(outerBounds.left - verticalScrollBarWidth, outerBounds.top, outerBounds.right - verticalScrollBarWidth, outerBounds.bottom);
				num7 = Win32.CreateRectRgnIndirect(ref rect);
			}
			else
			{
				num7 = Win32.CreateRectRgnIndirect(ref clientBounds);
			}
			Win32.CombineRgn(num6, num6, num7, 3);
			Win32.SelectClipRgn(hDC, num6);
		}
		bufferGraphics.Render(hDC);
		if (backBuffer)
		{
			Win32.DeleteObject(num6);
			Win32.DeleteObject(num7);
		}
	}

	/// <summary>
	/// Calls SetWindowPos with zero coordinates and flags 567 so the frame is recalculated. It is
	/// skipped during initialization, while hidden, or before the handle exists.
	/// </summary>
	internal void RefreshNonClientFrame()
	{
		if (!Initialization && Visible && IsHandleCreated)
		{
			Win32.SetWindowPos(Handle, IntPtr.Zero, 0, 0, 0, 0, 567u);
		}
	}

	/// <summary>
	/// Forces the non-client area of the control to be recalculated and redrawn.
	/// </summary>
	protected void UpdateNC()
	{
		RefreshNonClientFrame();
	}

	/// <summary>
	/// Runs a message through this control's own WndProc instead of the Win32 queue, so handling in
	/// this class sees it, and returns the Result that handling left.
	/// </summary>
	private IntPtr SendWindowMessage(int msg, IntPtr wParam, IntPtr lParam)
	{
		Message m = Message.Create(Handle, msg, wParam, lParam);
		WndProc(ref m);
		return m.Result;
	}

	/// <summary>
	/// Tab linking applies only to an existing overlayLabel at run time, outside initialization.
	/// </summary>
	private bool IsTabLinkActive()
	{
		if (overlayLabel != null && !Initialization)
		{
			return !DesignMode;
		}
		return false;
	}

	/// <summary>
	/// Aligns the tab order, then hooks the label so changes to its TabIndex re-sync it and a click
	/// on it focuses this box. The label also takes this box's Enabled value.
	/// </summary>
	private void AttachTabLinkedControl()
	{
		if (IsTabLinkActive())
		{
			SyncTabIndexes();
			overlayLabel.TabIndexChanged += OnLinkedTabIndexChanged;
			overlayLabel.Click += FocusOnLinkedClick;
			overlayLabel.Enabled = Enabled;
		}
	}

	/// <summary>
	/// Unhooks the same two handlers and leaves the label enabled.
	/// </summary>
	private void DetachTabLinkedControl()
	{
		if (IsTabLinkActive())
		{
			overlayLabel.TabIndexChanged -= OnLinkedTabIndexChanged;
			overlayLabel.Click -= FocusOnLinkedClick;
			overlayLabel.Enabled = true;
		}
	}

	/// <summary>
	/// Renumbers sibling tab indexes so overlayLabel sits directly before this control. Setting
	/// TabIndex here raises TabIndexChanged, which calls back in and returns at once because
	/// isNativeLookupDone is set; finally clears the flag. Both controls must be in the parent's
	/// collection.
	/// </summary>
	private void SyncTabIndexes()
	{
		if (isNativeLookupDone)
		{
			return;
		}
		isNativeLookupDone = true;
		try
		{
			if (Parent == null)
			{
				return;
			}
			Control.ControlCollection controls = Parent.Controls;
			int tabIndex = TabIndex;
			int tabIndex2 = overlayLabel.TabIndex;
			if (tabIndex2 != tabIndex - 1 && controls.IndexOf(this) != -1 && controls.IndexOf(overlayLabel) != -1)
			{
				// When the label comes first, siblings strictly between the two move down one and
				// the label takes TabIndex-1. Example: label 2 and box 5: siblings 3 and 4 become
				// 2 and 3, and the label becomes 4.
				if (tabIndex2 < tabIndex)
				{
					foreach (Control item in controls)
					{
						int tabIndex3 = item.TabIndex;
						if (tabIndex3 > tabIndex2 && tabIndex3 < tabIndex)
						{
							item.TabIndex = tabIndex3 - 1;
						}
					}
					overlayLabel.TabIndex = tabIndex - 1;
					return;
				}
				// When the label comes later, siblings from the box's index up to just below the
				// label move up one, the box included, and the label takes the box's old index.
				// Example: box 3 and label 6: 3, 4 and 5 become 4, 5 and 6, and the label becomes
				// 3.
				foreach (Control item2 in controls)
				{
					int tabIndex4 = item2.TabIndex;
					if (tabIndex4 >= tabIndex && tabIndex4 < tabIndex2)
					{
						item2.TabIndex = tabIndex4 + 1;
					}
				}
				overlayLabel.TabIndex = tabIndex;
			}
		}
		finally
		{
			isNativeLookupDone = false;
		}
	}

	private void OnLinkedTabIndexChanged(object sender, EventArgs e)
	{
		if (IsTabLinkActive())
		{
			SyncTabIndexes();
		}
	}

	private void FocusOnLinkedClick(object sender, EventArgs e)
	{
		Focus();
	}

	/// <summary>
	/// With deferred set, only stores 1 or -1 in ControlStartup for later. Otherwise the topmost
	/// ancestor moves focus forward or back from this control, through nested controls, tab stops
	/// only and with wrapping.
	/// </summary>
	internal void SelectNextParentControl(bool forward, bool deferred)
	{
		if (deferred)
		{
			ControlStartup = (forward ? 1 : (-1));
			return;
		}
		Control parent = null;
		for (Control control = Parent; control != null; control = control.Parent)
		{
			parent = control;
		}
		if (parent != null)
		{
			parent.SelectNextControl(this, forward, tabStopOnly: true, nested: true, wrap: true);
		}
	}

	/// <summary>
	/// Rewrites base.Text from currentValue after local-time adjustment. It uses detachedFormatInfo
	/// while enforceMaxLength is set and displayFormatInfo otherwise. It is skipped during
	/// initialization, when text is detached, in masked mode, or while the numeric or date-time
	/// editor is editing.
	/// </summary>
	private void UpdateDisplayText()
	{
		if (Initialization || TextDetached || maskInfo.IsMaskedMode() || editorCore.IsEditing || dateTimeFieldState.IsEditing)
		{
			return;
		}
		bool flag = IsFormatPending;
		IsFormatPending = true;
		try
		{
			string text = (enforceMaxLength ? detachedFormatInfo.Format(TextHelper.ToLocalTimeAdjusted(currentValue, currentTimeZone, gmtOffset, daylightAdjustment, ActiveCalendar)) : displayFormatInfo.Format(TextHelper.ToLocalTimeAdjusted(currentValue, currentTimeZone, gmtOffset, daylightAdjustment, ActiveCalendar)));
			// Text is assigned only when it differs. A lone "-" is kept when the formatted value
			// is "0", so a negative number the user has started is not erased.
			if (text != base.Text && (!(base.Text == "-") || !(text == "0")))
			{
				base.Text = text;
			}
		}
		finally
		{
			IsFormatPending = flag;
		}
	}

	/// <summary>
	/// Switches the box to its edit representation by loading currentValue into an editor. It does
	/// nothing when enforceMaxLength is already set, text is detached or ReadOnly. Otherwise it can
	/// save currentValue to detachedValue and sets enforceMaxLength, which ResetDataState clears.
	/// Editors are tried in order: active mask, numeric core, date-time fields, then plain text.
	/// </summary>
	internal void CommitValue(bool resetModified = true, bool storeDetachedValue = true)
	{
		if (enforceMaxLength || TextDetached || ReadOnly)
		{
			return;
		}
		if (storeDetachedValue)
		{
			detachedValue = currentValue;
		}
		enforceMaxLength = true;
		bool flag = IsFormatPending;
		IsFormatPending = true;
		try
		{
			object value = TextHelper.ToLocalTimeAdjusted(currentValue, currentTimeZone, gmtOffset, daylightAdjustment, ActiveCalendar);
			if (maskInfo.IsMaskActive)
			{
				maskInfo.EndEdit(false);
				// Under a mask, a null or DBNull value clears the mask content instead of being
				// formatted.
				if (!TextHelper.IsNullOrDBNull(value))
				{
					base.Text = detachedFormatInfo.Format(value);
				}
				else
				{
					maskInfo.ResetContent();
				}
			}
			else if (NumericInput && !editorCore.IsSuspended && editorCore.TryInitialize(detachedFormatInfo.FormatType, detachedFormatInfo.CustomFormat, dataType))
			{
				// A lone minus already in the text is kept in the numeric editor instead of being
				// replaced by the value.
				if (Text == "-")
				{
					editorCore.SetMinusOnly();
				}
				else
				{
					editorCore.SetValue(value);
				}
			}
			else if (dateTimeInput && ((detachedFormatInfo.FormatType != FormatTypeEnum.DefaultFormat && detachedFormatInfo.FormatType != FormatTypeEnum.CustomFormat) || dataType.Equals(typeof(DateTime)) || (dataType.Equals(typeof(object)) && value != null && value.GetType().Equals(typeof(DateTime)))))
			{
				// Date-time fields are used for a format other than Default or Custom, or when the
				// data type, or the runtime value of an object-typed field, is DateTime. A
				// DateTime is set directly and other IConvertible values are converted with
				// CultureInfo. Null values and failed conversions fall back to DateTime.Now, or to
				// DateTime.MinValue when NoCurrentDateDefault is set, with true as the second
				// argument.
				if (dateTimeFieldState.TryInitialize(detachedFormatInfo.FormatType, detachedFormatInfo.CustomFormat))
				{
					if (!TextHelper.IsNullOrDBNull(value))
					{
						if (value.GetType().Equals(typeof(DateTime)))
						{
							dateTimeFieldState.SetValue((DateTime)value, false);
						}
						else if (value is IConvertible)
						{
							try
							{
								dateTimeFieldState.SetValue(Convert.ToDateTime(value, CultureInfo), false);
							}
							catch (Exception)
							{
								if ((ParseInfo.DateTimeStyle & DateTimeStyleFlags.NoCurrentDateDefault) != DateTimeStyleFlags.NoCurrentDateDefault)
								{
									dateTimeFieldState.SetValue(DateTime.Now, true);
								}
								else
								{
									dateTimeFieldState.SetValue(DateTime.MinValue, true);
								}
							}
						}
					}
					else if ((ParseInfo.DateTimeStyle & DateTimeStyleFlags.NoCurrentDateDefault) != DateTimeStyleFlags.NoCurrentDateDefault)
					{
						dateTimeFieldState.SetValue(DateTime.Now, true);
					}
					else
					{
						dateTimeFieldState.SetValue(DateTime.MinValue, true);
					}
				}
				else
				{
					// When the fields cannot be set up for the format, plain formatted text is
					// shown.
					UpdateDisplayText();
				}
			}
			else
			{
				UpdateDisplayText();
			}
		}
		finally
		{
			IsFormatPending = flag;
		}
		if (resetModified)
		{
			Modified = false;
		}
	}

	/// <summary>
	/// Undoes CommitValue's edit state, so the next UpdateDisplayText uses displayFormatInfo again.
	/// </summary>
	private void ResetDataState()
	{
		maskInfo.EndEdit(true);
		editorCore.IsEditing = false;
		dateTimeFieldState.IsEditing = false;
		enforceMaxLength = false;
	}

	private void ForceCommit()
	{
		CommitValue(true, true);
	}

	/// <summary>
	/// Drops any edit, shows the current value again and clears hasError.
	/// </summary>
	private void ReloadFromData()
	{
		ResetDataState();
		UpdateDisplayText();
		hasError = false;
	}

	/// <summary>
	/// Replaces any existing Value binding. With a real object and a non-empty member, a new
	/// binding is added; otherwise only dataSource is stored. boundProperty is cleared so
	/// BoundPropertyDescriptor looks it up again.
	/// </summary>
	internal void BindValue(object obj, string prop)
	{
		boundProperty = null;
		Binding binding = base.DataBindings["Value"];
		if (binding != null)
		{
			base.DataBindings.Remove(binding);
		}
		if (!TextHelper.IsNullOrDBNull(obj) && !TextHelper.IsNullOrEmptyString(prop))
		{
			base.DataBindings.Add(new Binding("Value", obj, prop));
			UpdateBindingState();
		}
		else
		{
			dataSource = obj;
		}
	}

	/// <summary>
	/// cultureId 0 follows the thread's current culture, 127 the invariant culture, and any other
	/// id builds a CultureInfo with useUserOverride.
	/// </summary>
	private void ApplyCultureSetting()
	{
		if (cultureId == 0)
		{
			currentCulture = CultureInfo.CurrentCulture;
		}
		else if (cultureId == 127)
		{
			currentCulture = CultureInfo.InvariantCulture;
		}
		else
		{
			currentCulture = new CultureInfo(cultureId, useUserOverride);
		}
	}

	/// <summary>
	/// Returns the culture's own calendar when its class name already matches the CalendarType
	/// name, when the type is Default, or when no optional calendar matches. Otherwise it returns
	/// the first optional calendar with that class name, with JapaneseCalendar replaced by
	/// JapaneseCalendarEx.DefaultInstance. An ArgumentException while enumerating is swallowed.
	/// </summary>
	private Calendar FindCalendar(CalendarType type)
	{
		string name = Enum.GetName(typeof(CalendarType), type);
		if (currentCulture.Calendar.GetType().Name != name)
		{
			if (name != "Default")
			{
				try
				{
					Calendar[] optionalCalendars = currentCulture.OptionalCalendars;
					foreach (Calendar calendar in optionalCalendars)
					{
						if (calendar.GetType().Name == name)
						{
							if (calendar is JapaneseCalendar)
							{
								return JapaneseCalendarEx.DefaultInstance;
							}
							return calendar;
						}
					}
				}
				catch (ArgumentException)
				{
				}
			}
		}
		return currentCulture.Calendar;
	}

	/// <summary>
	/// Rebuilds currentCulture like ApplyCultureSetting, but clones the shared cultures; the
	/// writable copies allow the calendar assignment below. The CalendarType calendar goes into
	/// DateTimeFormat, and Default picks Gregorian. It then raises OnCultureInfoSetup, refreshes
	/// the mask, and reloads any editor that is mid-edit with its own value before the display text
	/// is updated.
	/// </summary>
	private void ReapplyCulture()
	{
		if (cultureId == 0)
		{
			currentCulture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
		}
		else if (cultureId == 127)
		{
			currentCulture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		}
		else
		{
			currentCulture = new CultureInfo(cultureId, useUserOverride);
		}
		string name = Enum.GetName(typeof(CalendarType), CalendarType);
		if (currentCulture.Calendar.GetType().Name != name)
		{
			if (name != "Default")
			{
				try
				{
					Calendar[] optionalCalendars = currentCulture.OptionalCalendars;
					foreach (Calendar calendar in optionalCalendars)
					{
						if (calendar.GetType().Name == name)
						{
							if (calendar is JapaneseCalendar)
							{
								// A Japanese match also stores JapaneseCalendarEx.DefaultInstance
								// in the calendar field, while DateTimeFormat receives the
								// framework calendar.
								this.calendar = JapaneseCalendarEx.DefaultInstance;
							}
							currentCulture.DateTimeFormat.Calendar = calendar;
							break;
						}
					}
				}
				catch (ArgumentException)
				{
				}
			}
			else
			{
				currentCulture.DateTimeFormat.Calendar = new GregorianCalendar();
			}
		}
		OnCultureInfoSetup(new CultureInfoSetupEventArgs(currentCulture));
		if (maskInfo != null)
		{
			maskInfo.RefreshCulture();
		}
		if (editorCore != null && editorCore.IsEditing)
		{
			try
			{
				// The numeric editor's value is read before TryInitialize and set again
				// afterwards. Any exception during this reload is swallowed.
				object value = editorCore.GetValue();
				editorCore.TryInitialize(detachedFormatInfo.FormatType, detachedFormatInfo.CustomFormat, dataType);
				bool flag = IsFormatPending;
				IsFormatPending = true;
				try
				{
					editorCore.SetValue(value);
				}
				finally
				{
					IsFormatPending = flag;
				}
			}
			catch (Exception)
			{
			}
		}
		if (dateTimeFieldState != null && dateTimeFieldState.IsEditing)
		{
			bool flag2 = IsFormatPending;
			IsFormatPending = true;
			try
			{
				// The date-time editor gets its own value back, flagged as empty when base.Text is
				// empty.
				dateTimeFieldState.SetValue(dateTimeFieldState.GetValue(), TextHelper.IsNullOrEmptyString(base.Text));
			}
			finally
			{
				IsFormatPending = flag2;
			}
		}
		UpdateDisplayText();
	}

	/// <summary>
	/// For multiline, Height grows by the change in the top and bottom margins; e.g. top 2→5 with
	/// bottom unchanged adds 3 pixels. The handle is then recreated before MarginsChanged is
	/// raised.
	/// </summary>
	private void HandleMarginsChanged(object sender, EventArgs e)
	{
		if (Multiline)
		{
			base.Height += margins.Bottom - margins.PreviousBottom + (margins.Top - margins.PreviousTop);
		}
		SafeRecreateHandle();
		OnMarginsChanged(e);
	}

	/// <summary>
	/// Returns the Value binding's manager, or null when there is none. With
	/// lockWhenNothingWithDataSource at run time, an empty list or position -1 disables the control
	/// and marks it in isLayoutPending. When a row is available again, only a control disabled this
	/// way is re-enabled.
	/// </summary>
	private BindingManagerBase UpdateBindingState()
	{
		Binding binding = base.DataBindings["Value"];
		if (binding != null)
		{
			BindingManagerBase bindingManagerBase = binding.BindingManagerBase;
			if (bindingManagerBase != null)
			{
				bool enabled = base.Enabled;
				if (lockWhenNothingWithDataSource)
				{
					if (bindingManagerBase.Count == 0 || bindingManagerBase.Position == -1)
					{
						if (!DesignMode)
						{
							if (!enabled)
							{
								return bindingManagerBase;
							}
							isLayoutPending = true;
							base.Enabled = false;
							return bindingManagerBase;
						}
					}
				}
				if (!enabled && isLayoutPending)
				{
					isLayoutPending = false;
					base.Enabled = true;
				}
				return bindingManagerBase;
			}
		}
		return null;
	}

	private void OnBindingPositionChanged(object sender, EventArgs e)
	{
		UpdateBindingState();
	}

	private void OnBindingItemChanged(object sender, ItemChangedEventArgs e)
	{
		UpdateBindingState();
	}

	/// <summary>
	/// Uses ItemChanged for a CurrencyManager and PositionChanged otherwise. Removing before adding
	/// stops repeated calls from attaching the handler twice.
	/// </summary>
	private void SubscribeBindingEvents(BindingManagerBase manager)
	{
		if (manager is CurrencyManager)
		{
			CurrencyManager currencyManager = (CurrencyManager)manager;
			currencyManager.ItemChanged -= OnBindingItemChanged;
			currencyManager.ItemChanged += OnBindingItemChanged;
		}
		else
		{
			manager.PositionChanged -= OnBindingPositionChanged;
			manager.PositionChanged += OnBindingPositionChanged;
		}
	}

	/// <summary>
	/// Any Text binding detaches the text from the value, and a removed binding's manager is
	/// unhooked. With no Value binding left, the cached field info is reset. Otherwise the rest
	/// runs only when the changed element is that binding or null: it caches the source and field
	/// and updates the locked state. At run time it then hooks the manager's events; in the
	/// designer it adopts the bound property's type and column styles.
	/// </summary>
	private void OnDataBindingsChanged(object sender, CollectionChangeEventArgs e)
	{
		if (base.DataBindings["Text"] != null)
		{
			TextDetached = true;
		}
		if (e.Action == CollectionChangeAction.Remove && e.Element is Binding)
		{
			BindingManagerBase bindingManagerBase = ((Binding)e.Element).BindingManagerBase;
			if (!DesignMode && bindingManagerBase != null)
			{
				if (bindingManagerBase is CurrencyManager)
				{
					((CurrencyManager)bindingManagerBase).ItemChanged -= OnBindingItemChanged;
				}
				else
				{
					bindingManagerBase.PositionChanged -= OnBindingPositionChanged;
				}
			}
		}
		boundProperty = null;
		Binding binding = base.DataBindings["Value"];
		if (binding == null)
		{
			ignoreNullValues = false;
			dataField = "";
			return;
		}
		if (e.Element != null && !e.Element.Equals(binding))
		{
			return;
		}
		// ignoreNullValues is set only in design mode.
		ignoreNullValues = DesignMode;
		dataSource = binding.DataSource;
		dataField = binding.BindingMemberInfo.BindingMember;
		BindingManagerBase bindingManagerBase2 = UpdateBindingState();
		if (bindingManagerBase2 != null)
		{
			if (!DesignMode)
			{
				SubscribeBindingEvents(bindingManagerBase2);
			}
			else if (BoundPropertyDescriptor != null)
			{
				UpdateDataType(BoundPropertyDescriptor.PropertyType);
				ApplyColumnStyles();
			}
		}
	}

	/// <summary>
	/// Lets OnBindingFormatting handlers replace the outgoing value, with DataType as the desired
	/// type.
	/// </summary>
	private object FormatBoundValue(object value)
	{
		ConvertEventArgs convertEventArgs = new ConvertEventArgs(value, DataType);
		OnBindingFormatting(convertEventArgs);
		return convertEventArgs.Value;
	}

	/// <summary>
	/// The desired type is the bound property's type, or object when that cannot be resolved.
	/// </summary>
	private object ParseBoundValue(object value)
	{
		Type dataTypeFromOwner = typeof(object);
		if (BoundPropertyDescriptor != null)
		{
			dataTypeFromOwner = BoundPropertyDescriptor.PropertyType;
		}
		ConvertEventArgs convertEventArgs = new ConvertEventArgs(value, dataTypeFromOwner);
		OnBindingParsing(convertEventArgs);
		return convertEventArgs.Value;
	}

	/// <summary>
	/// Commits without clearing Modified while still saving detachedValue. escapePending is cleared
	/// unless isAnimating was set, then isAnimating is reset, the selection refreshed and
	/// lastClickTicks stamped with the current time.
	/// </summary>
	private void EndEditSession()
	{
		TextByteUtils = false;
		CommitValue(false, true);
		if (!isAnimating)
		{
			escapePending = false;
		}
		isAnimating = false;
		UpdateSelection();
		lastClickTicks = DateTime.Now.Ticks;
	}

	/// <summary>
	/// Acts only at run time with focusRectangleVisible and a visible handle. A multiline box gets
	/// a rectangle back from message 178 and sends it again with 179; a single-line box has its
	/// frame refreshed.
	/// </summary>
	private void RefreshIfVisible()
	{
		if (!DesignMode && focusRectangleVisible && IsHandleCreated && Visible)
		{
			if (Multiline)
			{
				Win32.RECT rect = new Win32.RECT(0, 0, 0, 0);
				Win32.SendMessageRect(Handle, 178, IntPtr.Zero, ref rect);
				Win32.SendMessageRect(Handle, 179, IntPtr.Zero, ref rect);
			}
			else
			{
				RefreshNonClientFrame();
			}
		}
	}

	/// <summary>
	/// Resolves the PropertyDescriptor for the Value binding's field from the CurrencyManager's
	/// item properties and caches it. A null result is not cached, so when there is no binding or
	/// no CurrencyManager the lookup repeats on each access.
	/// </summary>
	private PropertyDescriptor BoundPropertyDescriptor
	{
		get
		{
			if (boundProperty == null)
			{
				Binding binding = base.DataBindings["Value"];
				if (binding != null && (binding.BindingManagerBase as CurrencyManager) is CurrencyManager currencyManager)
				{
					PropertyDescriptorCollection itemProperties = currencyManager.GetItemProperties();
					boundProperty = itemProperties[binding.BindingMemberInfo.BindingField];
				}
			}
			return boundProperty;
		}
	}

	/// <summary>
	/// With UseColumnStyles, copies settings from the column info dictionary, which is expected to
	/// hold these keys with string and bool values. Format, EditMask, NullText and AllowDBNull only
	/// fill values the user has not set, and a non-empty Format switches to CustomFormat.
	/// NumericInput and DateTimeInput are always overwritten.
	/// </summary>
	private void ApplyColumnStyles()
	{
		if (!UseColumnStyles || BoundPropertyDescriptor == null)
		{
			return;
		}
		IDictionary dictionary = GetColumnInfo(BoundPropertyDescriptor);
		if (dictionary != null)
		{
			if (!ShouldSerializeDisplayFormat())
			{
				DisplayFormat.CustomFormat = (string)dictionary["Format"];
				if (DisplayFormat.CustomFormat.Length > 0)
				{
					DisplayFormat.FormatType = FormatTypeEnum.CustomFormat;
				}
			}
			if (EditMask == null || EditMask == string.Empty)
			{
				EditMask = (string)dictionary["EditMask"];
			}
			if (NullText == null || NullText == string.Empty)
			{
				NullText = (string)dictionary["NullText"];
			}
			NumericInput = (bool)dictionary["NumericInput"];
			DateTimeInput = (bool)dictionary["DateTimeInput"];
			if (!ShouldSerializePostValidation())
			{
				PostValidation.AllowDbNull = (bool)dictionary["AllowDBNull"];
			}
		}
	}

	/// <summary>
	/// Looks up a public parameterless method named C1DataGetColumnInfo on the descriptor's runtime
	/// type by reflection. It returns that method's result when it is an IDictionary, otherwise
	/// null.
	/// </summary>
	private IDictionary GetColumnInfo(PropertyDescriptor descriptor)
	{
		MethodInfo method = descriptor.GetType().GetMethod("C1DataGetColumnInfo");
		IDictionary result = null;
		if (method != null && method.GetParameters().Length == 0)
		{
			result = method.Invoke(descriptor, null) as IDictionary;
		}
		return result;
	}

	/// <summary>
	/// Gets combination of backcolor and disabled backcolor.
	/// </summary>
	/// <returns>Combination of backcolor and disabled backcolor if the control has a style; otherwise, BackColor.</returns>
	protected Color GetDisabledBackColor()
	{
		Color result = BackColor;
		// A reset style takes its color from a solid brush in backgroundSetting. Otherwise a
		// BackColor equal to SystemColors.Window is replaced by the visual style color.
		// Transparent becomes SystemColors.Control.
		if (isStyleReset)
		{
			if (backgroundSetting.GetBrush(0, 0, 1, 1) is SolidBrush solidBrush)
			{
				result = solidBrush.Color;
			}
		}
		else
		{
			Color backColor = BackColor;
			if (backColor.ToArgb().Equals(SystemColors.Window.ToArgb()))
			{
				result = ControlAppearance.GetStyleColor(VisualStyleBaseStyle);
			}
		}
		if (selectionBrush == null || selectionBrush.Color != result)
		{
			if (!(result == Color.Transparent))
			{
				return result;
			}
			return SystemColors.Control;
		}
		return selectionBrush.Color;
	}

	/// <summary>
	/// Chooses the color as GetDisabledBackColor does, but keeps a SolidBrush in selectionBrush and
	/// disposes and replaces it only when the color differs. The brush is owned here, so callers
	/// must not dispose it.
	/// </summary>
	private Brush GetBackgroundBrush()
	{
		Color color = BackColor;
		if (isStyleReset)
		{
			Brush visualStyleBrush = backgroundSetting.GetBrush(0, 0, 1, 1);
			if (visualStyleBrush is SolidBrush solidVisualStyleBrush)
			{
				color = solidVisualStyleBrush.Color;
			}
		}
		else
		{
			Color backColor = BackColor;
			if (backColor.ToArgb().Equals(SystemColors.Window.ToArgb()))
			{
				color = ControlAppearance.GetStyleColor(VisualStyleBaseStyle);
			}
		}
		if (selectionBrush == null || selectionBrush.Color != color)
		{
			if (selectionBrush != null)
			{
				selectionBrush.Dispose();
			}
			selectionBrush = new SolidBrush((color == Color.Transparent) ? SystemColors.Control : color);
		}
		return selectionBrush;
	}

	/// <summary>
	/// UserPaint with AllPaintingInWmPaint is on only while the disabled or placeholder look is
	/// shown, and Opaque only for a plain System style with a Window back color. When a style
	/// changes, styles are reapplied, the handle is recreated if updateScale is set, and the
	/// control and its children are invalidated. The paint styles are left untouched once
	/// isDesignTimeLoaded is set.
	/// </summary>
	private void UpdateOpaqueStyles(bool updateScale = false)
	{
		bool flag = ShowsDisabledState() || ShowsPlaceholderState();
		bool flag2 = false;
		bool value = !flag && VisualStyleBaseStyle == C1.Win.GaldaZo.VisualStyle.System && BackColor.Equals(SystemColors.Window);
		if (GetStyle(ControlStyles.Opaque) != value)
		{
			SetStyle(ControlStyles.Opaque, value);
			flag2 = true;
		}
		ControlStyles controlStyles = ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint;
		if (GetStyle(controlStyles) != flag && !isDesignTimeLoaded)
		{
			SetStyle(controlStyles, flag);
			flag2 = true;
		}
		if (flag2)
		{
			UpdateStyles();
			if (updateScale)
			{
				SafeRecreateHandle();
			}
			Invalidate(invalidateChildren: true);
		}
	}

	/// <summary>
	/// The disabled look needs the control to be disabled with either a custom DisabledForeColor or
	/// an explicitly set back color.
	/// </summary>
	private bool ShowsDisabledState()
	{
		if (DisabledForeColor == DefaultDisabledForeColor && !isBackColorSet)
		{
			return false;
		}
		return !Enabled;
	}

	/// <summary>
	/// The placeholder look needs MarkEmpty, an enabled control, empty text and no focus.
	/// </summary>
	private bool ShowsPlaceholderState()
	{
		if (MarkEmpty && Enabled && Text == "")
		{
			return !Focused;
		}
		return false;
	}

	private Color DefaultDisabledForeColor => SystemColors.GrayText;

	/// <summary>
	/// Sets FontHeight to -1 and clears the cached topMargin so AlignTextVertically measures
	/// afresh. Colors and height are then redone, and a non-top multiline box with a handle is
	/// realigned at once.
	/// </summary>
	private void ResetLayoutState()
	{
		FontHeight = -1;
		topMargin = 0;
		UpdateColors();
		FitHeightToContent();
		if (Multiline && verticalAlignment != VerticalAlignEnum.Top && IsHandleCreated)
		{
			AlignTextVertically();
		}
	}

	/// <summary>
	/// Gets a value indicating whether the placeholder text should be drawn.
	/// </summary>
	protected virtual bool ShouldDrawPlaceholder()
	{
		// The placeholder is drawn only when unfocused, with empty Text, a Placeholder set and a
		// created handle.
		if (!Focused && string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(Placeholder))
		{
			return IsHandleCreated;
		}
		return false;
	}
}
