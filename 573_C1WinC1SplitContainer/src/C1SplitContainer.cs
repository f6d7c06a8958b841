// The split container, its visual style presets and the header and splitter elements it hit-tests. No part holds
// these classes; they are written from their callers: the designers (SplitContainerDesigner and its smart tag,
// sizing glyph and behavior), the event args (DrawHeaderEventArgs, DrawSplitterEventArgs), SplitterWindow and the
// localized strings (Strings, DesignStrings.Actions).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1SplitContainer.Localization.Strings;

namespace C1.Win.C1SplitContainer
{
	/// <summary>
	/// Specifies the colors a <see cref="C1SplitContainer"/> takes (see <see cref="ScPreset"/>).
	/// </summary>
	public enum VisualStyle
	{
		/// <summary>The colors are those set in the container's properties.</summary>
		Custom,
		/// <summary>Dark blue splitters and headers.</summary>
		VS2010
	}

	/// <summary>
	/// Implemented by the designer of a <see cref="C1SplitContainer"/>: tells whether the designer host has finished
	/// loading.
	/// </summary>
	internal interface ISplitContainerDesigner
	{
		bool Initialized { get; }
	}

	/// <summary>
	/// A container that splits its area into <see cref="C1SplitterPanel"/>s, each under a header, separated by
	/// splitters that resize them.
	/// </summary>
	[Designer(typeof(Design.SplitContainerDesigner))]
	[DefaultProperty("Panels")]
	[LicenseProvider(typeof(LicenseProvider))]
	public class C1SplitContainer : Control
	{
		private PanelCollection _panels;
		private int _splitterWidth = 4;
		private Color _splitterColor = SystemColors.Control;
		private Color _fixedLineColor = SystemColors.ControlDark;
		private int _headerHeight = 21;
		private bool _lineBelowHeader = true;
		internal VisualStyle _visualStyle;
		internal Color _headerBackColor = SystemColors.ControlLight;
		internal Color _headerForeColor = SystemColors.ControlText;
		/// <summary>The splitters and headers of the last layout, in container coordinates.</summary>
		private List<Element> _elements = new List<Element>();
		private XSplitter _captured;
		private ToolTip _toolTip;
		private string _tip;
		internal bool _layingOut;

		/// <summary>
		/// Occurs when a panel header is drawn; the sender is the panel. Set Finished to skip the default drawing.
		/// </summary>
		public event EventHandler<DrawHeaderEventArgs> DrawHeader;

		/// <summary>
		/// Occurs after a splitter or fixed line is drawn; the sender is the panel it follows.
		/// </summary>
		public event EventHandler<DrawSplitterEventArgs> DrawSplitter;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1SplitContainer"/> class.
		/// </summary>
		public C1SplitContainer()
		{
			// Runs before any other setup, so a failed check happens before the control is built.
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1SplitContainer), this);
			InitializeSplitContainer();
		}

		/// <summary>What the constructor does once the licence check has passed.</summary>
		private void InitializeSplitContainer()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			_panels = new PanelCollection(this);
			Size = new Size(300, 200);
		}

		#region Properties

		/// <summary>
		/// Gets the panels of the container, in layout order.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(Design.PanelCollectionEditor), typeof(UITypeEditor))]
		[C1Description("C1SplitContainer.Panels", "The panels of the container.")]
		public PanelCollection Panels
		{
			get { return _panels; }
		}

		/// <summary>
		/// Gets or sets the width of the splitters between resizable panels.
		/// </summary>
		[DefaultValue(4)]
		[C1Description("C1SplitContainer.SplitterWidth", "The width of the splitters.")]
		public int SplitterWidth
		{
			get { return _splitterWidth; }
			set { _splitterWidth = Math.Max(1, value); PerformLayout(); }
		}

		/// <summary>
		/// Gets or sets the color of the splitters.
		/// </summary>
		[C1Description("C1SplitContainer.SplitterColor", "The color of the splitters.")]
		public Color SplitterColor
		{
			get { return _splitterColor; }
			set { _splitterColor = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the color of the lines that don't move: between panels that can't be resized, round the
		/// panel borders and below the headers.
		/// </summary>
		[C1Description("C1SplitContainer.FixedLineColor", "The color of the fixed lines.")]
		public Color FixedLineColor
		{
			get { return _fixedLineColor; }
			set { _fixedLineColor = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the height of the panel headers; 0 shows no headers.
		/// </summary>
		[DefaultValue(21)]
		[C1Description("C1SplitContainer.HeaderHeight", "The height of the panel headers.")]
		public int HeaderHeight
		{
			get { return _headerHeight; }
			set { _headerHeight = Math.Max(0, value); PerformLayout(); }
		}

		/// <summary>
		/// Gets or sets whether a line is drawn below each panel header.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1SplitContainer.LineBelowHeader", "Whether a line is drawn below the headers.")]
		public bool LineBelowHeader
		{
			get { return _lineBelowHeader; }
			set { _lineBelowHeader = value; PerformLayout(); }
		}

		/// <summary>
		/// Gets or sets the visual style; setting it applies the style's colors.
		/// </summary>
		[DefaultValue(VisualStyle.Custom)]
		[C1Description("C1SplitContainer.VisualStyle", "The visual style of the container.")]
		public VisualStyle VisualStyle
		{
			get { return _visualStyle; }
			set { ScPreset.ApplyVisualStyle(this, value); }
		}

		private bool ShouldSerializeSplitterColor()
		{
			return _visualStyle == VisualStyle.Custom && _splitterColor != SystemColors.Control;
		}

		private bool ShouldSerializeFixedLineColor()
		{
			return _visualStyle == VisualStyle.Custom && _fixedLineColor != SystemColors.ControlDark;
		}

		/// <summary>
		/// True while the designer host loads the form: sizes set then are taken as they come, and the shares of
		/// panels that keep their relative size are measured at the first layout after.
		/// </summary>
		internal bool IsLoading
		{
			get
			{
				IDesignerHost host = Site == null ? null : (IDesignerHost)Site.GetService(typeof(IDesignerHost));
				ISplitContainerDesigner designer = host == null ? null : host.GetDesigner(this) as ISplitContainerDesigner;
				return designer != null && !designer.Initialized;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns the splitter or panel header at a point in client coordinates, or null.
		/// </summary>
		public Element HitTest(Point pt)
		{
			foreach (Element e in _elements)
			{
				Element hit = e.HitTest(pt);
				if (hit != null) return hit;
			}
			return null;
		}

		/// <summary>
		/// Shows the about box of the control.
		/// </summary>
		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}

		/// <summary>
		/// The height (vertical axis) or width of what surrounds a panel's body in its area.
		/// </summary>
		internal int GetChrome(C1SplitterPanel panel, bool horz)
		{
			int chrome = 2 * panel.BorderWidth;
			if (!horz && _headerHeight > 0) chrome += _headerHeight + (_lineBelowHeader ? 1 : 0);
			return chrome;
		}

		/// <summary>
		/// Sets the extent of a panel's area along its dock axis (from its splitter or its Width/Height) and lays the
		/// panels out again.
		/// </summary>
		internal void SetPanelSize(C1SplitterPanel panel, int size)
		{
			panel._size = Math.Max(0, size);
			panel._ratio = (IsLoading || panel._avail <= 0) ? -1 : (double)panel._size / panel._avail;
			PerformLayout();
			Invalidate();
			IComponentChangeService ccs = panel.Site == null ? null : (IComponentChangeService)panel.Site.GetService(typeof(IComponentChangeService));
			if (ccs != null) ccs.OnComponentChanged(panel, null, null, null);
		}

		/// <summary>
		/// Docks each visible panel but the last to its side of the area left by the panels before it, followed by a
		/// splitter (or a fixed line when it can't be resized); the last one fills the rest. A collapsed panel takes
		/// its header's height; one that keeps its relative size takes its share of the available extent.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			if (_panels == null || _panels.Updating) return;
			_layingOut = true;
			try
			{
				_elements.Clear();
				List<C1SplitterPanel> shown = new List<C1SplitterPanel>();
				foreach (C1SplitterPanel p in _panels)
				{
					if (p._shown) shown.Add(p);
				}
				Rectangle r = ClientRectangle;
				for (int i = 0; i < shown.Count; i++)
				{
					C1SplitterPanel p = shown[i];
					Rectangle area = r;
					if (i < shown.Count - 1)
					{
						bool horz = p.Dock == PanelDockStyle.Left || p.Dock == PanelDockStyle.Right;
						int avail = horz ? r.Width : r.Height;
						int sw = p.Resizable ? _splitterWidth : 1;
						p._avail = avail;
						if (p._size < 0) p._size = avail / (shown.Count - i);
						if (p._ratio < 0 && avail > 0 && !IsLoading) p._ratio = (double)p._size / avail;
						if (p.KeepRelativeSize && p._ratio >= 0) p._size = (int)Math.Round(p._ratio * avail);
						int ext = p.Collapsed ? _headerHeight : p._size;
						ext = Math.Max(0, Math.Min(ext, avail - sw));
						Rectangle sr;
						switch (p.Dock)
						{
							case PanelDockStyle.Left:
								area.Width = ext;
								sr = new Rectangle(area.Right, r.Y, sw, r.Height);
								r = Rectangle.FromLTRB(sr.Right, r.Y, r.Right, r.Bottom);
								break;
							case PanelDockStyle.Right:
								area = Rectangle.FromLTRB(r.Right - ext, r.Y, r.Right, r.Bottom);
								sr = new Rectangle(area.X - sw, r.Y, sw, r.Height);
								r = Rectangle.FromLTRB(r.X, r.Y, sr.X, r.Bottom);
								break;
							case PanelDockStyle.Top:
								area.Height = ext;
								sr = new Rectangle(r.X, area.Bottom, r.Width, sw);
								r = Rectangle.FromLTRB(r.X, sr.Bottom, r.Right, r.Bottom);
								break;
							default:
								area = Rectangle.FromLTRB(r.X, r.Bottom - ext, r.Right, r.Bottom);
								sr = new Rectangle(r.X, area.Y - sw, r.Width, sw);
								r = Rectangle.FromLTRB(r.X, r.Y, r.Right, sr.Y);
								break;
						}
						XSplitter splitter = horz ? (XSplitter)new XSplitterV(this, p, sr) : new XSplitterH(this, p, sr);
						splitter.HitTestable = p.Resizable && !p.Collapsed;
						_elements.Add(splitter);
					}
					LayoutPanel(p, area);
				}
			}
			finally
			{
				_layingOut = false;
			}
			Invalidate();
		}

		private void LayoutPanel(C1SplitterPanel p, Rectangle area)
		{
			int top = area.Y;
			if (_headerHeight > 0)
			{
				Rectangle hr = new Rectangle(area.X, area.Y, area.Width, Math.Min(_headerHeight, area.Height));
				_elements.Add(new XPanelHeader(this, p, hr));
				top = hr.Bottom + (_lineBelowHeader ? 1 : 0);
			}
			Rectangle body = Rectangle.FromLTRB(area.X, Math.Min(top, area.Bottom), area.Right, area.Bottom);
			body.Inflate(-p.BorderWidth, -p.BorderWidth);
			// a collapsed panel keeps its header only: its body gets no room
			if (p.Collapsed) body.Size = Size.Empty;
			p.Bounds = new Rectangle(body.X, body.Y, Math.Max(0, body.Width), Math.Max(0, body.Height));
		}

		/// <summary>
		/// A panel that leaves the container's controls leaves its panels too.
		/// </summary>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			C1SplitterPanel p = e.Control as C1SplitterPanel;
			if (p != null && _panels.Contains(p)) _panels.Remove(p);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			foreach (Element el in _elements)
			{
				XPanelHeader header = el as XPanelHeader;
				if (header != null)
				{
					DrawHeaderEventArgs a = new DrawHeaderEventArgs(e.Graphics, header.Bounds);
					if (DrawHeader != null) DrawHeader(header.Panel, a);
					if (!a.Finished) header.Paint(e.Graphics);
				}
				else
				{
					XSplitter splitter = (XSplitter)el;
					splitter.Paint(e.Graphics);
					if (DrawSplitter != null) DrawSplitter(splitter.Panel, new DrawSplitterEventArgs(e.Graphics, splitter.Bounds, splitter is XSplitterV));
				}
			}
			using (Pen pen = new Pen(_fixedLineColor))
			{
				foreach (C1SplitterPanel p in _panels)
				{
					if (!p._shown || p.Collapsed) continue;
					Rectangle b = p.Bounds;
					for (int i = 1; i <= p.BorderWidth; i++)
					{
						e.Graphics.DrawRectangle(pen, b.X - i, b.Y - i, b.Width + 2 * i - 1, b.Height + 2 * i - 1);
					}
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Element el = HitTest(e.Location);
			if (el is XSplitter)
			{
				_captured = (XSplitter)el;
				_captured.OnMouseDown(e);
			}
			else if (el is XPanelHeader)
			{
				el.OnMouseDown(e);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (_captured != null)
			{
				_captured.OnMouseMove(e);
				return;
			}
			Element el = HitTest(e.Location);
			Cursor = el is XSplitterH ? Cursors.HSplit : el is XSplitterV ? Cursors.VSplit : Cursors.Default;
			XPanelHeader header = el as XPanelHeader;
			string tip = header == null ? null : header.GetToolTip(e.Location);
			if (tip != _tip)
			{
				_tip = tip;
				if (_toolTip == null) _toolTip = new ToolTip();
				_toolTip.SetToolTip(this, tip);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (_captured != null)
			{
				_captured.OnMouseUp(e);
				_captured = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _toolTip != null)
			{
				_toolTip.Dispose();
				_toolTip = null;
			}
			base.Dispose(disposing);
		}

		#endregion
	}

	/// <summary>
	/// Applies the colors of a <see cref="VisualStyle"/> to a <see cref="C1SplitContainer"/>.
	/// </summary>
	public static class ScPreset
	{
		/// <summary>
		/// Sets the container's visual style and, unless it is Custom, the style's colors.
		/// </summary>
		public static void ApplyVisualStyle(C1SplitContainer sc, VisualStyle style)
		{
			sc._visualStyle = style;
			if (style == VisualStyle.VS2010)
			{
				sc.SplitterColor = Color.FromArgb(41, 57, 85);
				sc.FixedLineColor = Color.FromArgb(142, 155, 188);
				sc._headerBackColor = Color.FromArgb(77, 96, 130);
				sc._headerForeColor = Color.White;
			}
			sc.Invalidate();
		}
	}

	/// <summary>
	/// A splitter between two panels; dragging it sets the size of the panel it follows.
	/// </summary>
	public abstract class XSplitter : Element
	{
		private C1SplitContainer _sc;
		private C1SplitterPanel _panel;
		private bool _resizeMode;
		private int _start;
		private int _startSize;
		private Rectangle _startBounds;
		private SplitterWindow _window;

		internal XSplitter(C1SplitContainer sc, C1SplitterPanel panel, Rectangle bounds)
		{
			_sc = sc;
			_panel = panel;
			Bounds = bounds;
		}

		/// <summary>
		/// Gets the panel the splitter resizes.
		/// </summary>
		public C1SplitterPanel Panel
		{
			get { return _panel; }
		}

		/// <summary>
		/// Gets whether the splitter is being dragged.
		/// </summary>
		public bool ResizeMode
		{
			get { return _resizeMode; }
		}

		/// <summary>The coordinate along which the splitter moves.</summary>
		internal abstract int Coordinate(Point p);

		/// <summary>
		/// Starts a drag of a resizable panel's splitter; unless the panel resizes while dragging, a translucent
		/// bar shows where the splitter goes.
		/// </summary>
		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left || !_panel.Resizable || _panel.Collapsed) return;
			_resizeMode = true;
			_start = Coordinate(e.Location);
			_startSize = _panel._size;
			_startBounds = Bounds;
			if (!_panel.ResizeWhileDragging)
			{
				_window = new SplitterWindow(_sc.SplitterColor, 0.5);
				_window.Bounds = _sc.RectangleToScreen(Bounds);
				_window.Visible = true;
			}
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!_resizeMode) return;
			if (_window != null)
			{
				Rectangle r = _startBounds;
				int delta = NewSize(e) - _startSize;
				if (_panel.Dock == PanelDockStyle.Right || _panel.Dock == PanelDockStyle.Bottom) delta = -delta;
				if (this is XSplitterV) r.X += delta; else r.Y += delta;
				_window.Bounds = _sc.RectangleToScreen(r);
			}
			else
			{
				_sc.SetPanelSize(_panel, NewSize(e));
			}
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (!_resizeMode) return;
			_resizeMode = false;
			if (_window != null)
			{
				_window.Dispose();
				_window = null;
			}
			_sc.SetPanelSize(_panel, NewSize(e));
		}

		/// <summary>
		/// The panel's size for the mouse position: it grows towards the splitter's move for left and top panels
		/// and against it for right and bottom ones; it stays within the available extent.
		/// </summary>
		private int NewSize(MouseEventArgs e)
		{
			int delta = Coordinate(e.Location) - _start;
			if (_panel.Dock == PanelDockStyle.Right || _panel.Dock == PanelDockStyle.Bottom) delta = -delta;
			return Math.Max(0, Math.Min(_startSize + delta, _panel._avail - _sc.SplitterWidth));
		}

		internal void Paint(Graphics g)
		{
			using (Brush brush = new SolidBrush(HitTestable || _panel.Collapsed ? _sc.SplitterColor : _sc.FixedLineColor))
			{
				g.FillRectangle(brush, Bounds);
			}
		}
	}

	/// <summary>
	/// A horizontal splitter, below a top panel or above a bottom one.
	/// </summary>
	public class XSplitterH : XSplitter
	{
		internal XSplitterH(C1SplitContainer sc, C1SplitterPanel panel, Rectangle bounds) : base(sc, panel, bounds) { }

		internal override int Coordinate(Point p)
		{
			return p.Y;
		}
	}

	/// <summary>
	/// A vertical splitter, right of a left panel or left of a right one.
	/// </summary>
	public class XSplitterV : XSplitter
	{
		internal XSplitterV(C1SplitContainer sc, C1SplitterPanel panel, Rectangle bounds) : base(sc, panel, bounds) { }

		internal override int Coordinate(Point p)
		{
			return p.X;
		}
	}

	/// <summary>
	/// The header of a panel: its text, and the buttons that close and collapse or expand it.
	/// </summary>
	public class XPanelHeader : Element
	{
		private C1SplitContainer _sc;
		private C1SplitterPanel _panel;

		internal XPanelHeader(C1SplitContainer sc, C1SplitterPanel panel, Rectangle bounds)
		{
			_sc = sc;
			_panel = panel;
			Bounds = bounds;
			HitTestable = true;
		}

		/// <summary>
		/// Gets the panel the header belongs to.
		/// </summary>
		public C1SplitterPanel Panel
		{
			get { return _panel; }
		}

		/// <summary>
		/// The close button at the right end, or an empty rectangle; a header too narrow for both buttons (a collapsed
		/// left or right panel) keeps the collapse button only.
		/// </summary>
		private Rectangle CloseButton
		{
			get
			{
				if (!_panel.ShowCloseButton || Bounds.Width < (_panel.Collapsible ? 2 : 1) * Bounds.Height) return Rectangle.Empty;
				return new Rectangle(Bounds.Right - Bounds.Height, Bounds.Y, Bounds.Height, Bounds.Height);
			}
		}

		/// <summary>The collapse button, left of the close button, or an empty rectangle.</summary>
		private Rectangle CollapseButton
		{
			get
			{
				if (!_panel.Collapsible) return Rectangle.Empty;
				int right = CloseButton.IsEmpty ? Bounds.Right : CloseButton.X;
				return new Rectangle(right - Bounds.Height, Bounds.Y, Bounds.Height, Bounds.Height);
			}
		}

		/// <summary>
		/// A click on the close button hides the panel; one on the collapse button collapses or expands it.
		/// </summary>
		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left) return;
			if (CloseButton.Contains(e.Location))
			{
				_panel.Visible = false;
			}
			else if (CollapseButton.Contains(e.Location))
			{
				_panel.Collapsed = !_panel.Collapsed;
			}
		}

		internal string GetToolTip(Point p)
		{
			if (CloseButton.Contains(p)) return Strings.CloseButtonToolTip;
			if (CollapseButton.Contains(p)) return string.Format(_panel.Collapsed ? Strings.Expand : Strings.Minimize, _panel.Text);
			return null;
		}

		internal void Paint(Graphics g)
		{
			Rectangle r = Bounds;
			using (Brush back = new SolidBrush(_sc._headerBackColor))
			using (Pen pen = new Pen(_sc._headerForeColor))
			{
				g.FillRectangle(back, r);
				Rectangle text = r;
				if (!CollapseButton.IsEmpty) text.Width = CollapseButton.X - r.X;
				else if (!CloseButton.IsEmpty) text.Width = CloseButton.X - r.X;
				TextFormatFlags align = _panel.HeaderTextAlign == PanelTextAlign.Center ? TextFormatFlags.HorizontalCenter
					: _panel.HeaderTextAlign == PanelTextAlign.Right ? TextFormatFlags.Right : TextFormatFlags.Left;
				TextRenderer.DrawText(g, _panel.Text, _sc.Font, text, _sc._headerForeColor, align | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
				int m = r.Height / 3;
				Rectangle b = CloseButton;
				if (!b.IsEmpty)
				{
					b.Inflate(-m, -m);
					g.DrawLine(pen, b.Left, b.Top, b.Right, b.Bottom);
					g.DrawLine(pen, b.Left, b.Bottom, b.Right, b.Top);
				}
				b = CollapseButton;
				if (!b.IsEmpty)
				{
					b.Inflate(-m, -m);
					g.DrawLine(pen, b.Left, b.Y + b.Height / 2, b.Right, b.Y + b.Height / 2);
					if (_panel.Collapsed) g.DrawLine(pen, b.X + b.Width / 2, b.Top, b.X + b.Width / 2, b.Bottom);
				}
			}
			if (_sc.LineBelowHeader)
			{
				using (Pen line = new Pen(_sc.FixedLineColor))
				{
					g.DrawLine(line, r.Left, r.Bottom, r.Right - 1, r.Bottom);
				}
			}
		}
	}
}
