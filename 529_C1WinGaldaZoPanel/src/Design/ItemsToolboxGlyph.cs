/*
 * Draws a small button at the top-right corner of the input panel's element on the designer
 * adorner layer and tracks mouse hover over it; its ItemsToolboxBehavior opens the items list on
 * click. Whether the button shows depends on the action UI state reported through
 * DesignerActionUIStateChange and on whether the primary selection is the panel or a component
 * inside it. Bounds are recomputed on each hit test and paint, so the button follows the panel's
 * layout.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using C1.Framework;

namespace C1.Win.GaldaZoPanel.Design
{
	// smart tag with drop-down to show available components
	internal class ItemsToolboxGlyph : Glyph, IDisposable
	{
		private const int _width = 20;
		private const int _height = 18;
		private const int _offset = 5;
		private const int _border = 1;
		private ServiceHolder _sh;
		private Rectangle _rect = Rectangle.Empty;
		private bool _hot;
		private readonly Image _options;
		/// <summary>
		/// Starts true, so the button stays hidden until the action UI reports Hide.
		/// </summary>
		private bool _tagsVisible = true;
		private readonly ItemsToolboxBehavior _behavior;

		public ItemsToolboxGlyph(ServiceHolder sh)
			: base(new ItemsToolboxBehavior(sh))
		{
			_options = InputUtil.GetImageFromResource("ToolboxItems.png", Assembly.GetExecutingAssembly());
			_sh = sh;
			_sh.ActionUIService.DesignerActionUIStateChange += ActionUIService_DesignerActionUIStateChange;
			// Keeps the behavior created in the base constructor call so Dispose and GetHitTest
			// can reach it.
			_behavior = Behavior as ItemsToolboxBehavior;
		}

		public void Dispose()
		{
			if (_sh != null)
			{
				_sh.ActionUIService.DesignerActionUIStateChange -= ActionUIService_DesignerActionUIStateChange;
				_sh = null;
			}
			_options?.Dispose();
			if (_behavior != null)
			{
				_behavior.Dispose();
			}
		}

		// here _behavior can be null and we must return without any error
		public override Cursor GetHitTest(Point p)
		{
			if (!IsVisible)
			{
				_behavior?.CloseWindow();
				return null;
			}
			UpdateBounds();
			bool hot = _rect.Contains(p);
			// Invalidates only when the hover state changes, so Paint redraws the highlight.
			if (_hot != hot)
			{
				_hot = hot;
				_sh.BehaviorService.Invalidate(_rect);
			}
			return hot ? Cursors.Arrow : null;
		}

		public override Rectangle Bounds => _rect;

		public override void Paint(PaintEventArgs pe)
		{
			if (!IsVisible)
			{
				return;
			}
			UpdateBounds();
			using (SolidBrush gb = new SolidBrush(_hot ? Color.LightBlue : Color.White))
			{
				pe.Graphics.FillRectangle(gb, _rect);
			}
			using (Pen p = new Pen(Color.Black, ScaledBorder))
			{
				pe.Graphics.DrawRectangle(p, _rect);
			}
			if (_options != null)
			{
				pe.Graphics.DrawImage(_options,
					new Rectangle(_rect.X + ScaledBorder, _rect.Y + ScaledBorder, InputUtil.Scale(_options.Width), InputUtil.Scale(_options.Height)));
			}
		}

		private void ActionUIService_DesignerActionUIStateChange(object sender, DesignerActionUIStateChangeEventArgs e)
		{
			switch (e.ChangeType)
			{
				case DesignerActionUIStateChangeType.Show:
					_tagsVisible = true;
					break;
				case DesignerActionUIStateChangeType.Hide:
					_tagsVisible = false;
					break;
			}
		}

		private bool IsVisible
		{
			get
			{
				// The button shows only while the action UI is hidden and the selection is either
				// the panel itself or an InputComponent whose InputPanel is this panel.
				if (!_tagsVisible)
				{
					if (_sh.SelectionService.PrimarySelection == _sh.InputPanel)
					{
						return true;
					}
					InputComponent inp = _sh.SelectionService.PrimarySelection as InputComponent;
					return (inp != null) && (inp.InputPanel == _sh.InputPanel);
				}
				return false;
			}
		}

		private void UpdateBounds()
		{
			Rectangle rect = _sh.InputPanel.GetBounds(_sh.InputPanel.Element);
			Point offset = _sh.ControlToAdornerOffset;
			rect.Offset(offset.X, offset.Y);
			// With unit scaling and offset element bounds of (100, 50, 200, 30), the right edge is
			// 300, so the button is 20x18 at (275, 55).
			_rect = new Rectangle(rect.Right - ScaledWidth - ScaledOffset, rect.Top + ScaledOffset, ScaledWidth, ScaledHeight);
		}

		private int ScaledWidth => InputUtil.Scale(_width);
		private int ScaledHeight => InputUtil.Scale(_height);
		private int ScaledOffset => InputUtil.Scale(_offset);
		private int ScaledBorder => InputUtil.Scale(_border);
	}
}
