/*
 * Hosts one BackgroundPanel that fills the control and scrolls automatically. The panel's
 * mouse-down, move, up, paint and background-paint events are forwarded to protected virtual
 * hooks, which do nothing until a subclass overrides them. All of this wiring happens in
 * InitializeComponent, so the constructor must call it before any hook can fire.
 */
using System.Windows.Forms;
using System.Drawing;

internal class DiagramView : System.Windows.Forms.UserControl
{
	private System.ComponentModel.IContainer components;
	private BackgroundPanel diagramPanel;

	public DiagramView()
	{
		// This call is required by the Windows.Forms Designer.
		//
		InitializeComponent();
	}

	internal BackgroundPanel GetDiagramPanel()
	{
		return diagramPanel;
	}

	/// <summary>
	/// Declared with new, so it hides Control.OnMouseMove. The panel handler calls this hook, while
	/// DiagramView's own mouse events are not routed into it; the same holds for OnMouseUp and
	/// OnMouseDown.
	/// </summary>
	protected new virtual void OnMouseMove(MouseEventArgs e)
	{
	}

	protected new virtual void OnMouseUp(MouseEventArgs e)
	{
	}

	protected new virtual void OnMouseDown(MouseEventArgs e)
	{
	}

	protected virtual void OnDiagramPaint(PaintEventArgs e)
	{
	}

	protected virtual void OnCustomPaint(PaintEventArgs e)
	{
	}

	private void diagramPanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		OnMouseMove(e);
	}

	private void diagramPanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		OnMouseUp(e);
	}

	private void diagramPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
	{
		OnDiagramPaint(e);
	}

	private void diagramPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		OnMouseDown(e);
	}

	private void diagramPanel_BackgroundPaint(object sender, System.Windows.Forms.PaintEventArgs e)
	{
		OnCustomPaint(e);
	}
 
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if (components != null) 
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	private void InitializeComponent()
	{
		this.diagramPanel = new BackgroundPanel();
		this.SuspendLayout();
		// 
		// diagramPanel
		// 
		this.diagramPanel.AutoScroll = true;
		this.diagramPanel.AutoScrollMargin = new System.Drawing.Size(30, 30);
		this.diagramPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.diagramPanel.Location = new System.Drawing.Point(0, 0);
		this.diagramPanel.Name = "diagramPanel";
		this.diagramPanel.Size = new System.Drawing.Size(266, 217);
		this.diagramPanel.TabIndex = 0;
		this.diagramPanel.AddBackgroundPainter(new PaintEventHandler(this.diagramPanel_BackgroundPaint));
		this.diagramPanel.MouseDown += new MouseEventHandler(this.diagramPanel_MouseDown);
		this.diagramPanel.MouseMove += new MouseEventHandler(this.diagramPanel_MouseMove);
		this.diagramPanel.Paint += new PaintEventHandler(this.diagramPanel_Paint);
		this.diagramPanel.MouseUp += new MouseEventHandler(this.diagramPanel_MouseUp);
		// 
		// DiagramVisualBase
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.SystemColors.Window;
		this.Controls.Add(this.diagramPanel);
		this.Name = "DiagramVisualBase";
		this.Size = new System.Drawing.Size(266, 217);
		this.ResumeLayout(false);
	}
}
