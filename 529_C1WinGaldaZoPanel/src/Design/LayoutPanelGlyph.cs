/*
 * Draws a small badge on the adorner layer at the top edge of the layout panel that contains the
 * selected input component, and a left click on it moves the selection to that panel.
 * LayoutPanelGlyph computes its rectangle during Paint and reuses the rectangle from the last
 * paint for hit testing. LayoutPanelBehavior handles the click.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;

namespace C1.Win.GaldaZoPanel.Design
{
	internal class LayoutPanelGlyph : Glyph
	{
		private const int _width = 16;
		private const int _height = 16;
		private const int _offset = 5;
		private const int _border = 1;
		private readonly ServiceHolder _sh;
		private Rectangle _rect = Rectangle.Empty;

		public LayoutPanelGlyph(ServiceHolder sh)
			: base(new LayoutPanelBehavior(sh))
		{
			_sh = sh;
		}

		public override Cursor GetHitTest(Point p)
		{
			return _rect.Contains(p) ? Cursors.Arrow : null;
		}

		public override Rectangle Bounds
		{
			get
			{
				return _rect;
			}
		}

		public override void Paint(PaintEventArgs pe)
		{
			InputComponent inp = _sh.SelectionService.PrimarySelection as InputComponent;
			if (inp == null)
			{
				return;
			}
			// Nothing is drawn unless the selection's parent is a layout panel that belongs to
			// this glyph's input panel.
			InputLayoutPanelBase panelBase = inp.Parent as InputLayoutPanelBase;
			if (panelBase == null || panelBase.InputPanel != _sh.InputPanel)
			{
				return;
			}

			int scaledWidth = InputUtil.Scale(_width);
			int scaledHeight = InputUtil.Scale(_height);
			int scaledOffset = InputUtil.Scale(_offset);
			int scaledBorder = InputUtil.Scale(_border);

			Rectangle rect = _sh.InputPanel.GetBounds(panelBase.XInputElement);
			Point offset = _sh.ControlToAdornerOffset;
			rect.Offset(offset.X, offset.Y);
			// The badge straddles the panel's top edge: with unit scaling and panel bounds
			// starting at (40, 100), it is 16x16 at (45, 92).
			_rect = new Rectangle(rect.Left + scaledOffset, rect.Top - scaledHeight / 2, scaledWidth, scaledHeight);

			using (SolidBrush gb = new SolidBrush(Color.White))
			{
				pe.Graphics.FillRectangle(gb, _rect);
			}

			// Grid panels get the grid icon, and every other layout panel gets the flow icon.
			Image img = GaldaZoPanelDesigner.GetItemImage(NewItemType.InputFlowPanel);
			if (panelBase is InputGridPanel)
				img = GaldaZoPanelDesigner.GetItemImage(NewItemType.InputGridPanel);
			pe.Graphics.DrawImage(img,
				new Rectangle(_rect.X + scaledBorder, _rect.Y + scaledBorder, InputUtil.Scale(img.Width), InputUtil.Scale(img.Height)));
			using (Pen p = new Pen(Color.Black, scaledBorder))
			{
				pe.Graphics.DrawRectangle(p, _rect);
			}
		}
	}
	
	internal class LayoutPanelBehavior : Behavior
	{
		private readonly ServiceHolder _sh;

		public LayoutPanelBehavior(ServiceHolder sh)
		{
			_sh = sh;
		}

		public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
		{
			if (button == MouseButtons.Left)
			{
				if (g.Bounds.Contains(mouseLoc))
				{
					InputComponent inp = _sh.SelectionService.PrimarySelection as InputComponent;
					// Replaces the selection with the parent of the selected input component.
					_sh.SelectionService.SetSelectedComponents(new Collection<Object>() { (inp != null)? inp.Parent : null });
				}
			}
			return base.OnMouseDown(g, button, mouseLoc);
		}
	}
}
