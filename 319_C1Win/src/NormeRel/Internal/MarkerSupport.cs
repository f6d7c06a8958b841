using System;
using System.Drawing;
using C1.Util.Core;
using System.Collections.Generic;
using System.Text;

using C1.Win.Xhtml;

using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
	#region MarkerInfo

	/// <summary>
	/// MarkerInfo содержит информацию о том, как и когда должен быть нарисован маркер.
	/// </summary>
	internal class MarkerInfo  : IDisposable
	{
		#region Static default members

		/// <summary>
		/// Рамка блока по умолчанию.
		/// </summary>
		private static Pen _defaultBorder = Pens.Black;

		/// <summary>
		/// Фон по умолчанию.
		/// </summary>
		private static Brush _defaultBackground = Brushes.LightGreen;

		/// <summary>
		/// Шрифт по умолчанию.
		/// </summary>
		private static Font _defaultTextFont = new Font(FontFamily.GenericSerif, 12);

		#endregion

        #region Affected Enums

		/// <summary>
		/// Sets which CSS margins reserve room for the marker and where it is drawn.
		/// </summary>
		public enum MarkerPlacement
		{
			Both = 0,
			Before = 1,
			After = 2
		}

	    public enum OutputKind
	    {
            StaticText = 0,
            TagName
	    }

        #endregion

		#region Fields

		private string _tagName;
		private string _className;

		private Pen _border;
		private Brush _background;
		private Font _textFont;

	    private OutputKind _outputKind = OutputKind.TagName;
		private MarkerPlacement _placement;

		private string _staticOutput;

		/// <summary>
		/// Авто-рассчитанная ширина маркера. Имеет смысл только при рисовании.
		/// </summary>
		private int _autoCalculatedWidth;

		#endregion

		#region Ctor

		/// <summary>
		/// Создает маркер с указанными параметрами, кроме тех, где не используется
		/// значение по умолчанию.
		/// </summary>
		public MarkerInfo(string tagName, string className, string staticText)
			: this(tagName, className, staticText, null, null, null, 
						MarkerPlacement.Both, OutputKind.StaticText)
		{
		
		}

		/// <summary>
		/// Создает маркер с указанными параметрами, кроме тех, где не используется
		/// значение по умолчанию.
		/// </summary>
		public MarkerInfo(string tagName, string className, string staticText,
				Pen border, Brush background)
			: this(tagName, className, staticText, border, background, null, 
						MarkerPlacement.Both, OutputKind.StaticText)
		{
		}

		/// <summary>
		/// Создает маркер с указанными параметрами.
		/// </summary>
		/// <param name="tagName">Имя тега, для которого рисуется маркер.</param>
		/// <param name="className">Имя класса, для которого рисуется маркер.</param>
		/// <param name="staticText">Текст для выдачи (до/после тега).</param>
		/// <param name="border">Цвет и параметры границ.</param>
		/// <param name="background">Цвет фона.</param>
		/// <param name="textFont">Шрифт текста.</param>
		/// <param name="placement">Выдавать маркер до/после/до и после тега.</param>
		/// <param name="outputKind">Вид выдачи информации. StaticText - статический текст (параметр staticText), 
		/// TagName - имя тега.</param>
		public MarkerInfo(string tagName, string className, string staticText,
				Pen border, Brush background,
				Font textFont, MarkerPlacement placement, OutputKind outputKind )
		{
			_tagName = tagName;
			_className = className;
			_staticOutput = staticText;

			_border = border;
			_background = background;
			_textFont = textFont;
			_placement = placement;
            _outputKind = outputKind;

            // At least one of tag or class is required, since both CSSRule and RequiredDrawMarker
            // select by them.
            if (string.IsNullOrEmpty(_tagName) && string.IsNullOrEmpty(_className))
	            throw new ArgumentOutOfRangeException("tagName and classValue can't be both empty.");
		}

		#endregion

		#region Props

		/// <summary>
		/// Возвращает или задает имя тега, перед которым будет выдаваться маркер.
		/// </summary>
		public string TagName
		{
			get { return _tagName; }
			set { _tagName = value; }
		}

		/// <summary>
		/// Возвращает или задает имя класса CSS, перед которым будет выдаваться маркер.
		/// </summary>
		public string ClassName
		{
			get { return _className; }
			set { _className = value; }
		}

		/// <summary>
		/// Возвращает или задает рамку маркера. В случае установки предыдущее значение рамки освобождается.
		/// </summary>
		public Pen Border
		{
			get
			{
                if (_border == null)
                {
                    return _defaultBorder;
                }
                return _border;
			}
			// The old pen is disposed when replaced, so a pen passed in must not be reused
			// elsewhere. The shared defaults are never disposed because they are stored only as a
			// fallback.
			set
			{
				if (_border != value)
				{
					if (_border != null)
						_border.Dispose();

					_border = value;
				}
			}
		}

		/// <summary>
		/// Возвращает или задает фон маркера. 
		/// В случае установки предыдущее значение фона освобождается.
		/// </summary>
		public Brush Background
		{
			get
			{
                if (_background == null)
                {
                    return _defaultBackground;
                }
                return _background;
			}
			set
			{
				if (_background != value)
				{
					if (_background != null)
						_background.Dispose();

					_background = value;
				}
			}
		}

		/// <summary>
		/// Возвращает или задает шрифт маркера. В случае установки предыдущее значение шрифта 
		/// освобождается.
		/// </summary>
		public Font TextFont
		{
			get
			{
                if (_textFont == null)
                {
                    return _defaultTextFont;
                }
                return _textFont;
			}
			set
			{
				if (_textFont != value)
				{
					if (_textFont != null)
						_textFont.Dispose();

					_textFont = value;
				}
			}
		}

		/// <summary>
		/// Возвращает или задает расположение маркера. Может быть одним  из свойств
		/// enum MarkerPlacement, а именно: Both - выдавать и до и после тега, Before - 
		/// выдавать маркер до тега, After - выдавать маркер после тега.
		/// </summary>
		public MarkerPlacement Placement
		{
			get { return _placement; }
			set { _placement = value; }
		}

        /// <summary>
        /// Свойство, характеризующее вид выдачи информации в маркере. Может принимать 
        /// одно из двух значений перечисления <see cref="OutputKind"/>, а именно: StaticText,
        /// TagName.
        /// </summary>
	    public OutputKind KindOutput
	    {
	        get { return _outputKind; }
	        set { _outputKind = value; }
	    }

		/// <summary>
		/// Возвращает или задает информацию текста, выводимого в маркере.
		/// </summary>
		public string Text
		{
			get { return _staticOutput; }
			set { _staticOutput = value; }
		}

		/// <summary>
		/// Возвращает или задает автоматически-рассчитанную ширину. Используется только
		/// при рисовании.
		/// </summary>
		internal int Width
		{
			get { return _autoCalculatedWidth; }
			set { _autoCalculatedWidth = value; }
		}

		/// <summary>
		/// Возвращает CSS-правило рисования маркера.
		/// </summary>
		internal string CSSRule
		{
			// Builds a selector from tag, class or both, then a margin equal to Width. Example:
			// tag "p", class "x", Both and Width 40 give " p.x {margin-left:40;
			// margin-right:40;}". The number has no unit.
			get
			{
				string rule;

                if (string.IsNullOrEmpty(ClassName))
                    rule = string.Format(" {0}", TagName);
				else if ( string.IsNullOrEmpty(TagName))
                    rule = string.Format(" .{0}", ClassName);
                else
				{
					rule = string.Format(" {0}.{1}", TagName, ClassName);
				}

				if (Placement == MarkerPlacement.Before)
					rule += " {{margin-left:{0};}}";
				else if (Placement == MarkerPlacement.After)
					rule += " {{margin-right:{0};}}";
				else if (Placement == MarkerPlacement.Both)
					rule += " {{margin-left:{0}; margin-right:{0};}}";
				else throw new ArgumentOutOfRangeException(Placement.ToString());

				// Braces are doubled above so that string.Format leaves them as literal braces and
				// fills in only the {0} placeholders.
				return string.Format(rule, Width);
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Метод, определяющий необходимость рисования маркера для заданного эл-та. 
		/// Сравнение по имени тега и имени класса.
		/// </summary>
		internal bool RequiredDrawMarker(string elementTagName, string elementClassName)
		{
			// Tag and class names are matched case-insensitively; when both are set, both must
			// match.
			if (string.IsNullOrEmpty(ClassName))
				return string.Compare(elementTagName, TagName, true) == 0;
			if (string.IsNullOrEmpty(TagName))
				return string.Compare(elementClassName, ClassName, true) == 0;

			return string.Compare(elementTagName, TagName, true) == 0 &&
					string.Compare(elementClassName, ClassName, true) == 0;
		}

		/// <summary>
		/// Метод, возвращающий информацию для выдачи в маркере.
		/// </summary>
		/// <param name="beforeTag">Указывает, до или после тега выдается маркер.</param>
		/// <returns>Информация.</returns>
		internal string OutputText(bool beforeTag)
		{
            if (KindOutput == OutputKind.StaticText)
                return _staticOutput;
            if (KindOutput == OutputKind.TagName)
                return beforeTag ? _tagName : "/" + _tagName;
		    throw new Exception(KindOutput.ToString());
		}

		/// <summary>
		/// Метод, возвращающий информацию для выдачи в маркере.
		/// </summary>
		/// <param name="beforeTag">Указывает, до или после тега выдается маркер.</param>
		/// <param name="element">Элемент HTML-документа.</param>
		/// <returns>Информация.</returns>
		internal string OutputText(bool beforeTag, IHTMLElement element)
		{
			if (KindOutput == OutputKind.StaticText)
				return _staticOutput;
			if (KindOutput == OutputKind.TagName)
				return beforeTag ? element.tagName.ToLowerInvariant() : "/" + element.tagName.ToLowerInvariant();
			throw new Exception(KindOutput.ToString());
		}

		#endregion

        #region Члены IDispose

        /// <summary>
        /// Disposes only the objects passed in; the static defaults are never disposed here.
        /// </summary>
        public void Dispose()
        {
            if( _border != null )
                _border.Dispose();
            if( _textFont != null )
                _textFont.Dispose();
            if( _background != null )
                _background.Dispose();
        }

        #endregion
	}

    #endregion

    #region MarkerSupport

	/// <summary>
	/// Определяет класс, который производит рисование и управление 
	/// вспомогательными маркерами для конкретного IWebBrowser.
	/// </summary>
	internal class MarkerSupport : IDisposable
	{
		#region Fields

		/// <summary>
		/// Ссылка на C1WebBrowserBase.
		/// </summary>
		private C1WebBrowserBase _browser;
		private List<MarkerInfo> _markers;

		private int _behaviorCookie;
		private bool _active;

		private string _oldCSS;

        private XmlValidator _xmlValidator;

		#endregion

		#region Methods

		/// <summary>
		/// Метод, возвращающий CSS для того, чтобы оставить место под нарисованные маркеры.
		/// Также рассчитывается длина и ширина выводимого текста.
		/// </summary>
		/// <returns>String представление CSS.</returns>
		private string CSSForMarkers()
		{
			var sb = new StringBuilder();

			// Text is measured with a Graphics object from the browser window, so widths follow
			// that window's device settings.
			using (var g = Graphics.FromHwnd(_browser.Handle))
			{
				for (int index = 0; index < _markers.Count; index++)
				{
					MarkerInfo marker = _markers[index];

					SizeF textSize = g.MeasureString(marker.OutputText(true), marker.TextFont);
					marker.Width = ((int)textSize.Width) + 4 * MarkerBehavior.Margin;

					sb.Append(marker.CSSRule);
				}
			}

			return sb.ToString();
		}

		#endregion

		#region Ctor

		internal MarkerSupport(C1WebBrowserBase browser, XmlValidator xmlValidator)
		{
			_behaviorCookie = 0;
			_active = false;
			_markers = new List<MarkerInfo>();

			_browser = browser;
            _xmlValidator = xmlValidator;
		}

		#endregion

		#region Public methods

		#region Markers

		/// <summary>
		/// Метод, добавляющий маркер.
		/// </summary>
		public void AddMarker(MarkerInfo info)
		{
			_markers.Add(info);
		}

		/// <summary>
		/// Метод, очищающий коллекцию маркеров.
		/// </summary>
		public void ClearMarkers()
		{
            for (int index = 0; index < _markers.Count; index++)
            {
                _markers[index].Dispose();
            }
			_markers.Clear();
		}

		/// <summary>
		/// Метод, возвращающий количество маркеров.
		/// </summary>
		public int CountMarkers
		{
			get { return _markers.Count; }
		}

		#endregion

        #region Implement active state

        public bool Active
        {
            get
            {
                return _active;
            }
            // Turning on attaches the behavior, saves the current CSS and appends marker rules;
            // turning off detaches it and restores the saved CSS, dropping any CSS changes made
            // while active.
            set
            {
                if( _active != value )
                {
					IHTMLElement2 bodyElement = _browser.Document.body as IHTMLElement2;
                    
                    if (value)
                    {
						object behavior = new MarkerBehavior( _browser.Document.body, _markers); 
                        _behaviorCookie = bodyElement.addBehavior("Markers", ref behavior);

                        _oldCSS = _browser.CSS;
                        var cssMarkers = CSSForMarkers();
                        // Selectors are converted for custom tags so that they match the HTML that
                        // the browser actually holds.
                        cssMarkers = _xmlValidator.CustomTags.ConvertStyleSheet(cssMarkers, CustomTagSupport.ConvertMode.ToHTML);
                        _browser.CSS += cssMarkers;
                    }
                    else
                    {
                        bodyElement.removeBehavior(_behaviorCookie);
                        _behaviorCookie = 0;

                        _browser.CSS = _oldCSS;
                    }

                    _active = value;
                }
            }
        }


		#endregion

		/// <summary>
		/// Turns Active off and back on to rebuild the widths and CSS. The old behavior is removed
		/// and the saved CSS is restored before the marker rules are added again.
		/// </summary>
		internal void Refresh()
		{
			if (Active)
			{
				Active = false;
				Active = true;
			}
		}

		#endregion

        #region IDisposable Members

        public void Dispose()
        {
            _browser = null;
        }
        #endregion
    }

    #endregion
}
