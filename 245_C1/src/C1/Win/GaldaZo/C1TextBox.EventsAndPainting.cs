/*
 * Declares the control's events and paints and sizes its frame. Most events keep their handlers in
 * the inherited Events list under a key object. Each protected On* method reads the key its event
 * adds to and invokes whatever is stored there. CalcSizeInternal derives outerBounds and
 * clientBounds from textBounds. The non-client paint path (WmNCPaintSingleline,
 * PaintToDeviceContext, PaintContent, DrawBorder) renders an off-screen buffer into the window DC,
 * clipped by textBounds and clientBounds. Flags such as Initialization, isRecreating and
 * isAutoSizing are switched on around base calls, and while they are on, padding checks, bounds
 * changes and handle recreation act differently.
 */
using System;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

using C1.Util.Win;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// C1TextBox control, which represents an advanced text box.
	///   C1TextBox provides extensive data formatting/mask editing/validation support.
	/// </summary>
	public partial class C1TextBox : TextBox, ISupportInitialize, ICustomTypeDescriptor, IInputBehavior, IComparerProvider, IVisualStyled, IEmbeddedEditor, C1.Win.Themes.Shared.IC1ThemeControl, IRootPathHost, IThemeHost
	{
		#region Events & Delegates

		/// <summary>
		/// Handlers are stored under formatErrorEventKey, the key OnBorderColorChanged reads, so
		/// the event and its raiser must use the same key.
		/// </summary>
		[
		C1Description("Common.BorderColorChanged", "Occurs when the BorderColor property has changed."),
		C1Category("Property Changed")
		]
		public event EventHandler BorderColorChanged
		{
			add
			{
				this.Events.AddHandler(formatErrorEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(formatErrorEventKey, value);
			}
		}	

		/// <summary>
		/// Handlers are stored under formattingEventKey, the key OnVisualStyleChanged reads.
		/// </summary>
		[
		C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed."),
		C1Category("Property Changed")
		]
		public event EventHandler VisualStyleChanged
		{
			add
			{
				this.Events.AddHandler(formattingEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(formattingEventKey, value);
			}
		}
	
		/// <summary>
		/// Handlers are stored under formattedEventKey, the key OnCultureInfoSetup reads.
		/// </summary>
		[
		C1Description("C1TextBox.CultureInfoSetup", "CultureInfo can be set up (on startup) or has been changed."),
		C1Category("Format")
		]
		public event CultureInfoSetupEventHandler CultureInfoSetup
		{
			add
			{
				this.Events.AddHandler(formattedEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(formattedEventKey, value);
			}
		}
		
		protected virtual void OnCultureInfoSetup(CultureInfoSetupEventArgs e)
		{
			// The entry is null when nothing has subscribed. Otherwise the combined delegate runs
			// every handler synchronously, in the order they were added.
			CultureInfoSetupEventHandler eh
				= (CultureInfoSetupEventHandler) this.Events[formattedEventKey];
			if( eh != null )
				eh(this, e);
		}

		/// <summary>
		/// Handlers are stored under preValidatingEventKey, which OnFormatError reads back.
		/// </summary>
		[
		C1Description("C1TextBox.FormatError", "Error occured while formatting the stored value."),
		C1Category("Format")
		]
		public event FormatErrorEventHandler FormatError
		{
			add
			{
				this.Events.AddHandler(preValidatingEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(preValidatingEventKey, value);
			}
		}
		
		protected virtual void OnFormatError(FormatErrorEventArgs e)
		{
			FormatErrorEventHandler eh
				= (FormatErrorEventHandler) this.Events[preValidatingEventKey];
			if( eh != null )
				eh(this, e);
		}


		/// <summary>
		/// Handlers are stored under preValidatedEventKey, which OnFormatting reads back.
		/// </summary>
		[
		C1Description("C1TextBox.Formatting", "Formatting the value programmatically."),
		C1Category("Format")
		]
		public event FormatEventHandler Formatting
		{
			add
			{
				this.Events.AddHandler(preValidatedEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(preValidatedEventKey, value);
			}
		}
		
		protected virtual void OnFormatting(FormatEventArgs e)
		{
			FormatEventHandler eh
				= (FormatEventHandler) this.Events[preValidatedEventKey];
			if( eh != null )
				eh(this, e);
		}

		/// <summary>
		/// Handlers are stored under parsingEventKey, which OnFormatted reads back.
		/// </summary>
		[
		C1Description("C1TextBox.Formatted", "Occurs after the value has been formatted."),
		C1Category("Format")
		]
		public event FormatEventHandler Formatted
		{
			add
			{
				this.Events.AddHandler(parsingEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(parsingEventKey, value);
			}
		}
		
		protected virtual void OnFormatted(FormatEventArgs e)
		{
			FormatEventHandler eh
				= (FormatEventHandler) this.Events[parsingEventKey];
			if( eh != null )
				eh(this, e);
		}

		/// <summary>
		/// Handlers are stored under postValidatedEventKey, which OnParsing reads back.
		/// </summary>
		[
		C1Description("C1TextBox.Parsing", "Programmatic parsing of the input string."),
		C1Category("Format")
		]
		public event ParseEventHandler Parsing
		{
			add
			{
				this.Events.AddHandler(postValidatedEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(postValidatedEventKey, value);
			}
		}
		
		protected virtual void OnParsing(ParseEventArgs e)
		{
			ParseEventHandler eh
				= (ParseEventHandler) this.Events[postValidatedEventKey];
			if( eh != null )
				eh(this, e);
		}

		/// <summary>
		/// Handlers are stored under borderColorChangedEventKey, which OnParsed reads back.
		/// </summary>
		[
		C1Description("C1TextBox.Parsed", "Occurs after the input string value has been converted to the DataType."),
		C1Category("Format")
		]
		public event ParseEventHandler Parsed
		{
			add
			{
				this.Events.AddHandler(borderColorChangedEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(borderColorChangedEventKey, value);
			}
		}
		
		protected virtual void OnParsed(ParseEventArgs e)
		{
			ParseEventHandler eh
				= (ParseEventHandler) this.Events[borderColorChangedEventKey];
			if( eh != null )
				eh(this, e);
		}

		/// <summary>
		/// Handlers are stored under parsedEventKey, which OnPreValidating reads back.
		/// </summary>
		[
		C1Description("C1TextBox.PreValidating", "Programmatic input string validation."),
		C1Category("Data")
		]
		public event PreValidationEventHandler PreValidating
		{
			add
			{
				this.Events.AddHandler(parsedEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(parsedEventKey, value);
			}
		}
		
		protected virtual void OnPreValidating(PreValidationEventArgs e)
		{
			PreValidationEventHandler eh
				= (PreValidationEventHandler) this.Events[parsedEventKey];
			if( eh != null )
				eh(this, e);
		}
		
		/// <summary>
		/// Handlers are stored under postValidatingEventKey, which OnPreValidated reads back.
		/// </summary>
		[
		C1Description("C1TextBox.PreValidated", "Occurs after the input string value has been validated."),
		C1Category("Data")
		]
		public event PreValidationEventHandler PreValidated
		{
			add
			{
				this.Events.AddHandler(postValidatingEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(postValidatingEventKey, value);
			}
		}
		
		protected virtual void OnPreValidated(PreValidationEventArgs e)
		{
			PreValidationEventHandler eh
				= (PreValidationEventHandler) this.Events[postValidatingEventKey];
			if( eh != null )
				eh(this, e);
		}
		
		/// <summary>
		/// Handlers are stored under visualStyleChangedEventKey, which OnPostValidating reads back.
		/// </summary>
		[
		C1Description("C1TextBox.PostValidating", "Programmatic typed value validation."),
		C1Category("Data")
		]
		public event PostValidationEventHandler PostValidating
		{
			add
			{
				this.Events.AddHandler(visualStyleChangedEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(visualStyleChangedEventKey, value);
			}
		}
		
		protected virtual void OnPostValidating(PostValidationEventArgs e)
		{
			PostValidationEventHandler eh
				= (PostValidationEventHandler) this.Events[visualStyleChangedEventKey];
			if( eh != null )
				eh(this, e);
		}

		/// <summary>
		/// Handlers are stored under backColorChangedEventKey, which OnPostValidated reads back.
		/// </summary>
		[
		C1Description("C1TextBox.PostValidated", "Occurs after the typed value has been validated."),
		C1Category("Data")
		]
		public event PostValidationEventHandler PostValidated
		{
			add
			{
				this.Events.AddHandler(backColorChangedEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(backColorChangedEventKey, value);
			}
		}

		protected virtual void OnPostValidated(PostValidationEventArgs e)
		{
			PostValidationEventHandler eh
				= (PostValidationEventHandler) this.Events[backColorChangedEventKey];
			if( eh != null )
				eh(this, e);
		}



		/// <summary>
		/// Handlers are stored under foreColorChangedEventKey, which OnDataTypeChanged reads back.
		/// </summary>
		[
		C1Description("C1TextBox.DataTypeChanged", "Event fired when the value of DataType property is changed on C1TextBox."),
		C1Category("Property Changed")
		]
		public event EventHandler DataTypeChanged
		{
			add
			{
				this.Events.AddHandler(foreColorChangedEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(foreColorChangedEventKey, value);
			}
		}

		protected virtual void OnDataTypeChanged(EventArgs e)
		{
			EventHandler eh
				= (EventHandler) this.Events[foreColorChangedEventKey];
			if( eh != null )
				eh(this, e);
		}

		/// <summary>
		/// Handlers are stored under valueChangedEventKey, but OnValueChanged raises them only
		/// under the conditions it checks.
		/// </summary>
		[
		C1Description("C1TextBox.ValueChanged", "Occurs when the Value changes."),
		C1Category("Property Changed")
		]
		public event EventHandler ValueChanged
		{
			add
			{
				this.Events.AddHandler(valueChangedEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(valueChangedEventKey, value);
			}
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			// This flag is set on every call, even when the event is not raised.
			isDrawingCaret = true;
			// StyleFactory works as a reentrancy guard. A handler that changes Value again comes
			// back here while the guard is true and is not raised a second time. Nothing is raised
			// while isTextSelected is true either.
			if (!StyleFactory && (!isTextSelected))
			{
				StyleFactory = true;
				try
				{
					EventHandler eh
						= (EventHandler) this.Events[valueChangedEventKey];
					if (eh != null)
						eh(this, e);
				}
				finally
				{
                    // The finally block clears the guard even if a handler throws, so a failing
                    // handler does not block later raises. Colors and the repaint are refreshed in
                    // either case.
                    StyleFactory = false;
		            UpdateColors();
					this.Invalidate();
				}

			}
		}

		/// <summary>
		/// Handlers are stored under textAlignChangedEventKey, which OnValidationError reads back.
		/// </summary>
		[
		C1Description("C1TextBox.ValidationError", "Error occurred while parsing or validating the input string."),
		C1Category("Data")
		]
		public event ValidationErrorEventHandler ValidationError
		{
			add
			{
				this.Events.AddHandler(textAlignChangedEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(textAlignChangedEventKey, value);
			}
		}
		
		protected virtual void OnValidationError(ValidationErrorEventArgs e)
		{
			ValidationErrorEventHandler eh
				= (ValidationErrorEventHandler) this.Events[textAlignChangedEventKey];
			if( eh != null )
				eh(this, e);
		}

		/// <summary>
		/// Handlers are stored under fieldChangedEventKey, which OnBindingFormatting reads back.
		/// </summary>
		[
		C1Description("C1TextBox.BindingFormatting", "Occurs when Value is retrieved from the data source."),
		C1Category("Data")
		]
		public event System.Windows.Forms.ConvertEventHandler BindingFormatting
		{
			add
			{
				this.Events.AddHandler(fieldChangedEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(fieldChangedEventKey, value);
			}
		}
		
		protected virtual void OnBindingFormatting(ConvertEventArgs e)
		{
			ConvertEventHandler eh
				= (ConvertEventHandler) this.Events[fieldChangedEventKey];
			if( eh != null )
				eh(this, e);
		}

		/// <summary>
		/// Handlers are stored under layoutEventKey, which OnBindingParsing reads back.
		/// </summary>
		[
		C1Description("C1TextBox.BindingParsing", "Occurs when Value is stored in the data source."),
		C1Category("Data")
		]
		public event System.Windows.Forms.ConvertEventHandler BindingParsing
		{
			add
			{
				this.Events.AddHandler(layoutEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(layoutEventKey, value);
			}
		}
		
		protected virtual void OnBindingParsing(ConvertEventArgs e)
		{
			ConvertEventHandler eh
				= (ConvertEventHandler) this.Events[layoutEventKey];
			if( eh != null )
				eh(this, e);
		}

		/// <summary>
		/// Handlers are stored under dataValidatedEventKey, which OnVerticalAlignChanged reads
		/// back.
		/// </summary>
		[
		C1Description("C1TextBox.VerticalAlignChanged", "Occurs when the value of the VerticalAlign property has changed."),
		C1Category("Property Changed")
		]
		public event EventHandler VerticalAlignChanged
		{
			add
			{
				this.Events.AddHandler(dataValidatedEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(dataValidatedEventKey, value);
			}
		}

		protected virtual void OnVerticalAlignChanged(EventArgs e)
		{
			EventHandler eh
				= (EventHandler) this.Events[dataValidatedEventKey];
			if( eh != null )
				eh(this, e);
		}

		/// <summary>
		/// Handlers are stored under maskChangedEventKey, which OnMarginsChanged reads back. The
		/// attributes hide the event from the property browser and from designer serialization.
		/// </summary>
		[
		C1Description("C1TextBox.MarginsChanged", "Occurs when the Margins property has changed."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Category("Property Changed")
		]
		public event EventHandler MarginsChanged
		{
			add
			{
				this.Events.AddHandler(maskChangedEventKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(maskChangedEventKey, value);
			}
		}

		protected virtual void OnMarginsChanged(EventArgs e)
		{
			EventHandler eh
				= (EventHandler) this.Events[maskChangedEventKey];
			if( eh != null )
				eh(this, e);
		}

        /// <summary>
        /// Subscriptions go straight to the base event. The attributes only hide it from the
        /// property browser and the editor.
        /// </summary>
        [
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler BackgroundImageChanged
		{
			add { base.BackgroundImageChanged += value; }
			remove { base.BackgroundImageChanged -= value; }
		}

		/// <summary>
		/// InvalidInput is a field-like event, not an Events entry. The null-conditional call does
		/// nothing when it has no subscribers.
		/// </summary>
		internal void RaiseInvalidInput(EventArgs args)
		{
			InvalidInput?.Invoke(this, args);
		}

		[
		C1Description("C1TextBox.InvalidInput", "Occurs when invalid character is in input."),
		C1Category("Behavior")
		]
		public event EventHandler InvalidInput;
		#endregion

		#region Size methods


		protected override void OnRegionChanged(EventArgs e)
		{
			base.OnRegionChanged(e);
			// cachedRegion is disposed and dropped once Region no longer refers to it. While
			// Region is still that object, it is kept.
			if (Region != cachedRegion)
			{
				cachedRegion?.Dispose();
				cachedRegion = null;
			}
		}

		protected override void OnPaddingChanged(EventArgs e)
		{
			base.OnPaddingChanged(e);
			// While Initialization is on (between BeginInit and EndInit), no check runs and the
			// padding is copied straight into _margins.
			if (!Initialization)
			{
				// The method returns without work when Padding already matches _margins, so
				// setting the same value again is not validated again.
				if ((Padding.Left == _margins.Left) &&
					(Padding.Right == _margins.Right) &&
					(Padding.Top == _margins.Top) &&
					(Padding.Bottom == _margins.Bottom)) return;

				// Horizontal padding must leave at least one pixel of width. For example, Width 50
				// with Left 30 and Right 20 throws.
				if (Padding.Left + Padding.Right >= this.Width)
					throw new ArgumentException(GaldaZoStrings.errInvalidMargin);

				if (Multiline)
				{
					// Vertical padding on a multiline control must leave room for both border
					// edges and one text line. For example, Height 40, BorderHeight 2 and
					// FontHeight 15 give a limit of 21, so Top plus Bottom must be 20 or less. The
					// exception comes after base.OnPaddingChanged has run, so Padding holds the
					// rejected value while _margins keeps the old one.
					if (Padding.Top + Padding.Bottom >= this.Height - BorderHeight * 2 - FontHeight)
						throw new ArgumentException(GaldaZoStrings.errInvalidMargin);
				}
			}
			_margins.Set(Padding.Left, Padding.Right, Padding.Top, Padding.Bottom);
		}

		protected override void CreateHandle()
		{
			// The current isAutoSizing value is saved, forced on while base.CreateHandle runs, and
			// restored in finally even if creation throws.
			bool creatingHandle = isAutoSizing;
			isAutoSizing = true;
			try
			{
				base.CreateHandle();
			}
			finally
			{
				isAutoSizing = creatingHandle;
			}
			// Once isAutoSizing is back off, a pending isInternalChange causes one handle
			// recreation. The flag is cleared first, so the CreateHandle call made during
			// RecreateHandle does not recreate again.
			if ((!isAutoSizing) && isInternalChange)
			{
				isInternalChange = false;
				this.RecreateHandle();
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			// The earlier isRecreating value is kept in a local and restored in finally, so nested
			// calls do not lose it.
			bool tooltip = isRecreating;

			// For a multiline control, isRecreating stays on while the base font handling and the
			// frame refresh run, and SetBoundsCore drops every bounds change in that time. For a
			// single-line control the flag is off, so the size may follow the new font.
			isRecreating = Multiline;
			try
			{
				base.OnFontChanged(e);
				RefreshNonClientFrame();
			}
			finally
			{
				isRecreating = tooltip;
			}
			// This runs after the flag is restored, so any bounds change it causes goes through
			// SetBoundsCore as usual.
			ResetLayoutState();
		}

		protected override void OnMultilineChanged(EventArgs e)
		{
			base.OnMultilineChanged(e);
			// A multiline control never has a fixed height. A single-line control has one only
			// when _autoSize is on. The handle is rebuilt afterwards.
			if (Multiline)
			{
				SetStyle(ControlStyles.FixedHeight, false);
			}
			else
			{
				SetStyle(ControlStyles.FixedHeight, _autoSize);
			}
			SafeRecreateHandle();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// This runs on every handle creation, including recreations, so topMargin, the native
			// margins and the paint buffer are set up again for each new handle.
			topMargin = 0;

			NativeMethods.SetMargins(this, 2);
			RecreateBuffer();
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// Height fitting and vertical alignment run once the control exists, before the opaque
			// styles are updated.
			FitHeightToContent();
			AlignTextVertically();

			UpdateOpaqueStyles(false);
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// Bounds changes made while isRecreating is on are dropped, not deferred.
			if (isRecreating)
				return;

			// With auto-size on, any requested height of a single-line control is replaced by
			// PreferredHeightInternal before the minimum-size check.
			if (_autoSize && !Multiline)
				height = PreferredHeightInternal;

			Size minSize = MinSizeInternal;
			// A size that meets MinSizeInternal in both directions, or any negative width, is
			// applied and followed by AlignTextVertically. A call whose four values sum to zero is
			// applied without alignment.
			if ((width >= minSize.Width && height >= minSize.Height) || width < 0)
			{
				base.SetBoundsCore(x, y, width, height, specified);
				AlignTextVertically();
			}
			else if (x + y + width + height == 0)
			{
				base.SetBoundsCore(x, y, width, height, specified);
			}
			else if (!this.DesignMode)
			{
				base.SetBoundsCore(x, y, width, height, specified);
			}
		}


		#endregion

		#region Color Methods

		protected override void OnModifiedChanged(EventArgs e)
		{
			// The base event is raised only when this class's Modified agrees with
			// TextBox.Modified. Otherwise the change notification is swallowed.
			if (this.Modified == base.Modified)
			{
				base.OnModifiedChanged(e);
			}
		}

		protected void OnBackColorChanged(EventArgs e)
		{
			// Colors, vertical text alignment and the non-client frame are all refreshed after a
			// back-color change.
			UpdateColors();
			AlignTextVertically();
			RefreshNonClientFrame();
		}

		protected void OnForeColorChanged(EventArgs e)
		{
			UpdateColors();
		}

		protected virtual void OnBorderColorChanged(EventArgs e)
		{
			// This reads formatErrorEventKey, the key BorderColorChanged adds its handlers to.
			EventHandler eh = (EventHandler)this.Events[formatErrorEventKey];
			if (eh != null)
				eh(this, e);
		}

		#endregion

		#region Drawing

		#region WmPaint

		[SecurityPermission(SecurityAction.InheritanceDemand, Unrestricted = true)]
		protected virtual void WmNCPaintSingleline(ref Message m)
		{
			// The window DC covers the whole window, including the non-client border. If no DC is
			// obtained, nothing is drawn and Result is left unchanged.
			IntPtr hdc = Win32.GetWindowDC(m.HWnd);
			if (hdc != IntPtr.Zero)
			{
				try
				{
					PaintToDeviceContext(hdc, true);
				}
				finally
				{
					Win32.ReleaseDC(m.HWnd, hdc);
				}
				m.Result = IntPtr.Zero; // eat this message.
			}
		}

		private void PaintToDeviceContext(IntPtr hdc, bool clip = true)
		{
			// Nothing is drawn until a buffer exists (OnHandleCreated calls RecreateBuffer), or
			// while the buffer has no Graphics.
			if (bufferGraphics == null)
				return;

			Graphics g = bufferGraphics.Graphics;
			if (g == null)
				return;

			// The buffer is cleared to transparent and fully redrawn on every call, so nothing
			// from an earlier paint remains.
			g.Clear(Color.Transparent);
			PaintContent(g);

			IntPtr frameRegion = IntPtr.Zero;
			IntPtr innerRegion = IntPtr.Zero;
			// With clip on, the textBounds and clientBounds rectangles are combined into
			// frameRegion and selected into the DC, so Render reaches only the combined area. Both
			// region handles are deleted after rendering. With clip off, the buffer is rendered
			// without any clip being set.
			if (clip)
			{
				frameRegion = Win32.CreateRectRgnIndirect(ref textBounds);
				innerRegion = Win32.CreateRectRgnIndirect(ref clientBounds);
				Win32.CombineRgn(frameRegion, frameRegion, innerRegion, 3);
				Win32.SelectClipRgn(hdc, frameRegion);
			}
			bufferGraphics.Render(hdc);
			if (clip)
			{
				Win32.DeleteObject(frameRegion);
				Win32.DeleteObject(innerRegion);
			}
		}

		internal virtual void PaintContent(Graphics g)
		{
			DrawBorder(g, true);
			Rectangle bounds = this.ClientRectangle;
			// The floating placeholder spans the client width. Its Y is taken from the system
			// border width.
			DrawPlaceholderText(g, new Rectangle(bounds.X, SystemInformation.BorderSize.Width, bounds.Width, bounds.Height));
		}

		#endregion

		#region Draw Border

		protected void DrawBorder(Graphics g, bool clear)
		{
			bool firstdone = false;
			// rt runs from the origin to textBounds' right and bottom edges, and rc is rt shrunk
			// by the border on every side. For example, right 100, bottom 24 and a 2-pixel border
			// give rc at (2,2), size 96x20.
			Rectangle rt = new Rectangle(0, 0, textBounds.right, textBounds.bottom);
			Rectangle rc = rt;
			rc.Inflate(-BorderWidth, -BorderHeight);

			// When the control is themed and the style is not flat, the tracker draws the border
			// and the style branches below are skipped. BorderStyle.None draws no border at all.
			if (controlTracker.IsThemed(this) && !IsFlatSystemStyle(VisualStyleBaseStyle))
			{
				controlTracker.DrawBorder(this, g, rt);
			}
			else
			{
				// fixed 3d
				if (borderStyleBase == BorderStyle.Fixed3D)
				{
					// Disabled takes precedence over ReadOnly.
					BorderState state = BorderState.Normal;
					if (!this.Enabled)
						state = BorderState.Disabled;
					else if (this.ReadOnly)
						state = BorderState.ReadOnly;

					// firstdone is true when DesignHelper has drawn the 3D background itself.
					// Otherwise the ControlPaint fallback below draws the border.
					firstdone = DesignHelper.DrawBackground(g, rt, state);
				}

				if (!firstdone)
				{
					if (borderStyleBase == BorderStyle.Fixed3D)
					{
						ControlPaint.DrawBorder3D(g, rt, Border3DStyle.SunkenOuter);
					}
					else if (borderStyleBase == BorderStyle.FixedSingle)
					{
						ControlPaint.DrawBorder(g, rt, BorderColor, ButtonBorderStyle.Solid);
					}
				}
			}

			// Only the inner rc is filled, so the border drawn above stays visible.
			if (clear)
			{
				if (!this.Enabled)
				{
					// fill background
					g.FillRectangle(GetBackgroundBrush(), rc);
				}
				else
				{
					// A BaseBackColor of Color.Transparent is replaced by SystemColors.Window.
					// This brush is disposed once the fill is done.
					using (Brush fillBrush = new SolidBrush(BaseBackColor == Color.Transparent ? SystemColors.Window : BaseBackColor))
					{
						g.FillRectangle(fillBrush, rc);
					}
				}
			}
		}

		[
		Obsolete("This method is obsolete. Use DrawBorder(Graphics g, bool clear) instead.")
		]
		protected void DrawBorder(Graphics g, IntPtr dc, bool clear)
		{
			// dc is ignored, and the call is forwarded to the two-argument overload.
			DrawBorder(g, clear);
		}

		#endregion

		#region Draw Focus

		protected void DrawFocusRectangle()
		{
			// The focus rectangle is drawn only at run time, while the control is focused and has
			// a handle. The DC and the Graphics are released in finally.
			if (!this.DesignMode && this.Focused && this.IsHandleCreated)
			{
				IntPtr hdc = Win32.GetWindowDC(this.Handle);
				Graphics g = null;
				try
				{
					g = Graphics.FromHdc(hdc);
					Win32.RECT rc = outerBounds;
					// GetClientRect returns coordinates relative to the client origin, so the
					// offset moves the multiline rectangle into the window DC's coordinates.
					if (this.Multiline)
					{
						Win32.GetClientRect(this.Handle, ref rc);
						rc.Offset(outerBounds.left, outerBounds.top); // adjust for margins.
					}
					ControlPaint.DrawFocusRectangle(g, rc.ToRectangle(), customSelectionColor, customBackColor);
				}
				finally
				{
					if (g != null)
						g.Dispose();
					Win32.ReleaseDC(this.Handle, hdc);
				}
			}
		}
		#endregion

		private void DrawPlaceholder()
		{
			// The placeholder is drawn on a Graphics from CreateGraphics, outside any paint event,
			// and only when ShouldDrawPlaceholder allows it.
			if (ShouldDrawPlaceholder())
			{
				using (Graphics graphics = this.CreateGraphics())
				{
					// TextFormatFlags.Default is zero, so the Left and Top cases add nothing and
					// leave the default left and top placement.
					var flags = TextFormatFlags.NoPadding;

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
					// Only a multiline placeholder wraps.
					if (Multiline)
					{
						flags |= TextFormatFlags.WordBreak;
					}
					// The placeholder text uses DisabledForeColor. Its background is BackColor
					// when enabled and GetDisabledBackColor otherwise.
					TextRenderer.DrawText(graphics, Placeholder, Font, ClientRectangle, DisabledForeColor, Enabled ? BackColor : GetDisabledBackColor(), flags);
				}
			}
		}

		internal void DrawPlaceholderText(Graphics g, Rectangle bounds)
		{
			// The floating label is drawn under the opposite ShouldDrawPlaceholder result from the
			// in-box placeholder in DrawPlaceholder.
			if (HasFloatingPlaceholder && !ShouldDrawPlaceholder())
			{
				TextRenderer.DrawText(g, Placeholder, Font, bounds, DisabledForeColor, Enabled ? BackColor : GetDisabledBackColor(), TextFormatFlags.TextBoxControl);
			}
		}

		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			// This reads formattingEventKey, where VisualStyleChanged adds its handlers.
			EventHandler eh = (EventHandler)this.Events[formattingEventKey];
			if (eh != null)
				eh(this, e);
		}
		#endregion

		#region CalcSize

		protected virtual void CalcSizeInternal()
		{
			// outerBounds is textBounds less the border. clientBounds, set at the end, is the
			// inner rectangle that PaintToDeviceContext uses for clipping.
			outerBounds = textBounds;
			// Padding counts as stored margins only for a single-line control.
			bool hasStoredMargins = HasPaddingInternal && !Multiline;
			outerBounds.Deflate(BorderWidth, BorderHeight);
			Win32.RECT rc = outerBounds;

			// A multiline control keeps the border-deflated rectangle with no margin or alignment
			// change, apart from the floating-placeholder shift below.
			if (!Multiline)
			{
				int l, r;
				// With right-to-left layout, the left and right margins swap sides.
				if (RightToLeft == RightToLeft.No)
				{
					l = _margins.Left + BorderInset;
					r = _margins.Right + BorderInset;
				}
				else
				{
					l = _margins.Right + BorderInset;
					r = _margins.Left + BorderInset;
				}
				rc.Deflate(l, _margins.Top + BorderInset, r, _margins.Bottom + BorderInset);
				// When the margins are wider than the rectangle, both edges get the same x, so the
				// width becomes zero. For example, left 30 and right 20 both become 35.
				if (rc.left > rc.right)
				{
					rc.left = rc.right = rc.left + (rc.left - rc.right) / 2;
				}
				if (rc.top > rc.bottom)
				{
					// The control size is less than the text size
					rc.top = rc.bottom = rc.top + (rc.top - rc.bottom) / 2;
				}
				else if (verticalAlignment != VerticalAlignEnum.Top)
				{
					// space is the free height beside one text line. For example, top 4, bottom 30
					// and FontHeight 16 give space 10: Middle moves top to 9, and Bottom moves it
					// to 14, or 13 without stored margins. If space is zero or less, top stays
					// where it is.
					int space = rc.bottom - rc.top - FontHeight;
					if (space > 0)
					{
						switch (verticalAlignment)
						{
							case VerticalAlignEnum.Middle:
								rc.top += space / 2;
								break;
							case VerticalAlignEnum.Bottom:
								rc.top += space;
								if (!hasStoredMargins && space > 0)
									rc.top--;
								break;
						}
					}
				}
			}
			if (HasFloatingPlaceholder)
			{
				// The top moves down one font height only when the rectangle is taller than the
				// vertical padding plus two font heights, which leaves a line for the floating
				// label. For example, Font.Height 15 with no padding needs a height above 30. This
				// also applies to multiline controls.
				var placeholderFontSize = Padding.Top + Padding.Bottom + Font.Height * 2;
				if (rc.Height > placeholderFontSize)
				{
					rc.top += Font.Height;
				}
			}

			clientBounds = rc;
		}

		#endregion

		#region Initialization

		/// <summary>
		/// Method called at the beginning of initialization.
		/// </summary>
		public virtual void BeginInit()
		{
			// Initialization turns off the padding checks in OnPaddingChanged until EndInit.
			Initialization = true;
			((ISupportInitialize)maskInfo).BeginInit();
		}

		/// <summary>
		/// Method called at the end of initialization.
		/// </summary>
		public virtual void EndInit()
		{
			// The culture is reapplied before the mask finishes initializing, and Initialization
			// is cleared only after both.
			ReapplyCulture();
			((ISupportInitialize)maskInfo).EndInit();
			Initialization = false;
			// Text and CausesValidation are changed only when the text is not detached.
			if (!TextDetached)
			{
				if (DesignMode)
				{
					base.Text = Name; // In design mode, set Text to control name.
				}
				else
				{
					base.CausesValidation = true; // in runtime CausesValidation should set to true to have proper input validation.
				}
			}
            // Tab linking and the display text are refreshed last, after every flag has its final
            // value.
            AttachTabLinkedControl();
			UpdateDisplayText();
		}

		#region OnTabIndexChange
		/// <summary>
		/// OnTabIndexChanged
		/// </summary>
		protected override void OnTabIndexChanged(EventArgs e)
		{
			base.OnTabIndexChanged(e);
			// Tab indexes are synced only while tab linking is active.
			if (IsTabLinkActive())
				SyncTabIndexes();
		}
		#endregion

		#region UpdateDataType

		/// <summary>
		/// Assigns the data type; if the current value does not fit the new type,
		/// the value is reset to DBNull and the data type is assigned again.
		/// </summary>
		/// <param name="propertyType"></param>
		protected virtual void UpdateDataType(Type propertyType)
		{
			try
			{
				DataType = propertyType;
			}
			catch (Exception)
			{
				// If the retry below also throws, the exception propagates to the caller.
				Value = System.DBNull.Value;
				DataType = propertyType;
			}
		}

		#endregion

		#endregion
		#region ResetText

		public override void ResetText()
		{
			// When the text is not detached, the error flag is cleared and the text is rebuilt
			// from the value instead of emptied. With enforceMaxLength, detachedValue is assigned
			// again; otherwise only the display text is refreshed. A detached control falls back
			// to TextBox.ResetText.
			if (!TextDetached)
			{
				hasError = false;
				if (enforceMaxLength)
					Value = detachedValue;
				else
					UpdateDisplayText();
			}
			else
				base.ResetText();
		}

		#endregion

		#region Paint

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			
			// The red dotted line two pixels above the bottom is drawn whether or not the control
			// is enabled.
			if (ShowsPlaceholderState())
			{
				using (Pen p = new Pen(Color.Red))
				{
					p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
					e.Graphics.DrawLine(p, this.ClientRectangle.Left, this.ClientRectangle.Bottom - 2, this.ClientRectangle.Right, this.ClientRectangle.Bottom - 2);
				}
			}
			
			// An enabled control stops here. The rest fills the background and draws the text only
			// for a disabled control.
			if (Enabled)
				return;

			// An explicitly set BackColor is used unless its ARGB value equals the tracker's
			// LightColor. Otherwise the background brush fills the client area.
			if (isBackColorSet && !BackColor.ToArgb().Equals(controlTracker.LightColor.ToArgb()))
			{
				using (SolidBrush brush = new SolidBrush(this.BackColor))
				{
					// fill background only when backcolor of the control setted
					e.Graphics.FillRectangle(brush, this.ClientRectangle);
				}
			}
			else
			{
				e.Graphics.FillRectangle(GetBackgroundBrush(), this.ClientRectangle);
			}
			// NoPrefix keeps & characters literal. TextBoxControl and NoPadding follow text-box
			// layout.
			TextFormatFlags textFormattingFlags = TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl | TextFormatFlags.NoPadding;

			if (this.RightToLeft == RightToLeft.Yes)
			{
				textFormattingFlags |= TextFormatFlags.RightToLeft;
			}

			// Under right-to-left the horizontal flags are swapped: Right gets Default, and Left
			// (the default case) gets Right.
			switch (TextAlign)
			{
				case HorizontalAlignment.Right:
					if (this.RightToLeft == RightToLeft.Yes)
					{
						textFormattingFlags |= TextFormatFlags.Default;
					}
					else
					{
						textFormattingFlags |= TextFormatFlags.Right;
					}
					break;
				case HorizontalAlignment.Center:
					textFormattingFlags |= TextFormatFlags.HorizontalCenter;
					break;
				default:
					if (this.RightToLeft == RightToLeft.Yes)
					{
						textFormattingFlags |= TextFormatFlags.Right;
					}
					else
					{
						textFormattingFlags |= TextFormatFlags.Default;
					}
					break;
			}
			switch (VerticalAlign)
			{
				case VerticalAlignEnum.Top:
					textFormattingFlags |= TextFormatFlags.Default;
					break;
				case VerticalAlignEnum.Middle:
					textFormattingFlags |= TextFormatFlags.VerticalCenter;
					break;
				case VerticalAlignEnum.Bottom:
					textFormattingFlags |= TextFormatFlags.Bottom;
					break;
			}

			// The text rectangle is the client area less BorderWidth on the left and on the right.
			Rectangle textDrawRect = new Rectangle(ClientRectangle.X + BorderWidth, ClientRectangle.Y, ClientRectangle.Width - 2 * BorderWidth, ClientRectangle.Height);

			// Word-wrapped multiline text is also inset by Padding plus 2 pixels on each side. For
			// example, width 100, BorderWidth 2 and left and right padding of 3 give X 7 and Width
			// 86. Multiline text without WordWrap gets neither WordBreak nor SingleLine.
			if (this.Multiline && this.WordWrap)
			{
				int space = 2;
				textFormattingFlags |= TextFormatFlags.WordBreak;
				textDrawRect.Y += Padding.Top;
				textDrawRect.X += Padding.Left + space;
				textDrawRect.Width -= Padding.Horizontal + space * 2;
				textDrawRect.Height -= Padding.Vertical;
			}
			else if (!this.Multiline)
			{
				textFormattingFlags |= TextFormatFlags.SingleLine;
			}
			// Password text is drawn as one PasswordChar per character, into the full
			// ClientRectangle rather than the inset textDrawRect.
			if (PasswordChar != '\0')
			{
				TextRenderer.DrawText(e.Graphics, new string(PasswordChar, Text.Length), Font, ClientRectangle, DisabledForeColor, textFormattingFlags);
			}
			else
			{
				TextRenderer.DrawText(e.Graphics, Text, Font, textDrawRect, DisabledForeColor, textFormattingFlags);
			}
		}

		#endregion

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			// The binding state is refreshed each time the control becomes visible at run time.
			// Events are subscribed only when a binding manager comes back.
			if (this.Visible && !this.DesignMode)
			{
				System.Windows.Forms.BindingManagerBase bmb = UpdateBindingState();

				if (bmb != null)
					SubscribeBindingEvents(bmb);
			}
		}
	}
}
