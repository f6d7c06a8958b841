/*
 * Draws one side-bar button and links it to the splitter panel it belongs to. Its colors depend on
 * whether its command bits are set in the control's hot and pressed masks. Its icon comes from the
 * control and is centered in Bounds, which starts empty and is set from outside.
 */
using System;
using System.Drawing;
using C1.Win.C1SplitContainer;
using System.Windows.Forms;

namespace C1.Win.C1RibbonPreview
{
	//*************************************************************************

	internal class SideBarButton
	{
		C1RibbonPreview _rpc;
		C1SplitterPanel _panel;
		SideBarCommands _command;
		RibbonPreviewAction _action;
		Rectangle _bounds;

		//---------------------------------------------------------------------

		internal SideBarButton(
			C1RibbonPreview rpc,
			C1SplitterPanel panel,
			SideBarCommands command,
			RibbonPreviewAction action)
		{
			_rpc = rpc;
			_command = command;
			_action = action;
			_panel = panel;

			// Storing the button in the panel's Tag lets code that holds only the panel get back
			// to its button; any earlier Tag is replaced.
			panel.Tag = this;
		}

		//---------------------------------------------------------------------

		internal C1SplitterPanel Panel
		{
			get { return _panel; }
		}

		//---------------------------------------------------------------------

		internal SideBarCommands Command
		{
			get { return _command; }
		}

		//---------------------------------------------------------------------

		internal RibbonPreviewAction Action
		{
			get { return _action; }
		}

		//---------------------------------------------------------------------

		internal Rectangle Bounds
		{
			get { return _bounds; }
			set { _bounds = value; }
		}

		//---------------------------------------------------------------------

		internal void Draw(Graphics g)
		{
			Color b, f;

			// A command counts as hot or pressed only when all of its bits are in the mask, so a
			// command value with several bits needs every one of them set.
			bool hot = (_rpc.HotSideBarCommands & _command) == _command;
			bool pressed = (_rpc.PressedSideBarCommands & _command) == _command;

			if (!hot && !pressed)
			{
				b = _rpc.SbcNormalBorder;
				f = _rpc.SbcNormalFilling;
			}
			else if (!pressed)
			{
				b = _rpc.SbcHotBorder;
				f = _rpc.SbcHotFilling;
			}
			else if (!hot)
			{
				b = _rpc.SbcPressedBorder;
				f = _rpc.SbcPressedFilling;
			}
			else
			{
				b = _rpc.SbcHotPressedBorder;
				f = _rpc.SbcHotPressedFilling;
			}

			Rectangle r = _bounds;

			if (!f.IsEmpty)
			{
				Brush fill = new SolidBrush(f);
				g.FillRectangle(fill, r);
				fill.Dispose();
			}

			if (!b.IsEmpty)
			{
				Pen pen = new Pen(b);
				// DrawRectangle covers width plus one pixels, so shrinking by one keeps the border
				// inside the filled area; for bounds 20 wide, the outline spans exactly 20 pixels.
				r.Width -= 1;
				r.Height -= 1;
				g.DrawRectangle(pen, r);
				pen.Dispose();
			}

			Image img = _rpc.GetSideBarButtonImage(_command);

			int w = Util.Scale(img.Width);
			int h = Util.Scale(img.Height);
			// Centering uses integer division: bounds 32 wide and a scaled image 24 wide give x =
			// X + 4.
			int x = _bounds.X + (_bounds.Width - w) / 2;
			int y = _bounds.Y + (_bounds.Height - h) / 2;

			g.DrawImage(img, new Rectangle(x, y, w, h));
		}

		//---------------------------------------------------------------------
	}
}
