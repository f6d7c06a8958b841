using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.NormeRel;

internal partial class SourceEditorBrowser : EditorBrowserBase
{
	private System.ComponentModel.IContainer components = null;
	private C1.Win.NormeRel.Internal.C1WebBrowserBase d2hHell;

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		// The browser is set to null at the end of this block, so its teardown runs at most once,
		// whatever the value of disposing.
		if( this.d2hHell != null )
		{
			// Each handler added in SetEditor is removed again here. The browser then cannot call
			// back into this disposed pane.
			this.d2hHell.m -= new HtmlEventEventHandler( this.OnBrowserHtmlEvent );
			this.d2hHell.h -= new HtmlEventEventHandler( this.OnBrowserFocusIn );
			this.d2hHell.g -= new HtmlEventEventHandler( this.OnBrowserFocusOut );
			this.d2hHell.n -= new DragEventHandler( this.OnBrowserDrag );
			this.d2hHell.i -= new BeforeDropEventHandler( this.OnBrowserBeforeDrop );
			this.d2hHell.c -= new EventHandler( this.OnBrowserShowContextMenu );
			this.d2hHell.f -= new EventHandler( this.OnBrowserDocumentLoaded );
			this.d2hHell.b -= new HtmlEventEventHandler( this.OnBrowserSelectionChanged );
			this.d2hHell.e -= new EventCallback( this.OnBrowserDocumentChanged );
			this.d2hHell.l -= new EventHandler( this.OnBrowserClipboardChanged );

			this.d2hHell.Dispose();
			// The editor reference is cleared after the browser is disposed so the browser does
			// not keep the editor alive.
			this.d2hHell.bn = null;
			this.d2hHell = null;

		}

		if( disposing && components != null )
			components.Dispose();
		base.Dispose( disposing );
	}

	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.d2hHell = new C1.Win.NormeRel.Internal.C1WebBrowserBase();
		this.SuspendLayout();
		// 
		// d2hHell
		// 
		this.d2hHell.CSS = null;
		this.d2hHell.Dock = System.Windows.Forms.DockStyle.Fill;
		this.d2hHell.Edit = true;
		this.d2hHell.Location = new System.Drawing.Point(0, 0);
		this.d2hHell.MinimumSize = new System.Drawing.Size(20, 20);
		this.d2hHell.Mode = C1.Win.NormeRel.Internal.D2HWebBrowserModes.Default;
		this.d2hHell.Name = "_editor";
		this.d2hHell.Size = new System.Drawing.Size(204, 185);
		this.d2hHell.SuppressAccessibility = true;
		this.d2hHell.TabIndex = 1;
		// 
		// SourceEditorBrowser
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.d2hHell);
		this.Name = "SourceEditorBrowser";
		this.Size = new System.Drawing.Size(204, 185);
		this.ResumeLayout(false);

	}
	#endregion
}
