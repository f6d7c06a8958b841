/*
 * Places and draws the minimize, restore and close buttons for the active MDI child, in a row one
 * form title height below the main caption buttons. It reuses the base class's state, bounds and
 * cached glyph renderer and overrides only layout and painting. UpdateBounds sets position,
 * visibility and enabled flags, and Render draws from those and from the state computed by the
 * base UpdateState.
 */
using System;
using System.Drawing;
using C1.Framework;

namespace C1.Win.Ribbon
{
	internal class FormChildButton : FormButton
	{
        #region Constructor
        public FormChildButton(C1RibbonForm form, FormButtonStyle style)
			: base(form,style)
		{
		}
        #endregion

        #region Protected methods
		/// <summary>
		/// Uses the same leftward slot scheme as the main buttons, with the MDI child button width
		/// and MDI title height: close in slot 1, restore in slot 2, minimize in slot 3. For
		/// example, with X 0, width 800, side border 8 and button width 30, close starts at 762,
		/// restore at 732 and minimize at 702.
		/// </summary>
		internal override Boolean UpdateBounds(Rectangle windowRect)
		{
			var sideBorder = Form.GetCustomBorder();
			var customBorder = sideBorder;

			StyleConstSet constSet = Form.RibbonStyle.ConstSet;

            if (Form.State != System.Windows.Forms.FormWindowState.Maximized)
			{
				customBorder += Form.LogicalToDeviceUnits((int)constSet[StyleConst.FormButtonOffsetY]);
			}
			// The title height is added in every window state, which puts this row below the main
			// caption row.
			customBorder += Form.LogicalToDeviceUnits((int)constSet[StyleConst.FormTitleHeight]);

            var width = Form.LogicalToDeviceUnits((Int32)constSet[StyleConst.MdiChildButtonWidth]);
			var height = Form.LogicalToDeviceUnits((Int32)constSet[StyleConst.MdiFormTitleHeight]);
            
			Int32 x;
			var y = windowRect.Y + customBorder;

			if (Form.Rtl == false)
			{
                x = windowRect.X + windowRect.Width - sideBorder;


                switch (ButtonStyle)
				{
					case FormButtonStyle.MinimizeChild: x -= (width * 3); break;
					case FormButtonStyle.RestoreChild: x -= (width * 2); break;
					case FormButtonStyle.CloseChild: x -= (width * 1); break;
				}
			}
			else
			{
                // Mirrored: close sits at the left border, with restore and minimize one and two
                // widths to its right.
                x = windowRect.X + sideBorder;
				switch (ButtonStyle)
				{
					case FormButtonStyle.MinimizeChild: x += (width * 2); break;
					case FormButtonStyle.RestoreChild: x += (width * 1); break;
					case FormButtonStyle.CloseChild: break;
				}
			}
            
			// set The offset
			base.DrawXOffset = x - windowRect.X;
			base.DrawYOffset = y - windowRect.Y;

			Bounds = new Rectangle(x, y, width, height);
			
			// Only changes to visibility or the enabled flag are reported; a bounds change alone
			// returns false.
			bool oldV = Visible;
			bool oldE = Enabled;

			// Default to disabled
			Visible = false;
			Enabled = false;

			switch (ButtonStyle)
			{
				// All three child buttons are shown unless the form has no system menu; only
				// minimize depends on the active child's MinimizeBox, and it is drawn disabled
				// without it.
				case FormButtonStyle.MinimizeChild:
					Visible = true;
					if (Form.ActiveMdiChild.MinimizeBox == true)
					{
						Enabled = true;
					}
					break;
				case FormButtonStyle.RestoreChild:
					Visible = true;
					Enabled = true;
					break;
				case FormButtonStyle.CloseChild:
					Visible = true;
					Enabled = true;
					break;
			}
			
			// Dont show the buttons if they don't want the system menu
			if(Form.HasSystemMenu == false)
			{
				Visible = false;
			}

			return ((Visible != oldV) || (Enabled != oldE));
		}

		/// <summary>
		/// Restore always shows the restore glyph, whatever the child's window state; the rest
		/// follows the base Render, including the separate hot and pressed colors for CloseChild.
		/// </summary>
		internal override void Render(Graphics g, Int32 xOffset, Int32 yOffset)
		{
			if (Visible == false)
			{
				return;
			}
			// get the glyph
			StyleGlyph glyph = StyleGlyph.None;

			if (ButtonStyle == FormButtonStyle.CloseChild)
			{
				glyph = StyleGlyph.CloseButton;
			}

			// This starts a new if chain, and CloseChild matches neither test in it, so the close
			// glyph set above is kept.
			if (ButtonStyle == FormButtonStyle.RestoreChild)
			{
				glyph = StyleGlyph.RestoreButton;
			}
			else if (ButtonStyle == FormButtonStyle.MinimizeChild)
			{
				glyph = StyleGlyph.MinimizeButton;
			}

            // get the colors
            Color color = Color.Empty;
            IBrushProvider brush = null;

            RibbonStyle style = Form.RibbonStyle;

            switch (ButtonState)
            {
                case FormButtonState.Active:
                    color = style.ColorSet[StyleColor.FormActiveGlyph];
                    break;

                case FormButtonState.Hot:
                    // The close button has a splended hot image
                    if (ButtonStyle == FormButtonStyle.CloseChild)
                    {
                        color = style.ColorSet[Form.IsActiveFormStyle ? StyleColor.FormHotCloseButtonGlyphActive : StyleColor.FormHotCloseButtonGlyphInactive];
                        brush = style.BrushSet.GetBrushProvider(Form.IsActiveFormStyle ? StyleBrush.FormHotCloseButtonActive : StyleBrush.FormHotCloseButtonInactive);
                    }
                    else
                    {
                        color = style.ColorSet[Form.IsActiveFormStyle ? StyleColor.FormHotButtonGlyphActive : StyleColor.FormHotButtonGlyphInactive];
                        brush = style.BrushSet.GetBrushProvider(Form.IsActiveFormStyle ? StyleBrush.FormHotButtonActive : StyleBrush.FormHotButtonInactive);
                    }
                    break;
                case FormButtonState.Inactive:
                    color = style.ColorSet[Enabled ? StyleColor.FormInactiveGlyph : StyleColor.FormInactiveGlyphDisabled];
                    break;

                case FormButtonState.Pressed:
                    if (ButtonStyle == FormButtonStyle.CloseChild)
                    {
                        color = style.ColorSet[StyleColor.FormPressedCloseButton];
                        brush = style.BrushSet.GetBrushProvider(StyleBrush.FormPressedCloseButton);
                    }
                    else
                    {
                        color = style.ColorSet[StyleColor.FormPressedGlyph];
                        brush = style.BrushSet.GetBrushProvider(StyleBrush.FormPressedButton);
                    }
                    break;
            }

			// Mirrored layout adds the caller's horizontal offset instead of subtracting it.
			if (Form.Rtl)
			{
				xOffset = -xOffset;
			}
            var buttonRect = new Rectangle(DrawXOffset - xOffset, DrawYOffset - yOffset, Bounds.Width, Bounds.Height);

            // fill the background with a brush
            if (brush != null)
            {
                Brush b = brush.GetBrush(buttonRect);
                if (b != null)
                {
                    g.FillRectangle(b, buttonRect);
                    if (brush.DisposeBrushAfterUse)
                    {
                        b.Dispose();
                    }
                }
            }
            
            var image = style.GlyphSet.GetColored(glyph, color, Form.Rtl);
			// Without a prebuilt colored image, the glyph is drawn from a path icon whose renderer
			// is held in the base class properties and rebuilt only when the glyph changes, so the
			// base Dispose releases it.
			if (image == null)
			{
				if (Glyph != glyph)
				{
					Glyph = glyph;
					Icon = style.GlyphSet.CreateIcon(glyph);

                    ((IDisposable)Renderer)?.Dispose();

                    Renderer = new PathIconRenderer(Icon, 96);
				}

                // Color, DPI and mirroring are set on every call because they can change between
                // paints while the glyph stays the same.
                Renderer.Color = color;
                Renderer.DeviceDpi = this.Form.DeviceDpi;
                Renderer.RightToLeft = this.Form.RightToLeftLayout && this.Form.RightToLeft == System.Windows.Forms.RightToLeft.Yes;

                var glyphSize = Form.LogicalToDeviceUnits(Icon.Size);

                if (Renderer != null)
                {
                    image = Renderer.GetImage();

                    if (image != null)
                    {
                        g.DrawImage(image,
                                (buttonRect.Width - glyphSize.Width) / 2 + buttonRect.X,
                                (buttonRect.Height - glyphSize.Height) / 2 + buttonRect.Y,
                                glyphSize.Width, glyphSize.Height);
                    }
                }
            }
            else
            {
                var imgSize = style.GlyphSet.GetSize(glyph);
                // Centered using the glyph set's stated size: a 30-wide button at X 702 with a
                // 10-wide image draws at (30 - 10) / 2 + 702 = 712.
                g.DrawImage(image,
                                (buttonRect.Width - imgSize.Width) / 2 + buttonRect.X,
                                (buttonRect.Height - imgSize.Height) / 2 + buttonRect.Y,
                                imgSize.Width, imgSize.Height);
            }
        }
		#endregion
	}

}
