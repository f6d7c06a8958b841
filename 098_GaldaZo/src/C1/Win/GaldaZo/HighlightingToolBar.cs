/*
 * Tool strip whose buttons highlight under the mouse by swapping the hovered button's image with
 * the image at the same index in a second image list, and swapping it back when the highlight
 * moves on. Mouse handlers keep _hotButton and _hotButtonDown current and invalidate only the
 * affected button. When the style renderer's t flag is set, OnPaint draws the buttons through that
 * renderer and draws the hot button last. VisualStyle, VisualStyleBaseStyle and ThemeChanged all
 * replace or reconfigure that one shared renderer, and ThemeChanged raises _themeChanging so that
 * the base-style setter rebuilds it. UI Automation is served from WndProc through a lazily built
 * provider, not through an AccessibleObject.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.ComponentModel;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Toolbar containig pairs of images that "highlight" as you move mouse over them.
	/// </summary>
	[ToolboxItem(false)]
	internal class HighlightingToolBar : ToolStrip, C1.Win.C1Themes.Shared.IC1ThemeControl, IThemeAware, IToolBar
	{
		#region Themes support

		internal const string sDefaultThemeRootPath = "GaldaZo\\C1DbNavigator\\Buttons\\";

		string _rootPath;
		/// <summary>
		/// Falls back to sDefaultThemeRootPath while no path is assigned, so assigning null
		/// restores the default. ThemeChanged appends keys such as "VisualStyle" directly to this
		/// path, so a custom root needs a trailing backslash like the default.
		/// </summary>
		internal string RootPath
		{
			get
			{
				if (_rootPath == null)
				{
					return sDefaultThemeRootPath;
				}
				return _rootPath;
			}
			set
			{
				_rootPath = value;
			}
		}
		bool IThemeAware.UseTheme
		{
			get
			{
				return _useThemes;
			}
		}
		/// <summary>
		/// A null theme turns theming off and leaves the control in the Custom style. A theme whose
		/// VisualStyle entry is Custom keeps the theme proxy and builds a fresh
		/// Office2010Blue-based renderer from the theme loader. Any other entry switches to that
		/// built-in style and drops the proxy. _themeChanging stays true for the whole call, so
		/// VisualStyleBaseStyle recreates its renderer even when the base style is unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			ThemeProxy themeProxy;
			ControlTheme themeLoader;
			ControlTheme.Load(theme, this.RootPath, out themeProxy, out themeLoader);
			_themeProxy = themeProxy;
			_themeChanging = true;
			if (theme == null)
			{
				_useThemes = false;
				// The VisualStyle setter does nothing when the value is unchanged, so switching to
				// Office2010Blue first guarantees that the following Custom assignment runs its
				// branch.
				VisualStyle = C1.Win.GaldaZo.VisualStyle.Office2010Blue;
				VisualStyle = C1.Win.GaldaZo.VisualStyle.Custom;
			}
			else
			{
				// The value comes from d, called with the key RootPath + "VisualStyle" and with
				// Custom as the second argument.
				VisualStyle vs = this._themeProxy.d<VisualStyle>(this.RootPath + "VisualStyle",  // NOTRANS
					C1.Win.GaldaZo.VisualStyle.Custom);
				if (vs == C1.Win.GaldaZo.VisualStyle.Custom)
				{
					this.SuspendLayout();
					VisualStyle = C1.Win.GaldaZo.VisualStyle.Office2010Blue;
					VisualStyle = C1.Win.GaldaZo.VisualStyle.Custom;
					_useThemes = true;
					// Replaces the renderer configured by the two assignments above with one built
					// from this theme's loader, then passes the toolbar to the new renderer's bs.
					_visualStyleRenderer = (IToolStripButtonTheme)StyleBase.GetRenderer(this.GetType(), C1.Win.GaldaZo.VisualStyle.Office2010Blue, themeLoader);
					_visualStyleRenderer.bs(this);
					this.ResumeLayout();
				}
				else
				{
					_useThemes = false;
					VisualStyle = vs;
					// With a built-in style, IThemeAware.ThemeProxy returns null afterwards.
					_themeProxy = null;
				}
			}

			Invalidate();
			_themeChanging = false;
		}
		ThemeProxy IThemeAware.ThemeProxy
		{
			get
			{
				return _themeProxy;
			}
		}
		ThemeProxy _themeProxy;

		bool IThemeAware.CanChangeProperty(string property)
		{
			// Every property may be changed while a theme is applied.
			return true;
		}
		bool _useThemes;
		bool _themeChanging;
		#endregion Themes support

		/// <summary>
		/// Needed for creating instance of <see cref="HighlightingToolBar"/> from the designer.
		/// </summary>
		/// <param name="index">Index of instance (begins from 0).</param>
		/// 
		public HighlightingToolBar(int index)
		{
			// Starts with a renderer for the System style and no theme loader. The monitor is told
			// to watch the "VisualStyle" property, and index is kept for the UI Automation
			// provider.
			_visualStyleRenderer = (IToolStripButtonTheme)
                StyleBase.GetRenderer(this.GetType(), VisualStyle.System, null);
			_ambientHelper = new AmbientStyleMonitor(this, "VisualStyle");
			_index = index;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// ee is called only on a provider that was actually created; the lazy getter is
				// not touched here.
				this._highlightingToolBarUiaElement?.ee();
			}
			base.Dispose(disposing);
		}

		#region VisualStyle
		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		public VisualStyle VisualStyle
		{
			get { return _visualStyle; }
			set
			{
				// Equal values are ignored, so callers such as ThemeChanged assign a different
				// style first to force the branch to run.
				if (VisualStyle != value)
				{
					_visualStyle = value;
					// Custom keeps the current renderer and only passes the toolbar to its bm;
					// paint styles and invalidation are left unchanged.
					if (_visualStyle == VisualStyle.Custom)
					{
						SuspendLayout();
						_visualStyleRenderer.bm(this);
						ResumeLayout(false);
					}
					else
					{
						// The VisualStyleBaseStyle assignment below may replace the renderer, so
						// its t flag is captured first. If the flag differs afterwards, UserPaint
						// and AllPaintingInWmPaint are switched to match it and UpdateStyles
						// applies them.
						bool oldHostPainting = _visualStyleRenderer.t;
						SuspendLayout();
                        // _visualStyle already holds value at this point, so the base-style
                        // setter's own change check is false and VisualStyleChanged is raised only
                        // once, at the end of this setter.
                        VisualStyleBaseStyle = value;
                        _visualStyleRenderer.bs(this);
						ResumeLayout(false);

						if (oldHostPainting != _visualStyleRenderer.t)
						{
							SetStyle(ControlStyles.UserPaint,
								_visualStyleRenderer.t);
							SetStyle(ControlStyles.AllPaintingInWmPaint,
								_visualStyleRenderer.t);
							UpdateStyles();
						}
						Invalidate();
					}
					OnVisualStyleChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		protected virtual void ResetVisualStyle()
		{
			// While the monitor's g flag is set, the property is left as it is. Otherwise Custom
			// is the reset value, and the monitor's a is called afterwards.
			if (_ambientHelper.g)
				return;

			this.VisualStyle = VisualStyle.Custom;
			_ambientHelper.a();
		}
		/// <summary>
		/// Specifies whether the property should be persisted.
		/// </summary>
		protected virtual bool ShouldSerializeVisualStyle()
		{
			// Custom is the reset value, so only other styles are written out, and nothing is
			// written while the monitor's g flag is set.
			if (_ambientHelper.g)
				return false;
			return this.VisualStyle != VisualStyle.Custom;
		}

		/// <summary>
		/// Fires the VisualStyleChanged event.
		/// Inheritors should call base class method to fire the event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			// Handlers live in the component's Events list under the private
			// EVENT_VisualStyleChanged key, so no delegate field is needed.
			EventHandler handler = Events[EVENT_VisualStyleChanged] as EventHandler;
			if (handler != null)
				handler(this, e);
		}
		/// <summary>
		/// Occurs when the VisualStyle property has changed.
		/// </summary>
		[
		C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed."),
		C1Category("Property Changed")
		]
		public event EventHandler VisualStyleChanged
		{
			add
			{
				this.Events.AddHandler(EVENT_VisualStyleChanged, value);
			}
			remove
			{
				this.Events.RemoveHandler(EVENT_VisualStyleChanged, value);
			}
		}
		private static readonly object EVENT_VisualStyleChanged = new object();


		/// <summary>
		/// Specifies under which visual style current visual style will be rendered. 
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(VisualStyle.System),
		RefreshProperties(RefreshProperties.Repaint)]
		public VisualStyle VisualStyleBaseStyle
		{
			get
			{
				return _visualStyleRenderer.e;
			}
			set
			{
				// A new renderer for value is created when value differs from the current
				// renderer's e, and also during ThemeChanged regardless of that comparison. The
				// theme loader passed here is null.
				if (_visualStyleRenderer.e != value ||
					//this starts to be important with VS2010, while in any case of ThemeChanged
					//VisualStyleBaseStyle is set, it creates the new redearer
					_themeChanging)
				{
					_visualStyleRenderer = (IToolStripButtonTheme)
						StyleBase.GetRenderer(this.GetType(), value, null);
				}
				// Raises VisualStyleChanged only when this setter is called directly with a style
				// other than _visualStyle. The VisualStyle setter assigns _visualStyle first, so
				// this does not fire from there.
				if (_visualStyle != value)
				{
					OnVisualStyleChanged(EventArgs.Empty);
				}
			}
		}
		#endregion "VisualStyle"
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// The renderer draws the buttons only when its t flag is set. Every item must be a
			// ToolStripButton for this loop. Buttons that are not hot are drawn first and the hot
			// button last, with its pressed state, so its look ends up on top.
			if (_visualStyleRenderer.t)
			{
				foreach (ToolStripButton button in this.Items)
				{
					if (button != _hotButton)
					{
						_visualStyleRenderer.du(
							e.Graphics, 
							button, 
							false,
							false);
					}
				}
				if (_hotButton != null)
				{
					_visualStyleRenderer.du(
						e.Graphics,
						_hotButton, 
						true,
						_hotButtonDown);
				}
			}
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground(pevent);
		}

		/// <summary>
		/// Only buttons whose Tag is the boxed bool true are counted. Their widths are added
		/// together, and the height is that of the tallest one; AutoSize buttons use their
		/// preferred size. A non-empty result gets one extra pixel of width and two of height. For
		/// example, visible buttons of 23x22 and 25x22 give 48x22 and then 49x24. With no visible
		/// button, Size.Empty is returned unchanged.
		/// </summary>
		internal Size CalcDesiredSize()
		{
			Size sz = Size.Empty;
			bool visible;
			foreach (ToolStripButton btn in Items)
			{
				object t = btn.Tag;
				if (t is bool && (visible = (bool)t))
				{
					Size s = btn.Size;
					if (btn.AutoSize)
					{
						s = btn.GetPreferredSize(Size.Empty);
					}
					sz.Width += s.Width;
					sz.Height = Math.Max(sz.Height, s.Height);
				}
			}
			if (sz != Size.Empty)
			{
				sz.Width += 1;
				sz.Height += 2;
			}
			return sz;
		}

		/// <summary>
		/// Returns true if control is themed.
		/// </summary>
		internal bool Themed
		{
			get
			{
				// True only when the renderer is an Office toolbar renderer and its c flag is set;
				// any other renderer reports false.
				OfficeRenderers.OfficeToolBarRenderer vsr = _visualStyleRenderer as OfficeRenderers.OfficeToolBarRenderer;
                if (vsr == null)
                {
                    return false;
                }
                return vsr.c;
			}
		}

		VisualStyle _visualStyle;
		// Constains state relevant to the renderer implementing VisualStyle class
		IToolStripButtonTheme _visualStyleRenderer;

		#region Auto-disposable private members

		private System.ComponentModel.IContainer components;

		#endregion

		#region Non auto-disposable private members

		// Ambient helper
		AmbientStyleMonitor _ambientHelper;

		#endregion
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		public event CancelEventHandler BeforeMouseDown;

		public System.Windows.Forms.ImageList ImageListHi
		{
			get
			{
				return _imageListHi;
			}
			set
			{
				// A freshly created delegate can still unsubscribe from the old list, because
				// delegates to the same method on the same instance compare equal. After switching
				// lists, the window handle is recreated if it exists.
				if (_imageListHi != value)
				{
					EventHandler handler = new EventHandler(ImageListHiRecreateHandle);
					if (_imageListHi != null)
					{					
						_imageListHi.RecreateHandle -= handler;
					}
					_imageListHi = value;
					if (value != null)
					{
						value.RecreateHandle += handler;					
					}
					DoRecreateHandle();
				}
			}
		}

		[DefaultValue(true)]
		public bool UseImageListHi
		{
			get
			{
				return _useImageListHi;
			}
			set
			{
				if (value != _useImageListHi)
				{
					// Turning the feature off while a button is hot first swaps that button's
					// images back. SwapImages does nothing once _useImageListHi is false, so
					// without this step the main list would keep the highlighted image.
					if (_useImageListHi)
					{
						this.Unhighlight();
					}
					_useImageListHi = value;
				}
			}
		}

		[DefaultValue(false)]
		public bool SkipTabHandling { get; set; }

		private void ImageListHiRecreateHandle(object sender, EventArgs e)
		{
			DoRecreateHandle();
		}

		/// <summary>
		/// Only the hovered button's area is invalidated, widened on the right by the renderer's u
		/// pixels. Nothing is invalidated when the renderer's t flag is off, because OnPaint then
		/// draws no buttons itself.
		/// </summary>
		private void Invalidate(ToolStripButton btn)
		{
			if (_visualStyleRenderer.t)
			{
				Rectangle r = btn.Bounds;
				r.Width += _visualStyleRenderer.u;
				Invalidate(r);
			}
		}

		/// <summary>
		/// Swapping the same index a second time restores the images the hot button had before it
		/// was highlighted. Each highlight must therefore be undone here exactly once before
		/// _hotButton changes.
		/// </summary>
		private void Unhighlight()
		{
			if (_hotButton != null)
			{
				SwapImages(_hotButton.ImageIndex);
				Invalidate(_hotButton);
				_hotButton = null;
				_hotButtonDown = false;
			}
		}

		/// <summary>
		/// Exchanges the image at idx between ImageList and the highlight list, so two calls with
		/// the same idx leave both lists as they were. Both lists need an image at that index.
		/// Nothing happens when the highlight list is missing or disabled.
		/// </summary>
		private void SwapImages(int idx)
		{
			if (_useImageListHi && (_imageListHi != null))
			{			
				Image img = this.ImageList.Images[idx];
				this.ImageList.Images[idx] = _imageListHi.Images[idx];
				_imageListHi.Images[idx] = img;
			}

		}
		#region UI Automation
		public System.Windows.Forms.AccessibleObject AccessibilityObject
		{
			get { return null; }
		}
		#endregion
		#region Mouse & Keyboard Handling
		/// <summary>
		/// The first button whose bounds contain the pointer wins: the previous highlight is
		/// undone, and the button becomes hot only if it is enabled. A point over no button just
		/// clears the highlight.
		/// </summary>
		private void _setHotButton(MouseEventArgs e)
		{
			foreach (ToolStripButton btn in Items)
			{
				if (btn.Bounds.Contains(e.X, e.Y))
				{
					Unhighlight();
					if (btn.Enabled)
					{
						_hotButton = btn;
						SwapImages(btn.ImageIndex);
						Invalidate(btn);
					}
					return;
				}
			}
			Unhighlight();
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Tracking runs only after OnMouseEnter has allowed it. While the mouse is captured,
			// the hot button stays fixed and only its pressed look follows whether the pointer is
			// inside it. Otherwise the hot button is chosen again only after the pointer leaves
			// it.
			if (_trackMouse)
			{
				if (Capture)
				{
					if (_hotButton != null)
					{
						bool old = _hotButtonDown;
						_hotButtonDown = _hotButton.Bounds.Contains(e.X, e.Y);
						if (old != _hotButtonDown)
						{
							Invalidate(_hotButton);
						}
					}
				}
				else
				{
					if (_hotButton == null || !_hotButton.Bounds.Contains(e.X, e.Y))
					{
						_setHotButton(e);
					}
				}
			}
			base.OnMouseMove(e);
		}
		protected override void OnMouseEnter(EventArgs e)
		{
			Form f = this.FindForm();
			// Highlighting starts only when the toolbar has no form or when its form contains the
			// focus.
			if (f == null || f.ContainsFocus)
			{
				_trackMouse = true;
			}
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// While a drag holds the capture, tracking continues so the pressed look can follow
			// the pointer; the highlight is cleared either way.
			if (!Capture)
			{
				_trackMouse = false;
			}
			Unhighlight();
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Capture is taken after the hot button is chosen, so later moves and the release are
			// still reported to this toolbar when the pointer leaves it.
			_setHotButton(e);
			if (_hotButton != null)
			{
				if (_hotButton.Bounds.Contains(e.X, e.Y))
				{
					_hotButtonDown = true;
					Invalidate(_hotButton);
				}
			}
			Capture = true;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// A hot button that became disabled during the click loses its highlight, and any
			// pressed look is removed.
			Capture = false;
			base.OnMouseUp(e);
			if (_hotButton != null)
			{
				if (!_hotButton.Enabled)
				{
					Unhighlight();
				}
				if (_hotButtonDown)
				{
					_hotButtonDown = false;
					Invalidate(_hotButton);
				}
			}
		}
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			// Every item is cast to HighlightingToolBarItem, so this loop expects only such items.
			// The first item under the pointer takes the keyboard focus.
			foreach (HighlightingToolBarItem btn in Items)
			{
				if (btn.Bounds.Contains(e.X, e.Y))
				{
					FocusButton(btn);
					return;
				}
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			// a is called on the focused item before it is forgotten.
			if (_focusButton != null)
			{
				_focusButton.a();
				_focusButton = null;
			}
		}
		
		internal void FocusButton(HighlightingToolBarItem button)
		{
			// Passing the current button again does nothing. Otherwise a is called on the old
			// button and b on the new one, and null just clears the focus.
			if (_focusButton == button)
			{
				return;
			}
			if (_focusButton != null)
			{
				_focusButton.a();
			}
			_focusButton = button;
			if (_focusButton != null)
			{
				_focusButton.b();
			}
		}

		#endregion

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case 61: // WmGetObject
					{
						// Only the UI Automation root request outside the designer is answered
						// here, with the provider from UiaElement; every other request goes to the
						// base window procedure.
						if (m.LParam == (IntPtr)(-25) /* UIAutomationRoot */ && !DesignMode)
						{
							m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, UiaElement);
							return;
						}
					}
					break;
				case 513: // WmLButtonDown
					{
						// If a BeforeMouseDown handler sets Cancel, this returns before the base
						// procedure runs, so the tool strip never sees the button press.
						if (this.OnBeforeMouseDown(new CancelEventArgs(false)) == true)
						{
							return;
						}
					}
					break;
			}
			base.WndProc(ref m);
		}

		//BeforeMouseDown
		protected virtual bool OnBeforeMouseDown(CancelEventArgs e)
		{
			// Returns the Cancel value left by the handlers, starting from the false that WndProc
			// passes in.
			if (BeforeMouseDown != null)
				BeforeMouseDown(this, e);
			return e.Cancel;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void DoRecreateHandle()
		{
			// Does nothing until the handle exists.
			if (this.IsHandleCreated)
			{
				this.RecreateHandle();
			}
		}

		#region [protected] Implementation of C1 Toolbar Navigation on Tab Key

		/// <summary>
		/// Processes a dialog key.
		/// </summary>
		/// <param name="keyData">One of the Keys values that represents the key to
		/// process.</param>
		/// <returns>true if the key was processed by the control; otherwise, false.
		/// </returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			Keys key = (keyData & Keys.KeyCode);

			// When SkipTabHandling is set, plain Tab or Shift+Tab (with no Control or Alt) is
			// handed to the parent and consumed. The parent must then be a C1DbNavigator.
			if (((keyData & (Keys.Control | Keys.Alt)) == 0
				&& key == Keys.Tab
				&& this.SkipTabHandling))
			{
				(this.Parent as C1DbNavigator).ProcessKey(keyData);
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

		#endregion [public] Implementation of C1 Toolbar Navigation on Tab Key

		#region Inernal implementation

		internal HighlightingToolBarUiaProvider HighlightingToolBarUia
		{
			get
			{
				// Built on first use with the index from the constructor and then initialized
				// through ed. The same instance is returned on later calls, and Dispose calls ee
				// on it.
				if (_highlightingToolBarUiaElement == null)
				{
					_highlightingToolBarUiaElement = new HighlightingToolBarUiaProvider(this, _index);
					_highlightingToolBarUiaElement.ed();
				}
				return _highlightingToolBarUiaElement;
			}
		}

		#endregion
		private ImageList _imageListHi;
		private bool _useImageListHi = true;
		private bool _trackMouse;
		private ToolStripButton _hotButton;
		private bool _hotButtonDown;
		private HighlightingToolBarItem _focusButton;
		#region Accessibility Helpers
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IRawElementProviderSimple UiaElement
		{
			get
			{
				return HighlightingToolBarUia;
			}
		}

        protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
        {
			// No AccessibleObject is created; accessibility goes through the UI Automation
			// provider served in WndProc.
			return null;
        }
        private int _index;

		private HighlightingToolBarUiaProvider _highlightingToolBarUiaElement;
		#endregion
	}
}
