namespace C1.Win.GaldaZo
{
    using System;
    using System.Data;
    using System.Drawing.Design;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Security;
    using System.Security.Permissions;
    using System.Runtime.Versioning;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using System.Resources;
    using System.Linq;
    using C1.Win.GaldaZo.Localization;
    using C1.Util.Localization;
    using System.ComponentModel.Design.Serialization;
    using C1.Win.GaldaZo.Design;
    using C1.Util;
    using System.IO;
    using C1.Win.C1Themes;
    using C1.Win.C1Themes.Shared;

    public partial class C1TextBox : TextBox,
                                     ISupportInitialize,
                                     ICustomTypeDescriptor,
                                     IGaldaZoControl,
                                     IFlagsUpdateValidatorHost,
                                     IVisualStyleHolder,
                                     IC1ThemeControlEx2
    {
        /// <summary>
        /// Event fired when the value of DataType property is changed on C1TextBox.
        /// </summary>
        [C1Description("C1TextBox.DataTypeChanged", "Event fired when the value of DataType property is changed on C1TextBox.")]
        [C1Category("Property Changed")]
        public event EventHandler DataTypeChanged
        {
            add { Events.AddHandler(EVENT_DataTypeChanged, value); }
            remove { Events.RemoveHandler(EVENT_DataTypeChanged, value); }
        }

        /// <summary>
        /// Raises the DataTypeChanged event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected virtual void OnDataTypeChanged(EventArgs e)
        {
            EventHandler eh = Events[EVENT_DataTypeChanged] as EventHandler;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when the Value changes.
        /// </summary>
        [C1Description("C1TextBox.ValueChanged", "Occurs when the Value changes.")]
        [C1Category("Property Changed")]
        public event EventHandler ValueChanged
        {
            add { Events.AddHandler(EVENT_ValueChanged, value); }
            remove { Events.RemoveHandler(EVENT_ValueChanged, value); }
        }

        /// <summary>
        /// Raises the ValueChanged event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected virtual void OnValueChanged(EventArgs e)
        {
            // Recorded even when the event is suppressed, so ResumeValueChanged can raise one
            // deferred ValueChanged after a batch of suppressed changes.
            _valueChangeFired = true;
            // _inValueChanged blocks re-entry: a handler that sets Value again does not raise a
            // nested ValueChanged, and that inner change is not reported.
            if (!_inValueChanged && !_valueChangeSuspended)
            {
                _inValueChanged = true;

                try
                {
                    EventHandler eh = Events[EVENT_ValueChanged] as EventHandler;
                    if (eh != null)
                        eh(this, e);
                }
                finally
                {
                    _inValueChanged = false;

					// Runs in finally so colors and repaint are refreshed even when a handler
					// throws; the negative-value and error colors depend on the new value.
					UpdateColors();
		            Invalidate();
                }
            }
        }

        /// <summary>
        /// Error occurred while parsing or validating the input string.
        /// </summary>
        [C1Description("C1TextBox.ValidationError", "Error occurred while parsing or validating the input string.")]
        [C1Category("Data")]
        public event ValidationErrorEventHandler ValidationError
        {
            add { Events.AddHandler(EVENT_ValidationError, value); }
            remove { Events.RemoveHandler(EVENT_ValidationError, value); }
        }

        /// <summary>
        /// Raises the ValidationError event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected virtual void OnValidationError(ValidationErrorEventArgs e)
        {
            ValidationErrorEventHandler eh = Events[EVENT_ValidationError] as ValidationErrorEventHandler;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when Value is retrieved from the data source.
        /// </summary>
        [C1Description("C1TextBox.BindingFormatting", "Occurs when Value is retrieved from the data source.")]
        [C1Category("Data")]
        public event ConvertEventHandler BindingFormatting
        {
            add { Events.AddHandler(EVENT_BindingFormatting, value); }
            remove { Events.RemoveHandler(EVENT_BindingFormatting, value); }
        }

        /// <summary>
        /// Raises the BindingFormatting event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected virtual void OnBindingFormatting(ConvertEventArgs e)
        {
            ConvertEventHandler eh = Events[EVENT_BindingFormatting] as ConvertEventHandler;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when Value is stored in the data source.
        /// </summary>
        [C1Description("C1TextBox.BindingParsing", "Occurs when Value is stored in the data source.")]
        [C1Category("Data")]
        public event ConvertEventHandler BindingParsing
        {
            add { Events.AddHandler(EVENT_BindingParsing, value); }
            remove { Events.RemoveHandler(EVENT_BindingParsing, value); }
        }

        /// <summary>
        /// Raises the BindingParsing event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected virtual void OnBindingParsing(ConvertEventArgs e)
        {
            ConvertEventHandler eh = Events[EVENT_BindingParsing] as ConvertEventHandler;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Occurs when the value of the VerticalAlign property has changed.
        /// </summary>
        [C1Description("C1TextBox.VerticalAlignChanged", "Occurs when the value of the VerticalAlign property has changed.")]
        [C1Category("Property Changed")]
        public event EventHandler VerticalAlignChanged
        {
            add { Events.AddHandler(EVENT_VerticalAlignChanged, value); }
            remove { Events.RemoveHandler(EVENT_VerticalAlignChanged, value); }
        }

        /// <summary>
        /// Raises the VerticalAlignChanged event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected virtual void OnVerticalAlignChanged(EventArgs e)
        {
            EventHandler eh = Events[EVENT_VerticalAlignChanged] as EventHandler;
            if (eh != null)
                eh(this, e);
        }


        /// <summary>
        /// Occurs when the Margins property has changed.
        /// </summary>
        [Browsable(false)]
        [C1Description("C1TextBox.MarginsChanged", "Occurs when the Margins property has changed.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Property Changed")]
        public event EventHandler MarginsChanged
        {
            add { Events.AddHandler(EVENT_MarginsChanged, value); }
            remove { Events.RemoveHandler(EVENT_MarginsChanged, value); }
        }

        /// <summary>
        /// Raises the MarginsChanged event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected virtual void OnMarginsChanged(EventArgs e)
        {
            EventHandler eh = Events[EVENT_MarginsChanged] as EventHandler;
            if (eh != null)
                eh(this, e);
        }

#pragma warning disable
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public event EventHandler BackgroundImageChanged
        {
            add
            {
                base.BackgroundImageChanged += value;
            }
            remove
            {
                base.BackgroundImageChanged -= value;
            }
        }
#pragma warning restore

        internal void RaiseInvalidInput(EventArgs e)
        {
            if (InvalidInput != null) InvalidInput(this, e);
        }

        /// <summary>
        /// Occurs when invalid character is in input.
        /// </summary>
        [C1Description("C1TextBox.InvalidInput", "Occurs when invalid character is in input.")]
		[C1Category("Behavior")]
		public event EventHandler InvalidInput;
        #region Event handlers

        /// <summary>
        /// Raises the RegionChanged event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected override void OnRegionChanged(EventArgs e)
        {
            base.OnRegionChanged(e);

            // When the Region is replaced by anything other than the rounded region this control
            // created, that rounded region is disposed so it does not leak.
            if (Region != _roundedRegion)
            {
                if (_roundedRegion != null)
                {
                    _roundedRegion.Dispose();
                    _roundedRegion = null;
                }
            }
        }

        /// <summary>
        /// Raises the PaddingChanged event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected override void OnPaddingChanged(EventArgs e)
        {
            base.OnPaddingChanged(e);

            // During initialization padding is copied into _margins without the size checks,
            // because Width and Height may not be final yet.
            if (!Initialization)
            {
                if (Padding.Left == _margins.Left
                    && Padding.Right == _margins.Right
                    && Padding.Top == _margins.Top
                    && Padding.Bottom == _margins.Bottom)
                {
                    // don't need continue;
                    return;
                }

                // Horizontal padding must leave at least one pixel of width. For example, with
                // Width 100, padding Left 50 and Right 50 is rejected.
                if (Padding.Left + Padding.Right >= Width)
                {
                    throw new System.ArgumentException(GaldaZoStrings.errInvalidMargin);
                }

                if (Multiline)
                {
                    // For multiline, vertical padding must leave room for both borders and one
                    // line of text. For example, with Height 60, BorderHeight 2 and FontHeight 15,
                    // Top plus Bottom must stay below 41.
                    if (Padding.Top + Padding.Bottom >= Height - BorderHeight * 2 - FontHeight)
                    {
                        throw new System.ArgumentException(GaldaZoStrings.errInvalidMargin);
                    }
                }
            }

            _margins.Set(Padding.Left, Padding.Right, Padding.Top, Padding.Bottom);
        }

        /// <summary>
        /// Creates a handle for the control.
        /// </summary>
        protected override void CreateHandle()
        {
            // The previous flag is saved and restored, so a nested CreateHandle call does not
            // clear the flag while an outer call is still running.
            bool v = _creatingHandle;
            _creatingHandle = true;

            try
            {
                base.CreateHandle();
            }
            finally
            {
                _creatingHandle = v;
            }

            // A recreate requested while the handle was being created is run here, and only from
            // the outermost call, so the handle is never recreated in the middle of creating it.
            if (!_creatingHandle)
            {
                if (_deferredRecreateHandle)
                {
                    _deferredRecreateHandle = false;
                    RecreateHandle();
                }
            }
        }

        // workaround for TFS 68961 (A font of the textbox becomes the incorrect by navigating a key of the cursor in the textbox)  
        protected override void OnFontChanged(EventArgs e)
        {
            bool tmp = _forbidSizeChanging;
            // For multiline the size is frozen while the base class handles the font change, so
            // SetBoundsCore ignores any resize that the font change triggers.
            _forbidSizeChanging = Multiline;
            try
            {
                base.OnFontChanged(e);
                SendNcPaint();
            }
            finally
            {
                _forbidSizeChanging = tmp;
            }
            // Called after the flag is restored, so a height change caused by the new font height
            // is applied normally.
            UpdateFontHeight();
        }

        /// <summary>
        /// Raises the MultilineChanged event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected override void OnMultilineChanged(EventArgs e)
        {
            base.OnMultilineChanged(e);

            // Multiline boxes can always be resized vertically; single-line boxes have a fixed
            // height only when auto-size is on.
            if (Multiline)
            {
                SetStyle(ControlStyles.FixedHeight, false);
            }
            else
            {
                SetStyle(ControlStyles.FixedHeight, _autoSize);
            }

            // The edit style for multiline is set only when the handle is created, so the handle
            // has to be rebuilt.
            SafeRecreateHandle();
        }

        /// <summary>
        /// Raises the HandleCreated event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // A zero height forces the font height to be measured again for the new handle.
            _calculatedFontHeight = 0;

            ExtraMargin.Set(this, 2);

            CreateBufferedGraphics();
        }

        /// <summary>
        /// Raises the CreateControl event.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

			AdjustHeight();

            UpdateMultiAlignment();

            SetUserPaint(false);
        }

        /// <summary>
        /// Raises the ModifiedChanged event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected override void OnModifiedChanged(EventArgs e)
        {
            // The base event is raised only when this control's Modified agrees with the native
            // flag, so a native change that the control does not report raises nothing.
            if (Modified == base.Modified)
                base.OnModifiedChanged(e);
        }

        /// <summary>
        /// Updates the control's appearance when the back color changes.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected void OnBackColorChanged(EventArgs e)
        {
            UpdateColors();
            UpdateMultiAlignment();
            SendNcPaint();
        }

        /// <summary>
        /// Updates the control's colors when the fore color changes.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected void OnForeColorChanged(EventArgs e)
        {
            UpdateColors();
        }

        protected virtual void OnBorderColorChanged(EventArgs e)
        {
            EventHandler eh = Events[EVENT_BorderColorChanged] as EventHandler;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Performs the work of setting the specified bounds of this control.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (!_forbidSizeChanging)
            {
                // Single-line auto-size overrides any requested height with the preferred height.
                if (_autoSize && !Multiline)
                    height = PreferredHeightInternal;

                Size minSize = MinSizeInternal;

				// A negative width is passed through without checking the minimum size.
				if ((width >= minSize.Width && height >= minSize.Height) ||
					width < 0)
				{
					base.SetBoundsCore(x, y, width, height, specified);
					UpdateMultiAlignment();
					return;
				}

				// An all-zero bounds request is passed through even though it is below the minimum
				// size.
				if (x + y + width + height == 0) // may be the control is being hidden?
				{
					base.SetBoundsCore(x, y, width, height, specified);
					return;
				}

				// Below the minimum size, the bounds are applied only at run time; in the designer
				// such a resize is ignored.
				if (!DesignMode)
				{
					base.SetBoundsCore(x, y, width, height, specified);
				}
			}
		}
        #endregion

        #region Overrides

        /// <summary>
        /// Raises the TabIndexChanged event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected override void OnTabIndexChanged(EventArgs e)
        {
            base.OnTabIndexChanged(e);

            if (LabelExists())
                AdjustLabelTabIndex();
        }

        /// <summary>
        /// Resets the DisplayText and Value properties of C1TextBox.
        /// </summary>
        public override void ResetText()
        {
            if (!TextDetached)
            {
                _errorState = false;

                // While editing, reset goes back to the value from before the edit; otherwise the
                // text is rebuilt from the current Value.
                if (_editMode)
                    Value = _valueBeforeEdit;
                else
                    UpdateText();
            }
            else
            {
                base.ResetText();
            }

        }
        #endregion

        #region Private(Internal) Methods

        /// <summary>
        /// Raises the Paint event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.PaintEventArgs"/> object that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The red dotted error mark is drawn two pixels above the bottom of the client area.
            if (NeedPaintRedDots())
            {
                using (Pen pen = new Pen(Color.Red))
                {
                    pen.DashStyle = DashStyle.Dot;

                    e.Graphics.DrawLine(pen, new Point(ClientRectangle.Left, ClientRectangle.Bottom - 2),
                                        new Point(ClientRectangle.Right, ClientRectangle.Bottom - 2));
                }
            }


            // Everything below paints the disabled look itself, ignoring the native disabled
            // rendering.
            if (Enabled)
                return;

            // Colors are compared by ARGB, so a named color and a plain color with the same value
            // count as equal and the themed disabled brush is used.
            if (_useCustomBackColor && BackColor.ToArgb() != _visualStyleRenderer.DefaultBackground.ToArgb())
            {
                using (SolidBrush brush = new SolidBrush(BackColor))
                    e.Graphics.FillRectangle(brush, ClientRectangle);
            }
            else
            {
                e.Graphics.FillRectangle(GetDisabledBackBrush(), ClientRectangle);
            }

            TextFormatFlags flags = TextFormatFlags.NoPrefix
                              | TextFormatFlags.TextBoxControl
                              | TextFormatFlags.NoPadding;
            if (RightToLeft == RightToLeft.Yes)
                flags |= TextFormatFlags.RightToLeft;

            switch (TextAlign)
            {
                case HorizontalAlignment.Center:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;

                case HorizontalAlignment.Right:
                    // With right-to-left on, Right alignment maps to Default and Left maps to
                    // Right, because in right-to-left text the two sides swap.
                    if (RightToLeft == RightToLeft.Yes)
                        flags |= TextFormatFlags.Default;
                    else
                        flags |= TextFormatFlags.Right;
                    break;

                default:
                    if (RightToLeft == RightToLeft.Yes)
                        flags |= TextFormatFlags.Right;
                    else
                        flags |= TextFormatFlags.Default;
                    break;
            }

            Rectangle r = new Rectangle(ClientRectangle.X + BorderWidth,
                                        ClientRectangle.Y,
                                        ClientRectangle.Width - (2 * BorderWidth),
                                        ClientRectangle.Height);

            // Padding is applied only to wrapped multiline text; single-line text uses the
            // rectangle reduced by the borders alone.
            if (Multiline && WordWrap)
            {
                flags |= TextFormatFlags.WordBreak;
                r.Y += Padding.Top;
                r.X += Padding.Left;
                r.Width -= Padding.Horizontal;
                r.Height -= Padding.Vertical;
            }
            else if (!Multiline)
            {
                flags |= TextFormatFlags.SingleLine;
            }

            // Masked text is drawn into the whole client rectangle, so the border and padding
            // offsets used for plain text do not apply to it.
            if (PasswordChar != '\0')
            {
                TextRenderer.DrawText(e.Graphics,
                                      new string(PasswordChar, Text.Length),
                                      Font,
                                      this.ClientRectangle,
                                      DisabledForeColor,
                                      flags);
            }
            else
            {
                TextRenderer.DrawText(e.Graphics,
                                      Text,
                                      Font,
                                      r,
                                      DisabledForeColor,
                                      flags);
            }
        }

        private float GetXOffsetForDisabledText(StringFormat format, Graphics g)
        {
            float x = 0;

            HorizontalAlignment align = TextAlign;
            SizeF size = g.MeasureString(Text, Font);

            if (align == HorizontalAlignment.Center)
                x = ((ClientSize.Width - size.Width) / 2f);

            // Right-aligned text in left-to-right, or left-aligned text in right-to-left, is
            // placed against the right edge.
            if ((align == HorizontalAlignment.Left && RightToLeft == RightToLeft.Yes) ||
                 (align == HorizontalAlignment.Right && RightToLeft == RightToLeft.No))
            {
                x = ClientSize.Width - size.Width;
            }

            // Text wider than the client area is clamped to start at 0 instead of going negative.
            if (x < 0)
                x = 0;

            // For right-to-left the returned X is the right edge of the text, not its left edge.
            if (RightToLeft == RightToLeft.Yes)
                x += size.Width;

            return x;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (Visible && DesignMode == false)
            {
                // A control that becomes visible at run time refreshes its enabled state from the
                // current binding and then attaches to that binding manager's events.
                BindingManagerBase bmb = UpdateEnabled();

                if (bmb != null)
                    AttachDataBindingEventHandlers(bmb);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            // Fix Bug 16510 - Handle mouse wheel event to work right in TabControl.
            HandledMouseEventArgs args = e as HandledMouseEventArgs;

            // A wheel event already handled elsewhere, for example by a parent TabControl, does
            // not also step the date value.
            if (args != null && args.Handled)
                return;

            if (_disposed)
                return;

            if (_dtInputHelper.Active)
            {
                if (e.Delta > 0)
                    _dtInputHelper.Inc();
                else
                    _dtInputHelper.Dec();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Records that the press started in this control, so OnMouseUp can ignore a release
            // whose press happened elsewhere.
            _mouseDownOccured = true;
            base.OnMouseDown(e);

            _spDoubleClick = false;
            _clickTime = DateTime.Now.Ticks;

            if (_disposed)
                return;

            if (_numericInputHelper.Active || _dtInputHelper.Active)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (e.Clicks > 1)
                    {
                        // An empty date box is filled with its date text before selecting all, so
                        // a double-click has something to select.
                        if (_dtInputHelper.Active && base.Text.Length == 0)
                            _dtInputHelper.UpdateText();

                        SelectAll();
                        _spDoubleClick = true;
                    }
                    else
                    {
                        if (_dtInputHelper.Active)
                        {
                            // When the value is DBNull, clicks that come soon after focus is
                            // entered do not move the date field selection. Only once the
                            // edit-mode start delay has passed since entering does a click adjust
                            // it.
                            if (!(_value is DBNull) || _clickTime >= _enterTime + _editModeStartDelay)
                                _dtInputHelper.AdjustSelection(SelectionStart);
                        }
                    }
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if(!_mouseDownOccured)
                return;

            _mouseDownOccured = false;

            base.OnMouseUp(e);

            if (_disposed)
                return;

            if (_numericInputHelper.Active || _dtInputHelper.Active)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // Selection is applied again on release, because the native mouse-up would
                    // otherwise reduce the double-click selection to a caret.
                    if (_spDoubleClick)
                    {
                        SelectAll();
                        _spDoubleClick = false;
                        return;
                    }

                    if (_dtInputHelper.Active)
                    {
                        if (!(_value is DBNull) || _clickTime >= _enterTime + _editModeStartDelay)
                            _dtInputHelper.UpdateText();
                    }
                }
            }
        }

        /// <summary>
        /// Raises the MouseEnter event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            _visualStyleRenderer.MouseEnter(this);

            base.OnMouseEnter(e);

            MouseObserver.Start();
        }

        /// <summary>
        /// Raises the OnMouseLeave event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            _visualStyleRenderer.MouseLeave(this);

            base.OnMouseLeave(e);

            SendNcPaint();
            MouseObserver.Stop();
        }

        /// <summary>
        /// Raises the IsInputKey event.
        /// </summary>
        /// <param name="keyData">A <see cref="System.Windows.Forms.Keys"/> value.</param>
        protected override bool IsInputKey(Keys keyData)
        {
            bool isInputKey = base.IsInputKey(keyData);

            if (!isInputKey && !_disposed)
            {
                // Only plain Tab or Shift+Tab are considered; with Alt or Control the key keeps
                // its default handling.
                if ((keyData & Keys.KeyCode) == Keys.Tab &&
                    ((keyData & (Keys.Alt | Keys.Control)) == 0))
                {
                    // Tab is kept as input when the control is embedded, or when AcceptsTab is set
                    // while a mask or the date helper is active.
                    isInputKey = m_c1embedded || (AcceptsTab && (_maskInfo.IsMaskedMode() || _dtInputHelper.Active));
                }
            }

            return isInputKey;
        }

        /// <summary>
        /// Raises the OnKeyDown event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.KeyEventArgs"/> object that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!_disposed)
            {
                base.OnKeyDown(e);
                ProcessKeyDown(e);
            }
        }

        /// <summary>
        /// Handlers run in a fixed order: focus mover, character filter, mask, numeric, then date.
        /// The first handler that sets Handled stops the chain, so changing the order changes which
        /// one wins a key.
        /// </summary>
        protected virtual void ProcessKeyDown(KeyEventArgs e)
        {
            if (e.Handled)
                return;

            if (_disposed)
                return;

            _focusMover.OnKeyDown(e);
            if (e.Handled)
                return;

            _charCategoryFilter.OnKeyDown(e);
            if (e.Handled)
                return;

            _maskInfo.OnKeyDown(e);
            if (e.Handled)
                return;

            _numericInputHelper.OnKeyDown(e);
            if (e.Handled)
                return;

            _dtInputHelper.OnKeyDown(e);
        }

        /// <summary>
        /// Raises the OnKeyUp event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.KeyEventArgs"/> object that contains the event data.</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (!_disposed)
            {
                base.OnKeyUp(e);
                ProcessKeyUp(e);
            }
        }

        protected virtual void ProcessKeyUp(KeyEventArgs e)
        {
            _charCategoryFilter.OnKeyUp(e);
        }

        private void SuspendValueChanged()
        {
            _valueChangeSuspended = true;
            _valueChangeFired = false;
        }

        private void ResumeValueChanged()
        {
            _valueChangeSuspended = false;
            if (_valueChangeFired)
                OnValueChanged(EventArgs.Empty);
        }

        int LineCount
        {
            get
            {
                Message m = Message.Create(Handle, Win32.EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero);
                DefWndProc(ref m);
                return (m.Result.ToInt32());
            }
        }

        /// <summary>
        /// Checks if the number of lines reaches the limit specified MaxLineCount.
        /// </summary>
        /// <returns>true if the number of control's lines is equal to or greater than MaxLineCount, otherwise false.</returns>
        private bool IsMaxLineReached()
        {
            // A MaxLineCount of 0 means no line limit.
            if (MaxLineCount == 0)
                return false;

            return Lines.Length >= MaxLineCount;
        }

        private bool IsMaxLineOver()
        {
            if (MaxLineCount == 0)
                return false;

            return Lines.Length > MaxLineCount;
        }

        /// <summary>
        /// Raises the KeyPress event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.KeyPressEventArgs"/> object that contains the event data.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (_disposed)
                return;

            // Enter is swallowed once the line limit is reached, so no new line can be added.
            if (e.KeyChar == '\x000D' && IsMaxLineReached())
            {
                e.Handled = true;
                return;
            }

            _charCategoryFilter.OnKeyPress(e);
            if (e.Handled)
            {
                // A character rejected by the category filter raises InvalidInput and goes no
                // further.
                RaiseInvalidInput(new EventArgs());
                return;
            }

            // Tab is always consumed when a mask or date input is active. A pending tab direction
            // moves focus, and the direction is cleared even if the move throws.
            if (e.KeyChar == '\x0009' && !m_c1embedded &&
                (_maskInfo.IsMaskedMode() || _dtInputHelper.Active))
            {
                // bug #54: tab + tab1.TabIndex
                if (_tabDirection != 0)
                {
                    try
                    {
                        TabToNextControl(_tabDirection > 0, false);
                    }
                    finally
                    {
                        _tabDirection = 0;
                    }
                }

                e.Handled = true;
            }

            // If during editing the user changes the value, we should not to fire change event.
            if (!e.Handled)
            {
                try
                {
                    // ValueChanged is held back while one key is handled, then raised at most once
                    // when it is resumed in finally.
                    SuspendValueChanged();

                    if (!_disposed)
                        base.OnKeyPress(e);

                    if (!_disposed)
                        ProcessKeyPress(e);

                    // Accoding to c1 framework
                    if (!e.Handled && m_c1embedded)
                    {
						// When embedded, Enter (except Shift+Enter in multiline), Escape and Tab
						// are consumed when nothing else handled them.
						if ((!Multiline || ModifierKeys != Keys.Shift) && e.KeyChar == '\x000D'
							|| e.KeyChar == '\x001B' || e.KeyChar == '\x0009')
						{
							e.Handled = true;
						}
					}
                }
                finally
                {
                    ResumeValueChanged();
                }
            }
        }

        /// <summary>
        /// Raises the KeyPress event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.KeyPressEventArgs"/> object that contains the event data.</param>
        protected virtual void ProcessKeyPress(KeyPressEventArgs e)
        {
            // Counts the characters left if the current selection is replaced by the typed key.
            int charCountLeft = MaxLength - SelectionLength;

            // In byte-length mode a double-byte character is refused when exactly one byte of room
            // is left, so it is never cut in half.
            if (MaxLengthUnit == LengthUnit.Byte
                && (charCountLeft - JpnHelper.GetByteLength(Text)) == 1
                && JpnHelper.IsDBCS(e.KeyChar))
            {
                e.Handled = true;
            }

            if (!e.Handled)
            {
                switch (e.KeyChar)
                {
                    case '\x03':
                    case '\x16':
                    case '\x18':
                        // C1NumericEdit does not work with these keys during edit.
                        // So if key cannot be correctly processed while editing,
                        // it should be simply discarded.
                        break;

                    case '\x01':
                        SelectAll();
                        e.Handled = true;
                        break;

                    case '\x1B':
                        // according to control's behaviour:
                        // any edit control handles 'Esc' key and all following keys
                        // cannot be processed.
                        e.Handled = true;
                        break;

                    default:
                        _maskInfo.OnKeyPress(e);
                        if (!e.Handled)
                        {
                            _numericInputHelper.OnKeyPress(e);
                            if (!e.Handled)
                                _dtInputHelper.OnKeyPress(e);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Raises the TextChanged event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        [SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
        protected override void OnTextChanged(EventArgs e)
        {
            if (IsNumericType(DataType))
            {
                // The sign is read from the displayed text, so the negative color changes while
                // typing, before Value is updated.
                bool negative = Text.Trim().StartsWith("-");
                if (_isNegative != negative)
                {
                    _isNegative = negative;
                    UpdateColors();
                }
            }

            if (Multiline)
            {
                if (_verticalAlign != VerticalAlignEnum.Top &&
                    IsHandleCreated)
                {
                    // Vertical alignment is recalculated only when the number of lines changes.
                    if (_lineCount != (int)SendMessageInternal(Win32.EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero))
                        UpdateMultiAlignment();
                }
            }

            // The numeric and date helpers can veto a text change. Only when both accept it are
            // Modified, TextChanged and ValueChanged updated.
            if (_numericInputHelper.OnTextChanged())
            {
                if (_dtInputHelper.OnTextChanged())
                {
                    if (!InternalTextChange)
                        if (_editMode)
                            Modified = true;

                    // TextChanged is not raised while _settingText is set.
                    if (!_settingText)
                        base.OnTextChanged(e);

                    if (!InternalTextChange)
                        if (_editMode)
                            if (_valueChangedBehavior == ValueChangedBehaviorEnum.FireOnAnyChange) OnValueChanged(e);
                }
            }

            SetUserPaint(false);

            SendNcPaint();

            _focusMover.OnTextChanged();

            UpdateMaxChars();
        }

        /// <summary>
        /// Raises the ReadOnlyChanged event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected override void OnReadOnlyChanged(EventArgs e)
        {
            base.OnReadOnlyChanged(e);

            UpdateColors();
            SendNcPaint();

            // Mask handling is suppressed unless the text is detached, and always while read-only.
            _maskInfo.Suppress(!_textDetached || ReadOnly);

            // Becoming read-only ends editing; becoming editable while focused starts editing
            // again right away.
            if (ReadOnly)
            {
                if (_editMode)
                    FinishEditMode();
                else
                    StopEditing();
            }
            else
            {
                if (Focused)
                {
                    StartEditing(true, true);
                }
            }

            _visualStyleRenderer.UpdateProperties(this);
        }

        /// <summary>
        /// Raises the EnabledChanged event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (IsDisposed)
                return;

			if (DesignMode)
			{
				base.OnEnabledChanged(e);
				return;
			}

			SetUserPaint(false);

            if (NeedPaintRedDots())
                _needRecreateHandle = true;

            // Guards against re-entry from the CreateHandle call below, which can raise
            // EnabledChanged again.
            if (_inOnEnabledChanged)
                return;

            // Create handle is a special case to handle MouseDown events and cursors fine. The MouseDown
            // events are triggered after OnGotFocus, therefore, create handle on disabled so that focus can be
            // registered properly before mouse movement events are triggered.
            if (!Enabled)
            {
                // if handle has not been created, then the handle needs to be created before it is disabled
                // to get correct MouseDown events. I use reflection to set/reset the handle parent so that it
                // can be created during the scope of OnEnabledChanged.
                if (!IsHandleCreated)
                {
                    // A disabled control still gets a handle now, so it is ready before mouse and
                    // focus messages arrive. The parent field is set to null by reflection and the
                    // base enabled flag is forced on around CreateHandle, so the handle is created
                    // while enabled.
                    try
                    {
                        _inOnEnabledChanged = true;
                        object parent = null;

                        var boolBase = BaseEnabledFlag;
                        // store current handle's parent and temporarily set it to null
                        if (Enabled != boolBase)
                        {
                            parent = s_fi_parent.GetValue(this);
                            s_fi_parent.SetValue(this, null);
                        }

                        // allow me to recreate the handle on disabled
                        if (!boolBase)
                            BaseEnabledFlag = true;
                        CreateHandle();
                        if (!boolBase)
                            BaseEnabledFlag = false;

                        // if there is a parent for the control, set the correct font to all children
                        if (parent != null)
                        {
                            var oldFont = Font;
                            // Putting the parent back can change the inherited font; with
                            // auto-size on, the font height is then measured again.
                            s_fi_parent.SetValue(this, parent);
                            if (oldFont != Font && AutoSize)
                            {
                                UpdateFontHeight();
                            }
                        }
                    }
#pragma warning disable 0168
                    catch (Exception ex)
#pragma warning restore 0168
                    {
                    }
                    finally
                    {
                        // Any failure while creating the handle is ignored, and the re-entry guard
                        // is always cleared.
                        _inOnEnabledChanged = false;
                    }
                }
            }

            base.OnEnabledChanged(e);

            this.UpdateStyles();
            UpdateColors();
            SendNcPaint();

            _visualStyleRenderer.UpdateProperties(this);

            if (!Enabled && _editMode)
                FinishEditMode();

            // Enabling a control that has not lost focus and is not editing puts editing on hold
            // instead of starting it.
            if (Enabled && !_editMode && !_focusLost)
                SuspendEditMode();

            // label.
            if (LabelExists())
                _label.Enabled = Enabled;

            // Enabled changes the native window style, so an existing handle has to be rebuilt.
            if (IsHandleCreated)
                SafeRecreateHandle();
		}

		/// <summary>
		/// Raises the Enter event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
		protected override void OnEnter(EventArgs e)
		{
			// Enter and Leave raised by recreating the handle are ignored, so rebuilding the
			// handle does not start or end editing.
			if (_safeRecreatingHandle)
				return;

			base.OnEnter(e);
			_entering();
		}

		/// <summary>
		/// Raises the Leave event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
		protected override void OnLeave(EventArgs e)
		{
			if (_safeRecreatingHandle)
				return;

			base.OnLeave(e);
			_focusLost = true;
		}

		/// <summary>
		/// Raises the GotFocus event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
		protected override void OnGotFocus(EventArgs e)
		{
			// Gaining focus again after Leave runs the same entry logic as Enter.
			if (_focusLost)
				_entering();

			SetUserPaint(false);

			// A recreate held back while disabled with error marks is done on the next focus, once
			// no other handle creation is running.
			if (IsHandleCreated && !_safeRecreatingHandle &&
				!RecreatingHandle && !_creatingHandle && _needRecreateHandle)
			{
				_needRecreateHandle = false;
				SafeRecreateHandle();
			}

			UpdateColors();
			_visualStyleRenderer.FocusEnter(this);

			// GotFocus and LostFocus are not passed to the base class while the handle is being
			// created or rebuilt.
			if (!_creatingHandle && !RecreatingHandle && !_safeRecreatingHandle)
				base.OnGotFocus(e);

			InvalidateFocusRectangle();
		}

		/// <summary>
		/// Raises the LostFocus event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
		protected override void OnLostFocus(EventArgs e)
		{
			SetUserPaint(false);
			UpdateColors();
			_visualStyleRenderer.FocusLeave(this);

			if (!_creatingHandle && !RecreatingHandle && !_safeRecreatingHandle)
				base.OnLostFocus(e);

            InvalidateFocusRectangle();
        }

        /// <summary>
        /// Raises the Validating event.
        /// </summary>
        /// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs"/> object that contains the event data.</param>
        protected override void OnValidating(CancelEventArgs e)
        {
            // Validation is skipped completely while the control is disabled after binding.
            if (_disabledAfterBinding)
                return;

            object oldValue = _valueBeforeEdit;

            if (!e.Cancel)
            {
                if (_editMode)
                {
                    // bugfix: validating was called twice.
                if (_modified)
                {
                    // A lone "-" typed over a previous value of 0 is not parsed, so a minus sign
                    // in progress does not fail validation.
                    if (!0.Equals(_valueBeforeEdit) || base.Text != "-")
                    {
                        // A failed parse cancels validation and marks _failedValidating, and focus
                        // stays here.
                        if (!UpdateValueWithCurrentText())
                        {
                            _failedValidating = true;
                            e.Cancel = true;
                        }
                    }
                }
                }
            }

            bool cancelled = e.Cancel;
            base.OnValidating(e);

            bool success = false;
            object newValue = Value;
            ErrorInfo ei = ErrorInfo.Clone();

            // A cancel coming from base Validating handlers, and not from parsing here, is sent
            // through the pre-validation error handling, which may supply a replacement value.
            if (e.Cancel && !cancelled)
            {
                success = CheckValidationResult(ErrorReasonEnum.PreValidationError, ref newValue, ei);
            }

            if (e.Cancel)
            {
                // When ErrorInfo allows losing focus, the cancel is cleared only if the error
                // handling succeeded, and its value is applied.
                if (ei.CanLoseFocus)
                {
                    e.Cancel = !success;
                    Value = newValue;
                }

                // The value from before the edit is restored and focus counts as kept, so editing
                // goes on from the same starting value.
                _valueBeforeEdit = oldValue;

                _focusLost = false;

                // Fix: Editing is disabling after calling Cancel for Validating event.
                var form = FindForm();
                var tb = form != null ? (form.ActiveControl as C1TextBox) : null;
                // Ends edit mode on another C1TextBox that became active while this control
                // cancelled validation.
                if (form != null && tb != null && tb._editMode && tb != this)
                    tb.FinishEditMode();
            }
        }

        /// <summary>
        /// Raises the Validated event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected override void OnValidated(EventArgs e)
        {
            if (_disabledAfterBinding || _safeRecreatingHandle)
                return;

            base.OnValidated(e);

            // Editing ends only after focus has really left, not when validation is forced while
            // focus stays.
            if (_focusLost)
            {
                if (_editMode)
                {
                    FinishEditMode();

                    if (HideSelection)
                    {
                        UpdateSelection();
                    }
                }
            }
        }

        /// <summary>
        /// Determines that whether handling the key sequence has been completed.
        /// </summary>
        protected virtual bool ShouldHandleEscape()
        {
            return true;
        }

        /// <summary>
        /// Processes the specified Windows message.
        /// </summary>
        /// <param name="m">A <see cref="System.Windows.Forms.Message"/> which is sent to TextBox.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public override bool PreProcessMessage(ref Message m)
        {
            // Fix TFS:62536
            if (!_disposed && ShouldHandleEscape())
            {
                // Escape with no modifiers goes back to the value from before the edit, by leaving
                // edit mode, setting Value and starting edit mode again, when the value changed,
                // the text was modified since focus, or a DBNull value shows text.
                if (m.Msg == Constants.WM_KEYDOWN
                    && (int)m.WParam == (int)Keys.Escape
                    && ModifierKeys == Keys.None)
                {
                    if (isReallyChanged(Value, _valueBeforeEdit) || _modifiedAfterGotFocus || (ValueIsDbNull && !string.IsNullOrEmpty(Text)))
                    {
                        _errorState = false;

                        if (_editMode)
                        {
                            StopEditing();
                            Value = _valueBeforeEdit;
                            StartEditing(true, true);
                        }

                        SelectAll();
                    }

                    // When _acceptsEscape is set, Escape is consumed here and does not reach the
                    // form, for example its cancel button.
                    if (_acceptsEscape)
                        return true;
                }
            }

            return base.PreProcessMessage(ref m);
        }

        protected virtual void OnTextDetachedChanged()
        { }
        #endregion
    }
}
