/*
 * Fades a ribbon element between its hot and normal looks. It lays a borderless, click-through
 * form over the element that paints the element with its hot flag inverted. That form's opacity is
 * then lowered on a shared 20 ms timer until it disappears. AddTransition skips elements that are
 * pressed, hidden, unstyled, unreachable or partly covered, and keeps at most one
 * HotTransitionForm per element in a static table guarded by a lock. Each tick fades every stored
 * form, and removes and closes any form that finishes or loses its host; the timer stops when the
 * table is empty.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace C1.Win.C1Ribbon
{
	internal class HotTransitionManager
	{
		private static Timer _timer;
		private static Hashtable _transitions = new Hashtable();

		#region Object Model

		internal static void AddTransition(C1.Framework.Element e)
		{
			if (e.IsPressed || !e.IsVisible || e.Style == null || e.Style.Hot == null)
				return;
			
			C1.Framework.XView hostControl = e.HostControl as C1.Framework.XView;
			if (hostControl == null || !hostControl.Visible || hostControl.IsDisposed || !hostControl.IsHandleCreated)
				return;
			
			Form ownerForm = hostControl.FindForm();
			if (ownerForm == null || ownerForm.IsDisposed || !ownerForm.Visible)
				return;
			
			if (BasePopupForm.TopForm != null && !object.ReferenceEquals(ownerForm, BasePopupForm.TopForm))
				return;

			IntPtr hPV = hostControl.Handle;
			Rectangle r;

			r = hostControl.GetBounds(e, false, true);
			r = hostControl.RectangleToScreen(r);
			// Shrinks the probe area by a sixteenth of each size on every side, so a width of 160
			// is inset by 10 on the left and right, leaving 140.
			r.Inflate(-(r.Width >> 4), -(r.Height >> 4));

			// If any of these eight points hits a window outside the host, the element is partly
			// covered and no overlay is made.
			if (
				!TestPoint(hPV, r.Left, r.Top)
				|| !TestPoint(hPV, r.Right, r.Top)
				|| !TestPoint(hPV, r.Left, r.Bottom)
				|| !TestPoint(hPV, r.Right, r.Bottom)
				|| !TestPoint(hPV, r.Left + (r.Width >> 1), r.Top)
				|| !TestPoint(hPV, r.Left + (r.Width >> 1), r.Bottom)
				|| !TestPoint(hPV, r.Left + (r.Width >> 2), r.Bottom)
				|| !TestPoint(hPV, r.Right - (r.Width >> 2), r.Bottom)
			)
				return;

			HotTransitionForm htf;

			lock (_transitions)
			{
				htf = (HotTransitionForm)_transitions[e];
				if (htf != null)
				{
					if (htf.InClosing || htf.IsDisposed)
					{
						_transitions.Remove(e);
						htf = null;
					}
					else if (!htf.SettingOpacity)
					{
						// New overlays start at 0.99, so a value above 0.95 means hardly any
						// fading has happened yet and the overlay is dropped. Otherwise it is
						// flipped, so the fade reverses.
						if (htf.Opacity > .95)
						{
							_transitions.Remove(e);
							htf.HideForm();
						}
						else
							htf.Flip();
					}
				}
				else
				{
					htf = new HotTransitionForm(e, ownerForm);
					// The constructor can already have called HideForm, for example when the owner
					// is not the active form; such a form is never stored and no timer is started.
					if (!htf.InClosing)
						_transitions[e] = htf;
				}

				if (htf != null && _transitions.Count > 0)
				{
					if (_timer == null)
					{
						_timer = new Timer();
						_timer.Interval = 20;
						_timer.Tick += new EventHandler(TransitionTimer_Tick);
					}
					_timer.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Returns true when the window at the screen point is pv, or reaches pv by walking up
		/// through child windows. The walk stops at the first window whose style lacks WS_CHILD.
		/// </summary>
		private static bool TestPoint(IntPtr pv, int x, int y)
		{
			IntPtr hWnd = Win32.WindowFromPoint(new Win32.POINT(x, y));
			// is's possible that the window is a child of another process
			// so iterate over all parental windows until our ribbon window
			while (hWnd != IntPtr.Zero)
			{
				if (hWnd == pv)
					return true;
				if ((Win32.GetWindowLong(hWnd, -16) & Win32.WS_CHILD) == 0)
					break;
				hWnd = Win32.GetParent(hWnd);
			}
			return false;
		}

		#endregion

		private static void TransitionTimer_Tick(object sender, EventArgs e)
		{
			lock (_transitions)
			{
				// Keys are copied first because entries are removed from the table inside the
				// loop.
				C1.Framework.Element[] elements = new C1.Framework.Element[_transitions.Count];
				_transitions.Keys.CopyTo(elements, 0);

				foreach (C1.Framework.Element e in elements)
				{
					HotTransitionForm htf = (HotTransitionForm)_transitions[e];
					if (htf != null)
					{
						if (htf.InClosing || htf.IsDisposed || !htf.UpdateOpacity())
						{
							_transitions.Remove(e);
							htf.HideForm();
						}
					}
				}

				if (_transitions.Count == 0)
				{
					_timer.Enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Overlay form for one element: it starts almost opaque and shows the element's opposite hot
	/// state while its opacity is stepped down.
	/// </summary>
	internal class HotTransitionForm : Form
	{
		private C1.Framework.Element _e;
		private double _step;
		private bool _settingOpacity;
		private bool _topMostOwner;
		private bool _inClosing;

		public HotTransitionForm(C1.Framework.Element e, Form ownerForm)
		{
			_e = e;
			// At 0.08 per 20 ms tick, opacity goes from 0.99 to at most 0.01 in 13 ticks, about
			// 260 ms.
			_step = .08;

			SetStyle(
				ControlStyles.UserPaint
				| ControlStyles.Opaque
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer,
				true
			);

			StartPosition = FormStartPosition.Manual;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;

			{ 
				// The window region is the element's margin-deflated outline plus the non-empty
				// bounds of visible hosted child controls. Those bounds are taken relative to the
				// element, so the form covers only those shapes.
				Rectangle r = new Rectangle(Point.Empty, e.Size);
				r = e.RenderStyle.Margins.Deflate(r);
				GraphicsPath gp = e.RenderStyle.GetElementPath(r);
				
				try
				{
					foreach (Control c in e.HostControl.Controls)
					{
						C1.Framework.Element fe = c.Tag as C1.Framework.Element;
						if (fe != null && fe.IsVisible)
						{
							r = fe.GetBounds(e, true, false);
							if (r.Width > 0 && r.Height > 0)
								gp.AddRectangle(r);
						}
					}
					this.Region = new Region(gp);
				}
				finally
				{
					if (gp != null)
						gp.Dispose();
				}
			}

			SetOpacity(.99);

			{
				C1.Framework.XView hostControl = (C1.Framework.XView)_e.HostControl;
				Rectangle bounds = hostControl.GetBounds(_e, false, true);
				bounds = hostControl.RectangleToScreen(bounds);

				SetBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height, BoundsSpecified.All);
				Owner = ownerForm;

				// When the owner is not the active form, the overlay closes at once and leaves
				// InClosing set.
				if (Form.ActiveForm != ownerForm)
				{
					HideForm();
					return;
				}
				
				// Nested case: the popup owning this element is itself opened from an element
				// inside another popup.
				if (ownerForm is BasePopupForm)
				{
					Control c = ((BasePopupForm)ownerForm).OwnerDropDown.HostControl;
					if (c != null && c.FindForm() is BasePopupForm)
					{
						HideForm();
						return;
					}
				}

				// The owner's TopMost is cleared while the overlay shows. HideForm sets it back
				// only if the owner is still visible and active.
				if (ownerForm.TopMost)
				{
					_topMostOwner = true;
					ownerForm.TopMost = false;
				}
				
				Visible = true;
			}
		}

		internal void HideForm()
		{
			if (!InClosing && !IsDisposed)
			{
				_inClosing = true;

				if (Visible)
				{
					Visible = false;
					if (_topMostOwner)
					{
						_topMostOwner = false;
						if (!Owner.IsDisposed && Owner.Visible && Form.ActiveForm == Owner)
							Owner.TopMost = true;
					}
				}

				Close();
			}
		}

		internal bool InClosing
		{
			get { return _inClosing; }
		}
		internal bool SettingOpacity
		{
			get { return _settingOpacity; }
		}

		internal void Flip()
		{
			// Reverses the fade; for example opacity 0.6 becomes 0.45, so the look being faded in
			// is now the one fading out.
			SetOpacity(1d - Opacity + .05);

			if (!InClosing && !IsDisposed)
				Invalidate();
		}

		internal bool UpdateOpacity()
		{
			if (_e.IsPressed || !_e.IsVisible)
				return false;
			Control hostControl = _e.HostControl;
			if (hostControl == null || !hostControl.Visible || hostControl.IsDisposed)
				return false;
			Form ownerForm = hostControl.FindForm();
			if (ownerForm == null || ownerForm.IsDisposed || !ownerForm.Visible)
				return false;

			SetOpacity(Opacity - _step);

			// False once opacity falls to 0.01 or below, which makes the timer tick remove and
			// close the form.
			return Opacity > .01;
		}

		/// <summary>
		/// While this runs, SettingOpacity is true, so AddTransition will not flip or hide the form
		/// at the same time; errors from setting Opacity are ignored.
		/// </summary>
		private void SetOpacity(double value)
		{
			_settingOpacity = true;
			try
			{
				Opacity = value;
			}
			catch (Exception)
			{
			}
			_settingOpacity = false;
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		/// <summary>
		/// Draws the element with its hot flag inverted, so the overlay shows the state the element
		/// is leaving.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			C1.Framework.XView hostControl = _e.HostControl as C1.Framework.XView;
			if (_inClosing || hostControl == null || hostControl.IsDisposed)
				return;

			Graphics g = e.Graphics;
			g.SmoothingMode = hostControl.SmoothingMode;
			g.TextRenderingHint = hostControl.TextRenderingHint;

            //save and invert hot state
			bool hot = _e.GetFlags(C1.Framework.Element.ElementFlags.Hot);
			_e.SetFlags(C1.Framework.Element.ElementFlags.Hot, !hot, false);

			_e.Render(g, new Rectangle(Point.Empty, _e.Size));

			//restore hot state of element not to appear hot by accident
			_e.SetFlags(C1.Framework.Element.ElementFlags.Hot, hot, false);
		}

		private const int WM_ERASEBKGND = 0x0014;
		private const int WM_NCHITTEST = 0x84;
		private const int HTTRANSPARENT = -1;

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_NCHITTEST)
			{
				// Reports the form as transparent to hit-testing, so mouse input goes to the
				// window underneath.
				m.Result = new IntPtr(HTTRANSPARENT);
				return;
			}
			if (m.Msg == WM_ERASEBKGND)
			{
				// Reports the background as erased, so nothing is painted before OnPaint, which
				// fills the whole client area.
				m.Result = new IntPtr(1);
				return;
			}

			base.WndProc(ref m);
		}
	}
}
