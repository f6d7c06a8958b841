/*
 * Hosts a WinForms control on top of a calendar element. The Control setter moves the event wiring
 * from the old control to the new one and tags the new control with this element. Each Render
 * repositions the control through UpdateControlBounds. The control is parented to the XView host
 * only while the element's area, offset and clipped through the host and each of its parent
 * controls, is at least 2 by 2 pixels. Otherwise the control is detached unless it holds focus.
 * Return, Escape and Validated raise FinishedEdit, with Cancel set only for Escape.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;
using System.ComponentModel;

namespace C1.Win.Calendar.UI
{
	/// <summary>
	/// Class to host a control within an element.
	/// </summary>
	internal class EditorControlHostElement : C1.Framework.Element, IControlHostElement
	{
		private Control _control;
		private Rectangle _lastBounds;
		private bool _hiddenFocus;

		public EditorControlHostElement()
		{
			Focusable = true;
			Style = new Style();
		}

		/// <summary>
		/// Gets/sets the control being hosted.
		/// </summary>
		public Control Control
		{
			get
			{
				return _control;
			}
			set
			{
				if (value != _control)
				{
					// The old control is hidden, untagged and fully unhooked before the new one is
					// wired, so events from the old control no longer reach this element.
					if (_control != null)
					{
						_control.Visible = false;
						_control.Tag = null;
						_control.Enter -= _ctlGotFocus;
						_control.Leave -= _ctlLostFocus;
						_control.Click -= _ctlClick;
						_control.DoubleClick -= _ctlDoubleClick;

						_control.KeyDown -= _ctlKeyDown;
						_control.Validated -= _ctlValidated;
					}
					_control = value;
					if (_control != null)
					{
						// Placed at a large negative location until UpdateControlBounds assigns
						// real bounds.
						_control.Location = new Point(-32000, -32000);
						_control.Tag = this;
						_control.Enter += _ctlGotFocus;
						_control.Leave += _ctlLostFocus;
						_control.Click += _ctlClick;
						_control.DoubleClick += _ctlDoubleClick;

						_control.KeyDown += _ctlKeyDown;
						_control.Validated += _ctlValidated;

						// Cleared so that the next UpdateControlBounds applies the bounds and
						// shows the control.
						_lastBounds = Rectangle.Empty;
						_hiddenFocus = false;

						// With AutoSize, the element takes the control's size, grown by
						// RenderStyle.Inflate.
						if (AutoSize)
						{
                            Rectangle r = ContentBounds;
							r.Size = _control.Size;
							r = RenderStyle.Inflate(r);
							SetSize(r.Size);
						}
					}
				}
			}
		}

		public override void Render(Graphics g, Rectangle r)
		{
			base.Render(g, r);
			// Runs after the base render, so the control follows the element on every repaint.
			UpdateControlBounds();
		}

		/// <summary>
		/// Positions the control over element.
		/// </summary>
		public virtual void UpdateControlBounds()
		{
			var host = HostControl as XView;
			Control control = Control;

			if (control == null)
			{
			}
			else if (host == null || !IsVisible)
			{
				control.Parent = null;
			}
			else
			{
				Rectangle r, vr, br;

				// r is in host coordinates and becomes the control's bounds. vr is shifted outward
				// through each parent and clipped by each parent's bounds to measure how much
				// remains visible.
				r = host.GetBounds(this, true, true);
				vr = r;
				for (Control c = host; c.Parent != null; c = c.Parent)
				{
					vr.Offset(c.Left, c.Top);
					vr.Intersect(c.Bounds);
				}

				
				if (vr.Width < 2 || vr.Height < 2)
				{	// virtually not there, hide control
					if (!control.ContainsFocus)
						control.Parent = null;
					else if (!_hiddenFocus)
					{	// give some size, or focus is lost to parent form
						control.Bounds = r;
						_hiddenFocus = true;
					}
				}
				else
				{	
					if (control.Parent != host)
                    {
                        // Reading Handle creates the window handle if needed; the control is
                        // attached only once the handle is nonzero.
                        var handle = control.Handle;
						if (handle != IntPtr.Zero)
						{
							control.Parent = host;
							// Cleared so that the bounds are reapplied below after reparenting.
							_lastBounds = Rectangle.Empty;
						}
					}
					// Bounds are set, and focus given, only when the rectangle changed, after a
					// hidden-focus resize, or when the control is hidden. This avoids moving the
					// control on every render.
					if ((_lastBounds != r || _hiddenFocus) || !control.Visible)
					{
						_lastBounds = r;
						_hiddenFocus = false;
						control.Bounds = r;
						control.Visible = true;
						if (!control.ContainsFocus)
							control.Focus();
					}
				}
			}
		}

		/// <summary>
		/// Raised when editing ends; Cancel is true only for Escape.
		/// </summary>
		public event System.ComponentModel.CancelEventHandler FinishedEdit;

		protected void OnFinishedEdit(CancelEventArgs e)
		{
			if (FinishedEdit != null)
				FinishedEdit(this, e);
		}

		// handlers
		private void _ctlValidated(object sender, EventArgs e)
		{
			OnFinishedEdit(new CancelEventArgs());
		}
		
		private void _ctlGotFocus(object sender, EventArgs e)
		{
			OnGotFocus(e);
		}

		private void _ctlLostFocus(object sender, EventArgs e)
		{
			OnLostFocus(e);

		}
		/// <summary>
		/// KeyData includes modifier keys, so Shift+Return or Ctrl+Escape match neither case.
		/// </summary>
		private void _ctlKeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyData)
			{
				case Keys.Return:
					OnFinishedEdit(new CancelEventArgs());
					break;

				case Keys.Escape:
					OnFinishedEdit(new CancelEventArgs { Cancel = true });
					break;
			}

		}

		private void _ctlClick(object sender, EventArgs e)
		{
			OnClick(e);
		}

		private void _ctlDoubleClick(object sender, EventArgs e)
		{
			OnDoubleClick(e);
		}
	}

}
