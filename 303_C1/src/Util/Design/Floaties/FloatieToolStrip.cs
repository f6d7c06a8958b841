/*
 * Tool strip that can be clicked without activating its window, so focus stays on the current
 * window.
 */
namespace C1.Util.Design.Floaties
{
	using System;
	using System.Windows.Forms;

	class FloatieToolStrip : ToolStrip
	{
		private const int WM_MOUSEACTIVATE = 0x21;
		private const int MA_NOACTIVATE = 3;

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_MOUSEACTIVATE)
			{
				m.Result = (IntPtr)MA_NOACTIVATE;
				return;
			}
			// All other messages get normal handling.
			base.WndProc(ref m);
		}
	}
}
