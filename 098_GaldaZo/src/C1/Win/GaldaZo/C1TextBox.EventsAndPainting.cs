/*
 * Lays out and paints a text box whose border, background and placeholder it draws itself, and
 * exposes its formatting, parsing, validation and property-change events. CalcSizeInternal derives
 * clientRect and contentBounds from boundsRect. WmNCPaintSingleline takes a window DC and calls
 * Render, which draws the border and placeholder into bufferedGraphics through RenderToGraphics
 * and copies the result out through a clip region built from those two rectangles. Each event
 * stores its handlers in the Events list under a key field, and its On method reads that same key
 * back. OnPaint draws the text only while the control is disabled. BeginInit and EndInit bracket
 * an Initialization phase that suspends the padding checks.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Resources;
using System.Linq;
using C1.Win;
using C1.Util.Win;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Localization;
using Win32 = C1.Util.Win.Win32;

namespace C1.Win.GaldaZo
{
    public partial class C1TextBox : TextBox, ISupportInitialize, ICustomTypeDescriptor, NumericEditHost, IInputBinding, IDataBindingHost, C1.Win.C1Themes.Shared.IC1ThemeControl, IValueEditor, IThemeAware
    {
		/// <summary>
		/// Despite its name, this method paints the placeholder straight onto a Graphics made with
		/// CreateGraphics, and only when ShouldDrawPlaceholder is true. Nothing here is buffered,
		/// so the next normal paint can cover it.
		/// </summary>
		private void _ChangeTextAlignment()
		{
            if (ShouldDrawPlaceholder())
            {
                using (Graphics graphics = CreateGraphics())
                {
                    TextFormatFlags flags = TextFormatFlags.NoPadding;
                    // Left and Top add TextFormatFlags.Default, which adds no bits, so only
                    // Center/Right and Middle/Bottom change the flags.
                    switch (TextAlign)
                    {
                        case HorizontalAlignment.Left:
                            flags |= TextFormatFlags.Default;
                            break;
                        case HorizontalAlignment.Center:
                            flags |= TextFormatFlags.HorizontalCenter;
                            break;
                        case HorizontalAlignment.Right:
                            flags |= TextFormatFlags.Right;
                            break;
                    }
                    switch (VerticalAlign)
                    {
                        case VerticalAlignEnum.Top:
                            flags |= TextFormatFlags.Default;
                            break;
                        case VerticalAlignEnum.Middle:
                            flags |= TextFormatFlags.VerticalCenter;
                            break;
                        case VerticalAlignEnum.Bottom:
                            flags |= TextFormatFlags.Bottom;
                            break;
                    }
                    // Word breaking is turned on only for multiline boxes, so a single-line
                    // placeholder longer than the client area is clipped rather than wrapped.
                    if (Multiline)
                    {
                        flags |= TextFormatFlags.WordBreak;
                    }
                    // The placeholder uses DisabledForeColor in every state. The background colour
                    // follows Enabled, so the text cells match the fill that DrawBorder and
                    // OnPaint use.
                    TextRenderer.DrawText(graphics, Placeholder, Font, ClientRectangle, DisabledForeColor, Enabled ? BackColor : GetDisabledBackColor(), flags);
                }
            }
        }

        /// <summary>
		/// Draws the borders of this edit using default painting.
		/// </summary>
		/// <param name="g">The Graphics to paint upon.</param>
		/// <param name="clear">Paint the background of clientRect.</param>
		protected void DrawBorder(Graphics g, bool clear)
		{
			bool drawn = false;
			// The outer rectangle starts at the origin and takes its size from boundsRect.right
			// and bottom. clientRect is that rectangle shrunk by the border thickness on every
			// side, and it is the area that clear fills.
			Rectangle r = new Rectangle(0, 0, boundsRect.right, boundsRect.bottom);
			Rectangle clientRect = r;
			clientRect.Inflate(-BorderWidth, -BorderHeight);

            // A themed adaptor control draws its own border unless VisualStyleBaseStyle is a flat
            // system style. The BorderStyle branches below are used only when the themer does not
            // draw.
            if (controlThemer.IsThAdaptorControl(this) && !IsFlatSystemStyle(VisualStyleBaseStyle))
            {
                controlThemer.DrawBorder(this, g, r);
            }
            else
            {
                if (borderStyle == BorderStyle.Fixed3D)
                {
                    // The button colour state is chosen in this order: disabled first, then
                    // read-only, otherwise normal. A box that is both disabled and read-only is
                    // therefore drawn as disabled.
                    ButtonColorState eexmode = ButtonColorState.Normal;
                    if (!this.Enabled)
                        eexmode = ButtonColorState.Disable;
                    else if (this.ReadOnly == true)
                        eexmode = ButtonColorState.ReadOnly;

                    drawn = BorderRenderer.DrawBorder(g, r, eexmode);
                }

                // This fallback runs when BorderRenderer reports it drew nothing, or when the
                // style is not Fixed3D. In those cases ControlPaint draws a sunken 3D edge or a
                // solid BorderColor line. BorderStyle.None draws nothing.
                if (!drawn)
                {
                    if (borderStyle == BorderStyle.Fixed3D)
                    {
                        ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenOuter);
                    }
                    else if (borderStyle == BorderStyle.FixedSingle)
                    {
                        ControlPaint.DrawBorder(g, r, BorderColor, ButtonBorderStyle.Solid);
                    }
                }
            }

            if (clear)
			{
				if (!Enabled)
				{
					Brush brush = GetBackgroundBrush();
					g.FillRectangle(brush, clientRect);
				}
				else
				{
					// A transparent internal back colour is replaced by SystemColors.Window, so
					// the area inside the border is always filled with an opaque colour.
					using (SolidBrush sb = new SolidBrush(this.BackColorInternal == Color.Transparent ? SystemColors.Window : this.BackColorInternal))
					{
						g.FillRectangle(sb, clientRect);
					}
				}
			}
		}

		/// <summary>
		/// Draws the borders of this edit.
		/// </summary>
		/// <param name="g">The Graphics to paint upon.</param>
		/// <param name="dc">The device context containing the fonts to draw with.</param>
		/// <param name="clear">Paint the background of clientRect.</param>
		[Obsolete("This method is obsolete. Use DrawBorder(Graphics g, bool clear) instead.")]
		protected void DrawBorder(Graphics g, IntPtr dc, bool clear)
		{
			// Kept only for compatibility; the device context is ignored and the call goes
			// straight to the two-argument overload.
			DrawBorder(g, clear);
		}

		/// <summary>
		/// Draws a focus rectangle.
		/// </summary>
		protected void DrawFocusRectangle()
		{
			if (this.DesignMode)
				return;

			// Drawing needs focus and an existing handle; otherwise the method does nothing. A
			// window DC is used so the rectangle can be placed by this.clientRect, which is in
			// window coordinates.
			if (Focused && this.IsHandleCreated)
			{
				IntPtr hdc = Win32.GetWindowDC(this.Handle);
				Graphics g = null;

				try
				{
					g = Graphics.FromHdc(hdc);
                    Win32.RECT clientRect = this.clientRect;

                    // For multiline boxes the rectangle is rebuilt from the native client rect and
                    // shifted by clientRect's top-left, so it follows the window's real client
                    // size rather than the cached one.
                    if (Multiline)
                    {
                        Win32.GetClientRect(this.Handle, ref clientRect);
                        clientRect.Offset(this.clientRect.left, this.clientRect.top);
                    }

                    ControlPaint.DrawFocusRectangle(g, clientRect.ToRectangle(), this.defaultForeColor, this.defaultBackColor);
                }
                finally
				{
					// The Graphics is disposed before the DC is released, and the finally block
					// makes sure the DC is released even if drawing throws.
					if (g != null)
						g.Dispose();
					Win32.ReleaseDC(this.Handle, hdc);
				}
			}
		}

        /// <summary>
        /// Raises the <see cref="VisualStyleChanged"/> event when changed.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			// Handlers are read from backColorChangedEventKey, the key the VisualStyleChanged
			// accessors write, so raising and subscribing stay paired only while both use this
			// key.
			EventHandler eh = (EventHandler)this.Events[backColorChangedEventKey];
			if (eh != null)
				eh(this, e);
		}

		/// <summary>
		/// Calculates the drawing area for the text.
		/// </summary>
		protected virtual void CalcSizeInternal()
		{
			// clientRect is the bounds minus the border. contentBounds, set at the end, is
			// clientRect further inset by margins and ContentPadding, and Render uses it for
			// clipping.
			clientRect = boundsRect;

			// wasPadded is captured before any changes, and only the Bottom case reads it.
			bool wasPadded = HasPaddingInternal && !Multiline;
			clientRect.Deflate(BorderWidth, BorderHeight);

			Win32.RECT r = clientRect;

			if (!Multiline)
			{

				int left, right;
				// In right-to-left layout the left and right margins swap sides, so margins.Left
				// always sits at the reading-start edge.
				if (RightToLeft == RightToLeft.No)
				{
					left = margins.Left + ContentPadding;
					right = margins.Right + ContentPadding;
				}
				else
				{
					left = margins.Right + ContentPadding;
					right = margins.Left + ContentPadding;
				}
				r.Deflate(left, margins.Top + ContentPadding, right, margins.Bottom + ContentPadding);
				// When the insets are larger than the width, both edges are set to the same column
				// instead of leaving an inverted rectangle. Example: left 60, right 50 gives 60 +
				// 10 / 2 = 65 for both.
				if (r.left > r.right)
				{
					r.left = r.right = r.left + (r.left - r.right) / 2;
				}
				if (r.top > r.bottom)
				{
					r.top = r.bottom = r.top + (r.top - r.bottom) / 2;
				}
				else if (verticalAlign != VerticalAlignEnum.Top)
				{
					// extra is the free height below one line of text. Example: top 4, bottom 34,
					// FontHeight 16 gives 14. Middle moves top down by 7. Bottom moves it down by
					// 14, then by 1 less when there was no padding. If extra is 0 or negative,
					// nothing moves.
					int extra = r.bottom - r.top - FontHeight;
					if (extra > 0)
					{
						switch (verticalAlign)
						{
							case VerticalAlignEnum.Middle:
								r.top += extra / 2;
								break;
							case VerticalAlignEnum.Bottom:
								r.top += extra;
								if (!wasPadded && extra > 0)
								{
									r.top -= 1;
								}
								break;
							default:
								break;
						}

					}
				}
			}

			// With a floating placeholder, the text drops by one font height when the area is
			// taller than two lines plus vertical padding. Example: Font.Height 15 with no padding
			// needs more than 30 pixels, and then top grows by 15.
			if (this.IsFloatingPlaceholderActive)
			{
				int fontHeight = Padding.Top + Padding.Bottom + this.Font.Height * 2;
				if (r.Height > fontHeight)
				{
					r.top += this.Font.Height;
				}
			}
			contentBounds = r;
		}

		/// <summary>
		/// Called when a Windows message is coming in to draw a single-line text box
		/// with border.
		/// </summary>
		/// <param name="m">The Message to process.</param>
		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
		protected virtual void WmNCPaintSingleline(ref Message m)
		{
			// The message result is set to zero only when a DC was obtained. If the DC cannot be
			// had, the message is left as it came in.
			IntPtr hdc = Win32.GetWindowDC(m.HWnd);
			if (hdc != IntPtr.Zero)
			{
				try
				{
					Render(hdc, true);
				}
				finally
				{
					Win32.ReleaseDC(m.HWnd, hdc);
				}
				m.Result = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Nothing is drawn until bufferedGraphics exists; UpdateBufferedGraphics, called from
		/// OnHandleCreated, is what provides it. The buffer is cleared to transparent and fully
		/// redrawn on every call.
		/// </summary>
		private void Render(IntPtr hdc, bool clip = true)
		{
			if (bufferedGraphics != null)
			{
				Graphics g = bufferedGraphics.Graphics;
				if (g != null)
				{
					g.Clear(System.Drawing.Color.Transparent);
					RenderToGraphics(g);

					IntPtr rgn = IntPtr.Zero;
					IntPtr rectRgn2 = IntPtr.Zero;

					// The clip region is built from boundsRect and contentBounds using combine
					// mode 3, then selected into the target DC, so the copy from the buffer
					// reaches only that region. Both region handles are deleted after the copy.
					if (clip)
					{
						rgn = Win32.CreateRectRgnIndirect(ref boundsRect);
						rectRgn2 = Win32.CreateRectRgnIndirect(ref contentBounds);
						Win32.CombineRgn(rgn, rgn, rectRgn2, 3);
						Win32.SelectClipRgn(hdc, rgn);
					}

					bufferedGraphics.Render(hdc);

					if (clip)
					{
						Win32.DeleteObject(rgn);
						Win32.DeleteObject(rectRgn2);
					}
				}
			}
		}

		internal virtual void RenderToGraphics(System.Drawing.Graphics g)
		{
			// The border is drawn with clear set, so the area inside it is repainted before the
			// floating placeholder is drawn over it.
			DrawBorder(g, true);
			// The placeholder rectangle keeps the client X, width and height, but its Y is the
			// system border width rather than the client Y.
			DrawPlaceholder(g, new Rectangle(ClientRectangle.X, SystemInformation.BorderSize.Width, ClientRectangle.Width, ClientRectangle.Height));
		}

		internal void DrawPlaceholder(Graphics graphics, Rectangle textRect)
		{
            // This draws the placeholder only in the floating state, when ShouldDrawPlaceholder is
            // false. The non-floating case is handled by _ChangeTextAlignment.
            if (this.IsFloatingPlaceholderActive && !ShouldDrawPlaceholder())
            {
                TextRenderer.DrawText(graphics, Placeholder, Font, textRect, DisabledForeColor, Enabled ? BackColor : GetDisabledBackColor(), TextFormatFlags.TextBoxControl);
            }
        }

		/// <summary>
		/// Part of the ISupportInitialize interface. Always call this method when starting
		/// to initialize the edit, either in code or at design time.
		/// </summary>
		protected virtual void BeginInit()
		{
			// While Initialization is true, OnPaddingChanged skips its range checks and copies
			// Padding straight into margins.
			Initialization = true;
			((ISupportInitialize)maskInfo).BeginInit();
		}

		/// <summary>
		/// Part of the ISupportInitialize interface. Always call this method when ending the
		/// initialization of the edit, either at designtime or when finished
		/// initializing the edit in code.
		/// </summary>
		protected virtual void EndInit()
		{
			// The culture is applied before the mask info finishes its own initialization and
			// before Initialization is cleared.
			ApplyCulture();

			((ISupportInitialize)maskInfo).EndInit();
			Initialization = false;
			// For attached text, design mode shows the control's Name as its text. At run time
			// CausesValidation is forced on.
			if (!TextDetached)
			{
				if (this.DesignMode)
				{
					base.Text = this.Name;
				}
				else
				{
					base.CausesValidation = true;
				}
			}

			LinkLabel();
			RefreshFormattedText();
		}

		/// <summary>
		/// If setting DataType throws, Value is reset to DBNull and the assignment is tried once
		/// more. A second failure is not caught and reaches the caller.
		/// </summary>
		protected virtual void UpdateDataType(Type propertyType)
		{
			try
			{
				DataType = propertyType;
			}
			catch (Exception)
			{
				Value = System.DBNull.Value;
				DataType = propertyType;
			}
		}

		#region Events

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="BorderColorChanged_Event"]/*' />
        [C1Description("Common.BorderColorChanged", "Occurs when the BorderColor property has changed.")]
		[C1Category("Property Changed")]
		public event EventHandler BorderColorChanged
		{
			// All events below keep their handlers in the Component Events list. Each add/remove
			// pair must use the same key that its On method reads; some pairs use keys whose names
			// belong to other events.
			add
			{
				Events.AddHandler(borderColorChangedEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(borderColorChangedEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="VisualStyleChanged_Event"]/*' />
        [C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
        [C1Category("Property Changed")]
        public event EventHandler VisualStyleChanged
		{
			add
			{
				Events.AddHandler(backColorChangedEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(backColorChangedEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="CultureInfoSetup_Event"]/*' />
        [C1Description("C1TextBox.CultureInfoSetup", "CultureInfo can be set up (on startup) or has been changed.")]
		[C1Category("Format")]
		public event CultureInfoSetupEventHandler CultureInfoSetup
		{
			// CultureInfoSetup handlers are stored under foreColorChangedEventKey, and
			// OnCultureInfoSetup reads that same key.
			add
			{
				Events.AddHandler(foreColorChangedEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(foreColorChangedEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnCultureInfoSetup_EventArgs"]/*' />
		protected virtual void OnCultureInfoSetup(CultureInfoSetupEventArgs e)
		{
			CultureInfoSetupEventHandler cisuHandler = (CultureInfoSetupEventHandler)this.Events[foreColorChangedEventKey];
			if (cisuHandler != null)
				cisuHandler(this, e);
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="FormatError_Event"]/*' />
		[C1Description("C1TextBox.FormatError", "Error occured while formatting the stored value.")]
		[C1Category("Format")]
		public event FormatErrorEventHandler FormatError
		{
			// FormatError handlers are kept under visualStyleChangedEventKey, and OnFormatError
			// reads from that key.
			add
			{
				Events.AddHandler(visualStyleChangedEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(visualStyleChangedEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnFormatError_EventArgs"]/*' />
		protected virtual void OnFormatError(FormatErrorEventArgs e)
		{
			FormatErrorEventHandler handler = (FormatErrorEventHandler)this.Events[visualStyleChangedEventKey];
			if (handler != null)
				handler(this, e);
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="Formatting_Event"]/*' />
		[C1Description("C1TextBox.Formatting", "Formatting the value programmatically.")]
		[C1Category("Format")]
		public event FormatEventHandler Formatting
		{
			add
			{
				Events.AddHandler(formattingEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(formattingEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnFormatting_EventArgs"]/*' />
		protected virtual void OnFormatting(FormatEventArgs e)
		{
			FormatEventHandler handler = (FormatEventHandler)this.Events[formattingEventKey];
			if (handler != null)
				handler(this, e);
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="Formatted_Event"]/*' />
		[C1Description("C1TextBox.Formatted", "Occurs after the value has been formatted.")]
		[C1Category("Format")]
		public event FormatEventHandler Formatted
		{
			add
			{
				Events.AddHandler(formattedEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(formattedEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnFormatted_EventArgs"]/*' />
		protected virtual void OnFormatted(FormatEventArgs e)
		{
			FormatEventHandler handler = (FormatEventHandler)this.Events[formattedEventKey];
			if (handler != null)
				handler(this, e);
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="Parsing_Event"]/*' />
		[C1Description("C1TextBox.Parsing", "Programmatic parsing of the input string.")]
		[C1Category("Format")]
		public event ParseEventHandler Parsing
		{
			// Parsing handlers are stored under parsedEventKey, and OnParsing casts what it finds
			// there to ParseEventHandler.
			add
			{
				Events.AddHandler(parsedEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(parsedEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnParsing_EventArgs"]/*' />
		protected virtual void OnParsing(ParseEventArgs e)
		{
			ParseEventHandler handler = (ParseEventHandler)this.Events[parsedEventKey];
			if (handler != null)
				handler(this, e);
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="Parsed_Event"]/*' />
		[C1Description("C1TextBox.Parsed", "Occurs after the input string value has been converted to the DataType.")]
		[C1Category("Format")]
		public event ParseEventHandler Parsed
		{
			// Parsed handlers are stored under preValidatingEventKey, and OnParsed reads the same
			// key.
			add
			{
				Events.AddHandler(preValidatingEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(preValidatingEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnParsed_EventArgs"]/*' />
		protected virtual void OnParsed(ParseEventArgs e)
		{
			ParseEventHandler handler = (ParseEventHandler)this.Events[preValidatingEventKey];
			if (handler != null)
				handler(this, e);
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="PreValidating_Event"]/*' />
		[C1Description("C1TextBox.PreValidating", "Programmatic input string validation.")]
		[C1Category("Data")]
		public event PreValidationEventHandler PreValidating
		{
			// PreValidating uses formatErrorEventKey for both subscription and raising.
			add
			{
				Events.AddHandler(formatErrorEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(formatErrorEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnPreValidating_EventArgs"]/*' />
		protected virtual void OnPreValidating(PreValidationEventArgs e)
		{
			PreValidationEventHandler handler = (PreValidationEventHandler)this.Events[formatErrorEventKey];
			if (handler != null)
				handler(this, e);
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="PreValidated_Event"]/*' />
		[C1Description("C1TextBox.PreValidated", "Occurs after the input string value has been validated.")]
		[C1Category("Data")]
		public event PreValidationEventHandler PreValidated
		{
			// PreValidated uses parsingEventKey for both subscription and raising.
			add
			{
				Events.AddHandler(parsingEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(parsingEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnPreValidated_EventArgs"]/*' />
		protected virtual void OnPreValidated(PreValidationEventArgs e)
		{
			PreValidationEventHandler handler = (PreValidationEventHandler)this.Events[parsingEventKey];
			if (handler != null)
				handler(this, e);
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="PostValidating_Event"]/*' />
		[C1Description("C1TextBox.PostValidating", "Programmatic typed value validation.")]
		[C1Category("Data")]
		public event PostValidationEventHandler PostValidating
		{
			// PostValidating uses preValidatedEventKey, and PostValidated below uses
			// postValidatingEventKey; each On method reads its own event's key.
			add
			{
				Events.AddHandler(preValidatedEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(preValidatedEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnPostValidating_EventArgs"]/*' />
		protected virtual void OnPostValidating(PostValidationEventArgs e)
		{
			PostValidationEventHandler handler = (PostValidationEventHandler)this.Events[preValidatedEventKey];
			if (handler != null)
				handler(this, e);
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="PostValidated_Event"]/*' />
		[C1Description("C1TextBox.PostValidated", "Occurs after the typed value has been validated.")]
		[C1Category("Data")]
		public event PostValidationEventHandler PostValidated
		{
			add
			{
				Events.AddHandler(postValidatingEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(postValidatingEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnPostValidated_EventArgs"]/*' />
		protected virtual void OnPostValidated(PostValidationEventArgs e)
		{
			PostValidationEventHandler handler = (PostValidationEventHandler)this.Events[postValidatingEventKey];
			if (handler != null)
				handler(this, e);
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="DataTypeChanged_Event"]/*' />
        [C1Description("C1TextBox.DataTypeChanged", "Event fired when the value of DataType property is changed on C1TextBox.")]
		[C1Category("Property Changed")]
		public event EventHandler DataTypeChanged
		{
			// DataTypeChanged handlers are stored under postValidatedEventKey, which
			// OnDataTypeChanged reads back.
			add
			{
				Events.AddHandler(postValidatedEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(postValidatedEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnDataTypeChanged_EventArgs"]/*' />
		protected virtual void OnDataTypeChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler)this.Events[postValidatedEventKey];
			if (handler != null)
				handler(this, e);
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="ValueChanged_Event"]/*' />
		[C1Description("C1TextBox.ValueChanged", "Occurs when the Value changes.")]
		[C1Category("Property Changed")]
		public event EventHandler ValueChanged
		{
			add
			{
				Events.AddHandler(valueChangedEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(valueChangedEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnValueChanged_EventArgs"]/*' />
		protected virtual void OnValueChanged(EventArgs e)
		{
			// isKeyHandled is set even when the event is not raised. isMaskActive blocks re-entry,
			// so a handler that changes Value again does not fire ValueChanged a second time.
			// Nothing fires while isBatchingValue is true.
			isKeyHandled = true;
			if (this.isMaskActive == false && !this.isBatchingValue)
			{
				this.isMaskActive = true;
				try
				{
					EventHandler eh = (EventHandler)this.Events[valueChangedEventKey];
					if (eh != null)
						eh(this, e);
				}
				finally
				{
					// The finally block clears the re-entry flag and refreshes colours and paint,
					// even if a handler throws. When the event is suppressed, no refresh happens
					// here.
					this.isMaskActive = false;
					RefreshColors();
					Invalidate();
				}
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="ValidationError_Event"]/*' />
		[C1Description("C1TextBox.ValidationError", "Error occurred while parsing or validating the input string.")]
		[C1Category("Data")]
		public event ValidationErrorEventHandler ValidationError
		{
			add
			{
				// ValidationError handlers live under autoSizeChangedEventKey, which
				// OnValidationError reads.
				Events.AddHandler(autoSizeChangedEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(autoSizeChangedEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnValidationError_EventArgs"]/*' />
		protected virtual void OnValidationError(ValidationErrorEventArgs e)
		{
			ValidationErrorEventHandler handler = (ValidationErrorEventHandler)this.Events[autoSizeChangedEventKey];
			if (handler != null)
				handler(this, e);
		}


		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="BindingFormatting_Event"]/*' />
		[C1Description("C1TextBox.BindingFormatting", "Occurs when Value is retrieved from the data source.")]
		[C1Category("Data")]
		public event ConvertEventHandler BindingFormatting
		{
			add
			{
				// BindingFormatting uses enabledChangedEventKey, and BindingParsing below uses
				// marginsChangedEventKey, each for both add/remove and raising.
				Events.AddHandler(enabledChangedEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(enabledChangedEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnBindingFormatting_EventArgs"]/*' />
		protected virtual void OnBindingFormatting(ConvertEventArgs e)
		{
			ConvertEventHandler handler = (ConvertEventHandler)this.Events[enabledChangedEventKey];
			if (handler != null)
				handler(this, e);
		}


		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="BindingParsing_Event"]/*' />
		[C1Description("C1TextBox.BindingParsing", "Occurs when Value is stored in the data source.")]
		[C1Category("Data")]
		public event ConvertEventHandler BindingParsing
		{
			add
			{
				Events.AddHandler(marginsChangedEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(marginsChangedEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnBindingParsing_EventArgs"]/*' />
		protected virtual void OnBindingParsing(ConvertEventArgs e)
		{
			ConvertEventHandler handler = (ConvertEventHandler)this.Events[marginsChangedEventKey];
			if (handler != null)
				handler(this, e);
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="VerticalAlignChanged_Event"]/*' />
		[C1Description("C1TextBox.VerticalAlignChanged", "Occurs when the value of the VerticalAlign property has changed.")]
		[C1Category("Property Changed")]
		public event EventHandler VerticalAlignChanged
		{
			add
			{
				// VerticalAlignChanged uses borderStyleChangedEventKey, and MarginsChanged below
				// uses errorInfoChangedEventKey.
				Events.AddHandler(borderStyleChangedEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(borderStyleChangedEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnVerticalAlignChanged_EventArgs"]/*' />
		protected virtual void OnVerticalAlignChanged(EventArgs e)
		{
			EventHandler eh = (EventHandler)this.Events[borderStyleChangedEventKey];
			if (eh != null)
				eh(this, e);
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="MarginsChanged_Event"]/*' />
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1TextBox.MarginsChanged", "Occurs when the Margins property has changed.")]
		[C1Category("Property Changed")]
		public event EventHandler MarginsChanged
		{
			add
			{
				Events.AddHandler(errorInfoChangedEventKey, value);
			}
			remove
			{
				Events.RemoveHandler(errorInfoChangedEventKey, value);
			}
		}

		/// <include file='Doc/C1TextBox.xml' path='doc/id[@name="OnMarginsChanged_EventArgs"]/*' />
		protected virtual void OnMarginsChanged(EventArgs e)
		{
			EventHandler eh = (EventHandler)this.Events[errorInfoChangedEventKey];
			if (eh != null)
				eh(this, e);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new event EventHandler BackgroundImageChanged
        {
            // This forwards to the base event and only hides it from the designer and
            // IntelliSense.
            add { base.BackgroundImageChanged += value; }
            remove { base.BackgroundImageChanged -= value; }
        }

        /// <summary>
        /// Unlike the other events, InvalidInput is a field-like event. It is raised by copy-free
        /// direct invocation after a null check.
        /// </summary>
        internal void RaiseInvalidInput(EventArgs a)
        {
            if (this.InvalidInput != null)
            {
                this.InvalidInput(this, a);
            }
        }

        /// <summary>
        /// Occurs when something bad happens trying to input new character.
        /// </summary>
        [C1Description("C1TextBox.InvalidInput", "Occurs when invalid character is in input.")]
        [C1Category("Behavior")]
        public event EventHandler InvalidInput;
        #endregion

        #region Overridden methods

        /// <summary>
        /// Raises the <see cref="TextBoxBase.RegionChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnRegionChanged(EventArgs e)
		{
			base.OnRegionChanged(e);
			// The cached region is disposed and forgotten once Region no longer refers to it, so a
			// stale cached copy is not reused.
			if (Region != cachedRegion)
			{
				if (cachedRegion != null)
					cachedRegion.Dispose();
				cachedRegion = null;
			}
		}

		/// <summary>
		/// Raises the PaddingChangedEvent event.
		/// </summary>
		/// <param name="e">Provides data for the event.</param>
		protected override void OnPaddingChanged(EventArgs e)
		{
			base.OnPaddingChanged(e);

			if (!Initialization)
			{
				// Outside initialization, a Padding equal to the current margins is ignored, so
				// margins.Set runs only when something differs.
				if (Padding.Left == margins.Left &&
					Padding.Right == margins.Right &&
					Padding.Top == margins.Top &&
					Padding.Bottom == margins.Bottom)
					return;

				// Horizontal padding must leave at least one pixel of width. In multiline mode,
				// vertical padding must also leave room for the borders and one text line.
				// Example: Height 50, BorderHeight 2, FontHeight 16 gives a limit of 30, so 15 +
				// 15 throws.
				if (Padding.Left + Padding.Right >= Width)
					throw new ArgumentException(GaldaZoStrings.errInvalidMargin);

				if (Multiline)
				{
					if (Padding.Top + Padding.Bottom >= Height - BorderHeight * 2 - FontHeight)
						throw new ArgumentException(GaldaZoStrings.errInvalidMargin);
				}
			}

			// margins.Set takes its arguments in the order left, right, top, bottom, not the
			// Padding constructor's order.
			margins.Set(Padding.Left, Padding.Right, Padding.Top, Padding.Bottom);
		}

		/// <summary>
		/// Creates the handle for the edit.
		/// </summary>
		protected override void CreateHandle()
		{
			// ByteLengthHelper is forced true only while the base handle is created, then
			// restored. If the restored value is false and ValueHelper is set, ValueHelper is
			// cleared first so the single RecreateHandle does not repeat.
			bool fixedHeight = ByteLengthHelper;

			ByteLengthHelper = true;
			try
			{
				base.CreateHandle();
			}
			finally
			{
				ByteLengthHelper = fixedHeight;
			}

			if (!ByteLengthHelper && ValueHelper)
			{
				ValueHelper = false;
				RecreateHandle();
			}
		}

		/// <summary>
		/// Override to exclude multiline mode only.
		/// </summary>
		/// <param name="e">Event object.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			// ComponentLocalizer takes the Multiline value during the base font change. While it
			// is true, SetBoundsCore ignores every bounds request, so a multiline box keeps its
			// size when the font changes.
			bool noCheckFont = ComponentLocalizer;

			ComponentLocalizer = Multiline;
			try
			{
				base.OnFontChanged(e);

				RefreshFrame();
			}
			finally
			{
				ComponentLocalizer = noCheckFont;
			}
			// The layout is reset after the flag has been restored, outside the try block.
			ResetLayout();
		}

		/// <summary>
		/// Overrides the base control method. Set the control style is not fixed height in multiline mode.
		/// </summary>
		/// <param name="e">An EventArgs containing the event data.</param>
		protected override void OnMultilineChanged(EventArgs e)
		{
			base.OnMultilineChanged(e);

			// Fixed height applies only to single-line boxes, and then only when autoSizeValue is
			// true. The handle is recreated afterwards to apply the change.
			if (Multiline)
			{
				SetStyle(ControlStyles.FixedHeight, false);
			}
			else
			{
				SetStyle(ControlStyles.FixedHeight, autoSizeValue);
			}

			SafeRecreateHandle();
		}

		/// <summary>
		/// Initializes the control.
		/// </summary>
		/// <param name="e">An EventArgs containing the event data.</param>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			horizontalOffset = 0;
			// The native text margins are set right after each handle creation, and the buffer
			// used by Render is rebuilt for the new handle.
			NativeMessaging.SetMargins(this, 2);
			UpdateBufferedGraphics();
		}

		/// <summary>
		/// This event fires after Created event on a parent form.  The base
		/// control does nothing with this event.
		/// </summary>
		/// <param name="e">
		/// Always EventArgs.Empty.
		/// </param>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			// Height, multiline layout and control styles are updated once the control is created,
			// in that order.
			UpdateAutoHeight();
			UpdateMultilineLayout();
			UpdateControlStyles(false);
		}

		/// <summary>
		/// Raises ModifiedChanged only when the Modified value agrees with the base control.
		/// </summary>
		protected override void OnModifiedChanged(EventArgs e)
		{
			// ModifiedChanged reaches subscribers only when this class's Modified value equals the
			// base TextBox value.
			if (this.Modified == base.Modified)
			{
				base.OnModifiedChanged(e);
			}
		}

        /// <summary>
		/// Refreshes colors and layout after the background color has changed.
		/// </summary>
        /// <param name="e">The event data.</param>
        protected void OnBackColorChanged(System.EventArgs e)
        {
            // A back colour change also reflows the multiline layout and redraws the frame, not
            // just the colours.
            RefreshColors();
            UpdateMultilineLayout();
            RefreshFrame();
        }

        /// <summary>
        /// Refreshes colors after the foreground color has changed.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected void OnForeColorChanged(System.EventArgs e)
        {
            RefreshColors();
        }

		/// <summary>
		/// Raises the <see cref="BorderColorChanged"/> event when changed.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnBorderColorChanged(EventArgs e)
		{
			EventHandler eh = (EventHandler)this.Events[borderColorChangedEventKey];
			if (eh != null)
				eh(this, e);
		}

		/// <summary>
		/// Overrides the base control method to re-create the handle when size is changed.
		/// </summary>
		/// <param name="x">The new control's location. This includes the client area and the nonclient area (including any scroll bars).</param>
		/// <param name="y">The new control's location. This includes the client area and the nonclient area (including any scroll bars).</param>
		/// <param name="width">The new width of the control in pixels. The width includes the client area and the nonclient area (including any scroll bars).</param>
		/// <param name="height">The new height of the control in pixels. The height includes the client area and the nonclient area (including any scroll bars).</param>
		/// <param name="specified">A bitwise combination of the BoundsSpecified values that specifies which location and size values are provided.</param>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// While ComponentLocalizer is true, every bounds request is dropped; OnFontChanged
			// uses this during multiline font changes.
			if (!this.ComponentLocalizer)
			{

				// Auto-sized single-line boxes always take PreferredHeightInternal, whatever
				// height was asked for.
				if (autoSizeValue && !Multiline)
				{
					height = this.PreferredHeightInternal;
				}

                Size minimumSize = this.MinSizeInternal;

                // Sizes at or above MinSizeInternal, or any negative width, are applied and
                // followed by a multiline layout update.
                if (width >= minimumSize.Width && height >= minimumSize.Height || width < 0)
				{
					base.SetBoundsCore(x, y, width, height, specified);
                    UpdateMultilineLayout();
                    return;
				}

				// When x, y, width and height add up to zero, as with all zeros, the bounds are
				// applied without the layout update.
				if (x + y + width + height == 0)
				{
					base.SetBoundsCore(x, y, width, height, specified);
					return;
				}

				// Any other size below the minimum is applied at run time but dropped in design
				// mode. Example: a minimum of 20x10 and a request of 15x30 is ignored in the
				// designer.
				if (!DesignMode)
					base.SetBoundsCore(x, y, width, height, specified);
			}
		}

		/// <summary>
		/// Raises the TabIndexChanged event and keeps the linked label in step.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnTabIndexChanged(EventArgs e)
		{
			base.OnTabIndexChanged(e);
			// When a label is linked, its tab order is kept in step with this control's TabIndex.
			if (this.HasLabelLink())
				this.SyncTabOrder();
		}

		/// <summary>
		/// Resets the text of the control.
		/// </summary>
		public override void ResetText()
		{
			// With attached text, the error flag is cleared first. Then, depending on
			// enforceMaxLength, Value is reset to defaultValue or only the formatted text is
			// refreshed. Detached text falls back to the base reset.
			if (!TextDetached)
			{
				hasError = false;
				if (enforceMaxLength)
					this.Value = defaultValue;
				else
					RefreshFormattedText();
			}
			else
				base.ResetText();
		}

#endregion
        #region OwnerDrawnTextBox Overrides

		/// <summary>
		/// Paints the control and draws the text itself when the control is disabled.
		/// </summary>
		/// <param name="pe">The PaintEventArgs.</param>
		protected override void OnPaint(PaintEventArgs pe)
		{
            base.OnPaint(pe);

            // An empty-marked box gets a red dotted line two pixels above the client bottom. This
            // is drawn whether or not the control is enabled.
            if (IsEmptyMarked())
            {
                using (Pen dashLinePen = new Pen(Color.Red))
                {
                    dashLinePen.DashStyle =
                        System.Drawing.Drawing2D.DashStyle.Dot;
                    pe.Graphics.DrawLine(
                        dashLinePen,
                        new Point(this.ClientRectangle.Left, this.ClientRectangle.Bottom - 2),
                        new Point(this.ClientRectangle.Right, this.ClientRectangle.Bottom - 2));
                }
            }
            // Enabled boxes stop here and let the native control draw the text. Everything below
            // paints background and text for the disabled state only.
            if (Enabled)
                return;

            // A pending back colour is painted as is unless it has the same ARGB as the themer's
            // disabled back colour. In that case, as in every other case, the background brush is
            // used.
            if (isBackColorPending)
            {
                if (BackColor.ToArgb() != controlThemer.DisabledBackColor.ToArgb())
                {
                    using (SolidBrush sb = new SolidBrush(BackColor))
                    {
                        pe.Graphics.FillRectangle(sb, this.ClientRectangle);
                    }
                }
                else
                {
                    pe.Graphics.FillRectangle(GetBackgroundBrush(), this.ClientRectangle);
                }
            }
            else
            {
                pe.Graphics.FillRectangle(GetBackgroundBrush(), this.ClientRectangle);
            }

            TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl | TextFormatFlags.NoPadding;

            if (RightToLeft == RightToLeft.Yes)
                flags |= TextFormatFlags.RightToLeft;

            // In right-to-left layout the alignment flags swap: Right maps to the default flag and
            // Left to Right. Combined with the RightToLeft flag, this keeps the text on the
            // requested side.
            switch (TextAlign)
            {
                case HorizontalAlignment.Right:
                    if (RightToLeft == RightToLeft.Yes)
                        flags |= TextFormatFlags.Default;
                    else
                        flags |= TextFormatFlags.Right;

                    break;
                case HorizontalAlignment.Center:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                default:
                    if (RightToLeft == RightToLeft.Yes)
                        flags |= TextFormatFlags.Right;
                    else
                        flags |= TextFormatFlags.Default;

                    break;
            }

            // The text rectangle is inset horizontally by the border width on each side, but keeps
            // the full client height.
            Rectangle r = new Rectangle(this.ClientRectangle.X + BorderWidth, this.ClientRectangle.Y,
                this.ClientRectangle.Width - (2 * BorderWidth), this.ClientRectangle.Height);

            #region Multiline rectangle adjustment

            // Word breaking and padding insets apply only to multiline boxes with WordWrap.
            // Multiline without WordWrap gets neither SingleLine nor WordBreak.
            if (Multiline && WordWrap)
            {
                flags |= TextFormatFlags.WordBreak;
                r.Y += this.Padding.Top;
                r.X += this.Padding.Left;
                r.Width -= this.Padding.Horizontal;
                r.Height -= this.Padding.Vertical;
            }
            else if (!this.Multiline)
            {
                flags |= TextFormatFlags.SingleLine;
            }

            #endregion

            if (this.PasswordChar != '\0')
            {
                // Masked text is drawn as one password character per character of Text. It uses
                // the full client rectangle rather than the inset rectangle r.
                TextRenderer.DrawText(pe.Graphics, new string(this.PasswordChar, this.Text.Length), this.Font, this.ClientRectangle, this.DisabledForeColor, flags);
            }
            else
            {
                TextRenderer.DrawText(pe.Graphics, this.Text, this.Font, r, this.DisabledForeColor, flags);
            }
		}

		private float CalcTextPosition(StringFormat sf, Graphics g)
		{
			float x = 0f;
			HorizontalAlignment align = this.TextAlign;
			// Returns an x offset from measured text width. Example: width 100 and text 40 give 30
			// when centred and 60 for right alignment. A negative offset clamps to 0, and
			// right-to-left adds the text width, so Left in RTL gives 100.
			SizeF sz = g.MeasureString(this.Text, this.Font);
			if (align == HorizontalAlignment.Center)
				x = (this.ClientSize.Width - sz.Width) / 2;
			else if (align == HorizontalAlignment.Right && this.RightToLeft == RightToLeft.No
				|| align == HorizontalAlignment.Left && this.RightToLeft == RightToLeft.Yes)
				x = this.ClientSize.Width - sz.Width;

			if (x < 0)
				x = 0;

			if (this.RightToLeft == RightToLeft.Yes)
				x += sz.Width;

			return x;
		}

        #endregion
    }
}
