using System;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Provides properties and methods for generating and updating preview <see cref="HtmlElement"/>.
	/// </summary>
	internal class RuleStylePreview
	{
		private int _previewTextQuantity = Const.Preview.ParagraphCountTimes;
		private string _previewText = Const.Preview.ParagraphText;

		private HtmlElement _previewHtmlElement;
		private PreviewType _previewType;
		private WebBrowser _previewWebBrowser;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RuleStylePreview"/> class.
		/// </summary>
		/// <param name="previewType">Type of the preview.</param>
		/// <overloads>
		/// <para>Initializes a new instance of the <see cref="RuleStylePreview"/> class.</para>
		/// </overloads>
		public RuleStylePreview(PreviewType previewType)
		{
			// Creates the browser on the synchronization control's thread first, then assigns the
			// type, which builds the first preview document.
			ThreadInitialization();
			PreviewType = previewType;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RuleStylePreview"/> class.
		/// </summary>
		/// <param name="webBrowser">WebBrowser that belongs to the preview.</param>
		/// <param name="previewType">Type of the preview.</param>
		/// <overloads>
		/// <para>Initializes a new instance of the <see cref="RuleStylePreview"/> class.</para>
		/// </overloads>
		public RuleStylePreview(WebBrowser webBrowser, PreviewType previewType)
		{
			if (webBrowser == null)
				throw new ArgumentNullException("webBrowser");

			WebBrowser = webBrowser;
			PreviewType = previewType;
		}
		#endregion Constructors

		/// <summary>
		/// Gets the <see cref="WebBrowser"/> that belongs to the preview.
		/// </summary>
		public WebBrowser WebBrowser
		{
			get { return _previewWebBrowser; }
			private set
			{
				_previewWebBrowser = value;
				InitWebBrowser(_previewWebBrowser);
			}
		}

		/// <summary>
		/// Gets or sets the type of the preview.
		/// </summary>
		public PreviewType PreviewType
		{
			get { return _previewType; }
			set
			{
				_previewType = value;
				// Every setter here rebuilds the document from scratch and drops any style applied
				// by UpdatePreview(properties), so apply it again afterwards.
				UpdatePreview();
			}
		}
		/// <summary>
		/// Gets or sets the count of the preview text quantity.
		/// </summary>
		/// <remarks>This property is preserved only for single line and paragraph rule previews.</remarks>
		public int PreviewTextQuantity
		{
			get { return _previewTextQuantity; }
			set
			{
				_previewTextQuantity = value;
				UpdatePreview();
			}
		}

		/// <summary>
		/// Gets or sets the preview text.
		/// </summary>
		public string PreviewText
		{
			get { return _previewText; }
			set
			{
				_previewText = value;
				UpdatePreview();
			}
		}
		#region Public methods

		/// <summary>
		/// Returns preview image.
		/// </summary>
		/// <param name="properties">The HTML rule's properties.</param>
		public Image GetPreviewImage(Hashtable properties, bool updateInnerTextByStyleName)
		{
			// The image shows the whole preview body, not only the styled element.
			UpdatePreview(properties);
			return RuleStylePreviewGenerator.GetPreviewImage(_previewHtmlElement);
		}

		/// <summary>
		/// Update preview by using inline style.
		/// </summary>
		public void UpdatePreview(Hashtable properties)
		{
			// The document is built on first use. If the browser has no document, the element
			// stays null and UpdateHtmlElement throws ArgumentNullException.
			if (_previewHtmlElement == null)
				UpdatePreview();

			RuleStylePreviewGenerator.UpdateHtmlElement(_previewHtmlElement, properties, _previewType);
		}

		#endregion Public methods
		#region Private helper methods

		/// <summary>
		/// Re-invokes itself on the synchronization control's thread so the WebBrowser is created
		/// there. With no such control, it runs on the caller's thread. The element is always null
		/// during construction, so a new browser is always made.
		/// </summary>
		private void ThreadInitialization()
		{
			if (SynchronizationHelper.SynchronizationControl != null &&
				SynchronizationHelper.SynchronizationControl.InvokeRequired)
			{
				SynchronizationHelper.SynchronizationControl.Invoke(new MethodInvoker(ThreadInitialization));
				return;
			}

			if (_previewHtmlElement == null)
			{
				_previewWebBrowser = GetNewWebBrowser();
			}
		}
		private void UpdatePreview(string htmlElementTag)
		{
			_previewHtmlElement = RuleStylePreviewGenerator.CreateHtmlElement(_previewWebBrowser, _previewType, _previewText, _previewTextQuantity, htmlElementTag);
		}
		private void UpdatePreview()
		{
			// The cast picks the string overload, since a bare null would be ambiguous with the
			// Hashtable one. A null tag makes the generator use div.
			UpdatePreview((string)null);
		}

		/// <summary>
		/// Scroll bars are set once, when a browser is attached. A later PreviewType change does
		/// not revisit them.
		/// </summary>
		private void InitWebBrowser(WebBrowser webBrowser)
		{
			if (_previewType == PreviewType.SingleLine)
			{
				webBrowser.ScrollBarsEnabled = false;
			}
		}
		private WebBrowser GetNewWebBrowser()
		{
			WebBrowser webBrowser = new WebBrowser();
			InitWebBrowser(webBrowser);
			return webBrowser;
		}

		#endregion Private helper methods
	}
}
