/*
 * Shows validation errors as rows in a details ListView: message, line and column, with the
 * ValidateError itself kept in the row's Tag. Double-click, Enter and the context menu's Go to
 * error all raise GotoError with the first selected error, and Copy writes the selected rows to
 * the clipboard as tab-separated lines. The constructor has to call InitializeComponent before
 * subscribeEvents, because the menu and its items are created there. GotoErrorEventArgs carries
 * the chosen error, which is null when no row is selected.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

// --------------------------------------------------------------

/// <exclude/>
internal class ErrorListView : ListView
{

	public event GotoErrorEventHandler GotoError;

	internal const string WarningImageKey = "Warning";

	internal const string GenericErrorImageKey = "GenericError";

	internal const string FatalErrorImageKey = "FatalError";

	#region Members
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.ContextMenuStrip formatMenu;
	private System.Windows.Forms.ToolStripMenuItem miGotoError;
	private System.Windows.Forms.ToolStripMenuItem miCopy;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
	#endregion

	public ErrorListView()
		: base()
	{
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();

		this.InitializeImageSets();
		this.InitializeColumns();
		this.subscribeEvents();

	}

	/// <summary>
	/// Existing rows are cleared first, so each call replaces the whole list; a null list throws
	/// when the foreach starts.
	/// </summary>
	public void SetErrors( List<ValidateError> errors)
	{
		this.Items.Clear();

		foreach ( ValidateError error in errors )
		{
			// Only Severity.Value2 gets the fatal icon and every other level gets the generic one,
			// so this method never uses WarningImageKey.
			ListViewItem newItem = this.Items.Add( error.Message, error.Level == Severity.Value2 ? FatalErrorImageKey : GenericErrorImageKey );
			newItem.SubItems.Add( error.Line > 0 ? error.Line.ToString() : "" );
			newItem.SubItems.Add( error.Column > 0 ? error.Column.ToString() : "" );
			newItem.Tag = error;
		}
	}

	public ValidateError GetSelectedError()
	{
		// With several rows selected, only the first one is used; with none, the result is null.
		if ( this.SelectedItems.Count > 0 )
		{
			return this.SelectedItems[0].Tag as ValidateError;
		}

		return null;
	}

	#region OVERRIDES

	protected override void OnDoubleClick( System.EventArgs e)
	{
		base.OnDoubleClick (e);
		if( GotoError != null )
		{
			this.GotoError( this, new GotoErrorEventArgs( this.GetSelectedError() ) );
		}
	}

	protected override void OnKeyDown( System.Windows.Forms.KeyEventArgs e)
	{
		base.OnKeyDown(e);
		// A key already handled by a base handler is not turned into a GotoError.
		if ( e.Handled )
			return;

		if( e.KeyCode == Keys.Return )
		{
			if( GotoError != null )
			{
				this.GotoError( this, new GotoErrorEventArgs( this.GetSelectedError() ) );
			}
		}
	}

	protected override void OnResize( EventArgs  e)
	{
		// The single description column fills the client width minus 10 pixels, so a
		// 300-pixel-wide view gives a 290-pixel column.
		this.Columns[0].Width = this.ClientSize.Width - 10;
	}
	#endregion

	#region INIT

	private void InitializeImageSets()
	{
		ImageList ilSrcImgs = new ImageList();
		ilSrcImgs.ColorDepth = ColorDepth.Depth24Bit;
		ImageList.ImageCollection il = ilSrcImgs.Images;
		il.Add("Warning", C1.Win.NormeRel.Resources.Resources.warning);
		il.Add("GenericError", C1.Win.NormeRel.Resources.Resources.error);
		il.Add("FatalError", C1.Win.NormeRel.Resources.Resources.fatal_error);

		this.SmallImageList = ilSrcImgs;
	}

	private void InitializeColumns()
	{
		this.Columns.Add( LocalizedStrings.ValidateErrorsDescription );
	}

	private void subscribeEvents()
	{
		// The Go to error item is shown in bold, the same action that double-click and Enter
		// trigger.
		this.miGotoError.Font =  new System.Drawing.Font( this.miGotoError.Font, System.Drawing.FontStyle.Bold);
		this.formatMenu.ItemClicked+=new System.Windows.Forms.ToolStripItemClickedEventHandler(this.formatMenu_ItemClicked);
		this.formatMenu.Opening+=new System.ComponentModel.CancelEventHandler(this.formatMenu_Opening);
	}

	#endregion

	// -------
	// events handler
	private void copyToClipboard()
	{
		// The clipboard is cleared before anything is formatted, so it ends up empty when nothing
		// is written afterwards.
		Clipboard.Clear();
		StringBuilder buff = new StringBuilder();

		foreach (ListViewItem item in this.SelectedItems)
		{
			var errorItem = item.Tag as ValidateError;
			if ( item != null )
			{
				buff.Append( string.Format( clipboardFormat, errorItem.Message, errorItem.Line, errorItem.Column ) );
			}
		}
		if ( buff.Length > 0 )
		{
			Clipboard.SetText(buff.ToString());
		}
	}

	private static string clipboardFormat = "{0}\t" + LocalizedStrings.ValidateErrorLine + ":{1}\t" + LocalizedStrings.ValidateErrorColumn + ":{2}\r\n";
	private void formatMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
	{
		// Cancelling the menu when no row is selected means Go to error and Copy always start with
		// at least one selected row.
		if ( this.SelectedItems.Count == 0 )
			e.Cancel = true;
	}

	private void formatMenu_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
	{
		// The object casts make these reference comparisons against the menu's own item instances.
		if( (object)e.ClickedItem == (object)this.miGotoError )
		{
			if( GotoError != null )
			{
				this.GotoError( this, new GotoErrorEventArgs( this.GetSelectedError() ) );
			}
		}
		else if( (object)e.ClickedItem == (object)this.miCopy )
		{
			this.copyToClipboard();
		}
	}

	protected override void Dispose( bool disposing )
	{
		if( disposing && components != null )
			components.Dispose();

		base.Dispose( disposing );
	}

	#region Win Forms Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.formatMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
		this.miGotoError = new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
		this.miCopy = new System.Windows.Forms.ToolStripMenuItem();
		this.formatMenu.SuspendLayout();
		this.SuspendLayout();
		// 
		// formatMenu
		// 
		this.formatMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.miGotoError,
        this.toolStripSeparator1,
        this.miCopy});
		this.formatMenu.Name = "_contextMenuStrip";
		this.formatMenu.Size = new System.Drawing.Size(164, 54);
		// 
		// miGotoError
		// 
		this.miGotoError.Name = "_miGotoError";
		this.miGotoError.Size = new System.Drawing.Size(209, 22);
		this.miGotoError.Text = "&Go to error";
		// 
		// toolStripSeparator1
		// 
		this.toolStripSeparator1.Name = "toolStripSeparator1";
		this.toolStripSeparator1.Size = new System.Drawing.Size(160, 6);
		// 
		// miCopy
		// 
		this.miCopy.Image = C1.Win.NormeRel.Resources.Resources.copy;
		this.miCopy.Name = "_miCopy";
		this.miCopy.ShortcutKeys = System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control;
		this.miCopy.Size = new System.Drawing.Size(163, 22);
		this.miCopy.Text = "&Copy";
		// 
		// ErrorListView
		// 
		this.BorderStyle = System.Windows.Forms.BorderStyle.None;
		this.ContextMenuStrip = this.formatMenu;
		this.FullRowSelect = true;
		this.GridLines = true;
		this.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		this.ShowItemToolTips = true;
		this.View = System.Windows.Forms.View.Details;
		this.formatMenu.ResumeLayout(false);
		this.ResumeLayout(false);

	}
	#endregion



}

// --------------------------------------------------------------

/// <exclude/>
internal class GotoErrorEventArgs : EventArgs
{
	/// <summary>
	/// The error may be null when the event was raised with no row selected.
	/// </summary>
	public GotoErrorEventArgs( ValidateError errorItem )
	{
		this.errorItem = errorItem;
	}

	public ValidateError Error
	{
		get
		{
			return this.errorItem;
		}
	}

	#region Fields
	private ValidateError errorItem;
	#endregion
}
