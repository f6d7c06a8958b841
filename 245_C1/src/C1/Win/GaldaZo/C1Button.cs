/*
 * A Windows Forms button whose look comes from an interchangeable renderer, picked by a visual
 * style or by an applied theme. Mouse, keyboard and focus handlers keep hot and pressed flags, and
 * OnPaint hands those flags to the renderer after drawing the parent behind the button.
 * VisualStyle, VisualStyleBaseStyle and ThemeChanged replace the renderer and apply or remove its
 * theme. The BackColor and ForeColor setters fall back to the Custom style when a new color no
 * longer matches the theme. BeginInit and EndInit bracket designer loading so that colors restored
 * then do not clear the UseVisualStyle flags, and WndProc answers UI Automation requests with a
 * lazily built provider.
 */
using System;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using Automation = System.Windows.Automation;

namespace C1.Win.GaldaZo
{
	[System.Drawing.ToolboxBitmap(typeof(global::C1.Win.GaldaZo.C1Button), "C1Button.png")]
	[global::C1.Win.GaldaZo.Localization.C1Description("C1Button", "Represents a button control with additional visual styles.")]
	[global::System.ComponentModel.Designer(typeof(global::C1.Win.GaldaZo.Design.C1ButtonDesigner))]
	[global::System.ComponentModel.LicenseProvider(typeof(global::C1LicenseProvider))]
	public class C1Button : global::System.Windows.Forms.Button, global::System.ComponentModel.ISupportInitialize, global::IVisualStyled, global::ButtonPaintInfo, global::C1.Win.Themes.Shared.IC1ThemeControl, global::IRootPathHost, global::IThemeHost
	{
		/// <summary>
		/// Runs the license check for the concrete runtime type, so subclasses are checked under
		/// their own type, before the shared setup in Init.
		/// </summary>
		public C1Button()
		{
			global::ComponentRegistry.PerformLicenseCheck(base.GetType());
			this.Init();
		}

		/// <summary>
		/// Does the same setup as the public constructor but skips the license check.
		/// </summary>
		internal C1Button(global::System.Boolean isInternal)
		{
			this.Init();
		}

		/// <summary>
		/// Opaque stops Windows Forms from erasing the background, so OnPaint must fill it by
		/// painting the parent itself. The renderer starts with the System style. The watcher
		/// follows the ambient VisualStyle of the container, and the ResetVisualStyle and
		/// ShouldSerialize methods check its CanApply.
		/// </summary>
		private void Init()
		{
			base.SetStyle(global::System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
			base.SetStyle(global::System.Windows.Forms.ControlStyles.Opaque, true);
			base.SetStyle(global::System.Windows.Forms.ControlStyles.ResizeRedraw, true);
			base.SetStyle(global::System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
			this._visualStyleRenderer = (global::IButtonRenderer)global::ControlAppearance.GetRenderer(base.GetType(), global::C1.Win.GaldaZo.VisualStyle.System, null);
			this._ambientVisualStyleMonitor = (new global::AmbientPropertyWatcher(this, "VisualStyle"));
			this.UseVisualStyleBackColor = true;
			this.UseVisualStyleForeColor = true;
		}

		/// <summary>
		///   Releases the unmanaged resources used by the <see cref="C1Button"/>  and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(global::System.Boolean disposing)
		{
			if (disposing)
			{
				// The watcher is set in Init, so it is null here only if construction did not
				// finish.
				if (this._ambientVisualStyleMonitor != null)
				{
					this._ambientVisualStyleMonitor.Dispose();
				}
				// The provider exists only if ButtonUia was read at some point, which also
				// subscribed it.
				if (this._buttonUiaElement != null)
				{
					this._buttonUiaElement.Unsubscribe();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		///   Occurs when the mouse pointer enters the control.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected override void OnMouseEnter(global::System.EventArgs e)
		{
			base.OnMouseEnter(e);
			// The hot flag is only passed to the renderer in OnPaint, so a repaint is requested to
			// show the hover state.
			this._hot = true;
			base.Invalidate();
		}

		/// <summary>
		///   Occurs when the mouse pointer leaves the control.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected override void OnMouseLeave(global::System.EventArgs e)
		{
			base.OnMouseLeave(e);
			this._hot = false;
			base.Invalidate();
		}

		/// <summary>
		///   Raises the MouseDown event.
		/// </summary>
		/// <param name="mevent">
		///   <see cref="System.Windows.Forms.MouseEventArgs" /> that contains the event data.
		/// </param>
		protected override void OnMouseDown(global::System.Windows.Forms.MouseEventArgs mevent)
		{
			base.OnMouseDown(mevent);
			// Only the left button draws the pressed look. OnMouseUp clears the flag for any
			// button, so a right click never leaves it set.
			if (mevent.Button == global::System.Windows.Forms.MouseButtons.Left)
			{
				this._pressed = true;
				base.Invalidate();
			}
		}

		/// <summary>
		///   Raises the MouseUp event.
		/// </summary>
		/// <param name="mevent">
		///   <see cref="System.Windows.Forms.MouseEventArgs" /> that contains the event data.
		/// </param>
		protected override void OnMouseUp(global::System.Windows.Forms.MouseEventArgs mevent)
		{
			base.OnMouseUp(mevent);
			this._pressed = false;
			base.Invalidate();
		}

		/// <summary>
		///   Raises the MouseMove event.
		/// </summary>
		/// <param name="mevent">
		///   <see cref="System.Windows.Forms.MouseEventArgs" /> that contains the event data.
		/// </param>
		protected override void OnMouseMove(global::System.Windows.Forms.MouseEventArgs mevent)
		{
			base.OnMouseMove(mevent);
			// While the mouse is captured after a press, the pressed look follows the pointer.
			// Dragging out of the client area clears it and dragging back in sets it again. A
			// repaint happens only when the flag actually flips, not on every move.
			if (base.Capture)
			{
				System.Boolean flag = this._pressed;
				this._pressed = this.ClientRectangle.Contains(mevent.Location);
				if (this._pressed != flag)
				{
					base.Invalidate();
				}
			}
		}

		/// <summary>
		///   Raises the KeyDown event.
		/// </summary>
		/// <param name="kevent">
		///   <see cref="System.Windows.Forms.KeyEventArgs" /> that contains the event data.
		/// </param>
		protected override void OnKeyDown(global::System.Windows.Forms.KeyEventArgs kevent)
		{
			base.OnKeyDown(kevent);
			// KeyData includes modifier keys, so only an unmodified Space matches. For example,
			// Shift+Space does not draw the button pressed.
			if (kevent.KeyData == global::System.Windows.Forms.Keys.Space)
			{
				this._pressed = true;
				base.Invalidate();
			}
		}

		/// <summary>
		///   Raises the KeyUp event.
		/// </summary>
		/// <param name="kevent">
		///   <see cref="System.Windows.Forms.KeyEventArgs" /> that contains the event data.
		/// </param>
		protected override void OnKeyUp(global::System.Windows.Forms.KeyEventArgs kevent)
		{
			base.OnKeyUp(kevent);
			if (kevent.KeyData == global::System.Windows.Forms.Keys.Space)
			{
				this._pressed = false;
				base.Invalidate();
			}
		}

		/// <summary>
		///   Retrieves the size of a rectangular area into which the C1Button control can be fitted.
		/// </summary>
		/// <param name="proposedSize">
		///   The custom-sized area for a control.
		/// </param>
		/// <returns>
		///   A <see cref="Size" /> representing the size of a rectangular area into which the control can be fitted.
		/// </returns>
		public override global::System.Drawing.Size GetPreferredSize(global::System.Drawing.Size proposedSize)
		{
			// Starts from the base preferred size and only widens it. With AutoSize on and a
			// non-System base style, the text is measured with the parent's Graphics when there is
			// a parent. Example: a text width of 50.3 rounds up to 51, plus 8, plus a horizontal
			// padding of 6 gives 65. If the base width is 75, the result stays 75.
			global::System.Drawing.Size result = base.GetPreferredSize(proposedSize);
			if (this.AutoSize && this.VisualStyleBaseStyle != global::C1.Win.GaldaZo.VisualStyle.System)
			{
				using (global::System.Drawing.Graphics graphics = ((this.Parent != null) ? this.Parent.CreateGraphics() : base.CreateGraphics()))
				{
					global::System.Drawing.SizeF sizeF = graphics.MeasureString(this.Text, this.Font);
					result.Width = global::System.Math.Max(result.Width, (global::System.Int32)global::System.Math.Ceiling((global::System.Double)sizeF.Width) + 8 + this.Padding.Horizontal);
				}
			}
			return result;
		}

		/// <summary>
		///   Occurs when control needs to be repainted.
		/// </summary>
		protected override void OnPaint(global::System.Windows.Forms.PaintEventArgs e)
		{
			// Because the control is opaque, the parent's background and content are painted into
			// this button's Graphics to imitate transparency. The transform shifts the origin by
			// the button's Left and Top, and the clip rectangle is moved into parent coordinates
			// to match, so only the parent area behind the button is drawn. The container restores
			// the original transform afterwards.
			if (this.Parent != null)
			{
				global::System.Drawing.Drawing2D.GraphicsContainer gstate = e.Graphics.BeginContainer();
				e.Graphics.TranslateTransform((global::System.Single)(-(global::System.Single)this.Left), (global::System.Single)(-(global::System.Single)this.Top));
				global::System.Drawing.Rectangle clipRect = e.ClipRectangle;
				clipRect.Offset(this.Left, this.Top);
				global::System.Windows.Forms.PaintEventArgs paintEventArgs = new global::System.Windows.Forms.PaintEventArgs(e.Graphics, clipRect);
				this.InvokePaintBackground(this.Parent, paintEventArgs);
				this.InvokePaint(this.Parent, paintEventArgs);
				e.Graphics.EndContainer(gstate);
			}
			else
			{
				base.OnPaint(e);
			}
			// Renderer painting is used only for the Standard flat style and when the renderer
			// reports IsButtonPressed. Any other case falls through to the stock Button painting
			// at the end.
			if (this.FlatStyle == global::System.Windows.Forms.FlatStyle.Standard && this._visualStyleRenderer.IsButtonPressed)
			{
				if (this.AutoEllipsis)
				{
					base.OnPaint(e);
				}
				// The renderer draws in pixel units. The pressed argument is also true when a
				// derived type's HoldPressed says so, even if the mouse and keyboard have not set
				// the flag.
				e.Graphics.PageUnit = global::System.Drawing.GraphicsUnit.Pixel;
				this._visualStyleRenderer.PaintButton(e.Graphics, this, this._hot, this._pressed || this.HoldPressed);
				return;
			}
			base.OnPaint(e);
		}

		/// <summary>
		/// Returns false here. Derived types can override it to keep the button drawn pressed
		/// regardless of the pressed flag.
		/// </summary>
		internal virtual global::System.Boolean HoldPressed
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		///   Raises the GotFocus event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
		protected override void OnGotFocus(global::System.EventArgs e)
		{
			base.OnGotFocus(e);
			base.Invalidate();
		}

		/// <summary>
		///   Raises the LostFocus event.
		/// </summary>
		protected override void OnLostFocus(global::System.EventArgs e)
		{
			base.OnLostFocus(e);
			// Clears the pressed flag so a button that loses focus while Space or the mouse is
			// held does not stay drawn pressed.
			this._pressed = false;
			base.Invalidate();
		}

		/// <summary>
		///   Gets or sets the background color for the control.
		/// </summary>
		/// <value>
		///   A <see cref="System.Drawing.Color" /> that represents the background color of the control. The default is the value of the BackColor property of the control's container.
		/// </value>
		public override global::System.Drawing.Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				// Assigning the same color does nothing, so the style and the
				// UseVisualStyleBackColor flag are left as they are.
				if (value != base.BackColor)
				{
					base.BackColor = value;
					this.BackgroundColorChanged();
				}
			}
		}

		/// <summary>
		/// Outside a VisualStyle change, a BackColor that the renderer treats as a theme property
		/// but that differs from the theme's own value switches the control to the Custom style. In
		/// every case, except between BeginInit and EndInit, it stops using the visual style back
		/// color.
		/// </summary>
		private void BackgroundColorChanged()
		{
			if (!this._updatingVisualStyle && this._visualStyleRenderer.IsThemeProperty("BackColor") && !this._visualStyleRenderer.TryGetThemeValue(this, "BackColor", this.BackColor))
			{
				global::ControlPropertyHelper.SetVisualStyle(this, global::C1.Win.GaldaZo.VisualStyle.Custom);
			}
			this.SetUseVisualStyleBackColor(false);
		}

		/// <summary>
		///   Gets or sets foreground color for the control.
		/// </summary>
		/// <value>
		///   A <see cref="System.Drawing.Color" /> that represents the foreground color of the control. The default is the value of the ForeColor property of the control's container.
		/// </value>
		public override global::System.Drawing.Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				if (value != base.ForeColor)
				{
					base.ForeColor = value;
					this.ForegroundColorChanged(true);
				}
			}
		}

		private void ForegroundColorChanged(global::System.Boolean updateUseVisualStyleForeColor)
		{
			// The watcher check skips the switch to Custom while the watcher is still unset, since
			// only Init assigns it. Otherwise this follows the same rule as
			// BackgroundColorChanged. The flag argument decides whether UseVisualStyleForeColor is
			// cleared.
			if (this._ambientVisualStyleMonitor != null && !this._updatingVisualStyle && this._visualStyleRenderer.IsThemeProperty("ForeColor") && !this._visualStyleRenderer.TryGetThemeValue(this, "ForeColor", this.ForeColor))
			{
				global::ControlPropertyHelper.SetVisualStyle(this, global::C1.Win.GaldaZo.VisualStyle.Custom);
			}
			if (updateUseVisualStyleForeColor)
			{
				this.SetUseVisualStyleForeColor(false);
			}
		}

		/// <summary>
		///   Raises the <see cref="Control.ParentForeColorChanged" /> event.
		/// </summary>
		protected override void OnParentForeColorChanged(global::System.EventArgs e)
		{
			base.OnParentForeColorChanged(e);
			// A fore color inherited from the parent clears UseVisualStyleForeColor only when no
			// theme is active. When a theme is active, the themed fore color flag is kept.
			this.ForegroundColorChanged(!this._useThemes);
		}

		/// <summary>
		///   Gets or sets the button style type.
		/// </summary>
		[global::C1.Win.GaldaZo.Localization.C1Description("C1Button.ButtonType", "The button style type value.")]
		[global::System.ComponentModel.DefaultValue(global::C1.Win.GaldaZo.ButtonType.Default)]
		[global::C1.Win.GaldaZo.Localization.C1Category("Appearance")]
		public global::C1.Win.GaldaZo.ButtonType ButtonType
		{
			get
			{
				return this._buttonType;
			}
			set
			{
				// Changing the type drops an active theme from the renderer, because a theme's
				// fore color path depends on the button type. See ThemeChanged.
				if (this._buttonType != value)
				{
					this._buttonType = value;
					if (this._useThemes && this._visualStyleRenderer != null)
					{
						this._visualStyleRenderer.RemoveTheme(this);
					}
					base.Invalidate();
				}
			}
		}

		/// <summary>
		///   Gets or sets the visual style of the control.
		/// </summary>
		[global::System.ComponentModel.RefreshProperties(global::System.ComponentModel.RefreshProperties.Repaint)]
		[global::System.ComponentModel.MergableProperty(true)]
		[global::C1.Win.GaldaZo.Localization.C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[global::C1.Win.GaldaZo.Localization.C1Category("Appearance")]
		public global::C1.Win.GaldaZo.VisualStyle VisualStyle
		{
			get
			{
				return this._visualStyle;
			}
			set
			{
				// The updating flag makes any BackColor or ForeColor change made during this block
				// skip the fall-back to Custom. Custom removes the renderer's theme. Any other
				// style becomes the base style, so its renderer is applied and both UseVisualStyle
				// flags are turned back on. _visualStyle is assigned before the base style, so the
				// VisualStyleBaseStyle setter does not raise VisualStyleChanged a second time.
				if (this.VisualStyle != value)
				{
					this._updatingVisualStyle = true;
					this._visualStyle = value;
					if (this._visualStyle == global::C1.Win.GaldaZo.VisualStyle.Custom)
					{
						this._visualStyleRenderer.RemoveTheme(this);
					}
					else
					{
						this.VisualStyleBaseStyle = value;
						this._visualStyleRenderer.ApplyTheme(this);
						this.UseVisualStyleBackColor = true;
						this.UseVisualStyleForeColor = true;
					}
					base.Invalidate();
					this.OnVisualStyleChanged(global::System.EventArgs.Empty);
					this._updatingVisualStyle = false;
				}
				// The internal event is raised on every assignment, even when the value did not
				// change.
				this.OnVisualStyleChangedInternal();
			}
		}

		private void OnVisualStyleChangedInternal()
		{
			global::System.EventHandler eventHandler = this.VisualStyleChangedInternal;
			if (eventHandler != null)
			{
				eventHandler(this, new global::System.EventArgs());
			}
		}

		internal event global::System.EventHandler VisualStyleChangedInternal;

		protected virtual void ResetVisualStyle()
		{
			// When the ambient style can be applied, reset does nothing. Otherwise it sets Custom
			// and lets the watcher reapply the ambient value.
			if (this._ambientVisualStyleMonitor.CanApply)
			{
				return;
			}
			this.VisualStyle = global::C1.Win.GaldaZo.VisualStyle.Custom;
			this._ambientVisualStyleMonitor.Refresh();
		}

		protected virtual global::System.Boolean ShouldSerializeVisualStyle()
		{
			// Writes the style only when it is not taken from the container and is not Custom.
			return !this._ambientVisualStyleMonitor.CanApply && this.VisualStyle != global::C1.Win.GaldaZo.VisualStyle.Custom;
		}

		/// <summary>
		///   Occurs when the VisualStyle property has changed.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnVisualStyleChanged(global::System.EventArgs e)
		{
			// Handlers are kept in the component's Events list under a private static key rather
			// than in a field, so a control with no subscribers stores nothing.
			global::System.EventHandler eventHandler = (this.Events[C1Button.EVENT_VisualStyleChanged] as global::System.EventHandler);
			if (eventHandler != null)
			{
				eventHandler(this, e);
			}
		}

		/// <summary>
		///   Occurs when the VisualStyle property has changed.
		/// </summary>
		[global::C1.Win.GaldaZo.Localization.C1Category("Property Changed")]
		[global::C1.Win.GaldaZo.Localization.C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		public event global::System.EventHandler VisualStyleChanged
		{
			add
			{
				this.Events.AddHandler(C1Button.EVENT_VisualStyleChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(C1Button.EVENT_VisualStyleChanged, value);
			}
		}

		/// <summary>
		///   Gets or sets the visual style of the control.
		/// </summary>
		[global::System.ComponentModel.RefreshProperties(global::System.ComponentModel.RefreshProperties.Repaint)]
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public global::C1.Win.GaldaZo.VisualStyle VisualStyleBaseStyle
		{
			get
			{
				return this._visualStyleRenderer.ThemeVisualStyle;
			}
			set
			{
				// The renderer is replaced only when its theme style differs, so assigning the
				// current value keeps the existing renderer and its applied theme. The change
				// event is raised whenever the new base style differs from VisualStyle.
				if (this._visualStyleRenderer.ThemeVisualStyle != value)
				{
					this._visualStyleRenderer = (global::IButtonRenderer)global::ControlAppearance.GetRenderer(base.GetType(), value, null);
				}
				if (this._visualStyle != value)
				{
					this.OnVisualStyleChanged(global::System.EventArgs.Empty);
				}
			}
		}

		protected virtual void ResetVisualStyleBaseStyle()
		{
			if (this._ambientVisualStyleMonitor.CanApply)
			{
				return;
			}
			this.VisualStyleBaseStyle = global::C1.Win.GaldaZo.VisualStyle.System;
		}

		protected virtual global::System.Boolean ShouldSerializeVisualStyleBaseStyle()
		{
			// Writes the base style only when it is not ambient and differs from the System
			// default that Init starts with.
			return !this._ambientVisualStyleMonitor.CanApply && this.VisualStyleBaseStyle != global::C1.Win.GaldaZo.VisualStyle.System;
		}

		internal global::IButtonRenderer VisualStyleRenderer
		{
			get
			{
				return this._visualStyleRenderer;
			}
		}

		/// <summary>
		///   Gets or sets a value indicating whether to use background color of parent control.
		/// </summary>
		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public global::System.Boolean UseVisualStyleBackColor
		{
			get
			{
				return base.UseVisualStyleBackColor;
			}
			set
			{
				base.UseVisualStyleBackColor = value;
			}
		}

		/// <summary>
		///   Gets or sets a value indicating whether to use foreground color of parent control.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.ComponentModel.Browsable(false)]
		public global::System.Boolean UseVisualStyleForeColor
		{
			// Unlike the back color flag, this one is kept in a field of this class. Changing it
			// only requests a repaint.
			get
			{
				return this._useVisualStyleForeColor;
			}
			set
			{
				if (this._useVisualStyleForeColor != value)
				{
					this._useVisualStyleForeColor = value;
					base.Invalidate();
				}
			}
		}

		private void SetUseVisualStyleBackColor(global::System.Boolean value)
		{
			// Skipped between BeginInit and EndInit, so colors restored by the designer do not
			// clear the flag. BeginInit and EndInit set a single flag with no nesting count, so an
			// inner EndInit ends the guard.
			if (!this._initializing)
			{
				this.UseVisualStyleBackColor = value;
			}
		}

		private void SetUseVisualStyleForeColor(global::System.Boolean value)
		{
			if (!this._initializing)
			{
				this.UseVisualStyleForeColor = value;
			}
		}

		/// <summary>
		///   Signals the object that initialization is starting.
		/// </summary>
		public void BeginInit()
		{
			this._initializing = true;
		}

		/// <summary>
		///   Signals the object that initialization is complete.
		/// </summary>
		public void EndInit()
		{
			this._initializing = false;
		}

		void global::IVisualStyled.ResetVisualStyle()
		{
			this.ResetVisualStyle();
		}

		void global::IVisualStyled.ResetVisualStyleBaseStyle()
		{
			this.ResetVisualStyleBaseStyle();
		}

		global::System.Boolean global::IVisualStyled.ShouldSerializeVisualStyle()
		{
			return this.ShouldSerializeVisualStyle();
		}

		global::System.Boolean global::IVisualStyled.ShouldSerializeVisualStyleBaseStyle()
		{
			return this.ShouldSerializeVisualStyleBaseStyle();
		}

		/// <summary>
		///   This method overrides Control.WndProc.
		/// </summary>
		/// <param name="m">A Windows Message</param>
		protected override void WndProc(ref global::System.Windows.Forms.Message m)
		{
			// For this specific message and lParam pair outside design mode, the window returns
			// the UiaElement provider through AutomationInteropProvider instead of the default
			// handling. All other messages go to the base WndProc.
			if (m.Msg == 61 && m.LParam == (IntPtr)(-25) && !base.DesignMode)
			{
				m.Result = AutomationInteropProvider.ReturnRawElementProvider(this.Handle, m.WParam, m.LParam, this.UiaElement);
				return;
			}
			base.WndProc(ref m);
		}

		internal global::ButtonProvider ButtonUia
		{
			get
			{
				// The provider is created on first use and kept. Subscribe is called on every
				// read, and Dispose calls Unsubscribe once.
				if (this._buttonUiaElement == null)
				{
					this._buttonUiaElement = (new global::ButtonProvider(this));
				}
				this._buttonUiaElement.Subscribe();
				return this._buttonUiaElement;
			}
		}

		[global::System.ComponentModel.Browsable(false)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual global::System.Windows.Automation.Provider.IRawElementProviderSimple UiaElement
		{
			get
			{
				return this.ButtonUia;
			}
		}

		/// <summary>
		///   Creates a new accessibility object for the control.
		/// </summary>
		/// <returns>
		///   Always <c>null</c>.
		/// </returns>
		protected override global::System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
		{
			// Standard accessibility objects are not created, so accessibility goes through the UI
			// Automation provider returned in WndProc.
			return null;
		}

		global::System.Boolean global::ButtonPaintInfo.ShowFocusCues
		{
			get
			{
				return base.ShowFocusCues;
			}
		}

		protected internal virtual global::System.String DefaultThemeRootPath
		{
			get
			{
				// Used as the theme root when RootPath has not been set. Derived types can
				// override it to read a different branch of the theme.
				return "GaldaZoLegacy\\C1Button\\";
			}
		}

		global::System.Boolean global::IThemeHost.UseTheme
		{
			get
			{
				return this._useThemes;
			}
		}

		global::System.Boolean global::IThemeHost.CanChangeProperty(System.String property)
		{
			// With no theme active, or while ThemeChanged is applying one, every property may
			// change. Otherwise Font is locked when the theme supplies a font, and Padding,
			// FlatStyle and ForeColor are always locked. Changing VisualStyle throws a
			// CheckoutException to cancel the edit. Any other property returns true.
			if (!this._useThemes || this._changingTheme)
			{
				return true;
			}
			if (property == "Font" && this._themeProxy.HasValue(this.RootPath + "Font"))
			{
				return false;
			}
			if (property == "VisualStyle")
			{
				throw global::System.ComponentModel.Design.CheckoutException.Canceled;
			}
			return global::System.Array.IndexOf<System.String>(new global::System.String[]
			{
				"Padding",
				"FlatStyle",
				"ForeColor"
			}, property) == -1;
		}

		global::ThemeProxy global::IThemeHost.ThemeProxy
		{
			get
			{
				return this._themeProxy;
			}
		}

		global::System.String global::IRootPathHost.RootPath
		{
			get
			{
				return this.RootPath;
			}
			set
			{
				this.RootPath = value;
			}
		}

		internal System.String RootPath
		{
			get
			{
				// A null root path falls back to DefaultThemeRootPath, so setting it to null
				// restores the default.
				if (this._rootPath == null)
				{
					return this.DefaultThemeRootPath;
				}
				return this._rootPath;
			}
			set
			{
				this._rootPath = value;
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public void ThemeChanged(System.Object theme)
		{
			global::VisualStyle2 themeStyle;
			// Builds the theme proxy and theme style from the theme object under RootPath. This
			// runs before the null check, so the proxy is replaced even when the theme is removed.
			global::VisualStyle2.Create(theme, this.RootPath, out this._themeProxy, out themeStyle);
			if (theme == null)
			{
				// Removing a theme resets the font only if it still equals the themed font, so a
				// font the user set afterwards is kept. If no themed font was stored, Equals(null)
				// is false and the font is kept. The renderer then returns to Office2010Blue with
				// its theme applied.
				if (this.Font.Equals(this._themedFont))
				{
					this.ResetFont();
					this._themedFont = null;
				}
				this._useThemes = false;
				this._visualStyleRenderer = (global::IButtonRenderer)global::ControlAppearance.GetRenderer(base.GetType(), global::C1.Win.GaldaZo.VisualStyle.Office2010Blue, null);
				this._visualStyleRenderer.ApplyTheme(this);
				this.OnThemeChanged(this._themeProxy);
			}
			else
			{
				// A theme that names a specific VisualStyle is treated as a plain visual style,
				// and only a Custom or missing value applies the theme's own colors.
				global::C1.Win.GaldaZo.VisualStyle visualStyle = this._themeProxy.GetValue<global::C1.Win.GaldaZo.VisualStyle>(this.RootPath + "VisualStyle", global::C1.Win.GaldaZo.VisualStyle.Custom);
				if (visualStyle == global::C1.Win.GaldaZo.VisualStyle.Custom)
				{
					// Setting Office2010Blue and then Custom leaves that as the base style and
					// removes its theme. The changing flag makes CanChangeProperty allow the
					// FlatStyle, Padding, Font and ForeColor assignments that follow.
					this._changingTheme = true;
					this.FlatStyle = global::System.Windows.Forms.FlatStyle.Standard;
					this.VisualStyle = global::C1.Win.GaldaZo.VisualStyle.Office2010Blue;
					this.VisualStyle = global::C1.Win.GaldaZo.VisualStyle.Custom;
					this.Padding = this._themeProxy.GetThickness(this.RootPath + "Padding", this.Padding);
					if (this._themeProxy.HasValue(this.RootPath + "Font"))
					{
						this.Font = (this._themedFont = this._themeProxy.GetFont(this.RootPath + "Font"));
					}
					else if (this.Font.Equals(this._themedFont))
					{
						this.ResetFont();
						this._themedFont = null;
					}
					// Default buttons read the Default state fore color directly under RootPath.
					// Accent and Subtle buttons append their own sub-path.
					System.String text = this.RootPath;
					// Example with the default root: an Accent button reads
					// GaldaZoLegacy\C1Button\Accent\Default\ForeColor. A ButtonType not matched
					// here reads the bare root path.
					if (this.ButtonType != global::C1.Win.GaldaZo.ButtonType.Default)
					{
						if (this.ButtonType != global::C1.Win.GaldaZo.ButtonType.Accent)
						{
							if (this.ButtonType == global::C1.Win.GaldaZo.ButtonType.Subtle)
							{
								text += "Subtle\\Default\\ForeColor";
							}
						}
						else
						{
							text += "Accent\\Default\\ForeColor";
						}
					}
					else
					{
						text += "Default\\ForeColor";
					}
					if (this._themeProxy.HasValue(text))
					{
						this.ForeColor = this._themeProxy.GetColor(text);
					}
					this._useThemes = true;
					// The renderer is rebuilt with the theme style, and the theme is marked active
					// before OnThemeChanged so overrides see the new state. The changing flag is
					// cleared only after the derived hook has run.
					this._visualStyleRenderer = (global::IButtonRenderer)global::ControlAppearance.GetRenderer(base.GetType(), global::C1.Win.GaldaZo.VisualStyle.Office2010Blue, themeStyle);
					this._visualStyleRenderer.ApplyTheme(this);
					this.OnThemeChanged(this._themeProxy);
					this._changingTheme = false;
				}
				else
				{
					this._useThemes = false;
					// The active flag is cleared first, so the VisualStyle setter and the color
					// handlers act as if no theme were present.
					this.VisualStyle = visualStyle;
				}
			}
			// Every branch ends by handing both colors back to the visual style and repainting.
			this.UseVisualStyleBackColor = true;
			this.UseVisualStyleForeColor = true;
			base.Invalidate();
		}

		/// <summary>
		/// Does nothing here. Derived types receive the new proxy after the renderer has been
		/// rebuilt.
		/// </summary>
		internal virtual void OnThemeChanged(global::ThemeProxy themeProxy)
		{
		}

		/// <summary>
		/// Set only inside the VisualStyle setter, where it keeps color changes from switching the
		/// style to Custom.
		/// </summary>
		private global::System.Boolean _updatingVisualStyle;

		private global::C1.Win.GaldaZo.VisualStyle _visualStyle;

		private global::IButtonRenderer _visualStyleRenderer;

		private global::AmbientPropertyWatcher _ambientVisualStyleMonitor;

		/// <summary>
		/// True between mouse enter and mouse leave, and passed to the renderer as the hover state.
		/// </summary>
		private global::System.Boolean _hot;

		/// <summary>
		/// Set by a left mouse press or Space, cleared by release, focus loss or dragging outside
		/// while captured.
		/// </summary>
		private global::System.Boolean _pressed;

		private global::System.Boolean _useVisualStyleForeColor;

		private global::ButtonProvider _buttonUiaElement;

		private global::C1.Win.GaldaZo.ButtonType _buttonType;

		private global::System.Boolean _initializing;

		/// <summary>
		/// True only while ThemeChanged applies a Custom theme, so CanChangeProperty lets the
		/// locked properties be set.
		/// </summary>
		private global::System.Boolean _changingTheme;

		private global::System.String _rootPath;

		/// <summary>
		/// True only while a theme with a Custom style is applied. It locks properties in
		/// CanChangeProperty and decides whether a ButtonType change removes the theme.
		/// </summary>
		private global::System.Boolean _useThemes;

		private global::ThemeProxy _themeProxy;

		/// <summary>
		/// The font last taken from a theme, compared with the current font to decide whether a
		/// later theme change may reset it.
		/// </summary>
		private global::System.Drawing.Font _themedFont;

		private static readonly System.Object EVENT_VisualStyleChanged = new System.Object();
		/// <summary>
		/// These explicit members expose the button's state and layout settings to the renderer
		/// through ButtonPaintInfo without adding public members.
		/// </summary>
		global::System.Boolean global::ButtonPaintInfo.Enabled
		{
			get
			{
				return base.Enabled;
			}
		}

		global::System.Drawing.Rectangle global::ButtonPaintInfo.ClientArea
		{
			get
			{
				return this.ClientRectangle;
			}
		}

		global::System.Windows.Forms.Padding global::ButtonPaintInfo.ContentPadding
		{
			get
			{
				return this.Padding;
			}
		}

		global::System.Drawing.Image global::ButtonPaintInfo.Image
		{
			get
			{
				return this.Image;
			}
		}

		global::System.Windows.Forms.Control global::ButtonPaintInfo.ParentControl
		{
			get
			{
				return this.Parent;
			}
		}

		global::System.Drawing.ContentAlignment global::ButtonPaintInfo.ImageAlignment
		{
			get
			{
				return this.ImageAlign;
			}
		}

		global::System.Boolean global::ButtonPaintInfo.AutoEllipsisEnabled
		{
			get
			{
				return this.AutoEllipsis;
			}
		}

		global::System.Boolean global::ButtonPaintInfo.MnemonicEnabled
		{
			get
			{
				return this.UseMnemonic;
			}
		}

		global::System.Windows.Forms.TextImageRelation global::ButtonPaintInfo.TextImageLayout
		{
			get
			{
				return this.TextImageRelation;
			}
		}
	}
}
