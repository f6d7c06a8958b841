/*
 * Sizes, hit-tests and paints the non-client frame of C1TextBox, aligns multiline text vertically
 * through edit-control messages, and refreshes colors and control styles. It also keeps a linked
 * label next to the control in tab order and turns the bound value into displayed or editable
 * text. A value from the "Value" binding lands in currentValue and passes through
 * StringHelper.AdjustValue. It then goes to the mask, the numeric helper, the date-time editor, or
 * the display or edit format, and on into base.Text. ApplyEditValue enters edit mode by setting
 * enforceMaxLength, and ResetEditState leaves it. Text writes save IsUpdatingValue, set it true
 * and restore it in finally blocks.
 */
namespace C1.Win.GaldaZo
{
    public partial class C1TextBox
    {
        #region ** overrides

        /// <summary>
        /// Aligns text vertically.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Unrestricted = true)]
        private void UpdateMultilineLayout()
        {
            // The edit-control messages below need a live window handle, so single-line controls
            // and controls whose handle is not yet created are left untouched.
            if (Multiline && IsHandleCreated)
            {
                C1.Util.Win.Win32.RECT rc = new C1.Util.Win.Win32.RECT(ClientRectangle);
                int left;
                int right;
                // The extra 2 pixels go on the side where text starts: the left in left-to-right
                // layout, the right in right-to-left. For example, margins Left 3 and Right 4 with
                // ContentPadding 1 give left 6 and right 5, or left 5 and right 6 when mirrored.
                if (RightToLeft == global::System.Windows.Forms.RightToLeft.No)
                {
                    left = margins.Left + ContentPadding + 2;
                    right = margins.Right + ContentPadding;
                }
                else
                {
                    left = margins.Right + ContentPadding;
                    right = margins.Left + ContentPadding + 2;
                }
                rc.Deflate(
                    left,
                    margins.Top + ContentPadding,
                    right,
                    margins.Bottom + ContentPadding);
                // If the margins exceed the client area, the deflated rectangle turns inside out.
                // The method then returns without sending anything, so the previous formatting
                // rectangle and lineCount stay as they were.
                if (rc.left > rc.right || rc.top > rc.bottom)
                {
                    // margins are too big
                    return;
                }

                // Top alignment needs no measuring. Adding ContentPadding back to the bottom
                // leaves only margins.Bottom deflated there, and the line count is read after the
                // rectangle is applied.
                if (verticalAlign == VerticalAlignEnum.Top)
                {
                    rc.bottom += ContentPadding;
                    C1.Util.Win.Win32.SendMessageRect(Handle, 179/*EM_SETRECT*/, global::System.IntPtr.Zero, ref rc);
                    lineCount =
                        (int)(global::System.IntPtr)SendNative(186/*EM_GETLINECOUNT*/, global::System.IntPtr.Zero, global::System.IntPtr.Zero);
                }
                else
                {
                    // For Middle and Bottom, deltaTop ends up as the unused vertical space under
                    // the text. Half of it, or all of it, is later added to rc.top.
                    int deltaTop = 0;
                    int rectHeight = rc.bottom - rc.top;
                    bool allLinesCounted = false;
                    // A positive horizontalOffset is a per-line height kept from an earlier
                    // measuring pass (ResetLayout sets it back to 0). With it, the spare space is
                    // computed arithmetically instead of by probing the control.
                    if (horizontalOffset > 0)
                    {
                        //use of old line height to calculate deltaTop number of visible lines
                        SendNative(211/*EM_SETMARGINS*/, (global::System.IntPtr)3/*EC_RIGHTMARGIN+EC_LEFTMARGIN*/, (global::System.IntPtr)((right << 16) | left));
                        //lineCount = total number of lines, text may be larger than rectangle
                        lineCount =
                            (int)(global::System.IntPtr)SendNative(186/*EM_GETLINECOUNT*/, global::System.IntPtr.Zero, global::System.IntPtr.Zero);

                        // Example: rectHeight 100 and horizontalOffset 15 with 4 lines gives
                        // deltaTop 100 - 60 = 40. With 10 lines it gives -50, so the next branch
                        // uses whole fitting lines instead.
                        deltaTop = rectHeight - horizontalOffset * lineCount;
                        // When the text overflows but at least one line fits, the spare space is
                        // what remains after the largest whole number of lines: 100 / 15 = 6 lines
                        // use 90 px, leaving 10. If rectHeight does not exceed one line height,
                        // deltaTop stays negative and no shift is applied.
                        if (deltaTop < 0 && rectHeight > horizontalOffset)
                        {
                            deltaTop = rectHeight - (rectHeight / horizontalOffset) * horizontalOffset;
                        }
                    }
                    else
                    {
                        // With no known line height, EM_SETRECTNP applies the rectangle without
                        // redrawing, so the control rewraps text to this width before the lines
                        // are counted.
                        C1.Util.Win.Win32.SendMessageRect(Handle, 180/*EM_SETRECTNP*/, global::System.IntPtr.Zero, ref rc);
                        lineCount =
                            (int)(global::System.IntPtr)SendNative(186/*EM_GETLINECOUNT*/, global::System.IntPtr.Zero, global::System.IntPtr.Zero);
                        if (lineCount == 1)
                        {
                            // One line takes one FontHeight, so everything else in the rectangle
                            // is spare.
                            deltaTop = rectHeight - FontHeight;
                        }
                        else
                        {
                            // After scrolling to the bottom, EM_GETFIRSTVISIBLELINE returns the
                            // index of the first line shown. The variable visibleLines holds that
                            // index, so the lines from it to lineCount - 1 are the ones on screen.
                            SendNative(0x0115 /*WM_VSCROLL*/, (global::System.IntPtr)7/*SB_BOTTOM*/, global::System.IntPtr.Zero);
                            int visibleLines =
                                (int)(global::System.IntPtr)SendNative(206/*EM_GETFIRSTVISIBLELINE*/, global::System.IntPtr.Zero, global::System.IntPtr.Zero);

                            // If the first line shown after scrolling to the bottom is the last
                            // line, only one line fits, and the spare space is measured with
                            // FontHeight alone.
                            if (visibleLines == lineCount - 1)
                            {
                                // just one line visible
                                deltaTop = rectHeight - FontHeight;
                            }
                            else
                            {
                                // The first cutting step is half a font height when the text was
                                // already scrolled, or a quarter of the rectangle when all lines
                                // fit from the top. The loop stops once the step halves to 0 or
                                // rc.bottom reaches 0.
                                int ki = visibleLines > 0 ? FontHeight / 2 : rectHeight / 4;
                                // Each pass raises rc.bottom by ki, reapplies the rectangle
                                // without redrawing and scrolls to the bottom again. If the same
                                // first line stays visible, the removed height was spare.
                                // Otherwise the cut is undone and the step is halved, which
                                // narrows in on the largest cut that keeps the same lines shown.
                                while (ki > 0 && rc.bottom > 0)
                                {
                                    rc.bottom -= ki;
                                    C1.Util.Win.Win32.SendMessageRect(Handle, 180/*EM_SETRECTNP*/, global::System.IntPtr.Zero, ref rc);
                                    SendNative(0x0115 /*WM_VSCROLL*/, (global::System.IntPtr)7/*SB_BOTTOM*/, global::System.IntPtr.Zero);
                                    if ((int)(global::System.IntPtr)SendNative(206/*EM_GETFIRSTVISIBLELINE*/, global::System.IntPtr.Zero, global::System.IntPtr.Zero) ==
                                        visibleLines)
                                    {
                                        // deltaTop is the total height removed so far. Trace with
                                        // rc.top 0, rectHeight 100 and ki 25: bottom 75 keeps the
                                        // lines, so deltaTop is 25. Bottom 50 fails and goes back
                                        // to 75 with ki 12. Bottom 63 keeps them, so deltaTop is
                                        // 37, and the smaller steps then all fail down to ki 0.
                                        deltaTop = rc.top + rectHeight - rc.bottom;
                                    }
                                    else
                                    {
                                        // A failed cut puts the bottom back at the last height
                                        // that kept the same lines, which is rectHeight - deltaTop
                                        // above rc.top.
                                        rc.bottom = rc.top + rectHeight - deltaTop;
                                        ki >>= 1;
                                    }
                                }
                                // The full height is restored before rc is used for the final
                                // rectangle.
                                rc.bottom = rc.top + rectHeight;
                                // The measured text height divided by the number of lines shown
                                // gives a line height that is kept for later calls. For example,
                                // 63 px over 3 lines gives 21. If the division leaves a remainder,
                                // as with 64 over 3, the value goes back to 0 so the next call
                                // probes again.
                                horizontalOffset = (rectHeight - deltaTop) / (lineCount - visibleLines);
                                if (horizontalOffset * (lineCount - visibleLines) != rectHeight - deltaTop)
                                {
                                    horizontalOffset = 0;
                                }
                            }
                            // The probing scrolled the control, so this flag makes the scroll
                            // position get restored once the final rectangle is set.
                            allLinesCounted = true;
                        }
                    }
                    // Zero or negative spare space leaves rc.top unchanged, so overflowing text
                    // starts at the top.
                    if (deltaTop > 0)
                    {
                        if (verticalAlign == VerticalAlignEnum.Middle)
                        {
                            // Middle puts half the spare space above the text, using integer
                            // division; deltaTop 37 moves the top down by 18.
                            rc.top += deltaTop / 2;
                        }
                        else
                        if (verticalAlign == VerticalAlignEnum.Bottom)
                        {
                            rc.top += deltaTop;
                        }
                    }
                    // As in the Top case, ContentPadding is added back at the bottom. The right
                    // edge also loses 5 pixels before EM_SETRECT applies the rectangle, and
                    // EM_SETRECT redraws.
                    rc.bottom += ContentPadding;
                    rc.right -= 5;
                    C1.Util.Win.Win32.SendMessageRect(Handle, 179/*EM_SETRECT*/, global::System.IntPtr.Zero, ref rc);
                    // A focused control scrolls its caret back into view; an unfocused one returns
                    // to the first line.
                    if (allLinesCounted)
                    {
                        if (Focused)
                        {
                            SendNative(183/*EM_SCROLLCARET*/, global::System.IntPtr.Zero, global::System.IntPtr.Zero);
                        }
                        else
                        {
                            SendNative(0x0115/*WM_VSCROLL*/, (global::System.IntPtr)6/*SB_TOP*/, global::System.IntPtr.Zero);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calculates sizes for drawing
        /// </summary>
        private void HandleNcCalcSize(ref global::System.Windows.Forms.Message a)
        {
            // The proposed window rectangle is read from lParam before CalcSizeInternal runs.
            // Afterwards contentBounds is written back as the new client area.
            this.boundsRect = (C1.Util.Win.Win32.RECT)a.GetLParam(typeof(C1.Util.Win.Win32.RECT));
            CalcSizeInternal();

            // With wParam zero, lParam holds a single RECT, which is overwritten with
            // contentBounds, and the result is 0. Otherwise lParam is an NCCALCSIZE_PARAMS whose
            // two rectangles both receive contentBounds, and WVR_REDRAW asks for a full redraw.
            if (a.WParam == global::System.IntPtr.Zero)
            {
                global::System.Runtime.InteropServices.Marshal.StructureToPtr(contentBounds, a.LParam, fDeleteOld: true);
                a.Result = global::System.IntPtr.Zero;
            }
            else
            {
                C1.Util.Win.Win32.NCCALCSIZE_PARAMS s = (C1.Util.Win.Win32.NCCALCSIZE_PARAMS)a.GetLParam(typeof(C1.Util.Win.Win32.NCCALCSIZE_PARAMS));
                s.windowNewRect = s.windowOldRect = contentBounds;
                global::System.Runtime.InteropServices.Marshal.StructureToPtr(s, a.LParam, fDeleteOld: true);
                a.Result = (global::System.IntPtr)1024; // WVR_REDRAW
            }

            // After the reply, all three rectangles are shifted so that boundsRect starts at
            // (0,0). Hit-testing and non-client painting use these window-relative values; a
            // window at screen (200,150) gives dx -200 and dy -150.
            int dx = -this.boundsRect.left;
            int dy = -this.boundsRect.top;
            this.contentBounds.Offset(dx, dy);
            this.clientRect.Offset(dx, dy);

            //This additional correction only for not Prominent Scrollbar
            if (Multiline)
            {
                // For a multiline control with a vertical scroll bar in right-to-left layout,
                // clientRect moves right by one scroll bar width. PaintNonClient shifts it back
                // left by the same width when it builds its clip region.
                if (ScrollBars == global::System.Windows.Forms.ScrollBars.Vertical || ScrollBars == global::System.Windows.Forms.ScrollBars.Both)
                {
                    if (RightToLeft == global::System.Windows.Forms.RightToLeft.Yes)
                    {
                        clientRect.Offset(global::System.Windows.Forms.SystemInformation.VerticalScrollBarWidth, 0);
                    }
                }
            }
            // boundsRect is offset last because dx and dy were taken from it.
            this.boundsRect.Offset(dx, dy);
        }

        /// <summary>
        /// Returns true when it has set a.Result itself. Returns false for the inside of a
        /// multiline control, leaving the message to the caller's other handling.
        /// </summary>
        private bool HandleNcHitTest(ref global::System.Windows.Forms.Message a)
        {
            // Get the position
            global::System.Drawing.Point pt = new global::System.Drawing.Point(
                C1.Util.Win.Win32.GET_X_LPARAM(a.LParam),
                C1.Util.Win.Win32.GET_Y_LPARAM(a.LParam));

            // The point arrives in screen coordinates. Converting it to parent-client coordinates
            // and subtracting Left and Top makes it relative to the window corner, which matches
            // the shifted boundsRect. This step needs a non-null Parent.
            pt = Parent.PointToClient(pt);
            pt.Offset(-Left, -Top);

            // Points outside the window report HTNOWHERE.
            if (pt.X < 0 || pt.X >= boundsRect.right || pt.Y < 0 || pt.Y >= boundsRect.bottom)
            {
                a.Result = (global::System.IntPtr)0; //HTNOWHERE 
            }
            else
            {
                // A point within BorderWidth or BorderHeight of any edge reports HTTRANSPARENT at
                // run time, so the mouse message goes to the window underneath. In design mode the
                // border reports HTCLIENT instead.
                if (pt.X < BorderWidth || pt.Y < BorderHeight || pt.X >= boundsRect.right - BorderWidth || pt.Y >= boundsRect.bottom - BorderHeight)
                {
                    a.Result = DesignMode ? (global::System.IntPtr)1 : (global::System.IntPtr)(-1); //HTTRANSPARENT
                }
                else
                {
                    // The inside of a single-line control is always client area.
                    if (!Multiline)
                    {
                        a.Result = (global::System.IntPtr)1; //HTCLIENT 
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// TypeCode values from SByte to Decimal, inclusive, are the integral and floating-point
        /// numeric types. Boolean, Char, DateTime, String and Object therefore return false.
        /// </summary>
        private static bool IsTextTypeCode(global::System.Type a)
        {
            global::System.TypeCode b = global::System.Type.GetTypeCode(a);
            if (b >= System.TypeCode.SByte && b <= global::System.TypeCode.Decimal)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Initializes the area color fields.
        /// </summary>
        private void RefreshColors()
        {
            // A pending back color first restores the backing field from baseBackColor, so the
            // checks below read the restored value.
            if (isBackColorPending)
            {
                backColor = baseBackColor;
            }

            // An explicitly set BackColor is kept even for a read-only control.
            if (ShouldSerializeBackColor())
            {
                defaultBackColor = BackColor;
            }
            else
            {
                // If the themer set BackColor, that color is kept. Otherwise a read-only control
                // shows SystemColors.Control, and both branches fall back the same way.
                if (customBackground || VisualStyle != C1.Win.GaldaZo.VisualStyle.Custom)
                {
                    if (controlThemer.IsPropertySet("BackColor"))
                    {
                        defaultBackColor = BackColor;
                    }
                    else
                    {
                        defaultBackColor = ReadOnly ? System.Drawing.SystemColors.Control : BackColor;
                    }
                }
                else
                {
                    defaultBackColor = ReadOnly
                              ? System.Drawing.SystemColors.Control
                              : BackColor;
                }
            }

            // An enabled control switches to NegativeForeColor while isHovering is set. A disabled
            // control uses DisabledForeColor whether or not the mouse is over it.
            if (Enabled)
            {
                defaultForeColor = ForeColor;
                if (isHovering && defaultForeColor != NegativeForeColor)
                {
                    defaultForeColor = NegativeForeColor;
                }
            }
            else
            {
                defaultForeColor = DisabledForeColor;
            }

            BackColorInternal = defaultBackColor;
            ForeColorInternal = defaultForeColor;
        }

        /// <summary>
        /// Draws border and buttons
        /// </summary>
        private void HandleNcPaint(ref global::System.Windows.Forms.Message a)
        {
            // The DC covers the whole window, including the frame. It is released in finally even
            // if painting throws, and the result is set to 0 only when a DC was obtained.
            global::System.IntPtr x = C1.Util.Win.Win32.GetWindowDC(a.HWnd);
            if (x != global::System.IntPtr.Zero)
            {
                try
                {
                    PaintNonClient(x);
                }
                finally
                {
                    C1.Util.Win.Win32.ReleaseDC(a.HWnd, x);
                }
                a.Result = global::System.IntPtr.Zero;
            }
        }

        /// <summary>
        /// Composes the frame in the bufferedGraphics back buffer and then renders it onto device
        /// context a. When b is true, output is clipped to the window area minus the content area,
        /// so only the frame is copied. When b is false, the whole buffer is rendered. Without a
        /// buffer nothing is drawn.
        /// </summary>
        private void PaintNonClient(global::System.IntPtr a, bool b = true)
        {
            if (bufferedGraphics != null)
            {
                global::System.Drawing.Graphics x = bufferedGraphics.Graphics;
                if (x != null)
                {
                    // Drawing order: clear to transparent, DrawBorder(true), the background over
                    // ClientRectangle starting at the system border width, the scroll-bar corner,
                    // and then DrawBorder(false) when borderStyle is not None.
                    x.Clear(global::System.Drawing.Color.Transparent);
                    DrawBorder(x, true);
                    PaintBackground(x, new global::System.Drawing.Rectangle(ClientRectangle.X,
                                                    global::System.Windows.Forms.SystemInformation.BorderSize.Width,
                                                    ClientRectangle.Width, ClientRectangle.Height));

                    // Clear rectangle for sizeGRIP
                    int w = global::C1.Util.Win.Win32.GetWindowLong(Handle, -16 /*GWL_STYLE*/);
                    // When both WS_HSCROLL and WS_VSCROLL are set, the corner square where the
                    // scroll bars meet is filled with the control color. It sits one horizontal
                    // bar height above the bottom border, for example top = 100 - 2 - 17 = 81, at
                    // the left edge under WS_EX_LEFTSCROLLBAR and at the right edge otherwise.
                    bool fHasVertScroll = (w & 0x200000 /*WS_VSCROLL*/) != 0;

                    if ((w & 0x100000 /*WS_HSCROLL*/) != 0
                        && fHasVertScroll)
                    {
                        w = global::C1.Util.Win.Win32.GetWindowLong(Handle, -20 /*GWL_EXSTYLE*/);
                        int h = global::System.Windows.Forms.SystemInformation.HorizontalScrollBarHeight;
                        int vw = global::System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;

                        int top = this.boundsRect.bottom - BorderHeight - h;
                        if ((w & 0x4000 /*WS_EX_LEFTSCROLLBAR*/) != 0)
                        {
                            x.FillRectangle(global::System.Drawing.SystemBrushes.Control, BorderWidth, top, vw, h);
                        }
                        else
                        {
                            x.FillRectangle(global::System.Drawing.SystemBrushes.Control,
                                            this.boundsRect.right - BorderWidth - vw, top, vw, h);
                        }
                    }

                    global::System.IntPtr r1 = global::System.IntPtr.Zero;
                    global::System.IntPtr r2 = global::System.IntPtr.Zero;
                    if (borderStyle != global::System.Windows.Forms.BorderStyle.None)
                    {
                        DrawBorder(x, false);
                    }

                    if (b)
                    {
                        // r1 starts as the whole window and r2 as the content area, and RGN_DIFF
                        // leaves r1 holding the frame only. In right-to-left layout with a
                        // vertical scroll bar, the content area is clientRect moved left by one
                        // bar width, which undoes the shift made in HandleNcCalcSize.
                        r1 = C1.Util.Win.Win32.CreateRectRgnIndirect(ref this.boundsRect);

                        if (RightToLeft == System.Windows.Forms.RightToLeft.Yes && fHasVertScroll)
                        {
                            int vw = System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
                            C1.Util.Win.Win32.RECT rectRTL = new C1.Util.Win.Win32.RECT(this.clientRect.left - vw, this.clientRect.top, this.clientRect.right - vw, this.clientRect.bottom);
                            r2 = C1.Util.Win.Win32.CreateRectRgnIndirect(ref rectRTL);
                        }
                        else
                        {
                            r2 = C1.Util.Win.Win32.CreateRectRgnIndirect(ref this.contentBounds);
                        }
                        C1.Util.Win.Win32.CombineRgn(r1, r1, r2, 3/*RGN_DIFF*/);
                        C1.Util.Win.Win32.SelectClipRgn(a, r1);
                    }

                    // The buffer is copied through whatever clip region was selected above.
                    bufferedGraphics.Render(a);

                    // The two regions exist only when b was true, so they are deleted under the
                    // same condition.
                    if (b)
                    {
                        C1.Util.Win.Win32.DeleteObject(r1);
                        C1.Util.Win.Win32.DeleteObject(r2);
                    }
                }
            }
        }

        /// <summary>
        /// Updates nonclient area.
        /// </summary>
        internal void RefreshFrame()
        {
            // Skipped during initialization, while hidden, or before the handle exists.
            // SWP_FRAMECHANGED with no move, size or z-order change makes Windows send a new
            // WM_NCCALCSIZE, so the frame rectangles are worked out again.
            if (!Initialization && Visible && IsHandleCreated)
            {
                C1.Util.Win.Win32.SetWindowPos(Handle, global::System.IntPtr.Zero, 0, 0, 0, 0,
                    567u /*SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_NOACTIVATE | SWP_FRAMECHANGED | SWP_NOOWNERZORDER*/);
            }
        }

        /// <summary>
        /// Gives derived classes the frame refresh, with the same guards.
        /// </summary>
        protected void UpdateNC()
        {
            RefreshFrame();
        }

        /// <summary>
        /// Builds a message for Handle and runs it through this control's own WndProc chain,
        /// returning its result, instead of posting it to the window. Handle must exist when this
        /// is called.
        /// </summary>
        private global::System.IntPtr SendNative(int a, global::System.IntPtr b, global::System.IntPtr c)
        {
            global::System.Windows.Forms.Message d = System.Windows.Forms.Message.Create(Handle, a, b, c);
            WndProc(ref d);
            return d.Result;
        }

        #endregion

        #region ** label
        /// <summary>
        /// Label events are wired only at run time, after initialization, and only when a
        /// placeholderLabel is assigned.
        /// </summary>
        private bool HasLabelLink()
        {
            return placeholderLabel != null && !Initialization && !DesignMode;
        }

        private void LinkLabel()
        {
            if (HasLabelLink())
            {
                // The tab order is synchronized before the TabIndexChanged handler is attached, so
                // the shifts made here do not call back into the handler. The label then follows
                // this control's Enabled state.
                SyncTabOrder();
                placeholderLabel.TabIndexChanged += new global::System.EventHandler(OnLabelTabIndexChanged);
                placeholderLabel.Click += new global::System.EventHandler(OnLabelClick);
                placeholderLabel.Enabled = Enabled;
            }
        }

        private void UnlinkLabel()
        {
            if (HasLabelLink())
            {
                // Removing with new delegate instances works because delegate equality compares
                // target and method. An unlinked label is left enabled.
                placeholderLabel.TabIndexChanged -= new global::System.EventHandler(OnLabelTabIndexChanged);
                placeholderLabel.Click -= new global::System.EventHandler(OnLabelClick);
                placeholderLabel.Enabled = true;
            }
        }

        private void SyncTabOrder()
        {
            // isReflectionLoaded acts as a reentry guard here. Changing TabIndex raises
            // TabIndexChanged, which calls back into this method, and the flag turns that nested
            // call into a no-op until the finally block clears it.
            if (!isReflectionLoaded)
            {
                isReflectionLoaded = true;
                try
                {
                    int a;
                    int b;
                    if (Parent != null)
                    {
                        global::System.Windows.Forms.Control.ControlCollection c = Parent.Controls;
                        b = TabIndex;
                        a = placeholderLabel.TabIndex;
                        // Nothing changes when the label already sits right before this control,
                        // or when either one is missing from the parent's Controls.
                        if (a != b - 1 && c.IndexOf(this) != -1 && c.IndexOf(placeholderLabel) != -1)
                        {
                            // Label before the control: siblings strictly between them move down
                            // one index and the label takes b - 1; with a = 2 and b = 6, indices
                            // 3, 4, 5 become 2, 3, 4 and the label gets 5. Label after: indices b
                            // to a - 1, this control included, move up one and the label takes b;
                            // with a = 8 and b = 3, the control ends at 4 and the label at 3.
                            if (a < b)
                            {
                                foreach (global::System.Windows.Forms.Control d in c)
                                {
                                    int e = d.TabIndex;
                                    if (e > a && e < b)
                                    {
                                        d.TabIndex = e - 1;
                                    }
                                }
                                placeholderLabel.TabIndex = b - 1;
                            }
                            else
                            {
                                foreach (global::System.Windows.Forms.Control d in c)
                                {
                                    int e = d.TabIndex;
                                    if (e >= b && e < a)
                                    {
                                        d.TabIndex = e + 1;
                                    }
                                }
                                placeholderLabel.TabIndex = b;
                            }
                        }
                    }
                }
                finally
                {
                    isReflectionLoaded = false;
                }
            }
        }

        private void OnLabelTabIndexChanged(object a, System.EventArgs b)
        {
            if (HasLabelLink())
            {
                // Runs the same resynchronization whenever the label's tab index changes while the
                // link is active.
                SyncTabOrder();
            }
        }

        private void OnLabelClick(object a, System.EventArgs b)
        {
            // Clicking the linked label moves focus to this control.
            Focus();
        }
        #endregion

        internal void MoveFocusAcrossParents(bool a, bool B)
        {
            // When B is true, only the direction is recorded in savedLeft (+1 forward, -1
            // backward) and focus does not move.
            if (B)
            {
                savedLeft = a ? +1 : -1;
            }
            else
            {
                System.Windows.Forms.Control top = null;
                // The walk climbs to the topmost ancestor. SelectNextControl runs from there with
                // tabStopOnly, nested and wrap all true, so focus can move to a control in another
                // container. Without any parent nothing happens.
                for (global::System.Windows.Forms.Control x = Parent; x != null; x = x.Parent)
                {
                    top = x;
                }
                if (top != null)
                {
                    top.SelectNextControl(this, a, true, true, true);
                }
            }
        }

        #region ** data-aware implementation

        private void RefreshFormattedText()
        {
            // Text is written only when no specialized editor owns it: not initializing, text not
            // detached, not in masked mode, and neither the numeric nor the date-time editor
            // active. enforceMaxLength picks the edit format while editing and the display format
            // otherwise.
            if (!Initialization && !TextDetached && !maskInfo.IsMaskedMode() && !bindingHelper.Active && !dateTimeEditor.Active)
            {
                bool bf = IsUpdatingValue;
                IsUpdatingValue = true;
                try
                {
                    string a = enforceMaxLength ? editFormatInfo.Format(global::StringHelper.AdjustValue(currentValue, allowNull, utcOffset, daylightAdjustment, ActiveCalendar)) : displayFormatInfo.Format(global::StringHelper.AdjustValue(currentValue, allowNull, utcOffset, daylightAdjustment, ActiveCalendar));
                    if (a != base.Text)
                    {
                        // A lone "-" typed as the start of a negative number is kept rather than
                        // replaced by "0".
                        if (!(base.Text == "-" && a == "0"))
                        {
                            base.Text = a;
                        }
                    }
                }
                finally
                {
                    IsUpdatingValue = bf;
                }
            }
        }

        internal void ApplyEditValue(bool a = true, bool b = true)
        {
            // Does nothing when already editing, detached or read-only. When b is true,
            // currentValue is saved into defaultValue first; when a is true, Modified is cleared
            // at the end. The adjusted value goes to the first editor that applies: the mask, the
            // numeric helper if it accepts the edit format, the date-time editor, or else plain
            // edit-format text.
            if (!enforceMaxLength && !TextDetached && !ReadOnly)
            {
                if (b)
                {
                    defaultValue = currentValue;
                }
                // The flag is set before any text changes, so the RefreshFormattedText fallbacks
                // below format with editFormatInfo.
                enforceMaxLength = true;
                bool c = IsUpdatingValue;
                IsUpdatingValue = true;
                try
                {
                    object d = global::StringHelper.AdjustValue(currentValue, allowNull, utcOffset, daylightAdjustment, ActiveCalendar);
                    if (maskInfo.HasMask)
                    {
                        maskInfo.SetSuspended(false);
                        // A null value resets the mask to its empty content instead of being
                        // formatted.
                        if (!global::StringHelper.IsNull(d))
                        {
                            base.Text = editFormatInfo.Format(d);
                        }
                        else
                        {
                            maskInfo.ResetContent();
                        }
                    }
                    else
                    if (NumericInput && !bindingHelper.Suspended && bindingHelper.ParseFormat(editFormatInfo.FormatType, editFormatInfo.CustomFormat, valueType))
                    {
                        // A lone minus sign is kept as a pending negative sign instead of
                        // converting the value.
                        if (Text == "-")
                        {
                            bindingHelper.SetNegativeSign();
                        }
                        else
                        {
                            bindingHelper.SetValue(d);
                        }
                    }
                    else
                    if
                      (
                       dateTimeInputEnabled &&
                       (
                        (
                         editFormatInfo.FormatType != FormatTypeEnum.GeneralString && editFormatInfo.FormatType != FormatTypeEnum.CustomFormat
                        ) ||
                        (
                         valueType.Equals(typeof(global::System.DateTime)) ||
                         (valueType.Equals(typeof(object)) && d != null && d.GetType().Equals(typeof(global::System.DateTime)))
                        )
                       )
                      )
                    {
                        // A null value, or a non-DateTime value whose Convert.ToDateTime with
                        // CultureInfo throws, becomes DateTime.Now, or DateTime.MinValue when
                        // ParseInfo.DateTimeStyle includes NoCurrentDateDefault. These calls pass
                        // true, while real values pass false. A value that is neither DateTime nor
                        // IConvertible leaves the editor unchanged. A format the editor rejects
                        // falls back to plain text.
                        if (dateTimeEditor.ParseFormat(editFormatInfo.FormatType, editFormatInfo.CustomFormat))
                        {
                            if (global::StringHelper.IsNull(d))
                            {
                                if ((ParseInfo.DateTimeStyle & DateTimeStyleFlags.NoCurrentDateDefault) != DateTimeStyleFlags.NoCurrentDateDefault)
                                {
                                    dateTimeEditor.SetValue(global::System.DateTime.Now, true);
                                }
                                else
                                {
                                    dateTimeEditor.SetValue(global::System.DateTime.MinValue, true);
                                }
                            }
                            else
                            {
                                if (d.GetType().Equals(typeof(global::System.DateTime)))
                                {
                                    dateTimeEditor.SetValue((global::System.DateTime)d, false);
                                }
                                else
                                {
                                    if (d is global::System.IConvertible)
                                    {
                                        try
                                        {
                                            dateTimeEditor.SetValue(System.Convert.ToDateTime(d, CultureInfo), false);
                                        }
                                        catch (global::System.Exception)
                                        {
                                            if ((ParseInfo.DateTimeStyle & DateTimeStyleFlags.NoCurrentDateDefault) != DateTimeStyleFlags.NoCurrentDateDefault)
                                            {
                                                dateTimeEditor.SetValue(global::System.DateTime.Now, true);
                                            }
                                            else
                                            {
                                                dateTimeEditor.SetValue(global::System.DateTime.MinValue, true);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            RefreshFormattedText();
                        }
                    }
                    else
                    {
                        RefreshFormattedText();
                    }
                }
                finally
                {
                    IsUpdatingValue = c;
                }
                // Modified is cleared only after IsUpdatingValue has been restored.
                if (a)
                {
                    Modified = false;
                }
            }
        }

        private void ResetEditState()
        {
            // Leaves edit mode. The mask is suspended, both editors are deactivated and
            // enforceMaxLength is cleared, so the next refresh uses the display format.
            maskInfo.SetSuspended(true);
            bindingHelper.Active = false;
            dateTimeEditor.Active = false;
            enforceMaxLength = false;
        }

        private void ApplyEditValueNow()
        {
            ApplyEditValue(true, true);
        }

        private void ResetAndRefresh()
        {
            // Order matters: RefreshFormattedText returns early while an editor is active, so the
            // editors are switched off before it runs. hasError is cleared afterwards.
            ResetEditState();
            RefreshFormattedText();
            hasError = false;
        }

        internal void SetDataBinding(object a, string b)
        {
            //update column properties
            valueDescriptor = null;
            global::System.Windows.Forms.Binding x = DataBindings["Value"];
            if (x != null)
            {
                DataBindings.Remove(x);
            }
            // A null data source or an empty member only stores a in boundValue, and no binding is
            // added.
            if (!global::StringHelper.IsNull(a) && !global::StringHelper.IsEmpty(b))
            {
                DataBindings.Add(new global::System.Windows.Forms.Binding("Value", a, b));
                UpdateBindingState();
            }
            else
            {
                boundValue = a;
            }
        }

        private void UpdateCultureInfo()
        {
            // culture 0 selects the current culture and 127 the invariant culture. Any other value
            // is passed to CultureInfo as a culture identifier, with isMouseTracking as the
            // useUserOverride argument. Unlike ApplyCulture, no copy is made and the calendar is
            // not changed.
            if (culture == 0)
            {
                culture2 = global::System.Globalization.CultureInfo.CurrentCulture;
            }
            else if (culture == 127)
            {
                culture2 = global::System.Globalization.CultureInfo.InvariantCulture;
            }
            else
            {
                culture2 = new global::System.Globalization.CultureInfo(culture, isMouseTracking);
            }
        }

        private global::System.Globalization.Calendar GetCalendarFor(CalendarType a)
        {
            string name = global::System.Enum.GetName(typeof(CalendarType), a);
            // A calendar matches when its class name equals the CalendarType enum name. A Japanese
            // match returns JapaneseCalendarEx.DefaultInstance. "Default", a calendar the culture
            // already uses, no match, or an ArgumentException all return culture2.Calendar.
            if (culture2.Calendar.GetType().Name != name)
            {
                if (name != "Default")
                {
                    try
                    {
                        System.Globalization.Calendar x = null;
                        foreach (System.Globalization.Calendar y in culture2.OptionalCalendars)
                        {
                            if (y.GetType().Name == name)
                            {
                                x = y;
                                if (y is System.Globalization.JapaneseCalendar)
                                {
                                    return C1.Globalization.JapaneseCalendarEx.DefaultInstance;
                                }
                                break;
                            }
                        }
                        if (x != null)
                        {
                            return x;
                        }
                    }
                    catch (global::System.ArgumentException)
                    {
                    }
                }
                else
                {
                    return culture2.Calendar;
                }
            }
            return culture2.Calendar;
        }

        /// <summary>
        /// Initializes the uiCultureInfo.
        /// </summary>
        private void ApplyCulture()
        {
            if (culture == 0)
            {
                // Clone returns a writable copy, so a calendar can be assigned to DateTimeFormat
                // below without touching the shared culture objects.
                culture2 = (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.CurrentCulture.Clone();
            }
            else if (culture == 127)
            {
                culture2 = (global::System.Globalization.CultureInfo)global::System.Globalization.CultureInfo.InvariantCulture.Clone();
            }
            else
            {
                culture2 = new global::System.Globalization.CultureInfo(culture, isMouseTracking);
            }

            string a = global::System.Enum.GetName(typeof(CalendarType), CalendarType);
            // The matching optional calendar is assigned to the culture's DateTimeFormat. For
            // Japanese, activeCalendar also receives JapaneseCalendarEx while the format keeps the
            // standard instance. "Default" installs a new GregorianCalendar. An ArgumentException
            // is swallowed, and the culture keeps its calendar.
            if (culture2.Calendar.GetType().Name != a)
            {
                if (a != "Default")
                {
                    try
                    {
                        System.Globalization.Calendar x = null;
                        foreach (System.Globalization.Calendar y in culture2.OptionalCalendars)
                        {
                            if (y.GetType().Name == a)
                            {
                                x = y;
                                if (y is System.Globalization.JapaneseCalendar)
                                {
                                    activeCalendar = C1.Globalization.JapaneseCalendarEx.DefaultInstance;
                                }
                                break;
                            }
                        }
                        if (x != null)
                        {
                            culture2.DateTimeFormat.Calendar = x;
                        }
                    }
                    catch (global::System.ArgumentException)
                    {
                    }
                }
                else
                {
                    culture2.DateTimeFormat.Calendar = new System.Globalization.GregorianCalendar();
                }
            }

            // CultureInfoSetup handlers receive culture2 before the mask and editors reformat with
            // it.
            OnCultureInfoSetup(new CultureInfoSetupEventArgs(culture2));

            if (maskInfo != null)
            {
                maskInfo.RefreshEditMask();
            }
            if (bindingHelper != null && bindingHelper.Active)
            {
                try
                {
                    // The active numeric editor's value is read before the format is parsed again,
                    // then written back so it is rendered in the new culture. Any exception leaves
                    // the editor as it was.
                    object y = bindingHelper.GetValue();
                    bindingHelper.ParseFormat(editFormatInfo.FormatType, editFormatInfo.CustomFormat, valueType);
                    bool g = IsUpdatingValue;
                    IsUpdatingValue = true;
                    try
                    {
                        bindingHelper.SetValue(y);
                    }
                    finally
                    {
                        IsUpdatingValue = g;
                    }
                }
                catch (global::System.Exception)
                {
                }
            }
            if (dateTimeEditor != null && dateTimeEditor.Active)
            {
                bool g = IsUpdatingValue;
                IsUpdatingValue = true;
                try
                {
                    // The date-time editor is given its own value again. The second argument is
                    // true when base.Text is empty.
                    dateTimeEditor.SetValue(dateTimeEditor.GetValue(), global::StringHelper.IsEmpty(base.Text));
                }
                finally
                {
                    IsUpdatingValue = g;
                }
            }

            // This refresh returns early while either editor is active.
            RefreshFormattedText();
        }

        /// <summary>
        /// Handler for Margins.MarginsChanged.
        /// </summary>
        private void HandleMarginsChanged(object sender, global::System.EventArgs e)
        {
            if (Multiline)
            {//adjust height only for mutliline
                // A multiline control grows by the change in the top and bottom margins, so the
                // text area keeps its height; top 2→5 and bottom 2→4 add 5 px. The handle is then
                // recreated.
                Height += margins.Bottom - margins.SavedBottom + (margins.Top - margins.SavedTop);
            }

            SafeRecreateHandle();
            OnMarginsChanged(e);
        }

        private global::System.Windows.Forms.BindingManagerBase UpdateBindingState()
        {
            // Returns the binding manager of the "Value" binding, or null when there is none.
            global::System.Windows.Forms.Binding x = DataBindings["Value"];
            if (x != null)
            {
                global::System.Windows.Forms.BindingManagerBase y = x.BindingManagerBase;
                if (y != null)
                {
                    bool b = base.Enabled;
                    // With disableOnNoDataValue, at run time an empty list or position -1 disables
                    // the control. disabledByBinding is set only if the control was enabled, so
                    // only a control disabled this way is re-enabled once data returns. In design
                    // mode the no-data case is skipped.
                    if (disableOnNoDataValue)
                    {
                        if (y.Count == 0 || y.Position == -1)
                        {
                            if (!DesignMode)
                            {
                                if (b)
                                {
                                    disabledByBinding = true;
                                    base.Enabled = false;
                                }
                                return y;
                            }
                        }
                    }

                    if (disabledByBinding && !b)
                    {
                        disabledByBinding = false;
                        base.Enabled = true;
                    }

                    return y;
                }
            }
            return null;
        }

        private void OnBindingPositionChanged(object a, System.EventArgs e)
        {
            UpdateBindingState();
        }

        private void OnBindingItemChanged(object a, global::System.Windows.Forms.ItemChangedEventArgs e)
        {
            UpdateBindingState();
        }

        private void SubscribeBindingManager(global::System.Windows.Forms.BindingManagerBase a)
        {
            // Removing the handler before adding it keeps a single subscription across repeated
            // calls. A CurrencyManager gets only ItemChanged; other managers get PositionChanged.
            if (a is global::System.Windows.Forms.CurrencyManager)
            {
                global::System.Windows.Forms.CurrencyManager bm = (global::System.Windows.Forms.CurrencyManager)a;
                bm.ItemChanged -= new global::System.Windows.Forms.ItemChangedEventHandler(OnBindingItemChanged);
                bm.ItemChanged += new global::System.Windows.Forms.ItemChangedEventHandler(OnBindingItemChanged);
            }
            else
            {
                a.PositionChanged -= new System.EventHandler(OnBindingPositionChanged);
                a.PositionChanged += new System.EventHandler(OnBindingPositionChanged);
            }
        }

        private void OnDataBindingsChanged(object a, global::System.ComponentModel.CollectionChangeEventArgs b)
        {
            // Any "Text" binding marks the text as detached.
            if (DataBindings["Text"] != null)
            {
                TextDetached = true;
            }
            // A removed binding's manager is unsubscribed from the same event that
            // SubscribeBindingManager chose for it.
            if (b.Action == global::System.ComponentModel.CollectionChangeAction.Remove && b.Element is global::System.Windows.Forms.Binding)
            {
                global::System.Windows.Forms.BindingManagerBase x = ((global::System.Windows.Forms.Binding)b.Element).BindingManagerBase;
                if (!DesignMode && x != null)
                {
                    if (x is global::System.Windows.Forms.CurrencyManager)
                    {
                        ((global::System.Windows.Forms.CurrencyManager)x).ItemChanged -= new global::System.Windows.Forms.ItemChangedEventHandler(OnBindingItemChanged);
                    }
                    else
                    {
                        x.PositionChanged -= new System.EventHandler(OnBindingPositionChanged);
                    }
                }
            }
            valueDescriptor = null;
            global::System.Windows.Forms.Binding bm = DataBindings["Value"];
            if (bm != null)
            {
                // Only a change that concerns the "Value" binding, or one with no element, updates
                // the recorded source and member.
                if (b.Element != null && !b.Element.Equals(bm))
                {
                    return;
                }
                designBindingPending = DesignMode;
                boundValue = bm.DataSource;
                dataField = bm.BindingMemberInfo.BindingMember;
                // At run time the manager is subscribed so its changes re-evaluate the enabled
                // state. In design mode, column styles are applied from the bound property's type.
                global::System.Windows.Forms.BindingManagerBase x = UpdateBindingState();
                if (x != null)
                {
                    if (!DesignMode)
                    {
                        SubscribeBindingManager(x);
                    }
                    else
                    {
                        if (BoundProperty != null)
                        {
                            UpdateDataType(BoundProperty.PropertyType);
                            ApplyColumnStyles();
                        }
                    }
                }
            }
            else
            {
                // With no "Value" binding, the pending flag and dataField are cleared.
                designBindingPending = false;
                dataField = "";
            }
        }

        private object FormatBindingValue(object a)
        {
            // DataType is the target type. The returned value is whatever Value holds after
            // OnBindingFormatting.
            global::System.Windows.Forms.ConvertEventArgs c = new System.Windows.Forms.ConvertEventArgs(a, DataType);
            OnBindingFormatting(c);
            return c.Value;
        }

        private object ParseBindingValue(object a)
        {
            // The target type is the bound property's type, or object when no descriptor resolves.
            global::System.Type b = typeof(object);
            if (BoundProperty != null)
            {
                b = BoundProperty.PropertyType;
            }
            global::System.Windows.Forms.ConvertEventArgs c = new global::System.Windows.Forms.ConvertEventArgs(a, b);
            OnBindingParsing(c);
            return c.Value;
        }

        private void CommitOnLeave()
        {
            // On leaving, the edit value is applied with defaultValue saved and Modified left as
            // it is. isMouseInside is cleared unless isDrawing was set; isDrawing is then reset
            // and the time of the leave is stored in lastClickTicks.
            isDesignerLoaded = false;
            ApplyEditValue(false, true);
            if (!isDrawing)
            {
                isMouseInside = false;
            } //mouse double click

            isDrawing = false;
            UpdateSelection();
            lastClickTicks = global::System.DateTime.Now.Ticks;
        }

        private void RefreshMultilineLayout()
        {
            // Runs only at run time, while isPainting, with a visible handle. A multiline control
            // reads its formatting rectangle and sets the same one again to make it reflow and
            // redraw; a single-line control refreshes its frame instead.
            if (!DesignMode && isPainting && IsHandleCreated && Visible)
            {
                if (Multiline)
                {
                    C1.Util.Win.Win32.RECT r = new C1.Util.Win.Win32.RECT(0, 0, 0, 0);
                    C1.Util.Win.Win32.SendMessageRect(Handle, 178/*EM_GETRECT*/, global::System.IntPtr.Zero, ref r);
                    C1.Util.Win.Win32.SendMessageRect(Handle, 179/*EM_SETRECT*/, global::System.IntPtr.Zero, ref r);
                }
                else
                {
                    RefreshFrame();
                }
            }
        }
        #endregion

        #region ** function: BoundProperty

        private global::System.ComponentModel.PropertyDescriptor BoundProperty
        {
            get
            {
                // The descriptor is looked up once and cached, keyed by BindingField among the
                // CurrencyManager's item properties. It stays null, and is looked up again on each
                // access, while there is no binding or the manager is not a CurrencyManager.
                // SetDataBinding and OnDataBindingsChanged clear the cache.
                if (valueDescriptor == null)
                {
                    global::System.Windows.Forms.Binding x = DataBindings["Value"];
                    if (x != null)
                    {
                        global::System.Windows.Forms.CurrencyManager y = x.BindingManagerBase as System.Windows.Forms.CurrencyManager;
                        if (y != null)
                        {
                            global::System.ComponentModel.PropertyDescriptorCollection c = y.GetItemProperties();
                            valueDescriptor = c[x.BindingMemberInfo.BindingField];
                        }
                    }
                }
                return valueDescriptor;
            }
        }

        private void ApplyColumnStyles()
        {
            // Column info fills only values not set explicitly: display format, edit mask, null
            // text and AllowDbNull are kept when already set. NumericInput and DateTimeInput are
            // always overwritten. The custom format type is chosen only for a non-empty format
            // string.
            if (UseColumnStyles)
            {
                if (BoundProperty != null)
                {
                    global::System.Collections.IDictionary columnInfo = GetColumnInfo(BoundProperty);
                    if (columnInfo != null)
                    {
                        if (!ShouldSerializeDisplayFormat())
                        {
                            DisplayFormat.CustomFormat = (string)columnInfo["Format"];
                            if (DisplayFormat.CustomFormat.Length > 0)
                            {
                                DisplayFormat.FormatType = FormatTypeEnum.CustomFormat;
                            }
                        }
                        if (EditMask == null || EditMask == string.Empty)
                        {
                            EditMask = (string)columnInfo["EditMask"];
                        }
                        if (NullText == null || NullText == string.Empty)
                        {
                            NullText = (string)columnInfo["NullText"];
                        }
                        NumericInput = (bool)columnInfo["NumericInput"];
                        DateTimeInput = (bool)columnInfo["DateTimeInput"];
                        if (!ShouldSerializePostValidation())
                        {
                            PostValidation.AllowDbNull = (bool)columnInfo["AllowDBNull"];
                        }
                    }
                }
            }
        }

        private global::System.Collections.IDictionary GetColumnInfo(global::System.ComponentModel.PropertyDescriptor a)
        {
            // Looks up a public parameterless method named C1DataGetColumnInfo on the descriptor's
            // runtime type and invokes it. Returns null when the method is missing, takes
            // parameters, or returns something other than an IDictionary.
            global::System.Reflection.MethodInfo x = a.GetType().GetMethod("C1DataGetColumnInfo");
            global::System.Collections.IDictionary c = null;
            if (x != null && x.GetParameters().Length == 0)
            {
                c = x.Invoke(a, null) as System.Collections.IDictionary;
            }
            return c;
        }
        #endregion

        protected System.Drawing.Color GetDisabledBackColor()
        {
            // Picks the color the same way as GetBackgroundBrush, without creating a brush. A
            // custom background takes the color of a 1x1 StyleResolver brush when it is a
            // SolidBrush. A BackColor whose ARGB equals SystemColors.Window is replaced by the
            // visual style color.
            System.Drawing.Color C = BackColor;

            if (customBackground)
            {
                System.Drawing.SolidBrush a = this.StyleResolver.CreateBrush(0, 0, 1, 1) as System.Drawing.SolidBrush;
                if (a != null)
                {
                    C = a.Color;
                }
            }
            else
            {
                System.Drawing.Color c = BackColor;
                if (c.ToArgb().Equals(System.Drawing.SystemColors.Window.ToArgb()))
                {
                    C = global::StyleBase.GetStyleColor(VisualStyleBaseStyle);
                }
            }

            // When no cached brush has this color, Transparent maps to SystemColors.Control;
            // otherwise the cached brush's color is returned.
            if (backBrush == null || backBrush.Color != C)
            {
                return C == System.Drawing.Color.Transparent ? System.Drawing.SystemColors.Control : C;
            }
            return backBrush.Color;
        }

        private System.Drawing.Brush GetBackgroundBrush()
        {
            System.Drawing.Color a = BackColor;

            if (customBackground)
            {
                System.Drawing.Brush x = this.StyleResolver.CreateBrush(0, 0, 1, 1);
                if (x != null)
                {
                    a = ((System.Drawing.SolidBrush)x).Color;
                }
            }
            else
            {
                System.Drawing.Color y = BackColor;
                if (y.ToArgb().Equals(System.Drawing.SystemColors.Window.ToArgb()))
                {
                    a = global::StyleBase.GetStyleColor(VisualStyleBaseStyle);
                }
            }

            // backBrush is reused while its color matches. When the color changes, the old brush
            // is disposed and a new one is made, with Transparent replaced by
            // SystemColors.Control.
            if (backBrush == null || backBrush.Color != a)
            {
                if (backBrush != null)
                {
                    backBrush.Dispose();
                }
                backBrush = new System.Drawing.SolidBrush(a == System.Drawing.Color.Transparent ? System.Drawing.SystemColors.Control : a);
            }
            return backBrush;
        }

        private void UpdateControlStyles(bool a = false)
        {
            // b is true when the control paints a disabled or empty-marked look itself. In that
            // case UserPaint and AllPaintingInWmPaint are turned on. Opaque is turned on only when
            // b is false, the visual style is System and BackColor is exactly SystemColors.Window.
            bool b = IsDisabledStyle() || IsEmptyMarked();

            bool x = false, apply = !b && VisualStyleBaseStyle == C1.Win.GaldaZo.VisualStyle.System && BackColor.Equals(System.Drawing.SystemColors.Window);
            if (GetStyle(System.Windows.Forms.ControlStyles.Opaque) != apply)
            {
                SetStyle(System.Windows.Forms.ControlStyles.Opaque, apply);
                x = true;
            }
            const System.Windows.Forms.ControlStyles STYLE_PAINT = System.Windows.Forms.ControlStyles.UserPaint
                | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint;
            // The paint styles are not changed while the handle is being created.
            if (GetStyle(STYLE_PAINT) != b && !this.isCreatingHandle)
            {
                SetStyle(STYLE_PAINT, b);
                x = true;
            }
            // UpdateStyles runs only when a style really changed. Passing a = true also recreates
            // the handle, and the control and its children are invalidated.
            if (x)
            {
                UpdateStyles();
                if (a)
                {
                    SafeRecreateHandle();
                }
                Invalidate(true);
            }
        }

        private bool IsDisabledStyle()
        {
            // Applies only while disabled, and only when DisabledForeColor differs from GrayText
            // or a back color is pending.
            return (DisabledForeColor != DisabledLookColor || isBackColorPending) && !Enabled;
        }

        private bool IsEmptyMarked()
        {
            // The empty marking shows only for an enabled, unfocused control with MarkEmpty set
            // and empty text.
            return MarkEmpty && Enabled && string.Empty == Text && !Focused;
        }

        private global::System.Drawing.Color DisabledLookColor
        {
            get
            {
                return System.Drawing.SystemColors.GrayText;
            }
        }

        private void ResetLayout()
        {
            // FontHeight -1 and horizontalOffset 0 drop the cached measurements, so the next
            // multiline layout probes line heights again. Colors and auto height are refreshed
            // before the layout runs for non-top alignment.
            FontHeight = -1;
            horizontalOffset = 0;
            RefreshColors();
            UpdateAutoHeight();
            if (Multiline && verticalAlign != VerticalAlignEnum.Top && IsHandleCreated)
            {
                UpdateMultilineLayout();
            }
        }

        protected virtual bool ShouldDrawPlaceholder()
        {
            // The placeholder is drawn only when the control is unfocused, its text is empty,
            // Placeholder is non-empty and the handle exists.
            return !Focused && string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(Placeholder) && IsHandleCreated;
        }
    }
}
