/*
 * Hosts a WebBrowser, docked to fill inside a one-pixel padding, and draws a one-pixel border
 * around it with the default Office 2007 renderer pen. The preview type and text repetition are
 * forwarded to a RuleStylePreview built over that browser as a Paragraph preview. UpdatePreview
 * passes style properties straight through to it.
 */
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.NormeRel.Internal
{
	internal class RuleStylePreviewControl : System.Windows.Forms.UserControl
	{
		#region Non-public members

		private readonly RuleStylePreview _ruleStylePreview;

		private string _xhtmlTag;

		#endregion

		#region Constructors

		public RuleStylePreviewControl()
		{
			InitializeComponent();

			// This must come after InitializeComponent, which creates _webBrowser;
			// RuleStylePreview throws ArgumentNullException for a null browser.
			_ruleStylePreview = new RuleStylePreview(_webBrowser, PreviewType.Paragraph);
		}

		#endregion

		#region Public properties

		public string XHTMLTag
		{
			get
			{
				return _xhtmlTag;
			}
			set
			{
				_xhtmlTag = value;
			}
		}

		public PreviewType PreviewType
		{
			get
			{
				return _ruleStylePreview.PreviewType;
			}
			set
			{
				// The inner setter rebuilds the preview element, so UpdatePreview(null) then
				// restyles the fresh element with no properties.
				_ruleStylePreview.PreviewType = value;
				UpdatePreview(null);
			}
		}

		public int PreviewTextQuantity
		{
			get
			{
				return _ruleStylePreview.PreviewTextQuantity;
			}
			set
			{
				_ruleStylePreview.PreviewTextQuantity = value;
			}
		}

		[Browsable(false)]
		public Office2007Renderer Renderer
		{
			get
			{
				return Office2007Renderer.DefaultRenderer;
			}
		}
		#endregion

		#region Том 4
		public void UpdatePreview(System.Collections.Hashtable properties)
		{
			_ruleStylePreview.UpdatePreview(properties);
		}
		#endregion

		#region Non-public methods

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			Rectangle borderRect = ClientRectangle;
			// DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one keeps the right
			// and bottom edges inside the client area; the one-pixel Padding keeps the browser off
			// this line.
			borderRect.Width--;
			borderRect.Height--;
			e.Graphics.DrawRectangle(Renderer.GetBorderPen(), borderRect);

			base.OnPaint(e);
		}

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._webBrowser = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// _webBrowser
			// 
			this._webBrowser.AllowWebBrowserDrop = false;
			this._webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this._webBrowser.Location = new System.Drawing.Point(1, 1);
			this._webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this._webBrowser.Name = "_webBrowser";
			this._webBrowser.ScrollBarsEnabled = false;
			this._webBrowser.Size = new System.Drawing.Size(148, 148);
			this._webBrowser.TabIndex = 0;
			this._webBrowser.TabStop = false;
			// 
			// RuleStylePreviewControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this._webBrowser);
			this.Name = "RuleStylePreviewControl";
			this.Padding = new System.Windows.Forms.Padding(1);
			this.ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.WebBrowser _webBrowser;
	}
}
