/// <summary>
/// Base form for floating windows: borderless, positioned by code, and kept off the taskbar.
/// </summary>
internal class FloatingFormBase : System.Windows.Forms.Form
{
	public FloatingFormBase()
	{
		FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		ShowInTaskbar = false;
	}
}
