namespace C1.Util.BaseControls
{
    using System.Windows.Forms;

	/// <summary>
	/// Position and show object.
	/// </summary>
	internal class PopUpControl : System.Windows.Forms.Control
	{
		internal PopUpControl()
		{
		}

		/// <summary>
		/// Creates a bordered, topmost popup tool window.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams p = base.CreateParams;
				if(!DesignMode)
				{
					// A popup style is used so the window can float over other windows instead of
					// being clipped to a parent.
					p.Style = unchecked((int)(Win32.WS_BORDER | Win32.WS_POPUP));
					// A tool window does not appear in the taskbar, and TOPMOST keeps it above
					// other windows.
					p.ExStyle = (int)(Win32.WS_EX_TOPMOST | Win32.WS_EX_TOOLWINDOW);
				}
				return p;
			}
		}
	}
	
}
