/*
 * A panel that lets outside code add and remove paint handlers, which run each time the panel
 * paints its background and before the base background painting.
 */
using System.Windows.Forms;

/// <summary>
/// A panel whose background is painted by the registered painters.
/// </summary>
internal class BackgroundPanel : Panel
{
	private event PaintEventHandler myPaintEvent;
	private System.ComponentModel.IContainer components;

	public BackgroundPanel()
	{
		InitializeComponent();
	}

	public void AddBackgroundPainter(PaintEventHandler handler)
	{
		myPaintEvent += handler;
	}

	public void RemoveBackgroundPainter(PaintEventHandler handler)
	{
		myPaintEvent -= handler;
	}
	
	protected override CreateParams CreateParams
	{
		get
		{
			CreateParams cp = base.CreateParams;
			// Clearing this style bit stops the panel's own drawing from being clipped out of the
			// areas covered by its child controls.
			cp.Style &= ~0x2000000;  // WS_CLIPCHILDREN
			return cp;
		}
	}
	
	protected override void OnPaintBackground(PaintEventArgs e)
	{
		if (myPaintEvent != null)
			myPaintEvent(this, e);
			
		base.OnPaintBackground (e);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
			components.Dispose();

		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
	}
}
