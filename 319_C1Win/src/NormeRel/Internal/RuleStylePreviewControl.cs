using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.NormeRel.Internal
{
	internal class RuleStylePreviewControl : UserControl
	{
		#region Private members

		readonly RuleStylePreview _rulePreview;
		private string _xhtmlTag;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.WebBrowser _webBrowser;

		#endregion Private members


		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RuleStylePreviewControl"/> class.
		/// </summary>
		/// <overloads>
		/// <para>Initializes a new instance of the <see cref="RuleStylePreviewControl"/> class.</para>
		/// </overloads>
		public RuleStylePreviewControl()
		{
			InitializeComponent();
			// InitializeComponent must run first because it creates _webBrowser, and
			// RuleStylePreview rejects a null browser.
			_rulePreview = new RuleStylePreview(_webBrowser, PreviewType.Paragraph);
		}
		#endregion Constructors
		/// <summary>
		/// Gets or sets the HTML tag of generated <see cref="HtmlElement"/>.
		/// </summary>
		/// <value>The HTML tag name.</value>
		public string XHTMLTag
		{
			get { return _xhtmlTag; }
			set { _xhtmlTag = value; }
		}
		/// <summary>
		/// Gets or sets the type of the preview.
		/// </summary>
		public PreviewType PreviewType
		{
			get { return _rulePreview.PreviewType; }
			set
			{
				_rulePreview.PreviewType = value;
				// Setting the type rebuilt the document, so this re-applies style to the fresh
				// element with null properties.
				UpdatePreview(null);
			}
		}
		/// <summary>
		/// Gets or sets the count of the preview text quantity.
		/// </summary>
		/// <remarks>This property is preserved only for single line and paragraph rule previews.</remarks>
		public int PreviewTextQuantity
		{
			get { return _rulePreview.PreviewTextQuantity; }
			set { _rulePreview.PreviewTextQuantity = value; }
		}
		/// <summary>
		/// Gets the renderer to use for drawing the RulePreviewControl.
		/// </summary>
		/// <value>The renderer to use.</value>
		[Browsable (false)]
		public Office2007Renderer Renderer
		{
			get { return C1.Win.NormeRel.Internal.Office2007Renderer.DefaultRenderer; }
		}
		#region Public methods
		public void UpdatePreview(Hashtable properties)
		{
			_rulePreview.UpdatePreview(properties);
		}
		#endregion
		#region Overrides

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rect = this.ClientRectangle;
			// DrawRectangle covers Width+1 by Height+1 pixels, so without shrinking, the right and
			// bottom edges would fall outside the client area. The 1px Padding keeps the docked
			// browser inside this border.
			rect.Width--;
			rect.Height--;
			e.Graphics.DrawRectangle(this.Renderer.GetBorderPen(), rect );
			base.OnPaint(e);
		}

		#endregion


		protected override void Dispose(bool disposing)
		{
			// The browser is a child control and is disposed by base.Dispose along with the
			// Controls collection.
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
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
	}
}
