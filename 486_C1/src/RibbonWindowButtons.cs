/*
 * Provides minimize, restore and close buttons as child elements of a ribbon element, styles each
 * one by its state and forwards their clicks to the ribbon's form host. AddWindowButtons rebuilds
 * the child list from the form's ControlBox, MinimizeBox and MaximizeBox flags. ApplyStyleSet
 * sizes the buttons and assigns their styles, and UpdateStyle picks the glyph, glyph color and
 * background for each button as its style is evaluated. When the glyph set yields no colored
 * image, the nested button draws its own path icon instead. The nested button tracks a left press
 * so that a click fires only if the mouse is released over it.
 */
using C1.Framework;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

internal class RibbonWindowButtons : XRibbonElement
{
	internal RibbonWindowButtons(IRibbonItem ribbonItem) : base(ribbonItem)
	{
		this.minimizeButton = new RibbonWindowButtons.WindowButton2(ButtonKind.Minimize);
		this.minimizeButton.Click += this.OnMinimizeClick;
		this.minimizeButton.ToolTipText = Strings.WindowButtons.MinimizeWindow;
		this.restoreButton = new RibbonWindowButtons.WindowButton2(ButtonKind.Restore);
		this.restoreButton.Click += this.OnRestoreClick;
		this.restoreButton.ToolTipText = Strings.WindowButtons.RestoreWindow;
		this.closeButton = new RibbonWindowButtons.WindowButton2(ButtonKind.Close);
		this.closeButton.Click += this.OnCloseClick;
		this.closeButton.ToolTipText = Strings.WindowButtons.Close;
	}

	internal override void Dispose()
	{
		this.ResetButtonImages();
		base.Dispose();
	}

	public override bool IsDraggable
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// The list is cleared first, so repeated calls never duplicate buttons. With ControlBox off no
	/// buttons remain; otherwise close is always added, and minimize and restore depend on their
	/// own flags.
	/// </summary>
	internal void AddWindowButtons(Form form)
	{
		((ArrayList)base.Children).Clear();
		if (form.ControlBox)
		{
			if (form.MinimizeBox)
			{
				((ArrayList)base.Children).Add(this.minimizeButton);
			}
			if (form.MaximizeBox)
			{
				((ArrayList)base.Children).Add(this.restoreButton);
			}
			((ArrayList)base.Children).Add(this.closeButton);
		}
	}

	internal void ClearChildren()
	{
		((ArrayList)base.Children).Clear();
	}

	/// <summary>
	/// The glyph is chosen by button identity, so any other element gets StyleGlyph.None. Pressed
	/// takes precedence over hot, the form's active state matters only in the hot case, and the
	/// idle case sets no back brush. It always returns true.
	/// </summary>
	protected override bool UpdateStyle(DynamicStyle dynamicStyle, Element element)
	{
		StyleGlyph glyph = StyleGlyph.None;
		if (element == this.closeButton)
		{
			glyph = StyleGlyph.CloseButton;
		}
		else if (element == this.minimizeButton)
		{
			glyph = StyleGlyph.MinimizeButton;
		}
		else if (element == this.restoreButton)
		{
			glyph = StyleGlyph.RestoreButton;
		}
		RibbonStyle ribbonStyle = ((XStyleSet)dynamicStyle.Owner).RibbonStyle;
		StyleColorSet colorSet = ribbonStyle.ColorSet;
		Color color;
		if (element.IsPressed)
		{
			if (element == this.closeButton)
			{
				color = colorSet[StyleColor.FormPressedCloseButton];
				dynamicStyle.BackBrushProvider = ribbonStyle.BrushSet.GetBrushProvider(StyleBrush.FormPressedCloseButton);
			}
			else
			{
				color = colorSet[StyleColor.FormPressedGlyph];
				dynamicStyle.BackBrushProvider = ribbonStyle.BrushSet.GetBrushProvider(StyleBrush.FormPressedButton);
			}
		}
		else if (element.IsHot)
		{
			if (element == this.closeButton)
			{
				color = colorSet[this.IsFormActive ? StyleColor.FormHotCloseButton : StyleColor.FormInactiveHotCloseButton];
				dynamicStyle.BackBrushProvider = ribbonStyle.BrushSet.GetBrushProvider(this.IsFormActive ? StyleBrush.FormHotCloseButton : StyleBrush.FormInactiveHotCloseButton);
			}
			else
			{
				color = colorSet[this.IsFormActive ? StyleColor.FormHotGlyph : StyleColor.FormInactiveHotGlyph];
				dynamicStyle.BackBrushProvider = ribbonStyle.BrushSet.GetBrushProvider(this.IsFormActive ? StyleBrush.FormHotButton : StyleBrush.FormInactiveHotButton);
			}
		}
		else
		{
			RibbonAppearance appearance = ((C1Ribbon)base.RibbonItem).Appearance;
			color = colorSet[appearance.UseContrastGlyph ? StyleColor.FormContrastGlyph : StyleColor.FormGlyph];
		}
		// When the glyph set returns no image, the button renders its own icon in the same glyph
		// and color. A null result from that leaves BackImage null.
		dynamicStyle.BackImage = ribbonStyle.GlyphSet.GetColored(glyph, color, dynamicStyle.RightToLeft);
		if (dynamicStyle.BackImage == null)
		{
			RibbonWindowButtons.WindowButton2 button = element as RibbonWindowButtons.WindowButton2;
			if (button != null)
			{
				button.UpdateIcon(glyph, ribbonStyle, color);
				Image image = button.GetImage();
				if (image != null)
				{
					dynamicStyle.BackImage = image;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Clears the images on all three buttons; it runs both on dispose and before a new style set
	/// is applied.
	/// </summary>
	private void ResetButtonImages()
	{
		this.minimizeButton.Image = null;
		this.restoreButton.Image = null;
		this.closeButton.Image = null;
	}

	internal override void ApplyStyleSet(XStyleSet styleSet)
	{
		this.ResetButtonImages();
		RibbonStyle ribbonStyle = styleSet.RibbonStyle;
		// The height comes from the tab area height, and the button size comes from MDI child
		// button width by small item height, both scaled from logical to device units.
		base.Height = ((ISupportDpi)base.RibbonItem).LogicalToDeviceUnits(ribbonStyle.ConstSet[StyleConst.TabAreaHeight]);
		base.Style = styleSet[XRibbonStyles.ChildButtonArea];
		Size size = ((ISupportDpi)base.RibbonItem).LogicalToDeviceUnits(new Size(ribbonStyle.ConstSet[StyleConst.MdiChildButtonWidth], ribbonStyle.ConstSet[StyleConst.SmallItemHeight]));
		this.minimizeButton.Size = size;
		this.minimizeButton.Style = styleSet[XFormAreaStyles.WindowButton];
		this.restoreButton.Size = size;
		this.restoreButton.Style = styleSet[XFormAreaStyles.WindowButton];
		this.closeButton.Size = size;
		this.closeButton.Style = styleSet[XFormAreaStyles.WindowButton];
	}

	private void OnMinimizeClick(object sender, EventArgs e)
	{
		// When the ribbon has no form host, the click does nothing.
		IRibbonFormHost host = ((C1Ribbon)base.RibbonItem.RibbonControl).FormHost;
		if (host != null)
		{
			host.RibbonForm_Minimize();
		}
	}

	private void OnRestoreClick(object sender, EventArgs e)
	{
		IRibbonFormHost host = ((C1Ribbon)base.RibbonItem.RibbonControl).FormHost;
		if (host != null)
		{
			// The restore button maps to the host's maximize action.
			host.RibbonForm_Maximize();
		}
	}

	private void OnCloseClick(object sender, EventArgs e)
	{
		IRibbonFormHost host = ((C1Ribbon)base.RibbonItem.RibbonControl).FormHost;
		if (host != null)
		{
			host.RibbonForm_Close();
		}
	}

	private C1.Framework.ButtonElement minimizeButton;

	private C1.Framework.ButtonElement restoreButton;

	private C1.Framework.ButtonElement closeButton;

	private class WindowButton2 : ButtonElement
	{
		internal WindowButton2(ButtonKind kind) : base(null, (object[])null)
		{
			this.kind = kind;
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (this.isTracking)
			{
				// While a left press is tracked, hot and pressed both follow the pointer, so
				// leaving the button shows it released and re-entering shows it pressed again.
				base.IsHot = base.IsPressed = RibbonUtil.IsMouseOver(this);
			}
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			// A press is handled only when the button is enabled and hot. Other mouse buttons
			// still reach the base handler but do not start tracking.
			if (this.IsEnabled && base.IsHot)
			{
				if (e.Button == MouseButtons.Left)
				{
					this.isTracking = true;
				}
				base.OnMouseDown(e);
			}
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			// Click fires only when a tracked left press is released while the button is still
			// pressed and under the pointer.
			if (this.IsEnabled && base.IsPressed && e.Button == MouseButtons.Left && this.isTracking && RibbonUtil.IsMouseOver(this))
			{
				base.OnClick();
			}
			if (e.Button == MouseButtons.Left)
			{
				this.isTracking = false;
			}
		}

		public override void OnMouseLostCapture(MouseEventArgs e)
		{
			// Losing capture cancels tracking, so a later release cannot raise a click.
			this.isTracking = false;
		}

		public void UpdateIcon(StyleGlyph glyph, RibbonStyle ribbonStyle, Color color)
		{
			// The icon and renderer are rebuilt only when the glyph changes, and the old renderer
			// is disposed first. Color, device DPI and right-to-left are refreshed on every call.
			if (this.glyph != glyph)
			{
				this.glyph = glyph;
				this.pathIcon = ribbonStyle.GlyphSet.CreateIcon(glyph);
				if (this.iconRenderer != null)
				{
					this.iconRenderer.Dispose();
				}
				this.iconRenderer = new PathIconRenderer(this.pathIcon, 0x060);
			}
			this.iconRenderer.Color = color;
			this.iconRenderer.DeviceDpi = base.HostView.DeviceDpi;
			this.iconRenderer.RightToLeft = base.RightToLeft;
		}

		public Image GetImage()
		{
			// Returns null until UpdateIcon has created a renderer.
			if (this.iconRenderer != null)
			{
				return this.iconRenderer.GetImage();
			}
			return null;
		}

		private ButtonKind kind;

		private bool isTracking;

		private C1PathIcon pathIcon;

		private PathIconRenderer iconRenderer;

		private StyleGlyph glyph;
	}
}
