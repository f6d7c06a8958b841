/*
 * Polls the hosted browser page every 20 ms, but only while this form is visible. When the page's
 * isComplete script reports "true", it captures the browser's window as an image and passes it to
 * RaiseImageComplete. It then hides itself, and hiding stops the timer through OnVisibleChanged.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Web.Wijmo.Controls.Design.DorviRoCore
{
	[ComVisible(true)]
	internal class CaptureForm : Form
	{
		DorviRoBrowser _browser;
		public CaptureForm(DorviRoBrowser browser)
		{
			_browser = browser;
			_timer = new System.Windows.Forms.Timer();
			_timer.Interval = 20;
			_timer.Tick += new EventHandler(_timer_Tick);
		}

		void _timer_Tick(object sender, EventArgs e)
		{
			if (Visible)
			{
				object complete = _browser.Document.InvokeScript("isComplete");
				// A null result counts as not ready yet. ToLower makes a script boolean, whose
				// string form is "True", match as well.
				if (complete != null && complete.ToString().ToLower() == "true")
				{
					_browser.RaiseImageComplete(ScreenUtilities.DrawToImage(_browser));
					this.Hide();
				}
			}
		}
		System.Windows.Forms.Timer _timer;
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				_timer.Start();
			}
			else
			{
				_timer.Stop();
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}
	}
}
