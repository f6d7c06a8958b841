/*
 * A ToolStrip that tracks one hot button under the mouse, swaps that button's image with the image
 * at the same index in a second image list while it is highlighted, and, when its renderer is
 * owner-draw, paints every button through that renderer in normal, hot or pressed state. The
 * visual style is held twice: the user-facing VisualStyle and the renderer chosen through
 * VisualStyleBaseStyle. ThemeChanged either maps a theme onto a built-in style or builds a
 * ThemeDescriptor and passes it to a themed renderer. ThemeDescriptor reads a font, a corner count
 * and per-state colors and brushes from a theme proxy under a root path, and nests ButtonStates
 * and RangeSliderStates for this. The mouse handlers keep _hotButton, _hotButtonDown and
 * _trackMouse in step, and Unhighlight always runs before a new hot button is set, so the earlier
 * image swap is undone first.
 */
namespace C1.Win.GaldaZo
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;


	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType, ToolboxItem(false)]
	internal partial class HighlightingToolBar : ToolStrip, C1.Win.C1Themes.Shared.IC1ThemeControl, C1.Win.C1Themes.Shared.IC1ThemeControlEx, IToolBar
	{
		/// <summary>
		/// Theme keys are read as RootPath plus a key name, for example RootPath + "VisualStyle".
		/// </summary>
		internal const string sDefaultThemeRootPath = "GaldaZo\\C1DbNavigator\\Buttons\\";

		private string _rootPath;
		/// <summary>
		/// True only while ThemeChanged runs; it makes VisualStyleBaseStyle rebuild its renderer
		/// even when the style value is unchanged.
		/// </summary>
		private bool _themeChanging;
		/// <summary>
		/// Set to true only when the theme's VisualStyle key resolves to Custom and a themed
		/// renderer is installed.
		/// </summary>
		private bool _useThemes;
		private C1.Win.C1Themes.Shared.C1ThemeProxy _themeProxy;


		bool C1.Win.C1Themes.Shared.IC1ThemeControlEx.UseTheme
		{
			get { return _useThemes; }
		}
		/// <summary>
		/// Every property name is reported as changeable.
		/// </summary>
		bool C1.Win.C1Themes.Shared.IC1ThemeControlEx.CanChangeProperty(string property)
		{
			return true;
		}

		C1.Win.C1Themes.Shared.C1ThemeProxy C1.Win.C1Themes.Shared.IC1ThemeControlEx.ThemeProxy
		{
			get { return _themeProxy; }
		}

		internal string RootPath
		{
			get
			{
				// Only null falls back to the default; an empty string is used as it stands.
				return _rootPath == null ? sDefaultThemeRootPath : _rootPath;
			}
			set 
			{
				_rootPath = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			ThemeDescriptor themeDescriptor;

			// When theme is null, both the proxy and the descriptor come back null.
			ThemeDescriptor.GetThemeProxyAndDescriptor(theme, RootPath, out _themeProxy, out themeDescriptor);

			_themeChanging = true;

			if (theme == null)
			{
				_useThemes = false;
				// The VisualStyle setter acts only on a change, so stepping through Office2010Blue
				// makes the Custom assignment a real change and runs ResetProperties; while
				// _themeChanging is true, the first step also rebuilds a plain renderer.
				VisualStyle = VisualStyle.Office2010Blue;
				VisualStyle = VisualStyle.Custom;
			}
			else
			{
				// A theme without this key is treated as Custom.
				VisualStyle visualStyle = _themeProxy.GetEnum(RootPath + "VisualStyle", VisualStyle.Custom);

				if (visualStyle == VisualStyle.Custom)
				{
					this.SuspendLayout();

					VisualStyle = VisualStyle.Office2010Blue;
					VisualStyle = VisualStyle.Custom;
					_useThemes = true;

					// VisualStyle stays Custom, but the renderer becomes an Office2010Blue
					// renderer built from the theme descriptor, and UpdateProperties then applies
					// it.
					_visualStyleRenderer = (IVsrToolBar)VisualStyleDescriptor.GetRenderer(this.GetType(), VisualStyle.Office2010Blue, themeDescriptor);

					_visualStyleRenderer.UpdateProperties(this);

					this.ResumeLayout();
				}
				else
				{
					_useThemes = false;

					VisualStyle = visualStyle;
					// The proxy is dropped so that ThemeProxy reports null for a theme that maps
					// to a built-in style.
					_themeProxy = null;
				}
			}

			Invalidate();
			_themeChanging = false;
		}
		#region Properties

		private bool _useImageListHi = true;

		#endregion

		#region Class Implementation

		private System.ComponentModel.IContainer components;

		public HighlightingToolBar()
		{
			// The control starts with the System renderer and no theme descriptor; the watcher
			// observes the "VisualStyle" property.
			_visualStyleRenderer = (IVsrToolBar)VisualStyleDescriptor.GetRenderer(this.GetType(), VisualStyle.System, null);
			_ambientHelper = new AmbientPropertyWatcher(this, "VisualStyle");
		}

		#region visual styles

		private VisualStyle _visualStyle;
		private IVsrToolBar _visualStyleRenderer;
		private AmbientPropertyWatcher _ambientHelper;

		[C1.Win.GaldaZo.Localization.C1Category("Appearance")]
		[C1.Win.GaldaZo.Localization.C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(true)]
		public VisualStyle VisualStyle
		{
			get
			{
				return _visualStyle;
			}
			set
			{
				// Assigning the current value does nothing and raises no event.
				if (VisualStyle != value)
				{
					_visualStyle = value;

					// For Custom, the current renderer is kept and only its applied properties are
					// reset.
					if (_visualStyle == VisualStyle.Custom)
					{
						SuspendLayout();

						_visualStyleRenderer.ResetProperties(this);

						ResumeLayout(false);
					}
					else
					{
						// Owner-draw is recorded before the renderer is swapped; if it flips, the
						// paint styles are switched so OnPaint's custom drawing matches the new
						// renderer.
						bool od = _visualStyleRenderer.IsOwnerDraw;

						this.SuspendLayout();

						this.VisualStyleBaseStyle = value;

						_visualStyleRenderer.UpdateProperties(this);

						this.ResumeLayout(false);

						if (od != _visualStyleRenderer.IsOwnerDraw)
						{
							SetStyle(ControlStyles.UserPaint, _visualStyleRenderer.IsOwnerDraw);
							SetStyle(ControlStyles.AllPaintingInWmPaint, _visualStyleRenderer.IsOwnerDraw);
							UpdateStyles();
						}

						Invalidate();
					}

					// Because _visualStyle was assigned before VisualStyleBaseStyle, the
					// base-style setter does not raise this event a second time.
					OnVisualStyleChanged(EventArgs.Empty);
				}
			}
		}

		protected virtual void ResetVisualStyle()
		{
			// While the watcher's CanApply is true, a reset does nothing and
			// ShouldSerializeVisualStyle returns false.
			if (_ambientHelper.CanApply)
				return;

			VisualStyle = VisualStyle.Custom;
			_ambientHelper.Refresh();
		}

		protected virtual bool ShouldSerializeVisualStyle()
		{
			if (_ambientHelper.CanApply)
				return false;

			return (VisualStyle != VisualStyle.Custom);
		}

		/// <summary>
		/// The key under which handlers are stored in the component's Events list.
		/// </summary>
		private static readonly object EVENT_VisualStyleChanged = new object();
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			EventHandler handler = Events[EVENT_VisualStyleChanged] as EventHandler;
			if (handler != null)
				handler(this, e);
		}

		[C1.Win.GaldaZo.Localization.C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		[C1.Win.GaldaZo.Localization.C1Category("Property Changed")]
		public event EventHandler VisualStyleChanged
		{
			add
			{
				Events.AddHandler(EVENT_VisualStyleChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EVENT_VisualStyleChanged, value);
			}
		}

		/// <include file='doc/Common.xml' path='doc/VisualStyleBaseStyle/*'/>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(VisualStyle.System),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public VisualStyle VisualStyleBaseStyle
		{
			get
			{
				return _visualStyleRenderer.VisualStyle;
			}
			set
			{
				// The new renderer is always built without a theme descriptor, so this discards a
				// themed renderer.
				if (_visualStyleRenderer.VisualStyle != value || _themeChanging)
				{
					_visualStyleRenderer = (IVsrToolBar)VisualStyleDescriptor.GetRenderer(this.GetType(), value, null);
				}

				// Example: setting Office2010Blue directly while _visualStyle is Custom raises
				// VisualStyleChanged, but _visualStyle itself stays Custom.
				if (_visualStyle != value)	// check if style does change (base style could change with custom style)
					OnVisualStyleChanged(EventArgs.Empty);
			}
		}

		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e); // renders buttons images

			// Items are enumerated as ToolStripButton, so every item must be one. Buttons other
			// than the hot one are drawn first, and the hot button is drawn last with its pressed
			// flag, so it paints over its neighbours.
			if (_visualStyleRenderer.IsOwnerDraw)
			{
				// custom drawing
				foreach (ToolStripButton btn in Items)
				{
					bool hover = false;

					hover = btn == _hotButton;

					if (!hover)
					{
						_visualStyleRenderer.DrawButton(e.Graphics, btn, false, false);
					}
				}

				if (_hotButton != null)
					_visualStyleRenderer.DrawButton(e.Graphics, _hotButton, true, _hotButtonDown);
			}
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground(pevent);
		}

		#region UTILS

		/// <summary>
		/// Only buttons whose Tag is a boxed true are counted. Widths add up and the height is the
		/// largest one; a non-empty result gets 1 more width and 2 more height. Example: 23x22 and
		/// 30x22 give 53x22, then 54x24. With no such buttons, Size.Empty is returned.
		/// </summary>
		internal Size CalcDesiredSize()
		{
			Size r = Size.Empty;
			bool vis;
			foreach (ToolStripButton btn in Items)
			{
				if (!(btn.Tag is bool && (vis = (bool)btn.Tag)))
					continue;
				Size sz = btn.Size;
				if (btn.AutoSize)
					sz = btn.GetPreferredSize(Size.Empty);
				r.Width += sz.Width;
				r.Height = Math.Max(r.Height, sz.Height);
			}

			if (r != Size.Empty)
			{
				r.Width += 1;
				r.Height += 2;
			}
			return r;
		}

		internal bool Themed
		{
			get
			{
				VsrOffice2007.Toolbar tb;
				// False unless the current renderer is a VsrOffice2007.Toolbar.
				if (!((tb = _visualStyleRenderer as VsrOffice2007.Toolbar) != null))
					return false;
				return tb.Themed;
			}
		}


		#endregion
		#region Script Object Model support for HighlightingToolBar

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Raised from WndProc on a left-button-down message; setting Cancel swallows that message.
		/// </summary>
		public event CancelEventHandler BeforeMouseDown;

		public System.Windows.Forms.ImageList ImageListHi
		{
			get
			{
				return _imageListHi;
			}
			set
			{
				// The RecreateHandle subscription moves from the old list to the new one, using
				// the same delegate so that the removal matches, and the handle is then recreated.
				if (_imageListHi != value)
				{
					EventHandler h = ImageListHiRecreateHandle;
					if (_imageListHi != null)
						_imageListHi.RecreateHandle -= h;
					_imageListHi = value;
					if (value != null)
						value.RecreateHandle += h;
					DoRecreateHandle();
				}
			}
		}
		private ImageList _imageListHi;

		[DefaultValue(true)]
		public bool UseImageListHi
		{
			get { return _useImageListHi; }
			set
			{
				if (value != _useImageListHi)
				{
					// Unhighlight runs while the flag is still true, because SwapImages only swaps
					// back when it is set.
					if (_useImageListHi)
						Unhighlight();
					_useImageListHi = value;
				}
			}
		}

		// highlighting

		private void ImageListHiRecreateHandle(object sender, EventArgs e)
		{
			DoRecreateHandle();
		}

		private void Invalidate(ToolStripButton btn)
		{
			// Without an owner-draw renderer, nothing is invalidated here.
			if (_visualStyleRenderer.IsOwnerDraw)
			{
				Rectangle ib = btn.Bounds;
				ib.Width += _visualStyleRenderer.AdditionalWidth;
				Invalidate(ib); // we must use AdditionalWidth for the button's boundaries to make it redraw when hovered
			}
		}
		private void Unhighlight()
		{
			if (_hotButton != null)
			{
				// Swapping the same index a second time puts both image lists back as they were.
				SwapImages(_hotButton.ImageIndex);
				Invalidate(_hotButton);
				_hotButton = null;
				_hotButtonDown = false;
			}
		}

		private void SwapImages(int idx)
		{
			// Requires ImageList to be set and idx to be valid in both lists whenever the high
			// list is in use.
			if (_useImageListHi && _imageListHi != null)
			{
				Image t = ImageList.Images[idx];
				ImageList.Images[idx] = _imageListHi.Images[idx];
				_imageListHi.Images[idx] = t;
			}
		}
		private bool _trackMouse;
		private ToolStripButton _hotButton;
		private bool _hotButtonDown;

		/// <summary>
		/// The first button whose bounds contain the point wins. A disabled button clears the
		/// highlight but is not made hot, and a point outside every button also clears it.
		/// </summary>
		private void _setHotButton(MouseEventArgs e)
		{
			foreach (ToolStripButton btn in Items)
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
			Unhighlight();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// While the mouse is captured (a button is held), the hot button is fixed and only its
			// pressed flag follows the pointer, repainting on a change. Otherwise a new hit test
			// runs only after the pointer leaves the hot button.
			if (_trackMouse)
			{
				if (Capture)
				{
					if (_hotButton != null)
					{
						bool hbDown = _hotButtonDown;
						_hotButtonDown = _hotButton.Bounds.Contains(e.X, e.Y);
						if (hbDown != _hotButtonDown)
							Invalidate(_hotButton);
					}
				}
				else
					if (_hotButton == null || !_hotButton.Bounds.Contains(e.X, e.Y))
					_setHotButton(e);
			}
			base.OnMouseMove(e);
		}



		protected override void OnMouseEnter(EventArgs e)
		{
			// Tracking starts only when there is no form, or when the form holds focus.
			Form fnd = FindForm();
			if (fnd == null || fnd.ContainsFocus)
			{
				_trackMouse = true;
			}
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			// While captured, tracking stays on, so dragging out of the toolbar and back still
			// updates the pressed state.
			if (!Capture)
				_trackMouse = false;

			Unhighlight();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// The hot button is found again at the click point, and only a hot button is marked
			// pressed; capture is always taken so moves outside the control still arrive.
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
			Capture = false;
			base.OnMouseUp(e);
			if (_hotButton != null)
			{
				// A button disabled during the click, for example by its own handler, loses its
				// highlight.
				if (!_hotButton.Enabled)
					Unhighlight();
				if (_hotButtonDown)
				{
					_hotButtonDown = false;
					Invalidate(_hotButton);
				}
			}
		}
		#endregion 
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == (int)Win32.WinMessages.WM_LBUTTONDOWN)
				if (OnBeforeMouseDown(new CancelEventArgs(false)))
					return;

			base.WndProc(ref m);
		}

		protected virtual bool OnBeforeMouseDown(CancelEventArgs e)
		{
			if (BeforeMouseDown != null)
				BeforeMouseDown(this, e);

			return e.Cancel;
		}

		#region IDoRecreateHandle Members

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void DoRecreateHandle()
		{
			// Before the handle exists there is nothing to rebuild; the new list is used once the
			// handle is created.
			if (IsHandleCreated)
				RecreateHandle();
		}

		#endregion

		#endregion

	}

	class ThemeDescriptor
	{
		/// <summary>
		/// A null theme yields null for both outputs.
		/// </summary>
		public static void GetThemeProxyAndDescriptor(object theme, string path, out C1.Win.C1Themes.Shared.C1ThemeProxy themeProxy, out ThemeDescriptor themeDescriptor)
		{
			if (theme == null)
			{
				themeProxy = null;
				themeDescriptor = null;
			}
			else
			{
				themeProxy = new C1.Win.C1Themes.Shared.C1ThemeProxy(theme);
				themeDescriptor = new ThemeDescriptor(themeProxy, path);
			}
		}

		/// <summary>
		/// Both descriptors share one proxy and differ only in root path.
		/// </summary>
		public static void GetThemeProxyAndDescriptor(object theme, string path, string path2, out C1.Win.C1Themes.Shared.C1ThemeProxy themeProxy, out ThemeDescriptor themeDescriptor, out ThemeDescriptor themeDescriptor2)
		{
			if (theme == null)
			{
				themeProxy = null;
				themeDescriptor = null;
				themeDescriptor2 = null;
			}
			else
			{
				themeProxy = new C1.Win.C1Themes.Shared.C1ThemeProxy(theme);
				themeDescriptor = new ThemeDescriptor(themeProxy, path);
				themeDescriptor2 = new ThemeDescriptor(themeProxy, path2);
			}
		}

		internal ThemeDescriptor(C1.Win.C1Themes.Shared.C1ThemeProxy themeProxy, string root)
		{
			// Without a Font key, Segoe UI at size 8 is used; Corners defaults to 0.
			if (themeProxy.HasValue(root + "Font"))
				Font = themeProxy.GetFont(root + "Font");
			else
				Font = new Font("Segoe UI", 8);

			Corners = themeProxy.GetInt(root + "Corners", 0);
			MainStates = new ButtonStates(themeProxy, root);
			// Sub-button states are read one level deeper, under root + "Buttons\\", while the
			// range-slider states use root itself with Bar and Thumb subpaths.
			SubStates = new ButtonStates(themeProxy, root + "Buttons\\");
			RSStates = new RangeSliderStates(themeProxy, root);
		}

		public Font Font { get; set; }
		public int Corners { get; set; }

		public ButtonStates MainStates { get; set; }
		public ButtonStates SubStates { get; set; }

		public RangeSliderStates RSStates { get; set; }

		internal class StateThemeDescriptor
		{
			public StateThemeDescriptor(C1.Win.C1Themes.Shared.C1ThemeProxy themeProxy, string root)
			{
				// BackColor comes from Background only when that is a solid brush; otherwise it is
				// white.
				var solidBrush = C1.Win.C1Themes.Shared.ThemeBrushHelper.CreateThemeBrush(themeProxy, root + "Background", null) as C1.Win.C1Themes.ThemeSolidBrush;
				BackColor = solidBrush != null ? solidBrush.Color : Color.White;
				// Missing keys give these defaults: Empty for ForeColor and BorderColor, Gray for
				// ArrowColor and White for ArrowShadowColor.
				ForeColor = themeProxy.GetColor(root + "ForeColor", Color.Empty);
				BorderColor = themeProxy.GetColor(root + "Border\\Color", Color.Empty);
				ArrowColor = themeProxy.GetColor(root + "ArrowColor", Color.Gray);
				ArrowShadowColor = themeProxy.GetColor(root + "ArrowShadowColor", Color.White);

				// BackgroundBrushHelper stays null when no Background key exists, so readers must
				// check it.
				if (themeProxy.HasValue(root + "Background"))
				{
					BackgroundBrushHelper = new C1.Win.C1Themes.Shared.ThemeBrushHelper();
					BackgroundBrushHelper.ThemeBrush = C1.Win.C1Themes.Shared.ThemeBrushHelper.CreateThemeBrush(themeProxy, root + "Background");
				}
			}

			public Color BackColor { get; set; }
			public Color ForeColor { get; set; }
			public Color BorderColor { get; set; }

			public Color ArrowColor { get; set; }
			public Color ArrowShadowColor { get; set; }

			public C1.Win.C1Themes.Shared.ThemeBrushHelper BackgroundBrushHelper { get; set; }
		}

		internal class ButtonStates
		{
			internal ButtonStates(C1.Win.C1Themes.Shared.C1ThemeProxy themeProxy, string root)
			{
				// Each state appends its own folder; for example, the Hot fore color is read from
				// root + "Hot\\" + "ForeColor".
				Default = new StateThemeDescriptor(themeProxy, root + "Default\\");
				Hot = new StateThemeDescriptor(themeProxy, root + "Hot\\");
				HotPressed = new StateThemeDescriptor(themeProxy, root + "HotPressed\\");
				Readonly = new StateThemeDescriptor(themeProxy, root + "Readonly\\");
				Disabled = new StateThemeDescriptor(themeProxy, root + "Disabled\\");
			}

			public StateThemeDescriptor Default { get; set; }
			public StateThemeDescriptor Hot { get; set; }
			public StateThemeDescriptor HotPressed { get; set; }
			public StateThemeDescriptor Readonly { get; set; }
			public StateThemeDescriptor Disabled { get; set; }
		}

		internal class RangeSliderStates
		{
			public StateThemeDescriptor BarDefault { get; set; }
			public StateThemeDescriptor BarDisabled { get; set; }

			public StateThemeDescriptor ThumbDefault { get; set; }
			public StateThemeDescriptor ThumbHot { get; set; }
			public StateThemeDescriptor ThumbPressed { get; set; }
			public StateThemeDescriptor ThumbDisabled { get; set; }

			internal RangeSliderStates(C1.Win.C1Themes.Shared.C1ThemeProxy themeProxy, string root)
			{
				BarDefault = new StateThemeDescriptor(themeProxy, root + "Bar\\Default\\");
				BarDisabled = new StateThemeDescriptor(themeProxy, root + "Bar\\Disabled\\");
				ThumbDefault = new StateThemeDescriptor(themeProxy, root + "Thumb\\Default\\");
				ThumbHot = new StateThemeDescriptor(themeProxy, root + "Thumb\\Hot\\");
				// The pressed thumb is read from the HotPressed subpath.
				ThumbPressed = new StateThemeDescriptor(themeProxy, root + "Thumb\\HotPressed\\");
				ThumbDisabled = new StateThemeDescriptor(themeProxy, root + "Thumb\\Disabled\\");
			}
		}
	}
}
