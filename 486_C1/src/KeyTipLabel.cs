/*
 * Draws one key tip in its own top-level window beside the target element. The controller calls
 * Bind to attach text and target, size the window to the text and place it at screen coordinates
 * chosen by the target; ShowWithoutActivate then shows and positions it through native window
 * calls. When LayoutFlags.UseLayeredWindows is set, CreateParams adds an extended style and
 * records _allowTransparency. Bind then dims disabled targets by alpha, and OnPaint keeps the
 * normal key-tip colors.
 */
using System;
using System.Windows.Forms;
using C1.Win.Ribbon;

internal class KeyTipLabel : System.Windows.Forms.Control
{
	private readonly KeyTipRibbon obj;

	private bool _allowTransparency;

	private GroupElement _target;

	private string _text;

	private bool _targetEnabled;

	internal GroupElement Target => _target;

	/// <summary>
	/// Hides Control.Text, so code typed as KeyTipLabel reads the bound tip text.
	/// </summary>
	internal new string Text => _text;

	internal bool TargetEnabled => _targetEnabled;

	public KeyTipLabel(KeyTipRibbon rib)
	{
		obj = rib;
		SetStyle(ControlStyles.AllPaintingInWmPaint, value: true);
		SetStyle(ControlStyles.Opaque, value: true);
		SetStyle(ControlStyles.UserPaint, value: true);
		Font = System.Drawing.SystemFonts.MessageBoxFont;
	}

	/// <summary>
	/// Returns false when the target has no host view, so ResetTips does not count this label.
	/// </summary>
	internal bool Bind(GroupElement owner, string text, bool isEnabled)
	{
		_target = owner;
		_text = text;
		_targetEnabled = isEnabled;
		System.Drawing.Size size = System.Drawing.Size.Empty;
		// CreateGraphics creates the window handle, which runs CreateParams and sets
		// _allowTransparency before it is tested below.
		using (System.Drawing.Graphics graphics = CreateGraphics())
		{
			size = System.Windows.Forms.TextRenderer.MeasureText(graphics, Text, Font, new System.Drawing.Size(int.MaxValue, 0), TextFormatFlags.Default);
			// The text is never narrower or shorter than a single O, so one-letter tips keep a
			// uniform size.
			System.Drawing.Size size2 = System.Windows.Forms.TextRenderer.MeasureText(graphics, "O", Font, new System.Drawing.Size(int.MaxValue, 0), TextFormatFlags.Default);
			if (size.Width < size2.Width)
			{
				size.Width = size2.Width;
			}
			if (size.Height < size2.Height)
			{
				size.Height = size2.Height;
			}
		}
		if (_allowTransparency)
		{
			// Layered-window alpha is 255 for enabled targets and 117 for disabled ones.
			C1.Util.Win.Win32.SetLayeredWindowAttributes(base.Handle, -65281, isEnabled ? byte.MaxValue : ((byte)117), 3);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, value: true);
		}
		// One pixel of padding in width and two in height; OnPaint shifts the text right and down
		// by one.
		size = new System.Drawing.Size(size.Width + 1, size.Height + 2);
		C1.Framework.Element element = (C1.Framework.Element)Target;
		C1.Framework.XView xView = (C1.Framework.XView)element.HostControl;
		if (xView == null)
		{
			return false;
		}
		System.Drawing.Rectangle bounds = xView.GetBounds(element);
		// The element's bounds are converted to screen coordinates because the label is a
		// top-level window.
		bounds = xView.RectangleToScreen(bounds);
		base.Location = Target.GetKeyTipLocation(size, bounds);
		base.ClientSize = size;
		return true;
	}

	internal void ShowWithoutActivate()
	{
		C1.Util.Win.Win32.ShowWindow(base.Handle, 4);
		C1.Util.Win.Win32.SetWindowPos(base.Handle, new IntPtr(-1), base.Left, base.Top, base.Width, base.Height, 531u);
	}

	protected override System.Windows.Forms.CreateParams CreateParams
	{
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		get
		{
			System.Windows.Forms.CreateParams createParams = base.CreateParams;
			createParams.Style = int.MinValue;
			createParams.ExStyle = 134217864;
			if (LayoutFlags.UseLayeredWindows)
			{
				createParams.ExStyle |= 524288;
				_allowTransparency = true;
			}
			return createParams;
		}
	}

	[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
	protected override void WndProc(ref Message m)
	{
		if (m.Msg == 132)
		{
			m.Result = new IntPtr(-1);
		}
		else
		{
			base.WndProc(ref m);
		}
	}

	/// <summary>
	/// Enabled or layered labels use the key-tip colors with the background forced opaque; disabled
	/// labels without layering use the disabled box colors and a one-pixel border drawn inside the
	/// client area.
	/// </summary>
	protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
	{
		System.Drawing.Rectangle clientRectangle = base.ClientRectangle;
		System.Drawing.Color color;
		System.Drawing.Graphics graphics = e.Graphics;
		RibbonStyle ribbonStyle = obj.RibbonStyle;
		if (TargetEnabled || _allowTransparency)
		{
			color = ribbonStyle.ColorSet[StyleColor.KeyTipText];
			graphics.Clear(WinUtil.EnsureOpaque(ribbonStyle.ColorSet[StyleColor.KeyTipBackground]));
		}
		else
		{
			color = ribbonStyle.ColorSet[StyleColor.BoxDisabledText];
			graphics.Clear(ribbonStyle.ColorSet[StyleColor.BoxDisabledBackground]);
			using (System.Drawing.Pen pen = new System.Drawing.Pen(ribbonStyle.ColorSet[StyleColor.BoxDisabledBorder]))
			{
				graphics.DrawRectangle(pen, new System.Drawing.Rectangle(clientRectangle.X, clientRectangle.Y, clientRectangle.Width - 1, clientRectangle.Height - 1));
			}
		}
		clientRectangle = new System.Drawing.Rectangle(clientRectangle.X + 1, clientRectangle.Y + 1, clientRectangle.Width - 1, clientRectangle.Height - 1);
		System.Windows.Forms.TextRenderer.DrawText(e.Graphics, Text, Font, clientRectangle, color, TextFormatFlags.HorizontalCenter);
	}
}
