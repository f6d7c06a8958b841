using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.C1PrintDocument.Util
{
    /// <summary>
    /// Класс, описывающий известную версию компонента RichEdit.
    /// </summary>
    internal class RichEditCandidate
    {
        /// <summary>
        /// Describes one known RichEdit flavour. The host compares DllName with the library found
        /// at startup, then creates its window with WindowClassName.
        /// </summary>
        private RichEditVersion richEditLibversion;
        private string dllName = null;
        private string windowClassName = null;

        /// <summary>
        /// Конструктор, создающий объект RichEditCandidate.
        /// </summary>
        /// <param name="version">Версия компонента RichEdit</param>
        /// <param name="dllName">Имя библиотеки компонента Richedit</param>
        /// <param name="windowClassName">Имя класса окна компонента Richedit</param>
        public RichEditCandidate(RichEditVersion version, string dllName, string windowClassName)
        {
            this.richEditLibversion = version;
            this.dllName = dllName;
            this.windowClassName = windowClassName;
        }

        /// <summary>
        /// Версия RichEdit
        /// </summary>
        public RichEditVersion Version
        {
            get { return richEditLibversion; }
        }
        
        /// <summary>
        /// Имя библиотеки RichEdit
        /// </summary>
        public string DllName
        {
            get { return dllName;}
        }
        
        /// <summary>
        /// Имя класса окна RichEdit, используемое при создании окна.
        /// </summary>
        public string WindowClassName
        {
            get { return windowClassName;}
        }
    }

    /// <summary>
    /// Класс, инкапсулирующий компонент RichEdit, позволяющий работать с форматированным текстом.
    /// </summary>
    internal class RichEditHost: IDisposable
    {
        //возможные значения библиотек RichEdit в порядке обнаружения
        private static string[] libVersions = new string[]{"msftedit.dll", "riched20.dll"};
        //возможные значения версий RichEdit
        private static RichEditCandidate[] knowdRichEditVersion = new RichEditCandidate[]
        {
            new RichEditCandidate(RichEditVersion.RichEdit30, "msftedit.dll", "RICHEDIT50W"),
            new RichEditCandidate(RichEditVersion.RichEdit20W, "riched20.dll", "RichEdit20W"),
            new RichEditCandidate(RichEditVersion.RichEdit20A, "riched20.dll", "RichEdit20A")
        };

        /// <summary>
        /// This class name is used only when none of the libraries in libVersions could be loaded.
        /// </summary>
        private const string richedit_RichEditWindowClassName = "RICHEDIT";
        /// <summary>
        /// The hidden window is created at this size in pixels. Measuring and printing lay text out
        /// in the twip rectangle passed to FormatRange instead.
        /// </summary>
        private const int defaultControlHeight = 5000;
        private const int defaultControlWidth = 5000;
        public const int MaxCharacters = 100000000; 

        /// <summary>
        /// These stream format flags go in wParam of EM_STREAMIN and EM_STREAMOUT. SFF_SELECTION is
        /// ORed with a format so that only the current selection is streamed.
        /// </summary>
        private const uint SF_TEXT = 0x0001;
        private const uint SF_RTF = 0x0002;
        private const uint SF_RTFNOOBJS = 0x0003;
        private const uint SFF_SELECTION = 0x8000;

        /// <summary>
        /// One callback object, created in the static constructor, is shared by every host window.
        /// </summary>
        private static object richEditEvents = null;

        //внутренний дескриптор окна, используемый компонентом RichEdit
        private IntPtr hRichEdit = IntPtr.Zero;
        //Библиотека компонента richedit по умолчанию (первая из обнаруженных).
        private static IntPtr hRichEditDefaultLib = IntPtr.Zero;
        //имя обнаруженной библиотеки Richedit по умолчанию
        private static string richEditDefaultDllName = null;

        /// <summary>
        /// The edit-stream callbacks read from or write to this stream. It is set just before each
        /// EM_STREAMIN or EM_STREAMOUT and disposed or cleared afterwards, so one host must not
        /// stream on two threads at once.
        /// </summary>
        private Stream richEditStream = null;

        /// <summary>
        /// Runs once per AppDomain. The order of libVersions sets the preference: msftedit.dll is
        /// tried before riched20.dll.
        /// </summary>
        static RichEditHost()
        {
            hRichEditDefaultLib = IntPtr.Zero;

            foreach(string dllName in libVersions)
            {
                // Each attempt overwrites the handle. If every attempt fails, the handle stays
                // zero and richEditDefaultDllName stays null, which makes the constructor fall
                // back to the RICHEDIT class.
                hRichEditDefaultLib = Win32.NativeMethods.ien(dllName);

                //ищем первую доступную библиотеку
                if(hRichEditDefaultLib != IntPtr.Zero)
                {
                    richEditDefaultDllName = dllName;
                    break;
                }
            }

            richEditEvents = new OleCallback();
        }

        /// <summary>
        /// Конструктор, создающий окно RichEdit, в которое загружается текст для измерения и вывода.
        /// </summary>
        public RichEditHost()
        {
            // Holds the last class name tried, so the exception below can report it.
            string lpWndClass = string.Empty;

            //Если библиотека richedit не обнаружена, то используем класс окна RICHEDIT.
            //Если же библиотека обнаружена, то перебираем соответствующие ей классы окон
            //до первого успешно созданного окна.
            if(richEditDefaultDllName == null)
                hRichEdit = Win32.NativeMethods.iep(
                (uint)0,								// no extended styles
                lpWndClass = richedit_RichEditWindowClassName,
                "",					// no WindowText
                (uint)(
                0x00000004 |		//ES_MULTILINE
                0x00000040 |		//ES_AUTOVSCROLL
                0x00000100 |		//ES_NOHIDESEL
                0x00008000 |		//ES_SAVESEL
                0x00100000 |		//WS_HSCROLL
                0x00200000			//WS_VSCROLL
                ),
                0,	// x coord
                0,	// y coord
                defaultControlWidth,				// width
                defaultControlHeight,				// height
                IntPtr.Zero,						// parent window
                IntPtr.Zero,						// ID window
                IntPtr.Zero,						// instance
                IntPtr.Zero					// Pointer to window-creation data
                );
             else
                foreach(RichEditCandidate version in knowdRichEditVersion)
                    if((version.DllName == richEditDefaultDllName))
                    {
                        // For riched20.dll two candidates match. RichEdit20W is tried first, and
                        // RichEdit20A only if that window could not be created.
                        lpWndClass = version.WindowClassName;
                        hRichEdit = Win32.NativeMethods.iep(
                            (uint)0,	// no extended styles
                            version.WindowClassName,
                            "",					// no WindowText
                            (uint)(
                                  0x00000004 |		//ES_MULTILINE
                                  0x00000040 |		//ES_AUTOVSCROLL
                                  0x00000100 |		//ES_NOHIDESEL
                                  0x00008000 |		//ES_SAVESEL
                                  0x00100000 |		//WS_HSCROLL
                                  0x00200000		//WS_VSCROLL
                                  ),
                            0,	// x coord
                            0,	// y coord
                            defaultControlWidth,				// width
                            defaultControlHeight,				// height
                            IntPtr.Zero,						// parent window
                            IntPtr.Zero,						// ID window
                            IntPtr.Zero,						// instance
                            IntPtr.Zero					// Pointer to window-creation data
                            );

                        if(hRichEdit != IntPtr.Zero)
                            break;
                    }

            // Thrown when no window was created. The message carries the class name tried and the
            // native error code.
            if(hRichEdit == IntPtr.Zero)
                throw new Exception(string.Format("Error while create the RichEdit window, WindowClass = [{0}], GetLastError = [{1}]", lpWndClass, Win32.NativeMethods.ifj()));

			Win32.ParagraphFormat defaultFormat;
			defaultFormat = new Win32.ParagraphFormat();
			defaultFormat.hgp = (uint)Marshal.SizeOf(typeof(Win32.ParagraphFormat));
			defaultFormat.hgq = 0x000F;
			defaultFormat.hgr = 0;
			Win32.NativeMethods.igu(hRichEdit, 1092/*EM_SETCHARFORMAT*/, IntPtr.Zero, ref defaultFormat);
            //обязательно установить фоновый цвет, иначе он показывается текущим системным
            Win32.NativeMethods.ifc(hRichEdit, 1091/*EM_SETBKGNDCOLOR*/, IntPtr.Zero, (IntPtr)ColorTranslator.ToWin32(Color.White));
            //включаем расширенную типографику
			Win32.NativeMethods.ifc(hRichEdit, 1226/*EM_SETTYPOGRAPHYOPTIONS*/, (IntPtr)1, (IntPtr)1);
			//выключаем автоматическое распознавание URL
			Win32.NativeMethods.ifc(hRichEdit, 1115/*EM_AUTOURLDETECT*/, IntPtr.Zero, IntPtr.Zero);

			if(richEditEvents != null)
			{
				// The control needs the IRichEditOleCallback pointer itself, not IUnknown, so it
				// is queried by IID. The control takes its own reference, so both local references
				// are released right after sending.
				IntPtr pCallbackUnknown, pCallback;
				//назначаю реализацию интерфейса IRichEditOleCallback
				pCallbackUnknown = Marshal.GetIUnknownForObject(richEditEvents);
				Guid iid = new Guid("00020D03-0000-0000-C000-000000000046"); // IID_IRichEditOleCallback
				Marshal.QueryInterface(pCallbackUnknown, ref iid, out pCallback);
				Win32.NativeMethods.ifc(hRichEdit, 1094/*EM_SETOLECALLBACK*/, IntPtr.Zero, pCallback);
				Marshal.Release(pCallback);
				Marshal.Release(pCallbackUnknown);
			}

			//снимаем ограничение на длину текста
			Win32.NativeMethods.ifc(hRichEdit, 1077/*EM_EXLIMITTEXT*/, IntPtr.Zero, (IntPtr)int.MaxValue);
        }

        /// <summary>
        /// The finalizer and Dispose share one path. The handle is zeroed, so the window is closed
        /// at most once per instance.
        /// </summary>
        ~RichEditHost()
        {
            Dispose();
        }

        /// <summary>
        /// Callback-функция, используемая при загрузке текста в RichEdit: читает данные из потока в буфер.
        /// </summary>
        private uint EditStreamOutCallbackPlain(uint dw_Cookie, IntPtr pbBuff, int cb, ref int pcb)
        {
            // Used for EM_STREAMIN. It copies up to cb bytes from richEditStream into the native
            // buffer. When the stream is exhausted pcb becomes 0, which ends the load; returning 0
            // lets streaming continue.
            byte[] data = new byte[(uint)cb];

            pcb = richEditStream.Read(data, 0, cb);

            Marshal.Copy(data, 0, pbBuff, pcb);

            return 0;
        }

        /// <summary>
        /// Callback-функция, используемая при получении данных из RichEdit: записывает буфер в поток.
        /// </summary>
        /// <param name="pbBuff">Буфер данных</param>
        /// <param name="cb">Количество возвращаемых данных в байтах</param>
        /// <param name="pcb">Количество полученных байт</param>
        private uint EditStreamInCallBack(uint dw_Cookie, IntPtr pbBuff, int cb, ref int pcb)
        {
            // Used for EM_STREAMOUT. Every cb bytes handed over are accepted and appended to
            // richEditStream.
            byte[] data = new byte[(uint)cb];

            Marshal.Copy(pbBuff, data, 0, data.Length);

            pcb = cb;

            richEditStream.Write(data, 0, data.Length);

            return 0;
        }

        /// <summary>
        /// Форматирует диапазон текста для заданной области и, при необходимости, выводит его.
        /// </summary>
        /// <param name="displayGraphics">Graphics поверхности вывода, используется только при выводе</param>
        /// <param name="printGraphics">Graphics устройства, для которого производится форматирование; null - экран</param>
        /// <param name="bounds">Область в твипах</param>
        /// <param name="charMin">Символ с которого начинается форматирование</param>
        /// <param name="charCount">Количество символов, 0 или меньше - до конца</param>
        /// <param name="render">true - выводить текст, false - только вычислять размеры</param>
        /// <returns>Область форматирования и количество отформатированных символов</returns>
        protected FormatRangeResult FormatRange(System.Drawing.Graphics displayGraphics, System.Drawing.Graphics printGraphics, Rectangle bounds, int charMin, int charCount, bool render)
        {
            Win32.FormatRangeStruct formatRange;
            FormatRangeResult textSizeInfo;
            int last_charactet;
            IntPtr DCdisplayGraphics, DCprintGraphics;
            // A null printGraphics means the screen: a Graphics for the desktop is created here
            // and disposed in finally.
            System.Drawing.Graphics printGr = printGraphics == null ? System.Drawing.Graphics.FromHwnd(IntPtr.Zero) : printGraphics;

            formatRange = new Win32.FormatRangeStruct();
            DCprintGraphics = printGr.GetHdc();

            // GDI+ cannot hand out a second HDC from a Graphics before the first is released. So
            // when only measuring, or when both arguments are the same object, one HDC serves as
            // both target and render device.
            if(render && printGraphics != displayGraphics)
                DCdisplayGraphics = displayGraphics.GetHdc();
            else
                DCdisplayGraphics = DCprintGraphics;
			
            try
            {
                formatRange.hgf = DCdisplayGraphics;
                formatRange.hgg = DCprintGraphics;

                //формируем прямоугольник в твипах
                formatRange.hgh.gmj(bounds);
                formatRange.hgi = formatRange.hgh;
                formatRange.hgj.hgk = charMin;
				// An end of -1 means up to the end of the text. For example, charMin 10 with
				// charCount 5 gives the range 10..15.
				formatRange.hgj.hgl = charCount > 0 ? charMin + charCount : -1;

                // wParam 1 draws, 0 only measures. The result is the index of the first character
                // that did not fit.
                last_charactet = ((IntPtr)Win32.NativeMethods.igt(hRichEdit, 0x0439/*EM_FORMATRANGE*/, 
                    render ? (IntPtr)1 : IntPtr.Zero, ref formatRange)).ToInt32() ;
                textSizeInfo = new FormatRangeResult();
                formatRange.hgh.gml(ref textSizeInfo.gbm);
                // This is the number of characters that fit. For example, charMin 10 with a
                // returned index of 42 gives 32.
                textSizeInfo.gbn = last_charactet - charMin;
                //очищаем кэш форматирования
                Win32.NativeMethods.ifc(hRichEdit, 0x0439/*EM_FORMATRANGE*/, IntPtr.Zero, IntPtr.Zero);

                return textSizeInfo;
            }
            finally
            {
                // HDCs must go back to the Graphics they came from before the created screen
                // Graphics is disposed.
                printGr.ReleaseHdc(DCprintGraphics);
                //если был передан null, то освобождаем созданный Graphics
                if(printGraphics == null)
                    printGr.Dispose();

                if(render && printGraphics != displayGraphics)
                    displayGraphics.ReleaseHdc(DCdisplayGraphics);
            }
        }

        /// <summary>
        /// Streams the control's content out in the given format and decodes it with the ANSI code
        /// page, the same encoding SetText uses. With convert false, each CRLF becomes LF, so
        /// "a\r\nb" comes back as "a\nb" with length 3.
        /// </summary>
        protected string StreamOutText(uint option, bool convert)
        {
            Win32.EditStream editStreamData = new Win32.EditStream();
            string richtextBoxText = string.Empty;

            richEditStream = new MemoryStream() ;

            try
            {
                editStreamData.hgo = new Win32.EditStreamCallback(EditStreamInCallBack);

                // The message is synchronous: all EditStreamInCallBack calls have filled
                // richEditStream by the time it returns.
                Win32.NativeMethods.ifd(hRichEdit, 0x044A/*EM_STREAMOUT*/, (IntPtr)option, editStreamData);

                byte[] data = new byte[(uint)this.richEditStream.Length];

                this.richEditStream.Position = 0;

                this.richEditStream.Read(data, 0, data.Length);

                richtextBoxText = System.Text.Encoding.Default.GetString(data);

                if (!convert)
                {
                    richtextBoxText = richtextBoxText.Replace("\r\n", "\n");
                }
            }
            finally
            {
                // The field keeps pointing at the disposed stream until the next stream operation
                // replaces it.
                if (this.richEditStream != null)
                    ((IDisposable)this.richEditStream).Dispose();
            }

            return richtextBoxText;
        }

        #region public methods

        /// <summary>
        /// Уничтожает окно RichEdit.
        /// </summary>
        public void Dispose()
        {
            if (hRichEdit != IntPtr.Zero)
            {
                Win32.NativeMethods.ifc(hRichEdit, 0x0010/*WM_CLOSE*/, IntPtr.Zero, IntPtr.Zero);
                hRichEdit = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Загружает текст из строки str в формате RTF (SF_RTF).
        /// </summary>
        public void SetText(string str)
        {
            Win32.EditStream editStreamData = new Win32.EditStream();

            // The whole content is replaced by str. The RTF string is turned into ANSI bytes
            // first, because the control reads bytes through the callback.
            richEditStream = new MemoryStream();

            try
            {
                byte[] bytes = System.Text.Encoding.Default.GetBytes(str);

                richEditStream.Write(bytes, 0, bytes.Length);

                richEditStream.Position = 0;

                editStreamData.hgo = new Win32.EditStreamCallback(EditStreamOutCallbackPlain);

                Win32.NativeMethods.ifd(hRichEdit, 0x0449/*EM_STREAMIN*/, (IntPtr)SF_RTF, editStreamData);
            }
            finally
            {
                if (this.richEditStream != null)
                    ((IDisposable)this.richEditStream).Dispose();
            }
        }

        /// <summary>
        /// Возвращает текст загруженный в RichEdit в формате RTF.
        /// </summary>
        public string GetRtf()
        {
            return StreamOutText(SF_RTF, true);
        }

        /// <summary>
        /// Возвращает выделенный в RichEdit текст в формате RTF.
        /// </summary>
        public string GetSelectionText()
        {
            return StreamOutText(SF_RTF | SFF_SELECTION, true);
        }

        /// <summary>
        /// Возвращает текст загруженный в RichEdit без форматирования.
        /// </summary>
        public string GetPlainText()
        {
            return StreamOutText(SF_TEXT, false);
        }

        /// <summary>
        /// Возвращает длину текста, загруженного в RichEdit, без форматирования.
        /// </summary>
        public int GetPlainTextLength()
        {
            // Counted after the CRLF-to-LF conversion, so each line break counts as one character.
            return GetPlainText().Length;
        }

        /// <summary>
        /// Вычисляет размеры форматированного текста для заданной области с учетом того, как именно он будет разбит.
        /// </summary>
        /// <param name="graphics">Graphics устройства, для которого будет производиться форматирование текста.</param>
        /// <param name="bounds">Область для которой будет формироваться текст (твипы).</param>
        /// <param name="charMin">Символ с которого начинать формирование.</param>
        /// <param name="charCount">Количество символов для формирования, 0 или меньше - до конца</param>
        /// <returns>Информация о размерах текста и количестве отформатированных символов.</returns>
        public FormatRangeResult MeasureRange(System.Drawing.Graphics graphics, Rectangle bounds, int charMin, int charCount)
        {
            // Passing null as the display Graphics means only one HDC is taken.
            return FormatRange(null, graphics, bounds, charMin, charCount, false);
        }

        /// <summary>
        /// Выводит текст в заданную область.
        /// </summary>
        /// <param name="displayGraphics">Graphics для поверхности вывода.</param>
        /// <param name="printGraphics">Graphics для принтерной поверхности, для которой производится форматирование.</param>
        /// <param name="pageBounds">Область вывода (твипы).</param>
        /// <param name="charMin">Символ с которого будет производиться печать.</param>
        /// <param name="charCount">Количество символов для вывода, 0 или меньше - до конца</param>
        /// <returns>Информация о размерах текста и количестве напечатанных символов.</returns>
        public FormatRangeResult PrintRange(System.Drawing.Graphics displayGraphics, System.Drawing.Graphics printGraphics, Rectangle pageBounds, int charMin, int charCount)
        {
            return FormatRange(displayGraphics, printGraphics, pageBounds, charMin, charCount, true);
        }

        /// <summary>
        /// Вычисляет размеры форматированного текста для заданной области с учетом того, как именно он будет разбит.
        /// </summary>
        /// <param name="graphics">Graphics устройства, для которого будет производиться форматирование текста.</param>
        /// <param name="bounds">Область для которой будет формироваться текст, в единицах unit.</param>
        /// <param name="unit">Единицы измерения.</param>
        /// <param name="charMin">Символ с которого начинать формирование.</param>
        /// <param name="charCount">Количество символов для формирования, 0 или меньше - до конца</param>
        /// <returns>Информация о размерах текста и количестве отформатированных символов.</returns>
        public RangeMeasurement MeasureRangeUnits(System.Drawing.Graphics graphics, RectangleF bounds, GraphicsUnit unit, int charMin, int charCount)
        {
            RangeMeasurement textSizeInfoM;
            FormatRangeResult textSizeInfoTw;
            Rectangle rectInTwips;

            // Bounds are converted to twips and the result back to units with the same Graphics,
            // so both directions use the same resolution.
            rectInTwips =  GraphicsUtil.UnitsToTwips(bounds, unit, graphics);

            textSizeInfoTw = FormatRange(null, graphics, rectInTwips, charMin, charCount, false);

            textSizeInfoM = new RangeMeasurement();
            textSizeInfoM.gbk = GraphicsUtil.TwipsToUnits(textSizeInfoTw.gbm, unit, graphics);
            textSizeInfoM.gbl = textSizeInfoTw.gbn;

            return textSizeInfoM;
        }

        /// <summary>
        /// Выводит текст в заданную область.
        /// </summary>
        /// <param name="displayGraphics">Graphics для поверхности вывода.</param>
        /// <param name="printGraphics">Graphics для принтерной поверхности, для которой производится форматирование.</param>
        /// <param name="pageBounds">Область вывода, в единицах unit.</param>
        /// <param name="unit">Единицы измерения.</param>
        /// <param name="charMin">Символ с которого будет производиться печать.</param>
        /// <param name="charCount">Количество символов для вывода, 0 или меньше - до конца</param>
        /// <returns>Информация о размерах текста и количестве напечатанных символов.</returns>
        public RangeMeasurement PrintRangeUnits(System.Drawing.Graphics displayGraphics, System.Drawing.Graphics printGraphics, System.Drawing.RectangleF pageBounds, System.Drawing.GraphicsUnit unit, int charMin, int charCount)
        {
            RangeMeasurement textSizeInfoM;
            FormatRangeResult textSizeInfoTw;
            Rectangle rectInTwips;

            // The conversion uses printGraphics, the device the layout is computed for, not
            // displayGraphics.
            rectInTwips =  GraphicsUtil.UnitsToTwips(pageBounds, unit, printGraphics);

            textSizeInfoTw = FormatRange(displayGraphics, printGraphics, rectInTwips, charMin, charCount, true);

            textSizeInfoM = new RangeMeasurement();
            textSizeInfoM.gbk = GraphicsUtil.TwipsToUnits(textSizeInfoTw.gbm, unit, printGraphics);
            textSizeInfoM.gbl = textSizeInfoTw.gbn;

            return textSizeInfoM;
        }

        /// <summary>
        /// Загружает содержимое файла в RichEdit.
        /// </summary>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="format">Формат, в котором хранится текст.</param>
        public void LoadFromFile(string fileName, System.Windows.Forms.RichTextBoxStreamType format)
        {
            // The file is opened read-only and closed once loading ends. A missing file throws
            // from FileStream before the control is touched.
            using (FileStream f = new FileStream(fileName, FileMode.Open , FileAccess.Read))
            {
                LoadStream(f, format);
            }
        }

        /// <summary>
        /// Загружает текст из заданного потока
        /// </summary>
        /// <param name="stream">поток</param>
        /// <param name="format">формат, в котором хранится текст, используется при загрузке текста</param>
        public void LoadStream(Stream stream, System.Windows.Forms.RichTextBoxStreamType format)
        {
            Win32.EditStream editStreamData = new Win32.EditStream();

            uint richEditStreamFlags;

            // Any format not listed here loads as plain text.
            switch (format)
            {
                case RichTextBoxStreamType.PlainText:
                    richEditStreamFlags = SF_TEXT;
                    break;
                case RichTextBoxStreamType.RichNoOleObjs:
                    richEditStreamFlags = SF_RTFNOOBJS;
                    break;
                case RichTextBoxStreamType.RichText:
                    richEditStreamFlags = SF_RTF;
                    break;
                case RichTextBoxStreamType.UnicodePlainText:
                    richEditStreamFlags = SF_TEXT | 0x0010;
                    break;
                default:
                    richEditStreamFlags = SF_TEXT;
                    break;
            }

            // The caller's stream is read from its current position and is not disposed here.
            // Clearing the field in finally leaves ownership with the caller.
            richEditStream = stream;

            try
            {
                editStreamData.hgo = new Win32.EditStreamCallback(EditStreamOutCallbackPlain);

                Win32.NativeMethods.ifd(hRichEdit, 0x0449/*EM_STREAMIN*/, (IntPtr)richEditStreamFlags, editStreamData);
            }
            finally
            {
                richEditStream = null;
            }
        }

        /// <summary>
        /// Данный метод копирует содержимое RichEdit-а из объекта richEdit в текущий объект.
        /// </summary>
        /// <param name="richEdit">Объект, из которого будут копироваться данные</param>
        public void CopyContentFrom(RichEditHost richEdit)
        {
            // The source is streamed out as RTF into a memory buffer, which is then rewound and
            // streamed into this host, replacing its content.
            Win32.EditStream editStreamData = new Win32.EditStream();

            richEditStream = new MemoryStream();

            try
            {
                editStreamData.hgo = new Win32.EditStreamCallback(EditStreamInCallBack);

                Win32.NativeMethods.ifd(richEdit.hRichEdit, 0x044A/*EM_STREAMOUT*/, (IntPtr)SF_RTF, editStreamData);

                richEditStream.Position = 0;

                editStreamData.hgo = new Win32.EditStreamCallback(EditStreamOutCallbackPlain);

                Win32.NativeMethods.ifd(hRichEdit, 0x0449/*EM_STREAMIN*/, (IntPtr)SF_RTF, editStreamData);
            }
            finally
            {
                if (this.richEditStream != null)
                    ((IDisposable)this.richEditStream).Dispose();
            }
 
            Modified = richEdit.Modified;
        }

        /// <summary>
        /// A length of -1 selects from start to the end of the text. Otherwise the selection ends
        /// at start + length; for example, start 5 with length 3 selects 5..8.
        /// </summary>
        public void SelectRange(int start, int length)
        {
            if (length == -1)
				Win32.NativeMethods.ifc( hRichEdit, 0x00B1/*EM_SETSEL*/, (System.IntPtr)start, (System.IntPtr)(-1));
            else
                Win32.NativeMethods.ifc(hRichEdit, 0x00B1/*EM_SETSEL*/, (System.IntPtr)start, (System.IntPtr)(start + length));

        }
        #endregion // public methods

        #region public properties
        /// <summary>
        /// Определяет, включено ли автоматическое распознавание URL.
        /// </summary>
        public bool Modified
        {
            get { return Win32.NativeMethods.ifc(hRichEdit, 1116/*EM_GETAUTOURLDETECT*/, IntPtr.Zero , IntPtr.Zero) != IntPtr.Zero; }
			set { Win32.NativeMethods.ifc(hRichEdit, 1115/*EM_AUTOURLDETECT*/, (IntPtr)(value ? 1 : 0), IntPtr.Zero); }
        }

        /// <summary>
        /// This handle is zero after Dispose.
        /// </summary>
        public IntPtr Handle
        {
            get  { return hRichEdit;}
        }

        #endregion // public properties


        #region OleCallback
        /// <summary>
        /// Интерфейс IRichEditOleCallback, через который RichEdit запрашивает операции с OLE-объектами
        /// </summary>
        [ComImport, Guid("00020D03-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IRichEditOleCallback
        {
            /// <summary>
            /// Members must stay in this order because COM calls them by vtable slot. PreserveSig
            /// hands HRESULTs back as ints instead of throwing.
            /// </summary>
            [PreserveSig]
            int GetNewStorage(out IntPtr p0);

            [PreserveSig]
            int GetInPlaceContext(IntPtr p0, IntPtr p1, IntPtr p2);

            [PreserveSig]
            int ShowContainerUI(int p0);

            [PreserveSig]
            int QueryInsertObject(ref Guid p0, IntPtr p1, int p2);

            [PreserveSig]
            int DeleteObject(IntPtr p0);

            [PreserveSig]
            int QueryAcceptData(IntPtr p0, IntPtr p1, int p2, int p3, IntPtr p4);

            [PreserveSig]
            int ContextSensitiveHelp(int p0);

            [PreserveSig]
            int GetClipboardData(IntPtr p0, int p1, IntPtr p2);

            [PreserveSig]
            int GetDragDropEffect(bool p0, int p1, ref int p2);

            [PreserveSig]
            int GetContextMenu(short p0, IntPtr p1, IntPtr p2, out IntPtr p3);
        }
        
        /// <summary>
        /// Реализация IRichEditOleCallback для окна RichEdit
        /// </summary>
        private class OleCallback: IRichEditOleCallback
        {
            #region IRichEditOleCallback Members

            /// <summary>
            /// The first native call yields lockBytes, and the second builds the storage returned
            /// in p0 on top of it. The local reference to lockBytes is released once p0 has been
            /// obtained.
            /// </summary>
            int IRichEditOleCallback.GetNewStorage(out IntPtr p0)
			{
               IntPtr lockBytes = IntPtr.Zero;

               p0 = IntPtr.Zero;

               Win32.NativeMethods.ihn(IntPtr.Zero, true, ref lockBytes);

			   Win32.NativeMethods.iho(lockBytes, 0x1012/*STGM_SHARE_EXCLUSIVE | STGM_CREATE | STGM_READWRITE*/, 0, ref p0);

				Marshal.Release(lockBytes);

				return 0;
			}

            int IRichEditOleCallback.GetInPlaceContext(IntPtr p0, IntPtr p1, IntPtr p2)
            {
                // 0x80004001 is E_NOTIMPL. Every member here with nothing to offer returns it.
                return unchecked((int)0x80004001);
            }

            int IRichEditOleCallback.ShowContainerUI(int p0)
            {
                return unchecked((int)0x80004001);
            }

            /// <summary>
            /// Returning 0 (S_OK) allows any object to be inserted.
            /// </summary>
            int IRichEditOleCallback.QueryInsertObject(ref Guid p0, IntPtr p1, int p2)
            {
                return 0;
            }

            int IRichEditOleCallback.DeleteObject(IntPtr p0)
            {
                return 0;
            }

			/// <summary>
			/// Returning 0 accepts any data that is pasted or dropped.
			/// </summary>
			int IRichEditOleCallback.QueryAcceptData(IntPtr p0, IntPtr p1, int p2, int p3, IntPtr p4)
            {
                return 0;
            }

            int IRichEditOleCallback.ContextSensitiveHelp(int p0)
            {
                return 0;
            }

            int IRichEditOleCallback.GetClipboardData(IntPtr p0, int p1, IntPtr p2)
            {
                return unchecked((int)0x80004001);
            }

            int IRichEditOleCallback.GetDragDropEffect(bool p0, int p1, ref int p2)
            {
                return unchecked((int)0x80004001);
            }

            int IRichEditOleCallback.GetContextMenu(short p0, IntPtr p1, IntPtr p2, out IntPtr p3)
            {
                p3 = IntPtr.Zero;

				return unchecked( (int)0x80004001);
            }

            #endregion
        }

        #endregion
    }
}
