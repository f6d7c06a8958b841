using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using C1.Util.Design.Floaties;
using Util = C1.Util.Design.Floaties.Util;

namespace C1.Win.GaldaZoPanel.Design
{
	/// <summary>
	/// Behavior for the toolbox glyph.
	/// </summary>
	internal class ItemsToolboxBehavior : Behavior, IDisposable
	{
		/// <summary>
		/// The floating list is checked every 100 ms, because switching documents or applications
		/// raises no event that this code receives.
		/// </summary>
		private const int TimerInterval = 100;
		private readonly ServiceHolder _sh;
		private ItemsToolboxForm _form;
		private Timer _timer;
		private bool _disposed;

		public ItemsToolboxBehavior(ServiceHolder sh)
		{
			this._sh = sh;
			this._sh.DesignerEventService.ActiveDesignerChanged += DesignerEventService_ActiveDesignerChanged;
			_timer = new Timer();
			_timer.Interval = TimerInterval;
			_timer.Tick += Timer_Tick;
			_timer.Start();
		}

		// hide window if designer window is invisible when something is happen
		// why: 2016-04-26, bug CCD1MVC-2234:
		// 1. Open a web site with the GaldaZoPanel control in VS2013.
		// 2. Open Default.aspx and select the control by mouse. 
		// 3. Switch to another file using the Solution Explorer ( CustomStyles.aspx f. ex.)
		// 4. Move mouse cursor over the toolbox.
		// Actual result: The drop-down elements are displayed over the toolbox. 
		// Expected result: The drop-down elements are hidden.
		private void Timer_Tick(object sender, EventArgs e)
		{
			if (!CanShowForm())
			{
				CloseWindow();
			}
		}

		private void DesignerEventService_ActiveDesignerChanged(object sender, ActiveDesignerEventArgs e)
		{
			if (!CanShowForm())
			{
				CloseWindow();
			}
		}

		public void Dispose()
		{
			if (!_disposed)
			{
				_timer.Stop();
				_timer.Dispose();
				_sh.DesignerEventService.ActiveDesignerChanged -= DesignerEventService_ActiveDesignerChanged;
				_form?.Close();
				_form?.Dispose();
				_disposed = true;
			}
		}

		public void CloseWindow()
		{
			_form?.Close();
		}

		// show add items form on gluph button OnMouseUp
		public override bool OnMouseUp(Glyph g, MouseButtons button)
		{
			if (button == MouseButtons.Left)
			{
				Rectangle rect = _sh.InputPanel.GetBounds(_sh.InputPanel.Element);
				rect.Inflate(2, 2);

				// A list closed by the user is disposed, so a new one is built and filled again.
				if (_form == null || (_form != null && _form.IsDisposed))
				{
					_form = new ItemsToolboxForm(_sh);
					_form.LoadItems(_sh.InputPanel);
				}

				_form.Owner = _sh.InputPanel.FindForm();
				// The location is set even when the list is not shown, so a later show keeps the
				// position next to the panel.
				if (CanShowForm())
				{
					_form.Show();
				}
				// The list's top-left corner goes 2 pixels right of the panel's element bounds.
				_form.Location = _sh.InputPanel.PointToScreen(new Point(rect.Right, rect.Top));
			}
			return base.OnMouseUp(g, button);
		}

		// Check different conditions that are forbid form visibility.
		private bool CanShowForm()
		{
			if (!Util.InActiveApplication)
			{
				return false;
			}

			if (_sh.InputPanel == null || !_sh.InputPanel.IsHandleCreated)
			{
				return false;
			}

			if (_sh.DesignerEventService != null && _sh.DesignerEventService.ActiveDesigner == null)
			{
				return false;
			}

			// While the panel has focus, at design time or inside an in-place editor, the list
			// stays hidden.
			if (_sh.InputPanel.Focused || _sh.InputPanel.ContainsFocus)
			{
				return false;
			}
			return true;
		}
	}
}
