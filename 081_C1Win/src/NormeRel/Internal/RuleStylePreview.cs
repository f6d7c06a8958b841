using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// <para>Провайдер предварительного просмотра правил форматирования.</para>
	/// </summary>
	/// <seealso cref="RuleStylePreviewGenerator"/>
	internal class RuleStylePreview
	{
		#region Fields

		private HtmlElement _htmlElement;
		private int _previewTextQuantity = Const.Preview.ParagraphCountTimes;

		private string _previewText = Const.Preview.ParagraphText;
		private PreviewType _previewType;

		WebBrowser _webBrowser;

		#endregion

		#region Constructors

		public RuleStylePreview(PreviewType previewType)
		{
			// This runs before PreviewType is set, because the PreviewType setter builds the
			// preview element inside _webBrowser.
			InitializeSingleThreadedControls();

			PreviewType = previewType;
		}

		public RuleStylePreview(WebBrowser webBrowser, PreviewType previewType)
		{
			if (webBrowser == null)
			{
				throw new ArgumentNullException("webBrowser");
			}

			// This is assigned before PreviewType for the same reason: the setter needs the
			// browser to build the element.
			WebBrowser = webBrowser;
			PreviewType = previewType;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Получает или задает компонент <see cref="WebBrowser"/>, в котором происходит сборка превью.
		/// </summary>
		public WebBrowser WebBrowser
		{
			get
			{
				return _webBrowser;
			}
			private set
			{
				_webBrowser = value;
				InitializeWebBrowser(_webBrowser);
			}
		}

		/// <summary>
		/// Получает или задает тип превью.
		/// </summary>
		public PreviewType PreviewType
		{
			get
			{
				return _previewType;
			}
			set
			{
				// Each of these setters rebuilds the element. That navigates the browser to a
				// blank page again and drops any style applied earlier.
				_previewType = value;
				InitializeHtmlElement();
			}
		}

		/// <summary>
		/// Получает или задает количество повторений текста при создании содержимого для превью.
		/// </summary>
		public int PreviewTextQuantity
		{
			get
			{
				return _previewTextQuantity;
			}
			set
			{
				_previewTextQuantity = value;
				InitializeHtmlElement();
			}
		}

		/// <summary>
		/// Получает или задает текст для создания содержимого для превью.
		/// </summary>
		public string PreviewText
		{
			get
			{
				return _previewText;
			}
			set
			{
				_previewText = value;
				InitializeHtmlElement();
			}
		}
		#endregion

		#region Том 5
		/// <summary>
		/// Получает изображения превью.
		/// </summary>
		/// <param name="properties">Стиль превью.</param>
		/// <param name="updateInnerTextByStyleName">Признак необходимости обновлять внутренний текст с помощью названия стиля.</param>
		/// <returns>Изображения превью.</returns>
		public Image GetPreviewImage(System.Collections.Hashtable properties, bool updateInnerTextByStyleName)
		{
			UpdatePreview(properties);
			return RuleStylePreviewGenerator.GetPreviewImage(_htmlElement);
		}
		#endregion

		#region Том 4


		/// <summary>
		/// Обновляет содержимое превью.
		/// </summary>
		public void UpdatePreview(System.Collections.Hashtable properties)
		{
			// CreateHtmlElement returns null when the browser has no document, and the update
			// below then throws ArgumentNullException.
			if (_htmlElement == null)
			{
				InitializeHtmlElement();
			}

			RuleStylePreviewGenerator.UpdateHtmlElement(_htmlElement, properties, _previewType);
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Invoke is synchronous, so when it returns, the browser exists and belongs to the
		/// synchronization control's thread.
		/// </summary>
		private void InitializeSingleThreadedControls()
		{
			if (SynchronizationHelper.SynchronizationControl != null)
			{
				if (SynchronizationHelper.SynchronizationControl.InvokeRequired)
				{
					SynchronizationHelper.SynchronizationControl.Invoke(new MethodInvoker(InitializeSingleThreadedControls));
					return;
				}
			}

			if (_htmlElement == null)
			{
				_webBrowser = CreateWebBrowser();
			}
		}

		private void InitializeHtmlElement(string htmlElementTag)
		{
			_htmlElement = RuleStylePreviewGenerator.CreateHtmlElement(_webBrowser, _previewType, _previewText, _previewTextQuantity, htmlElementTag);
		}

		private void InitializeHtmlElement()
		{
			InitializeHtmlElement(null);
		}

		/// <summary>
		/// Scroll bars are only ever turned off here, never back on, so a later change of type
		/// keeps them off.
		/// </summary>
		private void InitializeWebBrowser(WebBrowser webBrowser)
		{
			if (_previewType == PreviewType.SingleLine)
			{
				webBrowser.ScrollBarsEnabled = false;
			}
		}

		private WebBrowser CreateWebBrowser()
		{
			WebBrowser webBrowser = new WebBrowser();
			InitializeWebBrowser(webBrowser);
			return webBrowser;
		}

		#endregion

	}
}
