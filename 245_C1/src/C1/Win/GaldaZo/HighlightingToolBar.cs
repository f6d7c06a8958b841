/*
 * A ToolStrip of image buttons that highlights the button under the pointer by swapping its image
 * with the one at the same index in ImageListHi. When the active renderer reports IsButtonHot, the
 * strip paints the buttons itself. Mouse handlers keep _hotButton and _hotButtonDown in step:
 * entering starts tracking, moves pick the hot button, a press captures the mouse, and leaving
 * puts the images back. Appearance comes either from VisualStyle, which replaces
 * _visualStyleRenderer, or from a theme through ThemeChanged. WndProc raises BeforeMouseDown
 * before a left press reaches the ToolStrip and answers UI Automation requests with a ToolBarUia
 * built on first use.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;
using C1.Win.Themes.Shared;

namespace C1.Win.GaldaZo;

[ToolboxItem(false)]
internal class HighlightingToolBar : ToolStrip, IC1ThemeControl, IThemeHost, IToolBar
{
	internal const string sDefaultThemeRootPath = "GaldaZoLegacy\\C1DbNavigator\\Buttons\\";

	private string _rootPath;

	/// <summary>
	/// True only while ThemeChanged runs; it makes VisualStyleBaseStyle create a fresh renderer
	/// even when the style is unchanged.
	/// </summary>
	private bool _themeChanging;

	private bool _useThemes;

	private ThemeProxy _themeProxy;

	private IContainer components;

	private ImageList _imageListHi;

	private VisualStyle _visualStyle;

	private IToolStripRenderer _visualStyleRenderer;

	private AmbientPropertyWatcher _ambientHelper;

	private bool _trackMouse;

	private ToolStripButton _hotButton;

	private bool _hotButtonDown;

	private HighlightingToolButton _focusButton;

	private int _index;

	private ToolBarUia _highlightingToolBarUiaElement;

	bool IThemeHost.UseTheme => _useThemes;

	bool IThemeHost.CanChangeProperty(string property)
	{
		return true;
	}

	ThemeProxy IThemeHost.ThemeProxy => _themeProxy;

	/// <summary>
	/// A null value falls back to the default constant, so assigning null restores it.
	/// </summary>
	internal string RootPath
	{
		get
		{
			if (_rootPath == null)
			{
				return "GaldaZoLegacy\\C1DbNavigator\\Buttons\\";
			}
			return _rootPath;
		}
		set
		{
			_rootPath = value;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public void ThemeChanged(object theme)
	{
		VisualStyle2.Create(theme, RootPath, out _themeProxy, out var styleIntensity);
		_themeChanging = true;
		// The VisualStyle setter acts only on a change, so passing through Office2010Blue first
		// guarantees the Custom assignment runs RemoveTheme even if the style was already Custom.
		if (theme == null)
		{
			_useThemes = false;
			VisualStyle = VisualStyle.Office2010Blue;
			VisualStyle = VisualStyle.Custom;
		}
		else
		{
			// A Custom value keeps the theme and applies it through an Office2010Blue renderer;
			// any other value selects that built-in style and drops the proxy.
			VisualStyle visualStyle = _themeProxy.m_f(RootPath + "VisualStyle", VisualStyle.Custom);
			if (visualStyle == VisualStyle.Custom)
			{
				SuspendLayout();
				VisualStyle = VisualStyle.Office2010Blue;
				VisualStyle = VisualStyle.Custom;
				_useThemes = true;
				_visualStyleRenderer = (IToolStripRenderer)ControlAppearance.GetRenderer(GetType(), VisualStyle.Office2010Blue, styleIntensity);
				_visualStyleRenderer.ApplyTheme(this);
				ResumeLayout();
			}
			else
			{
				_useThemes = false;
				VisualStyle = visualStyle;
				_themeProxy = null;
			}
		}
		Invalidate();
		_themeChanging = false;
	}

	private bool _useImageListHi = true;

	/// <summary>
	/// Starts with the System renderer; index is passed on to the ToolBarUia created later.
	/// </summary>
	public HighlightingToolBar(int index)
	{
		_visualStyleRenderer = (IToolStripRenderer)ControlAppearance.GetRenderer(GetType(), VisualStyle.System, null);
		_ambientHelper = new AmbientPropertyWatcher(this, "VisualStyle");
		_index = index;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			_highlightingToolBarUiaElement?.dml();
		}
		base.Dispose(disposing);
	}

	[C1Category("Appearance")]
	[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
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
			if (VisualStyle != value)
			{
				_visualStyle = value;
				if (_visualStyle == VisualStyle.Custom)
				{
					SuspendLayout();
					_visualStyleRenderer.RemoveTheme(this);
					ResumeLayout(performLayout: false);
				}
				else
				{
					bool isButtonHot = _visualStyleRenderer.IsButtonHot;
					SuspendLayout();
					// _visualStyle already equals value here, so this setter raises no
					// VisualStyleChanged of its own, leaving the single raise below.
					VisualStyleBaseStyle = value;
					_visualStyleRenderer.ApplyTheme(this);
					ResumeLayout(performLayout: false);
					// UserPaint and AllPaintingInWmPaint follow IsButtonHot, which also decides
					// whether OnPaint draws the buttons.
					if (isButtonHot != _visualStyleRenderer.IsButtonHot)
					{
						SetStyle(ControlStyles.UserPaint, _visualStyleRenderer.IsButtonHot);
						SetStyle(ControlStyles.AllPaintingInWmPaint, _visualStyleRenderer.IsButtonHot);
						UpdateStyles();
					}
					Invalidate();
				}
				OnVisualStyleChanged(EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// Resets to Custom only when no ambient value applies; ShouldSerializeVisualStyle likewise
	/// skips serialization while the ambient value applies.
	/// </summary>
	protected virtual void ResetVisualStyle()
	{
		if (!_ambientHelper.CanApply)
		{
			VisualStyle = VisualStyle.Custom;
			_ambientHelper.Refresh();
		}
	}

	protected virtual bool ShouldSerializeVisualStyle()
	{
		if (_ambientHelper.CanApply)
		{
			return false;
		}
		return VisualStyle != VisualStyle.Custom;
	}

	protected virtual void OnVisualStyleChanged(EventArgs e)
	{
		(Events[EVENT_VisualStyleChanged] as EventHandler)?.Invoke(this, e);
	}

	private static readonly object EVENT_VisualStyleChanged = new object();

	[C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
	[C1Category("Property Changed")]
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

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DefaultValue(VisualStyle.System)]
	[RefreshProperties(RefreshProperties.Repaint)]
	public VisualStyle VisualStyleBaseStyle
	{
		get
		{
			return _visualStyleRenderer.ThemeVisualStyle;
		}
		set
		{
			if (_visualStyleRenderer.ThemeVisualStyle != value || _themeChanging)
			{
				_visualStyleRenderer = (IToolStripRenderer)ControlAppearance.GetRenderer(GetType(), value, null);
			}
			if (_visualStyle != value)
			{
				OnVisualStyleChanged(EventArgs.Empty);
			}
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);
		// Every item is cast to ToolStripButton. The hot button is painted last, so its hot or
		// pressed look lies over its neighbours.
		if (_visualStyleRenderer.IsButtonHot)
		{
			foreach (ToolStripButton item in Items)
			{
				if (item != _hotButton)
				{
					_visualStyleRenderer.PaintToolStripButton(e.Graphics, item, false, false);
				}
			}
			if (_hotButton != null)
			{
				_visualStyleRenderer.PaintToolStripButton(e.Graphics, _hotButton, true, _hotButtonDown);
			}
		}
	}

	protected override void OnPaintBackground(PaintEventArgs pevent)
	{
		base.OnPaintBackground(pevent);
	}

	/// <summary>
	/// Sums the widths of buttons whose Tag is boolean true and takes the tallest height, then adds
	/// 1 to the width and 2 to the height. For example, buttons of 23x22 and 24x22 give 47x22,
	/// returned as 48x24. With no such button the result is Size.Empty.
	/// </summary>
	internal Size CalcDesiredSize()
	{
		Size empty = Size.Empty;
		bool flag = false;
		foreach (ToolStripButton item in Items)
		{
			object tag = item.Tag;
			if (tag is bool)
			{
				flag = (bool)tag;
				if (flag)
				{
					Size size = item.Size;
					if (item.AutoSize)
					{
						size = item.GetPreferredSize(Size.Empty);
					}
					empty.Width += size.Width;
					empty.Height = Math.Max(empty.Height, size.Height);
				}
			}
		}
		if (empty != Size.Empty)
		{
			empty.Width++;
			empty.Height += 2;
		}
		return empty;
	}

	internal bool Themed
	{
		get
		{
			if (!(_visualStyleRenderer is RendererBase.OfficeToolBarRenderer e))
			{
				return false;
			}
			return e.p_b;
		}
	}

	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
	}

	public event CancelEventHandler BeforeMouseDown;

	public ImageList ImageListHi
	{
		get
		{
			return _imageListHi;
		}
		set
		{
			// Moves the RecreateHandle subscription from the old list to the new one, then
			// recreates the handle if one exists.
			if (!ReferenceEquals(_imageListHi, value))
			{
				EventHandler value2 = ImageListHiRecreateHandle;
				if (_imageListHi != null)
				{
					_imageListHi.RecreateHandle -= value2;
				}
				_imageListHi = value;
				if (value != null)
				{
					value.RecreateHandle += value2;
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
				// Unhighlight runs before the flag changes, while SwapImages still acts, so the
				// hot button gets its normal image back.
				if (_useImageListHi)
				{
					Unhighlight();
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

	private void Invalidate(ToolStripButton btn)
	{
		if (_visualStyleRenderer.IsButtonHot)
		{
			Rectangle bounds = btn.Bounds;
			// Widened by ButtonSpacing so the gap to the right of the button is repainted too.
			bounds.Width += _visualStyleRenderer.ButtonSpacing;
			Invalidate(bounds);
		}
	}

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

	private void SwapImages(int idx)
	{
		// Exchanges the image at idx between ImageList and ImageListHi. A second call with the
		// same index undoes the first, which is how Unhighlight restores a button. idx must be
		// valid in both lists.
		if (_useImageListHi && _imageListHi != null)
		{
			Image image = base.ImageList.Images[idx];
			base.ImageList.Images[idx] = _imageListHi.Images[idx];
			_imageListHi.Images[idx] = image;
		}
	}

	public new AccessibleObject AccessibilityObject => null;

	private void _setHotButton(MouseEventArgs e)
	{
		foreach (ToolStripButton item in Items)
		{
			if (item.Bounds.Contains(e.X, e.Y))
			{
				Unhighlight();
				// A disabled button under the pointer clears the old highlight but does not become
				// hot.
				if (item.Enabled)
				{
					_hotButton = item;
					SwapImages(item.ImageIndex);
					Invalidate(item);
				}
				return;
			}
		}
		Unhighlight();
	}

	protected override void OnMouseMove(MouseEventArgs e)
	{
		if (_trackMouse)
		{
			// While captured, the hot button stays fixed and only its pressed state follows
			// whether the pointer is inside it. Without capture, a new hit test runs only once the
			// pointer leaves the current hot button.
			if (Capture)
			{
				if (_hotButton != null)
				{
					bool hotButtonDown = _hotButtonDown;
					_hotButtonDown = _hotButton.Bounds.Contains(e.X, e.Y);
					if (hotButtonDown != _hotButtonDown)
					{
						Invalidate(_hotButton);
					}
				}
			}
			else if (_hotButton == null || !_hotButton.Bounds.Contains(e.X, e.Y))
			{
				_setHotButton(e);
			}
		}
		base.OnMouseMove(e);
	}

	protected override void OnMouseEnter(EventArgs e)
	{
		Form form = FindForm();
		// Hover tracking starts only when the form has focus or there is no form.
		if (form == null || form.ContainsFocus)
		{
			_trackMouse = true;
		}
		base.OnMouseEnter(e);
	}

	protected override void OnMouseLeave(EventArgs e)
	{
		base.OnMouseLeave(e);
		// Tracking continues while captured, so a press dragged outside still updates the pressed
		// state; the highlight is removed either way.
		if (!Capture)
		{
			_trackMouse = false;
		}
		Unhighlight();
	}

	protected override void OnMouseDown(MouseEventArgs e)
	{
		base.OnMouseDown(e);
		_setHotButton(e);
		if (_hotButton != null)
		{
			if (_hotButton.Bounds.Contains(e.X, e.Y))
			{
				_hotButtonDown = true;
				Invalidate(_hotButton);
			}
		}
		// Capture keeps move and up messages arriving when the pointer leaves the strip during a
		// press.
		base.Capture = true;
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.Capture = false;
		base.OnMouseUp(e);
		if (_hotButton != null)
		{
			// A hot button that is disabled by release time loses its highlight.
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
		// Every item is cast to HighlightingToolButton; the first one under the click gets focus.
		foreach (HighlightingToolButton item in Items)
		{
			if (item.Bounds.Contains(e.X, e.Y))
			{
				FocusButton(item);
				break;
			}
		}
	}

	protected override void OnLostFocus(EventArgs e)
	{
		base.OnLostFocus(e);
		_focusButton?.RaiseLostFocus();
		_focusButton = null;
	}

	/// <summary>
	/// Passing the current button does nothing; passing null only raises LostFocus on the previous
	/// button.
	/// </summary>
	internal void FocusButton(HighlightingToolButton button)
	{
		if (!ReferenceEquals(_focusButton, button))
		{
			_focusButton?.RaiseLostFocus();
			_focusButton = button;
			_focusButton?.RaiseGotFocus();
		}
	}

	protected override void WndProc(ref Message m)
	{
		switch (m.Msg)
		{
		// 513 is WM_LBUTTONDOWN; a cancelled BeforeMouseDown swallows the press before the
		// ToolStrip sees it.
		case 513:
			if (OnBeforeMouseDown(new CancelEventArgs()))
			{
				return;
			}
			break;
		// 61 is WM_GETOBJECT; an LParam of -25 (UiaRootObjectId) is answered with the UI
		// Automation provider outside design mode.
		case 61:
			if (m.LParam == new IntPtr(-25) && !base.DesignMode)
			{
				m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, UiaElement);
				return;
			}
			break;
		}
		base.WndProc(ref m);
	}

	protected virtual bool OnBeforeMouseDown(CancelEventArgs e)
	{
		this.BeforeMouseDown?.Invoke(this, e);
		return e.Cancel;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public void DoRecreateHandle()
	{
		if (base.IsHandleCreated)
		{
			RecreateHandle();
		}
	}

	protected override bool ProcessDialogKey(Keys keyData)
	{
		Keys keys = keyData & Keys.KeyCode;
		// With SkipTabHandling set, Tab or Shift+Tab without Ctrl or Alt is forwarded to the
		// parent C1DbNavigator and consumed.
		if ((keyData & (Keys.Control | Keys.Alt)) == 0 && keys == Keys.Tab && SkipTabHandling)
		{
			(base.Parent as C1DbNavigator).ProcessKeyInternal(keyData);
			return true;
		}
		return base.ProcessDialogKey(keyData);
	}

	internal ToolBarUia HighlightingToolBarUia
	{
		get
		{
			// Built once; Dispose touches it only if it was created.
			if (_highlightingToolBarUiaElement == null)
			{
				_highlightingToolBarUiaElement = new ToolBarUia(this, _index);
				_highlightingToolBarUiaElement.gac();
			}
			return _highlightingToolBarUiaElement;
		}
	}

	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public IRawElementProviderSimple UiaElement => HighlightingToolBarUia;

	protected override AccessibleObject CreateAccessibilityInstance()
	{
		return null;
	}
}
