/*
 * Runs the text box's edit lifecycle, validation and native window handling. StartEditing and
 * StopEditing switch _editMode and choose between the mask, numeric-input and date-time-input
 * helpers, with plain formatting as the fallback. UpdateValueWithCurrentText parses the text and
 * loops through CheckValidationResult until a value is committed or rejected, and ValidateText
 * wraps that in the Validating and Validated events. Several methods save _valueBeforeEdit and
 * InternalTextChange and restore them afterwards. Other helpers handle the nonclient size, hit
 * test and paint messages, multiline vertical alignment, label tab order, and culture and calendar
 * selection.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Security.Permissions;
using System.Security;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.Design;
using System.Drawing.Drawing2D;
using C1.Util.Win;
using System.Runtime.InteropServices;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;

namespace C1.Win.GaldaZo
{
  /// <summary>
  /// Represents a data bound control used for editing information in text form
  /// while supporting data formatting, mask editing, data validation etc.
  /// </summary>
  public partial class C1TextBox : TextBox, ISupportInitialize, ICustomTypeDescriptor, IGaldaZoControl, IFlagsUpdateValidatorHost, IVisualStyleHolder, IC1ThemeControl, IC1ThemeControlEx2, IC1ThemeControlEx
  {

    #region Private members

    InpMouseObserver MouseObserver { get; set; }

    #endregion Private members

    #region Getters/Setters

    /// <summary>
    /// Reads or writes a base control state flag through s_miGetState/s_miSetState with argument 4.
    /// The getter returns true when the method is missing or throws, and the setter ignores
    /// failures.
    /// </summary>
    bool BaseEnabledFlag
    {
      get
      {
        try
        {
          if (s_miGetState != null)
            return (bool)s_miGetState.Invoke(this, new object[] { 4 });
          return true;
        }
        catch
        {
        };
        return true;
      }
      set
      {
        try
        {
          if (s_miSetState != null)
            s_miSetState.Invoke(this, new object[] { 4, value });
        }
        catch
        {
        }
      }
    }

    #endregion Getters/Setters


    #region New protected/public methods

    /// <summary>
    /// Checks validation result and handles any errors occurred while validation.
    /// </summary>
    /// <param name="reason">
    /// Validation result.
    /// </param>
    /// <param name="parsedValue">
    /// Parsed value.
    /// </param>
    /// <param name="errorInfo">
    /// Data validation error information.
    /// </param>
    /// <returns>
    /// True if no validation errors occurred.
    /// </returns>
    [SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
    public bool CheckValidationResult(ErrorReasonEnum reason, ref object parsedValue, ErrorInfo errorInfo)
    {
      // The error state is cleared first and set again only when an error provider actually shows
      // the message.
      _errorState = false;
      // The provider is chosen before errorInfo may be replaced by a clone below, so a null
      // argument uses the control's own ErrorInfo provider.
      Internal.SuperErrorProviderWrapper ep = (errorInfo ?? this.ErrorInfo).ErrorProviderWrapper;

      // On success the provider message is cleared and parsedValue is left untouched.
      if (reason == ErrorReasonEnum.NoErrors)
      {
        if (ep.Assigned)
          ep.SetError(this, string.Empty);
        return true;
      }

      // A clone is used so that filling in a default message does not change the control's own
      // ErrorInfo.
      if (errorInfo == null)
        errorInfo = this.ErrorInfo.Clone();

      if (Util.IsStringEmpty(errorInfo.ErrorMessage))
        errorInfo.ErrorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, GaldaZoStrings.errValidationError, reason);

      // The event is raised with the raw text before any of the errorInfo settings below are read.
      ValidationErrorEventArgs e = new ValidationErrorEventArgs(reason, base.Text, parsedValue, errorInfo);
      OnValidationError(e);

      // The beep is followed by a 200 ms sleep, which blocks the calling thread.
      if (errorInfo.BeepOnError)
      {
        C1.Util.Win.Win32.MessageBeep(-1);
        System.Threading.Thread.Sleep(200);
      }

      if (ep.Assigned)
      {
        ep.SetError(this, errorInfo.ErrorMessage);
        _errorState = true;
      }

      if (errorInfo.ShowErrorMessage)
      {
        string caption = errorInfo.ErrorMessageCaption;
        if (caption.Length == 0)
          caption = GaldaZoStrings.errValidatonErrorCaption;
        MessageBox.Show(errorInfo.ErrorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }

      // With ErrorAction None the caller gets false and parsedValue keeps the rejected value.
      if (errorInfo.ErrorAction == ErrorActionEnum.None)
        return false;

      if (errorInfo.ErrorAction == ErrorActionEnum.ThrowException)
        throw new ValidationException(this, e.Reason, e.Text, e.Value, errorInfo.ErrorMessage, errorInfo.InnerException);

      // When not editing, or when focus may be lost, the replacement value goes back through
      // parsedValue and true is returned, so the caller commits ValueOnError or the pre-edit value
      // instead of the bad one.
      if (!_editMode || errorInfo.CanLoseFocus)
      {
        if (errorInfo.ErrorAction == ErrorActionEnum.SetValueOnError)
          parsedValue = errorInfo.ValueOnError;
        else
          parsedValue = _valueBeforeEdit;
        return true;
      }
      else
      {
        // Still editing and focus must stay: the replacement is written straight into Value.
        // _valueBeforeEdit is saved and restored around that assignment so the edit keeps its
        // original baseline. All text is then selected and false is returned.
        object valueTmp = _valueBeforeEdit;
        if (errorInfo.ErrorAction == ErrorActionEnum.SetValueOnError)
          Value = errorInfo.ValueOnError;
        else
          Value = _valueBeforeEdit;
        _valueBeforeEdit = valueTmp;
        Select(0, base.Text.Length);
        return false;
      }
    }

    /// <summary>
    /// Attempts to parse text representation of the control value and applies the result to the value property.
    /// </summary>
    /// <returns>
    /// True on success.
    /// </returns>
    public bool UpdateValueWithCurrentText()
    {
      object parsedValue;
      // Works on a clone so that data-source error messages put into ei never change the control's
      // ErrorInfo.
      ErrorInfo ei = ErrorInfo.Clone();

      // Outside edit mode the mask suppression is lifted before parsing and is not restored here.
      if (!_editMode && _maskInfo.IsAnyMaskedMode)
      {
        // commit edit
        _maskInfo.Suppress(false);
      }

      ErrorReasonEnum reason = ParseContent(out parsedValue, ei);
      // Each pass commits parsedValue if the check accepts it. A DataSourceException turns into
      // reason DataSourceError and loops, so the next check applies ErrorAction to it. For
      // example, with SetValueOnError while not editing, the next pass tries to store
      // ValueOnError. The loop ends with false once a check rejects.
      while (CheckValidationResult(reason, ref parsedValue, ei))
      {
        object lastValueBeforeNull = null;
        bool isEdit = _editMode;
        if (isEdit)
        {
          // If the new value is null while the old one was not, the old value is remembered as the
          // last non-null value; otherwise the stored one is kept.
          if (Util.IsObjectDbNull(parsedValue) && !Util.IsObjectDbNull(_valueBeforeEdit))
            lastValueBeforeNull = _valueBeforeEdit;
          else
            lastValueBeforeNull = _lastValueBeforeNull;
          // Editing is stopped before Value is assigned and restarted afterwards, with the
          // remembered last non-null value put back.
          StopEditing();
        }
        try
        {
          // Value is assigned only when it differs, so an unchanged value triggers no setter work.
          if (!object.Equals(Value, parsedValue))
            Value = parsedValue;
        }
        catch (DataSourceException dse)
        {
          // If the data source rejects the value, edit mode is resumed and marked modified,
          // because the text still differs from the stored value.
          if (isEdit)
          {
            _lastValueBeforeNull = lastValueBeforeNull;
            StartEditing();
            Modified = true;
          }
          reason = ErrorReasonEnum.DataSourceError;
          parsedValue = dse.Value;
          ei = ErrorInfo.Clone();
          if (Util.IsStringEmpty(ei.ErrorMessage))
            ei.ErrorMessage = dse.Message;
          ei.SetInnerException(dse.InnerException);
          continue;
        }
        if (isEdit)
        {
          _lastValueBeforeNull = lastValueBeforeNull;
          // Restarts without taking a new baseline. clearModified is only true when Modified was
          // already false, so the Modified flag is effectively preserved.
          StartEditing(!_modified, false);
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Increments the value specified by datetime input object
    /// </summary>
    public void IncDateTimeInput()
    {
      // No-op unless the date-time input helper is active.
      if (_dtInputHelper.Active)
        _dtInputHelper.Inc();
    }

    /// <summary>
    /// Decrements the value specified by datetime input object
    /// </summary>
    public void DecDateTimeInput()
    {
      // Same rule as IncDateTimeInput: nothing happens unless the date-time helper is active.
      if (_dtInputHelper.Active)
        _dtInputHelper.Dec();
    }

    /// <summary>
    /// Validates currently displayed text and raises Validated/Validating events as appropriate.
    /// </summary>
    public void ValidateText()
    {
      // The mask state is saved and suppression lifted so the full masked text is parsed. The
      // saved state is restored after the Validating event.
      bool maskSuppressed = _maskInfo.Suppressed;
      _maskInfo.Suppress(false);
      System.ComponentModel.CancelEventArgs ce = new CancelEventArgs();
      // The baseline is kept so it can be restored if validation is cancelled.
      object oldVal = _valueBeforeEdit;
      if (!UpdateValueWithCurrentText())
      {
        ce.Cancel = true;
      }
      // Records whether the cancel came from a parse failure, so a cancel set only by a Validating
      // handler is reported below as PreValidationError.
      bool wasErrorOnValidating = ce.Cancel;
      base.OnValidating(ce);
      _maskInfo.Suppress(maskSuppressed);
      if (ce.Cancel && !wasErrorOnValidating)
      {
        object parsedValue = Value;
        ErrorInfo ei = ErrorInfo.Clone();
        // The result is ignored; the call only reports the error through the configured error
        // channels.
        CheckValidationResult(ErrorReasonEnum.PreValidationError, ref parsedValue, ei);
      }
      // On cancel the baseline is restored and Validated is not raised.
      if (ce.Cancel)
      {
        _valueBeforeEdit = oldVal;
      }
      else
      {
        base.OnValidated(EventArgs.Empty);
      }
    }

    /// <summary>
    /// Resets the calendar choice on the control and on both the display and edit formats.
    /// </summary>
    internal void ResetCalendarTypes()
    {
      _calendarType = CalendarType.Default;
      DisplayFormat.ResetCalendarType();
      EditFormat.ResetCalendarType();
    }

    /// <summary>
    /// Recreates the window handle, or defers the recreation while the handle is being created.
    /// </summary>
    protected virtual void SafeRecreateHandle()
    {
      // Re-entrancy guard: a nested call while this method runs does nothing.
      if (_safeRecreatingHandle)
        return;
      _safeRecreatingHandle = true;
      try
      {
        bool recreatingHandle = RecreatingHandle;
        // If the handle is being created, the recreation is only flagged as deferred. If it is
        // already being recreated, nothing is done.
        if (!_creatingHandle && !recreatingHandle)
          RecreateHandle();
        else if (!recreatingHandle)
          _deferredRecreateHandle = true;
      }
      finally
      {
        _safeRecreatingHandle = false;
      }
    }

    internal void NumericPostHelper(bool errorState)
    {
      // The baseline and the InternalTextChange flag are saved so that committing the numeric text
      // neither moves the baseline nor counts as a user text change.
      object valueTmp = _valueBeforeEdit;
      bool itc = InternalTextChange;
      InternalTextChange = true;
      try
      {
        // Without an error the text is committed first. In both cases numeric input is then
        // suspended through the same call.
        if (!errorState)
        {
          UpdateValueWithCurrentText();
          SuspendNumericInput(false, true);
        }
        else
          SuspendNumericInput(false, true);
      }
      finally
      {
        _valueBeforeEdit = valueTmp;
        InternalTextChange = itc;
      }
      // Modified is set when the committed value differs from the saved baseline. For example,
      // with baseline 5 and committed value 7, Modified becomes true.
      if (!object.Equals(valueTmp, _value))
        Modified = true;
    }

    /// <summary>
    /// Refreshes the active input helper from the current value by stopping and restarting editing,
    /// keeping the baseline and internal-change flag. Nothing happens outside edit mode.
    /// </summary>
    internal void RestartEdit()
    {
      if (_editMode)
      {
        object valueTmp = _valueBeforeEdit;
        bool itc = InternalTextChange;
        InternalTextChange = true;
        try
        {
          StopEditing();
          StartEditing();
        }
        finally
        {
          _valueBeforeEdit = valueTmp;
          InternalTextChange = itc;
        }
        if (!object.Equals(valueTmp, _value))
          Modified = true;
      }
    }

    protected bool GoToField(DateTimeField field, bool updateText)
    {
      // Delegates directly to the date-time input helper.
      return _dtInputHelper.GoToField(field, updateText);
    }

    ///<summary>
    /// Updates selection according to the current Initial Selection value.
    ///</summary>
    protected virtual void UpdateSelection()
    {
      // Empty text leaves the selection as it is.
      if (Text != string.Empty && Text != null)
      {
        switch (_initialSelection)
        {
          case InitialSelectionEnum.SelectAll:
            SelectAll();
            break;
          case InitialSelectionEnum.CaretAtStart:
            // CaretAtStart means the first date-time field if that helper is active. Otherwise it
            // is index 0 in left-to-right layout and the text end in right-to-left layout;
            // CaretAtEnd mirrors this.
            if (_dtInputHelper.Active)
              _dtInputHelper.GoToFirstField(true);
            else if (RightToLeft != RightToLeft.Yes)
              Select(0, 0);
            else
              Select(Text.Length, 0);
            break;
          case InitialSelectionEnum.CaretAtEnd:
            if (_dtInputHelper.Active)
              _dtInputHelper.GoToLastField(true);
            else if (RightToLeft != RightToLeft.Yes)
              Select(Text.Length, 0);
            else
              Select(0, 0);
            break;
          // Default returns before the scroll below, so the caret position is left entirely to the
          // base control.
          case InitialSelectionEnum.Default:
            return;
        }
        // Multiline boxes scroll so the newly placed caret is visible.
        if (Multiline && _initialSelection != InitialSelectionEnum.Default)
          ScrollToCaret();
      }
    }

    #endregion New protected/public methods


    #region Protected/public overrides

    /// <summary>
    /// True only for the System visual style combined with FlatSystemBorder.
    /// </summary>
    static bool OldWayBorder(VisualStyle visualStyle)
    {
      return visualStyle == VisualStyle.System && FlatSystemBorder;
    }

    void UpdateRegion()
    {
      // Region handling applies only on Windows 11.
      if (!Util.IsWin11())
        return;

      // A rounded region covering the full bounds is applied when a Windows 11 border is drawn and
      // high contrast is off.
      if (HasWin11Border() && !SystemInformation.HighContrast)
      {
        using (var path = VsrSystem.RoundedRectangle.Create(new Rectangle(0, 0, Bounds.Width, Bounds.Height), 1, VsrSystem.RoundedRectangle.RectangleCorners.All))
        {
          Region = new Region(path);
        }
        // The applied region is remembered so that later only this region is removed, leaving any
        // other assigned Region alone.
        _roundedRegion = Region;
      }
      else if (Region == _roundedRegion)
      {
        Region = null;
      }
    }


    #endregion Protected/public overrides


    #region Private/Internal methods

    #region Auto size and other functionality

    void AdjustHeight()
    {
      // Only single-line boxes with auto size get their height forced to PreferredHeightInternal.
      if (_autoSize && !Multiline)
      {
        int height = PreferredHeightInternal;
        if (Height != height)
          Height = height;
      }
    }

    #endregion Auto size

    #region Update TextBox Alignment

    [SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
    void UpdateMultiAlignment()
    {
      // Positions the text vertically inside a multiline box by setting the edit control's
      // formatting rectangle; it needs a handle.
      if (Multiline && IsHandleCreated)
      {
        // The client rectangle is reduced by the margins plus ExtraPadding, with 2 extra pixels on
        // the leading side: left in left-to-right layout, right in right-to-left layout.
        Win32.RECT rc = new Win32.RECT(this.ClientRectangle);
        int left, right;
        if (RightToLeft == RightToLeft.No)
        {
          left = _margins.Left + ExtraPadding + 2;
          right = _margins.Right + ExtraPadding;
        }
        else
        {
          left = _margins.Right + ExtraPadding;
          right = _margins.Left + ExtraPadding + 2;
        }
        rc.Deflate(left, _margins.Top + ExtraPadding, right, _margins.Bottom + ExtraPadding);
        // Margins larger than the client area leave the current rectangle unchanged.
        if (rc.left > rc.right || rc.top > rc.bottom)
          return;
        // Top alignment only extends the bottom by ExtraPadding and caches the line count.
        if (_verticalAlign == VerticalAlignEnum.Top)
        {
          rc.bottom += ExtraPadding;
          Win32.SendMessageRect(Handle, Win32.EM_SETRECT, IntPtr.Zero, ref rc);
          _lineCount = (Int32)SendMessageInternal(Win32.EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero);
          return;
        }

        // offset is the spare vertical space to give away above the text.
        int offset = 0;
        int height = rc.bottom - rc.top;
        bool putScroll = false;
        // With a cached line height the margins are set via EM_SETMARGINS (right in the high word,
        // left in the low word) and offset is computed from the line count. If the text overflows,
        // the leftover below the whole lines that fit is used. For example, height 50, line height
        // 15 and 5 lines give 50-75=-25, so offset becomes 50-3*15=5.
        if (_calculatedFontHeight > 0)
        {
          SendMessageInternal(Win32.EM_SETMARGINS, (IntPtr)(Win32.EC_LEFTMARGIN | Win32.EC_RIGHTMARGIN), (IntPtr)((right << 16) | left));
          _lineCount = (Int32)SendMessageInternal(Win32.EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero);
          offset = height - _calculatedFontHeight * _lineCount;
          if (offset < 0 && height > _calculatedFontHeight)
            offset = height - (height / _calculatedFontHeight) * _calculatedFontHeight;
        }
        else
        {
          // With no cached line height, the rectangle is set without redraw and the layout is
          // measured.
          Win32.SendMessageRect(Handle, Win32.EM_SETRECTNP, IntPtr.Zero, ref rc);
          _lineCount = (Int32)SendMessageInternal(Win32.EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero);
          if (_lineCount == 1)
            offset = height - this.FontHeight;
          else
          {
            // WM_VSCROLL, SB_BOTTOM
            SendMessageInternal(0x0115, (IntPtr)7, IntPtr.Zero);
            // After scrolling to the bottom, the first visible line shows how many lines fit. If
            // only the last line is visible, one font height is subtracted.
            int firstVisibleLine = (Int32)SendMessageInternal(Win32.EM_GETFIRSTVISIBLELINE, IntPtr.Zero, IntPtr.Zero);
            if (firstVisibleLine == _lineCount - 1)
              offset = height - FontHeight;
            else
            {
              // Searches for the largest bottom cut that keeps the same first visible line. Each
              // successful cut of delta adds to offset; a failed cut restores the last good bottom
              // and halves delta until it reaches 0. The first step is half a line when scrolled
              // and a quarter of the height otherwise.
              int delta = firstVisibleLine > 0 ? FontHeight / 2 : height / 4;
              while (delta > 0 && rc.bottom > 0)
              {
                rc.bottom -= delta;
                Win32.SendMessageRect(Handle, Win32.EM_SETRECTNP, IntPtr.Zero, ref rc);
                // WM_VSCROLL, SB_BOTTOM
                SendMessageInternal(0x0115, (IntPtr)7, IntPtr.Zero);
                if ((Int32)SendMessageInternal(Win32.EM_GETFIRSTVISIBLELINE, IntPtr.Zero, IntPtr.Zero) == firstVisibleLine)
                  offset = rc.top + height - rc.bottom;
                else
                {
                  rc.bottom = rc.top + height - offset;
                  delta = delta >> 1;
                }
              }
              // The full height is restored and a line height is derived from the space the
              // visible lines use. For example, height 100, offset 10 and 6 visible lines give
              // 90/6=15, which is cached. A non-exact division resets the cache to 0 so the next
              // call measures again.
              rc.bottom = rc.top + height;
              _calculatedFontHeight = (height - offset) / (_lineCount - firstVisibleLine);
              if (_calculatedFontHeight * (_lineCount - firstVisibleLine) != height - offset)
                _calculatedFontHeight = 0;
            }
            // The measuring scrolled the text, so the scroll position is put right after the final
            // rectangle is set.
            putScroll = true;
          }
        }
        // Middle alignment moves the top down by half of the spare space and Bottom by all of it.
        if (offset > 0)
        {
          if (_verticalAlign == VerticalAlignEnum.Middle)
            rc.top += offset / 2;
          else if (_verticalAlign == VerticalAlignEnum.Bottom)
            rc.top += offset;
        }

        rc.bottom += ExtraPadding;
        rc.right -= 5;
        Win32.SendMessageRect(Handle, Win32.EM_SETRECT, IntPtr.Zero, ref rc);
        // After measuring, a focused box scrolls its caret into view; otherwise it scrolls back to
        // the top.
        if (putScroll)
        {
          if (this.Focused)
            SendMessageInternal(Win32.EM_SCROLLCARET, IntPtr.Zero, IntPtr.Zero);
          else
            // WM_VSCROLL, SB_TOP
            SendMessageInternal(0x0115, (IntPtr)6, IntPtr.Zero);
        }
      }
    }

    #endregion

    #region Nonclient area message helpers

    private void WmNCCalcSize(ref Message m)
    {
      // Stores the proposed window rectangle and recomputes the cached rectangles before
      // answering.
      _lastNCRect = (Win32.RECT)m.GetLParam(typeof(Win32.RECT));
      CalcSizeInternal();
      int dx;
      int dy;
      // wParam zero: the client rectangle is written into the RECT. Otherwise both rectangles in
      // the parameters are set to it, and WVR_VALIDRECTS is returned.
      if (m.WParam == IntPtr.Zero)
      {
        Marshal.StructureToPtr(_lastClientRect, m.LParam, true);
        m.Result = IntPtr.Zero;
      }
      else
      {
        Win32.NCCALCSIZE_PARAMS calcRect = (Win32.NCCALCSIZE_PARAMS)m.GetLParam(typeof(Win32.NCCALCSIZE_PARAMS));
        calcRect.windowNewRect = calcRect.windowOldRect = _lastClientRect;
        Marshal.StructureToPtr(calcRect, m.LParam, true);
        // WVR_VALIDRECTS
        m.Result = (IntPtr)0x0400;
      }
      // The cached rectangles are then moved to window-relative coordinates by subtracting the
      // window origin. For example, a window at (100,50) shifts each one by (-100,-50).
      dx = -_lastNCRect.left;
      dy = -_lastNCRect.top;
      _lastClientRect.Offset(dx, dy);
      _lastFocusRect.Offset(dx, dy);
      if (Multiline)
      {
        if (ScrollBars == ScrollBars.Vertical || ScrollBars == ScrollBars.Both)
        {
          // With a right-to-left vertical scroll bar, the focus rectangle is shifted right by the
          // scroll bar width.
          if (RightToLeft == RightToLeft.Yes)
            _lastFocusRect.Offset(SystemInformation.VerticalScrollBarWidth, 0);
        }
      }
      _lastNCRect.Offset(dx, dy);
    }

    private bool WmNCHitTest(ref Message m)
    {
      // The screen point is converted to the parent's client coordinates and then made relative to
      // this control's top-left corner.
      Point pt = new Point(Win32.GET_X_LPARAM(m.LParam), Win32.GET_Y_LPARAM(m.LParam));
      pt = Parent.PointToClient(pt);
      pt.Offset(-Left, -Top);
      // Outside the window gives HTNOWHERE. The border band is transparent to the mouse at run
      // time but client at design time. A single-line interior is client. A multiline interior
      // returns false without setting Result.
      if (pt.X < 0 || pt.X >= _lastNCRect.right || pt.Y < 0 || pt.Y >= _lastNCRect.bottom)
        m.Result = (IntPtr)Win32.HTNOWHERE;
      else if (pt.X < BorderWidth || pt.Y < BorderHeight || pt.X >= _lastNCRect.right - BorderWidth || pt.Y >= _lastNCRect.bottom - BorderHeight)
        m.Result = DesignMode ? (IntPtr)Win32.HTCLIENT : (IntPtr)Win32.HTTRANSPARENT;
      else if (!Multiline)
        m.Result = (IntPtr)Win32.HTCLIENT;
      else
        return false;
      return true;
    }

    #endregion Nonclient area message helpers


    #region Static helper methods
    static bool IsNumericType(Type t)
    {
      // Only the integer and floating-point type codes count. Boolean, Char, String, DateTime and
      // Nullable types (whose type code is Object) all return false.
      TypeCode typeCode = System.Type.GetTypeCode(t);
      if (typeCode == TypeCode.Byte ||
        typeCode == TypeCode.Decimal ||
        typeCode == TypeCode.Double ||
        typeCode == TypeCode.Int16 ||
        typeCode == TypeCode.Int32 ||
        typeCode == TypeCode.Int64 ||
        typeCode == TypeCode.SByte ||
        typeCode == TypeCode.Single ||
        typeCode == TypeCode.UInt16 ||
        typeCode == TypeCode.UInt32 ||
        typeCode == TypeCode.UInt64)
        return true;
      return false;
    }

    #endregion Static helper methods


    #region Misc VisualStyle and Misc

    /// <summary>
    /// Update colors.
    /// </summary>
    void UpdateColors()
    {
      // The custom back color feeds _backBaseColor independently of the _backColor choice below.
      if (_useCustomBackColor)
      {
        _backBaseColor = _customBackColor;
      }

      // Back color precedence: an explicitly set BackColor, then a themed style that supplies
      // BackColor, then the Control system color for read-only boxes, otherwise BackColor.
      if (ShouldSerializeBackColor())
      {
        _backColor = BackColor;
      }
      else
      {
        if (_useThemes || VisualStyle != VisualStyle.System)
        {
          if (_visualStyleRenderer.IsStyledProperty("BackColor"))
          {
            _backColor = BackColor;
          }
          else
          {
            _backColor = ReadOnly ? SystemColors.Control : BackColor;
          }
        }
        else
        {
          _backColor = ReadOnly ? SystemColors.Control : BackColor;
        }
      }

      // Fore color: DisabledForeColor when disabled; otherwise NegativeForeColor while the value
      // is negative, or ForeColor.
      if (Enabled)
      {
        _foreColor = ForeColor;
        if (_isNegative && _foreColor != NegativeForeColor)
        {
          _foreColor = NegativeForeColor;
        }
      }
      else
      {
        _foreColor = DisabledForeColor;
      }


      BaseBackColor = _backColor;
      BaseForeColor = _foreColor;
    }

    private void WmNCPaintMultiline(ref Message m)
    {
      // The window DC covers the nonclient area and is released even if painting throws. Result is
      // set only when a DC was obtained.
      IntPtr hdc = Win32.GetWindowDC(m.HWnd);
      if (hdc != IntPtr.Zero)
      {
        try
        {
          NCPaintMultiline(hdc);
        }
        finally
        {
          Win32.ReleaseDC(m.HWnd, hdc);
        }
        m.Result = IntPtr.Zero;
      }
    }

    void NCPaintMultiline(IntPtr hdc, bool useRegions = true)
    {
      // Does nothing without buffered graphics. The frame is composed off-screen and then rendered
      // to hdc.
      if (_bufferedGraphics != null)
      {
        Graphics g = _bufferedGraphics.Graphics;
        if (g != null)
        {
          g.Clear(Color.Transparent);

          DrawBorder(g, true);

          DrawFloatingPlaceholderIfShould(g, new Rectangle(ClientRectangle.X, SystemInformation.BorderSize.Width, ClientRectangle.Width, ClientRectangle.Height));

          int styles = Win32.GetWindowLong(Handle, Win32.GWL_STYLE);
          bool vsBarPresent = (styles & Win32.WS_VSCROLL) != 0;
          // When both scroll bars are shown, the square where they meet is filled. It is on the
          // left for WS_EX_LEFTSCROLLBAR and on the right otherwise.
          if ((styles & Win32.WS_HSCROLL) != 0 && vsBarPresent)
          {
            var styles2 = Win32.GetWindowLong(Handle, Win32.GWL_EXSTYLE);
            int hsBarHeight = SystemInformation.HorizontalScrollBarHeight;
            int vsBarWidth = SystemInformation.VerticalScrollBarWidth;
            int y = _lastNCRect.bottom - BorderHeight - hsBarHeight;
            if ((styles2 & Win32.WS_EX_LEFTSCROLLBAR) != 0)
            {
              g.FillRectangle(SystemBrushes.Control, BorderWidth, y, vsBarWidth, hsBarHeight);
            }
            else
            {
              g.FillRectangle(SystemBrushes.Control, _lastNCRect.right - BorderWidth - vsBarWidth, y, vsBarWidth, hsBarHeight);
            }

          }


          IntPtr hrgnBorder = IntPtr.Zero;
          IntPtr hrgnFocus = IntPtr.Zero;

          if (_borderStyle != BorderStyle.None)
            DrawBorder(g, false);

          // The clip region is the window rectangle XOR the client rectangle, so only the frame
          // ring is drawn over. With a right-to-left vertical bar the focus rectangle is shifted
          // left by the bar width.
          if (useRegions)
          {
            hrgnBorder = Win32.CreateRectRgnIndirect(ref _lastNCRect);

            if (RightToLeft == RightToLeft.Yes & vsBarPresent)
            {
              int vsBarWidth = SystemInformation.VerticalScrollBarWidth;
              var focusRect = new Win32.RECT(_lastFocusRect.left - vsBarWidth, _lastFocusRect.top,
                                _lastFocusRect.right - vsBarWidth, _lastFocusRect.bottom);
              hrgnFocus = Win32.CreateRectRgnIndirect(ref focusRect);
            }
            else
            {
              hrgnFocus = Win32.CreateRectRgnIndirect(ref _lastClientRect);
            }

            Win32.CombineRgn(hrgnBorder, hrgnBorder, hrgnFocus, Win32.RGN_XOR);
            Win32.SelectClipRgn(hdc, hrgnBorder);

          }

          _bufferedGraphics.Render(hdc);

          // Both GDI regions are deleted after rendering.
          if (useRegions)
          {
            Win32.DeleteObject(hrgnBorder);
            Win32.DeleteObject(hrgnFocus);
          }
        }
      }
    }

    internal void SendNcPaint()
    {
      // SWP_FRAMECHANGED with no move, size or z-order change makes the window recompute and
      // repaint its nonclient area. It is skipped during initialization, while hidden, or before
      // the handle exists.
      if (!Initialization && Visible && IsHandleCreated)
        Win32.SetWindowPos(Handle, IntPtr.Zero, 0, 0, 0, 0,
          Win32.SWP_NOSIZE | Win32.SWP_NOMOVE | Win32.SWP_NOOWNERZORDER | Win32.SWP_NOZORDER |
          Win32.SWP_NOACTIVATE | Win32.SWP_FRAMECHANGED);
    }

    protected void UpdateNC()
    {
      SendNcPaint();
    }

    /// <summary>
    /// Sends the message through this control's own WndProc rather than the Win32 queue and returns
    /// the Result it sets.
    /// </summary>
    IntPtr SendMessageInternal(Int32 msg, IntPtr wParam, IntPtr lParam)
    {
      Message m1 = Message.Create(Handle, msg, wParam, lParam);
      WndProc(ref m1);
      return m1.Result;
    }

    #endregion Misc

    #region TabIndex processing

    private bool LabelExists()
    {
      // Label coupling is off while designing and during initialization.
      return _label != null && !Initialization && !DesignMode;
    }

    private void AttachLabel()
    {
      // Puts the label just before this control in tab order, forwards its clicks to focus this
      // control, and makes its Enabled follow this control.
      if (LabelExists())
      {
        AdjustLabelTabIndex();
        _label.TabIndexChanged += new EventHandler(Label_TabIndexChanged);
        _label.Click += new EventHandler(Label_Click);
        _label.Enabled = Enabled;
      }
    }

    private void DetachLabel()
    {
      if (LabelExists())
      {
        // Equal delegates on the same target and method unsubscribe the handlers. The label is
        // re-enabled once it is no longer tied to this control.
        _label.TabIndexChanged -= new EventHandler(Label_TabIndexChanged);
        _label.Click -= new EventHandler(Label_Click);
        _label.Enabled = true;
      }
    }

    private void AdjustLabelTabIndex()
    {
      // Guards against re-entry, because changing the label's TabIndex raises
      // Label_TabIndexChanged, which calls back here.
      if (!_internalChangeOfTabIndex)
      {
        _internalChangeOfTabIndex = true;
        try
        {
          if (Parent != null)
          {
            Control.ControlCollection controls = Parent.Controls;
            int thisIndex = this.TabIndex;
            int labelIndex = _label.TabIndex;
            if (labelIndex != thisIndex - 1 &&
              controls.IndexOf(this) != -1 && controls.IndexOf(_label) != -1)
            {
              // For a label before the control, indexes between them shift down by one and the
              // label takes the slot before the control. For example, label 1 and control 5 move
              // 2..4 down to 1..3, and the label becomes 4.
              if (labelIndex < thisIndex)
              {
                foreach (Control ctl in controls)
                {
                  int ri = ctl.TabIndex;
                  if (ri > labelIndex && ri < thisIndex)
                    ctl.TabIndex = ri - 1;
                }
                _label.TabIndex = thisIndex - 1;
              }
              else
              {
                // For a label after the control, indexes from the control up to the label shift
                // up. For example, label 5 and control 2 make the control 3 and the label 2.
                foreach (Control ctl in controls)
                {
                  int ri = ctl.TabIndex;
                  if (ri >= thisIndex && ri < labelIndex)
                    ctl.TabIndex = ri + 1;
                }
                _label.TabIndex = thisIndex;
              }
            }
          }
        }
        finally
        {
          _internalChangeOfTabIndex = false;
        }
      }
    }

    private void Label_TabIndexChanged(object sender, EventArgs e)
    {
      if (LabelExists())
        AdjustLabelTabIndex();
    }

    private void Label_Click(Object sender, EventArgs e)
    {
      Focus();
    }

    #region Internal helpers

    internal void TabToNextControl(bool forward, bool postpone)
    {
      // Postponing only records the direction as +1 or -1 and moves nothing now.
      if (postpone)
      {
        _tabDirection = forward ? 1 : -1;
        return;
      }

      Control f = null;
      // Walks up to the top-most ancestor and lets it select the next tab stop, including nested
      // controls and wrapping around.
      for (Control p = Parent; p != null; p = p.Parent)
        f = p;
      if (f != null)
        f.SelectNextControl(this, forward, true, true, true);
    }

    #endregion Internal helpers

    #endregion TabIndex processing



    /// <summary>
    /// Updates text representation of the value.
    /// </summary>
    private void UpdateText()
    {
      // Skipped while initializing, while detached, or while the mask, numeric or date-time
      // helpers own the text.
      if (Initialization || TextDetached || _maskInfo.IsMaskedMode() || _numericInputHelper.Active || _dtInputHelper.Active)
        return;
      bool itc = InternalTextChange;
      InternalTextChange = true;
      try
      {
        // The value is first converted to local time, then formatted with the edit format in edit
        // mode and the display format otherwise.
        string text = _editMode ?
          _editFormat.Format(Util.ToLocalTime(_value, _currentTimeZone, _gmtOffset, _daylightTimeAdjustment, CultCalendar)) :
          _displayFormat.Format(Util.ToLocalTime(_value, _currentTimeZone, _gmtOffset, _daylightTimeAdjustment, CultCalendar));
        if (text != base.Text)
        {
          // Keeps a lone "-" in the box from being replaced by "0".
          if (base.Text != "-" || text != "0") base.Text = text;
        }
      }
      finally
      {
        InternalTextChange = itc;
      }
    }

    internal void StartEditing(bool clearModified = true, bool updatevalueBeforeEdit = true)
    {
      // Only starts when not already editing, not detached and not read-only.
      if (!_editMode && !TextDetached && !ReadOnly)
      {
        if (updatevalueBeforeEdit)
        {
          _valueBeforeEdit = _value;
        }
        // _editMode is set before any text is produced, so the UpdateText fallback below uses the
        // edit format.
        _editMode = true;
        var itc = InternalTextChange;
        InternalTextChange = true;
        try
        {
          var localValue = Util.ToLocalTime(_value, _currentTimeZone, _gmtOffset, _daylightTimeAdjustment, CultCalendar);
          // Masked mode shows the formatted value, or resets the mask content for a null value.
          if (_maskInfo.IsAnyMaskedMode)
          {
            _maskInfo.Suppress(false);
            if (!Util.IsObjectDbNull(localValue))
              base.Text = _editFormat.Format(localValue);
            else
              _maskInfo.ResetContent();
          }
          else if (NumericInput && !_numericInputHelper.Suspended && _numericInputHelper.SetFormat(_editFormat.FormatType, _editFormat.CustomFormat, _dataType))
          {
            if (Text == "-")
              _numericInputHelper.SetMinusData();
            else
              _numericInputHelper.SetData(localValue);
          }
          else if (_dateTimeInput && 
                   (_editFormat.FormatType != FormatTypeEnum.DefaultFormat && _editFormat.FormatType != FormatTypeEnum.CustomFormat ||
                   (_dataType == typeof(DateTime) || (_dataType == typeof(object) && localValue != null && localValue.GetType() == typeof(DateTime)))) &&
                   _dtInputHelper.SetFormat(_editFormat.FormatType, _editFormat.CustomFormat))
          {
            if (!Util.IsObjectDbNull(localValue))
            {
              if (localValue.GetType() == typeof(DateTime))
                _dtInputHelper.SetData((DateTime)localValue, false);
              else if (localValue is IConvertible)
              {
                try
                {
                  // Convertible non-DateTime values are converted using the control's culture.
                  _dtInputHelper.SetData(Convert.ToDateTime(localValue, CultureInfo), false);
                }
                catch (Exception)
                {
                  if ((ParseInfo.DateTimeStyle & DateTimeStyleFlags.NoCurrentDateDefault) != DateTimeStyleFlags.NoCurrentDateDefault)
                    _dtInputHelper.SetData(DateTime.Now, true);
                  else
                    _dtInputHelper.SetData(DateTime.MinValue, true);
                }
              }
            }
            else if ((ParseInfo.DateTimeStyle & DateTimeStyleFlags.NoCurrentDateDefault) != DateTimeStyleFlags.NoCurrentDateDefault)
              _dtInputHelper.SetData(DateTime.Now, true);
            else
              _dtInputHelper.SetData(DateTime.MinValue, true);
          }
          else
            UpdateText();
        }
        finally
        {
          InternalTextChange = itc;
        }
        if (clearModified)
          Modified = false;
      }
    }

    private void StopEditing()
    {
      // Suppresses the mask and deactivates both input helpers without refreshing the text.
      _maskInfo.Suppress(true);
      _numericInputHelper.Active = false;
      _dtInputHelper.Active = false;
      _editMode = false;
    }

    /// <summary>
    /// Starts editing of the value.
    /// </summary>
    private void SuspendEditMode()
    {
      StartEditing();
    }

    /// <summary>
    /// Finishes editing and updates the displayed text.
    /// </summary>
    private void FinishEditMode()
    {
      // UpdateText runs after edit mode ends, so the display format is used, and the error state
      // is cleared.
      StopEditing();
      UpdateText();
      _errorState = false;
    }

    internal void SetDataBinding(object dataSource, string dataField)
    {
      // Any existing Value binding is removed first, so at most one exists.
      _fieldDescriptor = null;
      Binding b = DataBindings["Value"];
      if (b != null)
        DataBindings.Remove(b);
      // A binding is created only with a non-null source and a non-empty field; otherwise the
      // source is only stored.
      if (!Util.IsObjectDbNull(dataSource) && !Util.IsStringEmpty(dataField))
      {
        DataBindings.Add(new Binding("Value", dataSource, dataField));
        UpdateEnabled();
      }
      else
        _dataSource = dataSource;
    }

    private void InitialCultureInfoSetup()
    {
      if (_cultureCode == 0) // 0 means Default - use system's default culture
      {
        _cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
      }
      else if (_cultureCode == 127) // invariant culture. LCID is 127. 
      {
        _cultureInfo = System.Globalization.CultureInfo.InvariantCulture;
      }
      else
      {
        // Any other code builds a culture from that code together with the user-override flag.
        _cultureInfo = new System.Globalization.CultureInfo(_cultureCode, _userCultureOverride);
      }
    }

    private Calendar GetCalendar(CalendarType calendarType)
    {
      // Calendars are matched by comparing the enum member name with the calendar type's name.
      string name = Enum.GetName(typeof(CalendarType), calendarType);
      if (_cultureInfo.Calendar.GetType().Name != name)
      {
        // Default, a match with the current calendar, or a type not among the culture's optional
        // calendars returns the culture's own calendar.
        if (name != "Default")
        {
          try
          {
            Calendar cal = null;
            foreach (Calendar c in _cultureInfo.OptionalCalendars)
            {
              if (c.GetType().Name == name)
              {
                cal = c;
                // A matching Japanese calendar is replaced by the shared JapaneseCalendarEx
                // instance.
                if (c is JapaneseCalendar)
                {
                  return JapaneseCalendarEx.DefaultInstance;
                }
                break;
              }
            }
            if (cal != null)
              return cal;
          }
          catch (ArgumentException)
          {
          }
        }
        else
          return _cultureInfo.Calendar;
      }
      return _cultureInfo.Calendar;
    }
    #endregion
  }
}
