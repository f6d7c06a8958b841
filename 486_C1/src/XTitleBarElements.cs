/*
 * Builds the title bar of a ribbon-hosted form from two elements: a strip of help, minimize,
 * maximize/restore and close buttons, and a caption element that lays out a title panel, the
 * contextual tab group headers and a right area, and draws the window title. The host passes
 * visibility and enabled flags through SetButtonStates and the window state through
 * SetWindowState. ApplyStyle then sizes and shows the buttons, and UpdateStyle picks each button's
 * glyph and colors from its pressed, hot or normal state. Non-client mouse messages for the
 * maximize button come in through the HandleNc* methods, which hit-test in screen coordinates,
 * drive the button's hover, press and click cycle, and return true when they consume the message.
 * A button click clears the button's state and forwards the action to the form host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using C1.Framework;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;

using C1.Util.Win;
using C1.Util.Drawing;

// ----------------------------------------------------------------------
internal class WindowButtonsElement : XRibbonElement
{
	// value returned for the maximize button area.
	private const int HTMAXBUTTON = 9;

	// flags.
	private bool m_showHelp;
	/// <summary>
	/// The show and enable flags are written only by SetButtonStates. ApplyStyle reads the show
	/// flags to hide or size each button and the enable flags to set Enabled. UpdateStyle uses the
	/// enable flags to choose between normal and disabled glyph colors.
	/// </summary>
	private bool m_showMinimize;
	private bool m_enableMinimize;
	private bool m_showMaximize;
	private bool m_enableMaximize;
	private bool m_showClose;
	private bool m_enableClose;

	// state.
	private bool m_formMinimized;
	/// <summary>
	/// SetWindowState writes both flags from the form's window state, so at most one of them is
	/// true. A set flag swaps the minimize or maximize glyph for the restore glyph and switches the
	/// button's tooltip to the restore text.
	/// </summary>
	private bool m_formMaximized;

	// styles.
	private bool m_fileStyleHelpButton;
	/// <summary>
	/// Each flag is cleared in _CheckButtons, at the start of ApplyStyle, after that button's style
	/// images and the button itself have been disposed.
	/// </summary>
	private bool m_fileStyleMinimizeButton;
	private bool m_fileStyleMaximizeButton;
	private bool m_fileStyleCloseButton;

	// ------------------------------------------------------------------
	internal WindowButtonsElement(IRibbonItem item)
	: base(item)
	{
		// The four buttons are added in a fixed order: help, minimize, maximize, close. The
		// HelpButton through CloseButton properties read Children by index 0 to 3, so this order
		// must be kept.
		C1.Framework.ButtonElement button;

		// help button.
		button = new WindowButton2(ButtonKind.Help);
		// Help and close get fixed tooltips here. The minimize and maximize tooltips depend on the
		// window state, so ApplyStyle sets them.
		button.ToolTipText = Strings.WindowButtons.Help;
		button.Click += new EventHandler(_OnHelpButton_Click);
		this.Children.Add(button);

		// minimize button.
		button = new WindowButton2(ButtonKind.Minimize);
		button.Click += new EventHandler(_OnMinimizeButton_Click);
		this.Children.Add(button);

		// maximize button.
		button = new WindowButton2(ButtonKind.Maximize);
		// One button serves both maximize and restore, so its click always goes to the host's
		// OnRestoreButton. UpdateStyle only swaps its glyph to match the state.
		button.Click += new EventHandler(_OnRestoreButton_Click);
		this.Children.Add(button);

		// close button.
		button = new WindowButton2(ButtonKind.Close);
		button.ToolTipText = Strings.WindowButtons.Close;
		button.Click += new EventHandler(_OnCloseButton_Click);
		this.Children.Add(button);
	}

	// --------------------------------------------------------------------
	#region IElement Members

	public override bool IsDraggable
	{
		get { return false; }
	}

	#endregion

	// --------------------------------------------------------------------
	#region Children

	internal ButtonElement HelpButton
	{
		// Each cast assumes the child at this index is the button the constructor added there.
		// Inserting or reordering children would make these properties return the wrong element or
		// fail the cast.
		get { return (ButtonElement)this.Children[0]; }
	}

	internal ButtonElement MinimizeButton
	{
		get { return (ButtonElement)this.Children[1]; }
	}

	internal ButtonElement MaximizeButton
	{
		get { return (ButtonElement)this.Children[2]; }
	}

	internal ButtonElement CloseButton
	{
		get { return (ButtonElement)this.Children[3]; }
	}

	#endregion

	// --------------------------------------------------------------------
	internal void SetButtonStates(bool showHelp, bool showMinimize, bool enableMinimize, bool showMaximize,
		bool enableMaximize, bool showClose, bool enableClose)
	{
		// This only stores the flags. Nothing changes on screen until ApplyStyle and UpdateStyle
		// run again.
		m_showHelp = showHelp;
		m_showMinimize = showMinimize;
		m_enableMinimize = enableMinimize;
		m_showMaximize = showMaximize;
		m_enableMaximize = enableMaximize;
		m_showClose = showClose;
		m_enableClose = enableClose;
	}

	// --------------------------------------------------------------------
	internal void SetWindowState(FormWindowState formWindowState) 
	{
		// Normal leaves both flags false, so the plain minimize and maximize glyphs show.
		// Maximized sets only m_formMaximized, which gives the maximize button the restore glyph
		// and the RestoreDown tooltip.
		m_formMinimized = (formWindowState == FormWindowState.Minimized);
		m_formMaximized = (formWindowState == FormWindowState.Maximized);
	}

	// --------------------------------------------------------------------
	internal bool HandleNcLButtonDown(ref Message m)
	{
		// The lParam of a non-client mouse message holds screen coordinates, which is why _IsHot
		// converts the button bounds to the screen before comparing.
		int x = Win32.GET_X_LPARAM(m.LParam);
		int y = Win32.GET_Y_LPARAM(m.LParam);
		// Only the maximize button is driven from non-client messages here. The message is
		// declined unless that button is visible, enabled and under the pointer.
		ButtonElement button = this.MaximizeButton;
		XView ctl = (XView)this.HostControl;

		// check the button is hot.
		if (!button.Visible || !button.Enabled || !_IsHot(button, x, y))
			return false;

		// press the button with the left mouse button.
		MouseEventArgs e = new MouseEventArgs(
			MouseButtons.Left, 1, x, y, 1);

		// check the window has the focus.
		if (!ctl.ContainsFocus)
		{
			// get the state of the left button.
			bool inited = false;
			// The left button's state is sampled before taking focus so that a press released
			// while focus moves can be detected afterwards.
			if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
				inited = true;

			this.Focus();

			// check the left button was released meanwhile.
			if (inited && (Control.MouseButtons & MouseButtons.Left) != MouseButtons.Left)
			{
				// The button was released while focus moved, so the message is reported handled
				// without pressing or capturing the button.
				m.Result = System.IntPtr.Zero;
				return true;
			}
		}

		// store the captured element.
		ctl.CapturedElement = button;
		// CapturedElement is read again after Focus, and the mouse-down is sent through it only if
		// it is still set.
		ctl.Focus(button);

		// check the button is captured.
		if (ctl.CapturedElement != null)
		{
			ctl.CapturedElement.OnMouseDown(e);

			// refresh the control.
			if (button.IsDirty)
				this.Invalidate();
		}

		// notify that the button is pressed.
		button.OnMouseDown(e);
		
		// Returning true tells the caller this element handled the message, with Result set to
		// zero.
		m.Result = System.IntPtr.Zero;
		return true;
	}

	// --------------------------------------------------------------------
	internal bool HandleNcLButtonUp(ref Message m)
	{
		// A release counts only over the visible, enabled button. Otherwise false leaves the
		// message to the caller.
		int x = Win32.GET_X_LPARAM(m.LParam);
		int y = Win32.GET_Y_LPARAM(m.LParam);
		ButtonElement button = this.MaximizeButton;

		// check the button is hot.
		if (!button.Visible || !button.Enabled || !_IsHot(button, x, y))
			return false;

		// release the button with the left mouse button.
		button.OnMouseUp(new MouseEventArgs(
			MouseButtons.Left, 1, x, y, 1));

		// refresh the control.
		if (button.IsDirty)
			this.Invalidate();

		// release the captured element.
		XView ctl = (XView)this.HostControl;
		// Capture is cleared only after OnMouseUp has had a chance to raise Click. CheckHover then
		// recomputes which element lies under the pointer.
		ctl.CapturedElement = null;
		ctl.CheckHover();

		m.Result = System.IntPtr.Zero;
		return true;
	}

	// --------------------------------------------------------------------
	internal bool HandleNcMouseMove(ref Message m)
	{
		int x = Win32.GET_X_LPARAM(m.LParam);
		int y = Win32.GET_Y_LPARAM(m.LParam);
		ButtonElement button = this.MaximizeButton;
		// Unlike the button-down and button-up handlers, this one accepts a host that is not an
		// XView and simply declines the message.
		XView ctl = this.HostControl as XView;
		if (ctl == null) return false;

		// check the button is hot.
		if (!button.Visible || !_IsHot(button, x, y))
		{
			// Off the button, the host re-evaluates hover so the button can drop its hot look, and
			// false lets default handling continue.
			ctl.CheckHover();
			return false;
		}

		// notify that the button is entered.
		if (!button.IsHot)
			button.OnMouseEnter(EventArgs.Empty);
        
		// notify that the button is moved.
		button.OnMouseMove(new MouseEventArgs(
			MouseButtons.None, 0, x, y, 0));

		// refresh the control.
		if (button.IsDirty)
			this.Invalidate();

		// check no element is hovered.
		if (ctl.HoveredElement == null)
		{
			// When nothing in the host is hovered, the ribbon's ClosePrompt is called, or
			// ResetHover for other hosts that implement HoverHost.HoverHandler. Hover-driven UI is
			// therefore reset while the pointer rests on the maximize button.
			C1Ribbon host = ctl as C1Ribbon;
			if(host != null)
			{
				host.ClosePrompt();
			}
			else
			{
				HoverHost.HoverHandler handler = ctl as HoverHost.HoverHandler;
				if(handler != null)
				{
					handler.ResetHover();
				}
			}
		}
		// update the hover element.
		ctl.CheckHover();

		m.Result = System.IntPtr.Zero;
		return true;
	}

	// --------------------------------------------------------------------
	internal bool HandleNcHitTest(ref Message m)
	{
		int x = Win32.GET_X_LPARAM(m.LParam);
		int y = Win32.GET_Y_LPARAM(m.LParam);

		// check the mouse is on the button.
		ButtonElement button = this.MaximizeButton;
		// Only Visible is checked here, not Enabled, so a visible disabled button still reports
		// the maximize-button hit code.
		if (button.Visible && _IsHot(button, x, y))
		{
			// The button is repainted so that its hot appearance follows the pointer.
			button.Invalidate();

			// indicate the mouse is on the maximize button.
			m.Result = new IntPtr(HTMAXBUTTON);
			return true;
		}

		// notify that the mouse is left.
		if (button.IsHot) 
		{
			// When the pointer is off the button, a hot button gets OnMouseLeave and a pressed one
			// also gets OnMouseLeaveHover. The caller then computes the hit-test result itself.
			button.OnMouseLeave(EventArgs.Empty);
		}
		if (button.IsPressed)
		{
			button.OnMouseLeaveHover(EventArgs.Empty);
		}

		return false;
	}

	// --------------------------------------------------------------------
	private bool _IsHot(Element element, int screenX, int screenY)
	{
		// convert the element bounds to screen.
		C1Ribbon ribbon = (C1Ribbon)RibbonItem.RibbonControl;
		// GetBounds gives the rectangle in ribbon client coordinates. It is trimmed by one pixel
		// at the top and one at the bottom before conversion to the screen. For example, Y=0 and
		// Height=30 become Y=1 and Height=28, so the outermost rows of the button are not counted
		// as hot.
		Rectangle bounds = ribbon.GetBounds(element);
		bounds.Y += 1;
		bounds.Height -= 2;
		return ribbon.RectangleToScreen(bounds).Contains(screenX, screenY);
	}

	// --------------------------------------------------------------------
	public override void RenderChildren(Graphics g, Rectangle clientRect)
	{
		// create a local ribbon instance.
		C1Ribbon ribbon = (C1Ribbon)RibbonItem.RibbonControl;

		// check the control is enabled.
		if (ribbon.Enabled)
		{
			// The buttons draw normally only while the ribbon is enabled.
			base.RenderChildren(g, clientRect);
			return;
		}

		// check any button is visible.
		if (m_showHelp ||
			m_showMaximize ||
			m_showMinimize ||
			m_showClose)
		{
			// When the ribbon is disabled, the buttons are not drawn. If any button is meant to be
			// visible, the form host paints its snapshot at the ribbon's position instead, and
			// without a form host nothing is drawn.
			IRibbonFormHost formHost = ribbon.FormHost;
			if(formHost != null)
			{
				// draw the title back.
				formHost.RenderSnapshot(g, ribbon.Left, ribbon.Top);
			}
			
		}
	}

	// --------------------------------------------------------------------
	protected override bool UpdateStyle(DynamicStyle style, Element element)
	{
		// get the glyph color.
		XStyleSet styleSet = (XStyleSet)style.Owner;
		RibbonStyle ribbonStyle = styleSet.RibbonStyle;
		StyleColorSet colorSet = ribbonStyle.ColorSet;
		StyleGlyph glyph = StyleGlyph.None;
		bool enabled = true;
		// The switch sets the glyph and the enabled flag used for normal-state colors. Help keeps
		// enabled = true because it has no enable flag.
		WindowButton2 customButton = element as WindowButton2;
		ButtonKind mode = customButton.ButtonKind;

		switch (mode)
		{
			case ButtonKind.Help:
			{
				// help button.
				glyph = StyleGlyph.HelpButton;
				break;
			}
			case ButtonKind.Close:
			{
				// close button.
				glyph = StyleGlyph.CloseButton;
				enabled = m_enableClose;
				break;
			}
			case ButtonKind.Minimize:
			{
				// minimize button.
				glyph = m_formMinimized ? StyleGlyph.RestoreButton : StyleGlyph.MinimizeButton;
				enabled = m_enableMinimize;
				break;
			}
			case ButtonKind.Maximize:
			{
				// maximize button.
				glyph = m_formMaximized ? StyleGlyph.RestoreButton : StyleGlyph.MaximizeButton;
				enabled = m_enableMaximize;
				break;
			}
		}

		// select the colors by the button state.
		Color glyphColor;
		// State is checked in priority order: pressed, then hot, then normal. Close uses its own
		// pressed and hot brushes wherever it sits. Other buttons use the app-menu colors inside a
		// form container or backstage pane and the plain form colors elsewhere.
		if (element.IsPressed)
		{
			if (IsInFormContainer || IsInBackstagePane)
			{
				if (mode == ButtonKind.Close)
				{
					glyphColor =  colorSet[StyleColor.FormPressedCloseButton];
					// Fill button background
					style.BackBrushProvider = ribbonStyle.BrushSet.GetBrush(
							StyleBrush.FormPressedCloseButton);
				}
				else
				{
					glyphColor =  colorSet[StyleColor.FormAppMenuPressedGlyph];
					// Fill button background
					style.BackBrushProvider = ribbonStyle.BrushSet.GetBrush(
							StyleBrush.FormAppMenuPressedButton);
				}
			}
			else
			{
				if (mode == ButtonKind.Close)
				{
					glyphColor =  colorSet[StyleColor.FormPressedCloseButton];
					// Fill button background
					style.BackBrushProvider = ribbonStyle.BrushSet.GetBrush(
							StyleBrush.FormPressedCloseButton);
				}
				else
				{
					glyphColor =  colorSet[StyleColor.FormPressedGlyph];
					// Fill button background
					style.BackBrushProvider = ribbonStyle.BrushSet.GetBrush(
							StyleBrush.FormPressedButton);
				}
			}
		}
		else if (element.IsHot)
		{
			if (IsInFormContainer || IsInBackstagePane)
			{
				if (mode == ButtonKind.Close)
				{
					// Hot colors also depend on IsFormZoomed, so the hot close button looks
					// different when the form is zoomed.
					glyphColor = colorSet[IsFormZoomed ? StyleColor.FormZoomedCloseHotGlyph : StyleColor.FormCloseHotGlyph];
                    // Fill button background
					style.BackBrushProvider = ribbonStyle.BrushSet.GetBrush(IsFormZoomed ? StyleBrush.FormZoomedCloseHotButton : StyleBrush.FormCloseHotButton);
				}
				else
				{
					glyphColor = colorSet[StyleColor.FormAppMenuHotGlyph];
					// Fill button background
					style.BackBrushProvider = ribbonStyle.BrushSet.GetBrush(
							StyleBrush.FormAppMenuHotButton);
				}
			}
			else
			{
				if (mode == ButtonKind.Close)
				{
					glyphColor = colorSet[IsFormZoomed ? StyleColor.FormZoomedCloseHotGlyph : StyleColor.FormCloseHotGlyph];
                    // Fill button background
					style.BackBrushProvider = ribbonStyle.BrushSet.GetBrush(IsFormZoomed ? StyleBrush.FormZoomedCloseHotButton : StyleBrush.FormCloseHotButton);
				}
				else
				{
					glyphColor = colorSet[
						IsFormZoomed ? StyleColor.FormZoomedHotGlyph : StyleColor.FormHotGlyph];
					// Fill button background
					style.BackBrushProvider = ribbonStyle.BrushSet.GetBrush(IsFormZoomed ?  StyleBrush.FormZoomedHotButton:StyleBrush.FormHotButton);
				}

			}
		}
		else
		{
            // Only the normal state separates enabled from disabled. Among enabled buttons, a dark
            // appearance picks the active glyph color and a light one the normal color. For
            // example, a disabled maximize button inside a form container gets
            // FormAppMenuDisabledGlyph.
            RibbonAppearance appearance = ((C1Ribbon)RibbonItem.RibbonControl).Appearance;
			if (IsInFormContainer || IsInBackstagePane)
			{
				glyphColor = colorSet[(enabled ? (appearance.IsDark ? StyleColor.FormAppMenuActiveGlyph : StyleColor.FormAppMenuNormalGlyph) : StyleColor.FormAppMenuDisabledGlyph)];
			}
			else
			{
				glyphColor = colorSet[(enabled ? (appearance.IsDark ? StyleColor.FormActiveGlyph : StyleColor.FormNormalGlyph) : StyleColor.FormDisabledGlyph)];
			}
		}

		// GlyphSet.GetColored is tried first. If it returns null, the button renders its own path
		// icon in the chosen color through UpdateIcon and GetImage, and that image is used only
		// when it is not null.
		style.BackImage = ribbonStyle.GlyphSet.GetColored(glyph, glyphColor, style.RightToLeft);
		// return cached image, if any:
		if (style.BackImage == null)
		{
			// prepare image:
			customButton.UpdateIcon(glyph, ribbonStyle, glyphColor);
			Image img = customButton.GetImage();
			if(img != null)
			{
				style.BackImage = img;
			}
			
		}
		// The top border pushes the glyph down by FormButtonOffsetY. ApplyStyle adds the same
		// offset to the button height, so the visible glyph area keeps FormButtonHeight.
		style.Border = RibbonItem.LogicalToDeviceUnits(0,
			ribbonStyle.ConstSet[StyleConst.FormButtonOffsetY],
			0, 0);

		// buttons have back image and colors, ignore forecolor, 
		// font and backcolor(?) attribute.
		return true;
	}

	// --------------------------------------------------------------------
	internal override void ApplyStyle(XStyleSet styles)
	{
		// check the buttons.
		_CheckButtons();

		// style set.
		RibbonStyle ribbonStyle = styles.RibbonStyle;

		// update control size.
		this.Height = RibbonItem.LogicalToDeviceUnits(ribbonStyle.ConstSet[StyleConst.FormTitleHeight]);
	   
		// update button style. (offset buttons from the top)
		this.Style = styles[XFormAreaStyles.WindowButtonArea];

		// update button size and style.
		Size size = RibbonItem.LogicalToDeviceUnits(
			new Size(
				ribbonStyle.ConstSet[StyleConst.FormButtonWidth],
				ribbonStyle.ConstSet[StyleConst.FormButtonOffsetY] + 
				ribbonStyle.ConstSet[StyleConst.FormButtonHeight]));

		// help button.
		ButtonElement button = this.HelpButton;
		// A hidden button keeps its previous size and style. Only shown buttons are resized and
		// restyled.
		if (!m_showHelp)
			button.Visible = false;
		else
		{
			button.Size = size;
			button.Style = styles[XFormAreaStyles.WindowButton];
			button.Visible = true;
		}

		// minimize button.
		button = this.MinimizeButton;
		if (!m_showMinimize)
			button.Visible = false;
		else
		{
			button.Enabled = m_enableMinimize;
			button.Size = size;
			button.Style = styles[XFormAreaStyles.WindowButton];
			button.Visible = true;

			// update tooltip text.
			if (!m_formMinimized)
			{
				// The tooltip follows the window state: Minimize normally, RestoreUp while the
				// form is minimized.
				button.ToolTipText = Strings.WindowButtons.Minimize;
			}
			else
			{
				button.ToolTipText = Strings.WindowButtons.RestoreUp;
			}
		}

		// maximize button.
		button = this.MaximizeButton;
		if (!m_showMaximize)
			button.Visible = false;
		else
		{
			button.Enabled = m_enableMaximize;
			button.Size = size;
			button.Style = styles[XFormAreaStyles.WindowButton];
			button.Visible = true;
			
			// update tooltip text.
			if (!m_formMaximized)
			{
				button.ToolTipText = Strings.WindowButtons.Maximize;
			}
			else
			{
				button.ToolTipText = Strings.WindowButtons.RestoreDown;
			}
		}

		// close button.
		button = this.CloseButton;
		if (!m_showClose)
			button.Visible = false;
		else
		{
			button.Enabled = m_enableClose;
			button.Size = size;
			button.Style = styles[XFormAreaStyles.WindowButton];
			button.Visible = true;
		}
	}

	// --------------------------------------------------------------------
	private void _CheckButtons()
	{
		// For a flagged button, the normal, hot and pressed back images are disposed and set to
		// null, and the button itself is disposed, which also drops its icon renderer.
		if (m_fileStyleHelpButton)
		{
			m_fileStyleHelpButton = false;

			Style style = this.HelpButton.Style;
			style.BackImage.Dispose();
			style.Hot.BackImage.Dispose();
			style.Pressed.BackImage.Dispose();
			((IDisposable)this.HelpButton)?.Dispose();

			style.BackImage = null;
			style.Hot.BackImage = null;
			style.Pressed.BackImage = null;
		}

		if (m_fileStyleMinimizeButton)
		{
			m_fileStyleMinimizeButton = false;

			Style style = this.MinimizeButton.Style;
			style.BackImage.Dispose();
			style.Hot.BackImage.Dispose();
			style.Pressed.BackImage.Dispose();
			((IDisposable)this.MinimizeButton)?.Dispose();

			style.BackImage = null;
			style.Hot.BackImage = null;
			style.Pressed.BackImage = null;
		}

		if (m_fileStyleMaximizeButton)
		{
			m_fileStyleMaximizeButton = false;

			Style style = this.MaximizeButton.Style;
			style.BackImage.Dispose();
			style.Hot.BackImage.Dispose();
			style.Pressed.BackImage.Dispose();
			((IDisposable)this.MaximizeButton)?.Dispose();

			style.BackImage = null;
			style.Hot.BackImage = null;
			style.Pressed.BackImage = null;
		}

		if (m_fileStyleCloseButton)
		{
			m_fileStyleCloseButton = false;

			Style style = this.CloseButton.Style;
			style.BackImage.Dispose();
			style.Hot.BackImage.Dispose();
			style.Pressed.BackImage.Dispose();
			((IDisposable)this.CloseButton)?.Dispose();

			style.BackImage = null;
			style.Hot.BackImage = null;
			style.Pressed.BackImage = null;
		}
	}

	// --------------------------------------------------------------------
	private bool IsInFormContainer
	{
		// True when any ancestor is a RibbonFormContainer. UpdateStyle uses it, together with
		// IsInBackstagePane, to choose the app-menu colors.
		get { return this.GetParentOfType(typeof(RibbonFormContainer)) != null; }
	}

	// --------------------------------------------------------------------
	private bool IsInBackstagePane
	{
		get { return this.GetParentOfType(typeof(RibbonBackstagePane)) != null; }
	}

	// --------------------------------------------------------------------
	#region Buttons event handlers

	private void _OnHelpButton_Click(object sender, EventArgs e)
	{
		// Without a form host the click does nothing. Otherwise mouse capture is released and the
		// pressed and hot flags are cleared before the host acts, so the button is not left drawn
		// pressed or hot.
		IRibbonFormHost formHost = ((C1Ribbon)RibbonItem.RibbonControl).FormHost;
		if(formHost != null)
		{
			Win32.ReleaseCapture();
			
			// update styles.
			HelpButton.IsPressed = false;
			HelpButton.IsHot = false;
			
			formHost.OnHelpButton();
		}
	}

	// --------------------------------------------------------------------
	private void _OnMinimizeButton_Click(object sender, EventArgs e)
	{
		IRibbonFormHost formHost = ((C1Ribbon)RibbonItem.RibbonControl).FormHost;
		if(formHost != null)
		{
			Win32.ReleaseCapture();
			
			// update styles.
			MinimizeButton.IsPressed = false;
			MinimizeButton.IsHot = false;
			formHost.OnMinimizeButton();
		}
	}

	// --------------------------------------------------------------------
	private void _OnRestoreButton_Click(object sender, EventArgs e)
	{
		IRibbonFormHost formHost = ((C1Ribbon)RibbonItem.RibbonControl).FormHost;
		if(formHost != null)
		{
			Win32.ReleaseCapture();
			
			// update styles.
			MaximizeButton.IsPressed = false;
			MaximizeButton.IsHot = false;
			formHost.OnRestoreButton();
		}
	}

	// --------------------------------------------------------------------
	private void _OnCloseButton_Click(object sender, EventArgs e)
	{
		IRibbonFormHost formHost = ((C1Ribbon)RibbonItem.RibbonControl).FormHost;
		if(formHost != null)
		{
			Win32.ReleaseCapture();
		
			// update styles.
			CloseButton.IsPressed = false;
			CloseButton.IsHot = false;
		
			formHost.OnCloseButton();
		}
		
	}

	#endregion

	// --------------------------------------------------------------------
	private class WindowButton2 : ButtonElement, IDisposable
	{
		/// <summary>
		/// Set once by the constructor. UpdateStyle reads it to choose the glyph and the enable
		/// flag.
		/// </summary>
		internal ButtonKind ButtonKind;
		/// <summary>
		/// True from a left mouse-down accepted by OnMouseDown until the next left mouse-up or lost
		/// capture. OnMouseMove tracking and the click in OnMouseUp both need it.
		/// </summary>
		private bool m_leftPressed;
		/// <summary>
		/// The icon and renderer are cached for m_glyph and are replaced only when UpdateIcon
		/// receives a different glyph.
		/// </summary>
		private C1PathIcon m_icon;
		private PathIconRenderer m_renderer;
		private StyleGlyph m_glyph;
		private bool m_disposed;

		// ------------------------------------------------------------------
		internal WindowButton2(ButtonKind kind)
		: base((Style)null, (object[])null)
		{
			ButtonKind = kind;
		}

		// ------------------------------------------------------------------
		public override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// track the mouse while the left button is down.
			if (m_leftPressed)
			{
				// While the left button is held, hot and pressed both follow whether the pointer
				// is over the button. Dragging off drops the pressed look, and dragging back
				// restores it.
				this.IsHot = this.IsPressed = RibbonUtil.IsMouseOver(this);
			}
		}

		// ------------------------------------------------------------------
		public override void OnMouseDown(MouseEventArgs e)
		{
			// A press is ignored unless the button is enabled and already hot, so a mouse-down
			// must follow an enter or move over the button.
			if (this.IsEnabled && this.IsHot)
			{
				if (e.Button == MouseButtons.Left)
					m_leftPressed = true;
				base.OnMouseDown(e);
			}
		}

		// ------------------------------------------------------------------
		public override void OnMouseUp(MouseEventArgs e)
		{
			// click when released over the button.
			if (this.IsEnabled && this.IsPressed && e.Button == MouseButtons.Left &&
				m_leftPressed && RibbonUtil.IsMouseOver(this))
			{
				// Click fires only when the press started on this button, the button still shows
				// pressed, and the release happens over it.
				OnClick();
			}
			// The left-press flag is cleared on any left release, even when no click fires.
			if (e.Button == MouseButtons.Left)
				m_leftPressed = false;
		}

		// ------------------------------------------------------------------
		public override void OnMouseLostCapture(MouseEventArgs e)
		{
			m_leftPressed = false;
		}

		// ------------------------------------------------------------------
		public void UpdateIcon(StyleGlyph glyph, RibbonStyle ribbonStyle, Color color)
		{
			// recreate the renderer for a new glyph.
			if (m_glyph != glyph)
			{
				// A new renderer at 96 DPI is created only when the glyph changes. Color, device
				// DPI and right-to-left are refreshed on every call, so repeated calls with the
				// same glyph reuse the renderer.
				m_glyph = glyph;
				m_icon = ribbonStyle.GlyphSet.CreateIcon(glyph);
				m_renderer?.Dispose();
				m_renderer = new PathIconRenderer(m_icon, 96);
			}
			m_renderer.Color = color;
			m_renderer.DeviceDpi = this.GetDeviceDPI();
			m_renderer.RightToLeft = this.RightToLeft;
		}

		// ------------------------------------------------------------------
		public Image GetImage()
		{
			// Null until UpdateIcon has created a renderer.
			return m_renderer?.GetImage();
		}

		// ------------------------------------------------------------------
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		// ------------------------------------------------------------------
		protected virtual void Dispose(bool disposing)
		{
			// Repeated calls do nothing after the first.
			if (m_disposed)
				return;

			if (disposing)
			{
				m_renderer?.Dispose();
				// Resetting the glyph to None means a later UpdateIcon with any other glyph
				// creates a new renderer.
				m_glyph = StyleGlyph.None;
			}
			m_disposed = true;
		}
	}
}

// ----------------------------------------------------------------------
internal class ContextualRowPanel : RowPanel
{
	
	// ------------------------------------------------------------------
	internal ContextualRowPanel()
	{
	}
	 
}

// ----------------------------------------------------------------------
internal partial class CaptionElement : XRibbonElement, C1.Win.Accessibility.ISupportUiaContainer
{
	// internal elements.
	private DockPanel	m_client;
	/// <summary>
	/// The left area is the title panel and the center area holds the contextual tab group headers.
	/// The right area fills whatever space remains. RenderContent reads their widths to place the
	/// title.
	/// </summary>
	private RowPanel	m_leftArea;
	private ContextualRowPanel	m_centerArea;
	private RowPanel	m_rightArea;
	// internal info.
	private string		m_title = string.Empty;
	private string		m_subtitle = string.Empty;

	// ------------------------------------------------------------------
	internal CaptionElement(IRibbonItem ribbonItem)
	: base(ribbonItem)	
	{
		// create internal.
		m_client = new DockPanel();
		m_leftArea = new RowPanel();
		// The center area is the ribbon's own contextual panel, not a new one, so its children are
		// the ribbon's contextual tab group elements.
		m_centerArea = ((C1Ribbon)ribbonItem).XTitleBoxArea;
		m_rightArea = new RowPanel();

		// create children.
		this.Children.Add(m_client);
		// Dock order matters. Left and center are docked left in this sequence and the right area
		// fills the rest, so the title panel comes first, then the contextual headers, then the
		// right area.
		m_client.AddChild(m_leftArea, DockStyle.Left);
		m_client.AddChild(m_centerArea, DockStyle.Left);
		m_client.AddChild(m_rightArea, DockStyle.Fill);

		// not hit.
		this.HitTestable = false;
	}

	#region IElement members

	public override bool IsDraggable
	{
		get 
		{
			return false;
		}
	}
	
	#endregion

	#region Internal properties

	internal RowPanel TitlePanel
	{
		get { return m_leftArea; }
	}

	internal RowPanel ContextualPanel
	{
		get { return m_centerArea; }
	}

	#endregion

	#region Internal methods

	/// <summary>
	/// A null title becomes empty, and SetDirty marks the element for repainting.
	/// </summary>
	internal void SetCaption(string title)
	{
		// check the title.
		if (title == null) title = string.Empty;

		// notify that style is changed.
		m_title = title;
		this.SetDirty();
	}

	// --------------------------------------------------------------------
	internal void SetChildCaption(string subtitle)
	{
		// check the sub title.
		if (subtitle == null) subtitle = string.Empty;

		// notify that style is changed.
		m_subtitle = subtitle;
		this.SetDirty();
	}

	// --------------------------------------------------------------------
	internal void MarkDirty()
	{
		this.SetDirty();
	}

	#endregion

	#region Hit test and rendering

	// --------------------------------------------------------------------
	public override Element HitTest(Point pt)
	{
		// When merged, only the contextual area is hit-tested. Points over the title or right area
		// then return null instead of this element.
		if (!IsMerged())
			return base.HitTest(pt);

		// check the visibility.
		if (!this.Visible || !this.Bounds.Contains(pt))
			return null;

		// perform hit test with contextual area only.
		pt.Offset(-this.Bounds.X, -this.Bounds.Y);
		// The point is translated into this element's coordinates before the center area tests it.
		return m_centerArea.HitTest(pt);
	}

	// ------------------------------------------------------------------
	internal override void ApplyStyle(XStyleSet styles)
	{
		// get cached values.
		C1Ribbon ribbon = (C1Ribbon)RibbonItem;
		RibbonStyle ribbonStyle = ribbon.RibbonStyle;

		// update control size and style.
		this.Style = styles[XFormAreaStyles.WindowCaptionArea];
		// The caption gets a title-height row only when contextual headers are shown and there is
		// something to show: a title on the tab title bar, a visible QAT above the ribbon, or at
		// least one visible contextual tab group. Otherwise Height is set to -1.
		bool hasQatAbove = false;
		if (ribbon.ShowContextualGroupsHeaders)
		{
			// -OR- if any titles are visible..
			if (ribbon.ShowTitleOnTabTitleBar || (ribbon.Qat.Visible && !ribbon.Qat.BelowRibbon))
			{
				hasQatAbove = true;
			}
			else
			{
				// check all contextual tab groups.
				foreach(RibbonContextualTabGroup tabGroup in ribbon.ContextualTabGroups)
				{
					// check the visibility.
					if (tabGroup.Visible) 
					{
						// shown.
						hasQatAbove = true;
						break;
					}
				}
			}
		}

		// get control height.
		this.Height = hasQatAbove ?
			RibbonItem.LogicalToDeviceUnits(ribbonStyle.ConstSet[StyleConst.FormTitleHeight]) : 
			-1;

		// update tab group surfaces.
		m_centerArea.Style = styles[XCommonStyles.SpreadContents];
		// The cast assumes every child of the center area is an XRibbonContextualTabGroup.
		foreach(XRibbonContextualTabGroup tabGroup in m_centerArea.Children)
		{
			tabGroup.UpdateStyles(styles);
		}
	}


	// ------------------------------------------------------------------
	protected override void LayoutChildren(Graphics g)
	{
		// Outside runtime design, HitTestable and Draggable are cleared for the base layout and
		// set to true afterwards. In runtime design the flags are left as they are.
		bool hitTestEnabled = true;
		C1Ribbon ribbon = (C1Ribbon)RibbonItem;

		if (ribbon.IsRuntimeDesign)
		{
			hitTestEnabled = false;
		}

		// ajust the hot state of children.
		if (hitTestEnabled)
		{
			this.SetFlags(ElementFlags.HitTestable, false);
			this.SetFlags(ElementFlags.Draggable, false);
		}

		base.LayoutChildren(g);

		if (hitTestEnabled)
		{
			this.SetFlags(ElementFlags.HitTestable, true);
			this.SetFlags(ElementFlags.Draggable, true);
		}
	}

	// --------------------------------------------------------------------
	public override void RenderContent(Graphics g, Rectangle bounds)
	{
		base.RenderContent (g, bounds);

		// create a local ribbon instance.
		C1Ribbon ribbon = (C1Ribbon)RibbonItem;

		// title and subtitle.
		bool inSquareBrackets = ribbon.ChildCaptionInSquareBrackets;
		// Example with title "Doc" and subtitle "Report": the plain form gives "Report - Doc", and
		// the square-bracket form gives "Doc - [Report]". An empty subtitle leaves the title
		// alone.
		String title = m_title;
		if(m_subtitle.Length > 0)
		{
			if(!inSquareBrackets)
			{
				title = m_subtitle + " - " + title;
			}
			else
			{
				title = title + " - [" + m_subtitle + "]";
			}
		}

		// check the title and form.
		if (title.Length == 0 || !ribbon.ShowTitleOnTabTitleBar) return;
		// The cast requires the form host to be a C1RibbonForm whenever a title is drawn.
		C1RibbonForm form = (C1RibbonForm)ribbon.FormHost;

		// prepare values for drawing title.
		HorizontalAlignment align = ribbon.CaptionAlignment;
		bool rtl = ribbon.IsRightToLeft;

		// flip the alignment.
		if (rtl)
		{
			// Right-to-left swaps Left and Right alignment. Center is unchanged.
			if (align == HorizontalAlignment.Left)
			{
				align = HorizontalAlignment.Right;
			}
			else if (align == HorizontalAlignment.Right)
			{
				align = HorizontalAlignment.Left;
			}
		}

		// get the styles.
		RibbonStyle style = ribbon.RibbonStyle;
		Font font = form.EffectiveCaptionFont;
		// An active form uses the zoomed title color, and an inactive one the plain title color.
		Color color = 
			style.ColorSet[form.IsActive ? StyleColor.FormZoomedTitleText : StyleColor.FormTitleText];

		// get the text format.
		TextFormatFlags flags = 
			TextFormatFlags.SingleLine | 
			TextFormatFlags.NoPrefix | 
			TextFormatFlags.EndEllipsis;

		// prepare values.
		int textOffset = RibbonItem.LogicalToDeviceUnits(
			style.ConstSet[StyleConst.FormTextOffsetY]);
		// The text area is moved down by FormTextOffsetY and shortened by the same amount.
		bounds.Height -= textOffset;
		bounds.Y += textOffset;

		// check for contextual tab groups.
		if (m_centerArea.Width > 0)
		{
			// skip titles.
			int skipRight = m_rightArea.Width;
			// With contextual headers present, the title goes into the wider of the left and right
			// areas, with the right width weighted up by a quarter. For example, left 200 and
			// right 180 give skipRight 180 + 45 = 225, so the right area wins even though it is
			// narrower.
			int skipLeft = m_leftArea.Width;
			skipRight += skipRight >> 2;
			// A 4-logical-unit margin is kept on both sides of the chosen column.
			int skipMargin = RibbonItem.LogicalToDeviceUnits(4);

			// check left column is longer.
			if (skipLeft > skipRight)
			{
				// draw in the left column.
				if (!rtl)
				{
					bounds.X += skipMargin;
				}
				else
				{
					// In right-to-left layout the left column sits at the right end of the bounds,
					// so X is measured back from Right.
					bounds.X = bounds.Right - skipLeft + skipMargin;
				}
				bounds.Width = m_leftArea.Width - skipMargin - skipMargin;
			}
			else
			{
				// draw in the right column.
				if (!rtl)
				{
					// Left to right, the right column starts after the left and center areas. In
					// right-to-left layout X is kept unchanged.
					bounds.X += m_leftArea.Width + m_centerArea.Width + skipMargin;
				}
				bounds.Width = m_rightArea.Width - skipMargin - skipMargin;
			}
		}
		else
		{
			// calculate size of center area.
			int offsetSide = RibbonItem.LogicalToDeviceUnits(
				style.ConstSet[StyleConst.FormTextOffsetX]);
			// offsetHalf is half the side offset, rounded up: an offsetSide of 15 gives 8. Right
			// alignment then gives X += 8 and Width -= 23, Left gives X += 15 and Width -= 23, and
			// Center gives X += 8 and Width -= 16.
			int offsetHalf = (
				                 offsetSide + 1 /* round */) / 2;
			switch (align)
			{
				case HorizontalAlignment.Right:
				{
					bounds.X += offsetHalf;
					bounds.Width -= offsetSide + offsetHalf;
					break;
				}
				case HorizontalAlignment.Left:
				{
					bounds.X += offsetSide;
					bounds.Width -= offsetSide + offsetHalf;
					break;
				}
				case HorizontalAlignment.Center:
				{
					bounds.X += offsetHalf;
					bounds.Width -= offsetHalf + offsetHalf;
					break;
				}
			}
		}

		// check size of title area.
		if (bounds.Width < RibbonItem.LogicalToDeviceUnits(20))
			return;

		// draw center.
		if (align == HorizontalAlignment.Center)
		{
			// Text flags follow the possibly flipped alignment, and right-to-left is added for
			// right-to-left reading order. A width under 20 logical units has already returned
			// without drawing.
			flags |= TextFormatFlags.HorizontalCenter;
		}
		else if (align == HorizontalAlignment.Right)
		{
			flags |= TextFormatFlags.Right;
		}
		if (rtl) flags |= TextFormatFlags.RightToLeft;

		// draw the title.
		TextRenderer.DrawText(g, title, font, bounds, color, flags);
	}

	#endregion

	#region ISupportUiaContainer Members

	IEnumerable<C1.Win.Accessibility.UiaItem> C1.Win.Accessibility.ISupportUiaContainer.GetInnerItems(C1.Win.Accessibility.UiaItem parent)
	{
		// Only visible contextual tab groups are reported, in child order, each wrapped as a UIA
		// tab item built from the group's ribbon item and its text.
		List<C1.Win.Accessibility.UiaItem> items = new List<C1.Win.Accessibility.UiaItem>();

		// The cast requires the center area's Children to be an ArrayList.
		foreach (XRibbonContextualTabGroup child in (ArrayList)m_centerArea.Children)
		{
			if (child.Visible)
			{

				RibbonContextualTabGroup rtg = (RibbonContextualTabGroup)child.RibbonItem;
				items.Add(new C1.Win.Accessibility.Items.UiaTabItem(child, rtg, rtg, parent, null, rtg.Text, null, rtg));
			}
		}
		return items;
	}

	#endregion
}

// ----------------------------------------------------------------------
internal class RibbonRowPanel : RowPanel
{
	// ------------------------------------------------------------------
	internal RibbonRowPanel()
	{
	}
}
