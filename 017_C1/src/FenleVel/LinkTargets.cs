using System;
using System.Text;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Xml.Serialization;

using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    /// <summary>
    /// Represents target pointing to external file.
    /// </summary>
    public class C1LinkTargetFile : C1LinkTarget
    {
        [XmlAttribute("FileName")]
        private string _fileName;
        [XmlAttribute("Command")]
        private string _command;
        [XmlAttribute("Parameters")]
        private string _parameters;
        [XmlAttribute("Directory")]
        private string _directory;

        /// <summary>
        /// Initializes new instance of the <b>C1LinkTargetFile</b> class.
        /// </summary>
        public C1LinkTargetFile()
            : base()
        {
        }

        /// <summary>
        /// Initializes new instance of the <b>C1LinkTargetFile</b> class.
        /// </summary>
        /// <param name="fileName">
        /// The path or URL string indicating the file to be opened.
        /// </param>
        public C1LinkTargetFile(string fileName)
            : this()
        {
            _fileName = fileName;
        }

        /// <summary>
        /// Initializes new instance of the <b>C1LinkTargetFile</b> class.
        /// </summary>
        /// <param name="fileName">
        /// The path or URL string indicating the file to be opened.
        /// </param>
        /// <param name="command">
        /// Command to be invoked on opened file. Default value is "open", you may specify other command, eg. "print".
        /// Note: it works only for file links. Opening an URL always issues "open" command.
        /// </param>
        public C1LinkTargetFile(string fileName, string command)
            : this(fileName)
        {
            _command = command;
        }

        /// <summary>
        /// Initializes new instance of the <b>C1LinkTargetFile</b> class.
        /// </summary>
        /// <param name="fileName">
        /// The path or URL string indicating the file to be opened.
        /// </param>
        /// <param name="command">
        /// Command to be invoked on opened file. Default value is "open", you may specify other command, eg. "print".
        /// Note: it works only for file links. Opening an URL always issues "open" command.
        /// </param>
        /// <param name="parameters">
        /// Additional parameters to be sent to invoked command along with <paramref name="fileName"/> parameter.
        /// </param>
        /// <param name="directory">
        /// With this parameter you may specify a directory where the file is located or where to find additional
        /// files ( when <paramref name="fileName"/> indicates an executable file).
        /// </param>
        public C1LinkTargetFile(string fileName, string command, string parameters, string directory)
            : this(fileName, command)
        {
            _parameters = parameters;
            _directory = directory;
        }

        //-----------------------------------------------------------------------------------------------------
        #region ** Public Properties

        /// <summary>
        /// Gets a file name in this target.
        /// </summary>
        public string FileName
        {
            get
            {
                return _fileName != null ? _fileName : string.Empty;
            }
        }

        /// <summary>
        /// Gets a command in this target.
        /// </summary>
        public string Command
        {
            get
            {
                // A null command reads as "open", so the default command is always written to
                // metafile tags and passed to resolution.
                return _command != null ? _command : "open";
            }
        }

        /// <summary>
        /// Gets command parameters in this target.
        /// </summary>
        public string Parameters
        {
            get
            {
                return _parameters != null ? _parameters : string.Empty;
            }
        }

        /// <summary>
        /// Gets working directory in this target.
        /// </summary>
        public string Directory
        {
            get
            {
                return _directory != null ? _directory : string.Empty;
            }
        }

        /// <summary>
        /// <para>
        /// Gets value specifying URL for target file. 
        /// If <see cref="FileName"/> property value contains relative path the the file - the path will be combined with <see cref="Directory"/>.
        /// </para>
        /// When you need to use this property explicitly take into account URL 
        /// property for target file returns different result dependent on target type:
        /// <para>-	URL (file://C:/Test.ext) for those documents which types are registered in viewer’s OS</para>
        /// <para>-	source URL for other documents, i.e. http://server.example/test.aspx.</para>
        /// <para>- full path to executable file for .exe </para>
        /// </summary>
        /// <remarks>
        /// The <see cref="FileName"/> property returns path to the file as it defined for this target. It can be relative path
        /// if the file located somewhere on the web server. The URL property returns URl built upon actual file name. 
        /// </remarks>
        public override string URL
        {
            get
            {
                if (_fileName == null || _fileName.Length == 0)
                    return string.Empty;

                if (Utils.IsUrlString(_fileName))
                    return GetFullFileName();

                if (_fileName.ToLower().EndsWith(".exe"))
                    return GetFullFileName();

                return string.Format("file://{0}", GetFullFileName());
            }
        }

        /// <summary>
        /// Gets value specifying PDF URL for target file.
        /// <para>Own URL property for target file returns different result dependent on target type:</para>
        /// <para>-	URL (file://C:/Test.ext)</para>
        /// <para>-	absolute URL for target. </para>
        /// </summary>
        /// <remarks>
        /// Returns normally included into PDF absolute URL. If the file is located on server it returns relative path,
        /// expecting then the target PDF is open in browser and base URI was properly set during PDF generation.
        /// </remarks>
        public override string PdfURL
        {
            get
            {
                if (_fileName == null || _fileName.Length == 0)
                    return string.Empty;


                // Only spaces are escaped in URL strings; other characters pass through unchanged.
                if (Utils.IsUrlString(_fileName))
                    return GetFullFileName().Replace(" ", "%20");


                // Backslashes become forward slashes and spaces become %20, so "C:\My Docs\a.pdf"
                // becomes "C:/My%20Docs/a.pdf".
                return GetFullFileName().Replace('\\', '/').Replace(" ", "%20");
            }
        }

        #endregion
        //-----------------------------------------------------------------------------------------------------
        #region ** Public Methods

        #endregion
        //-----------------------------------------------------------------------------------------------------
        #region ** Protected Methods / Properties

        private string GetFullFileName()
        {
            // A rooted path that does not start with the separator, such as "C:\x", is used as is.
            // A leading separator is stripped, so the name is combined with Directory as a
            // relative path instead of resolving to the drive root. This requires a non-empty file
            // name; callers check that first.
            if (_fileName[0] != Path.DirectorySeparatorChar && Path.IsPathRooted(_fileName))
                return _fileName;

            if (_fileName[0] == Path.DirectorySeparatorChar)
                return Path.Combine(Directory, _fileName.Substring(1));

            return Path.Combine(Directory, _fileName);
        }

        internal override void FromMetafileTag(string[] items)
        {
            base.FromMetafileTag(items);

            // items[0] belongs to the base class, and the file fields follow in the order written
            // by ToMetafileTag. Trailing fields that are absent load as null, and the properties
            // then turn them back into their defaults.
            _fileName = (items.Length >= 2) ? items[1] : null;
            _command = (items.Length >= 3) ? items[2] : null;
            _parameters = (items.Length >= 4) ? items[3] : null;
            _directory = (items.Length >= 5) ? items[4] : null;
        }

        internal override void ToMetafileTag(StringBuilder sb)
        {
            base.ToMetafileTag(sb);

            // The properties are written rather than the fields, so null values are stored as
            // empty strings, or as "open" for Command. On reload these come back as empty strings,
            // not null.
            AppendField(sb, FileName);
            AppendField(sb, Command);
            AppendField(sb, Parameters);
            AppendField(sb, Directory);
        }

        /// <summary>
        /// Each of the four values is resolved separately, and the dependency flags from all of
        /// them accumulate into one value. A new target is built only if at least one value
        /// actually changed; otherwise the out values are null and false.
        /// </summary>
        internal override bool ResolveCalculatedValues(C1PrintDocument document, IScriptContext context, out C1LinkTarget calculatedLinkTarget, out bool dataDependent)
        {
            DependenciesEnum dependency = DependenciesEnum.None;
            string fnResolved = FileName;
            string cmdResolved = Command;
            string paramsResolved = Parameters;
            string dirResolved = Directory;

            bool resolvedFileName = ResolveCalculatedValue(document, context, ref fnResolved, ref dependency);
            bool resolvedCmd = ResolveCalculatedValue(document, context, ref cmdResolved, ref dependency);
            bool resolvedParams = ResolveCalculatedValue(document, context, ref paramsResolved, ref dependency);
            bool resolvedDir = ResolveCalculatedValue(document, context, ref dirResolved, ref dependency);

            if(resolvedFileName || resolvedCmd || resolvedDir || resolvedParams)
            {
                // The result is marked data-dependent only when some resolved value depends on
                // data binding.
                dataDependent = (dependency & DependenciesEnum.DependsOnDataBinding) != 0;
                calculatedLinkTarget = new C1LinkTargetFile(fnResolved, cmdResolved, paramsResolved, dirResolved);
                return true;
            }
            else
            {
                dataDependent = false;
                calculatedLinkTarget = null;
                return false;
            }
        }

        #endregion
    }

    /// <summary>
    /// Represents target pointing to page.
    /// </summary>
    public class C1LinkTargetPage : C1LinkTarget
    {
        private const PageJumpTypeEnum c_DefaultPageJumpTypeValue = PageJumpTypeEnum.First;
        private const int c_DefaultPageNoValue = 1;

        [DefaultValue(c_DefaultPageJumpTypeValue)]
        [XmlAttribute("PageJumpType")]
        private PageJumpTypeEnum _pageJumpType;
        [DefaultValue(c_DefaultPageNoValue)]
        [XmlAttribute("PageNo")]
        private int _pageNo = c_DefaultPageNoValue;

        //-----------------------------------------------------------------------------------------------------
        #region ** ctor

        /// <summary>
        /// Initializes new instance of the <b>C1LinkTargetPage</b> class.
        /// </summary>
        public C1LinkTargetPage()
        {
        }

        /// <summary>
        /// Initializes new instance of the <b>C1LinkTargetPage</b> class.
        /// </summary>
        ///<param name="pageNo">Page number (1-based) that the target will point to.</param>
        public C1LinkTargetPage(int pageNo)
            : this(PageJumpTypeEnum.Absolute, pageNo)
        {
        }

        /// <summary>
        /// Initializes new instance of the <b>C1LinkTargetPage</b> class.
        /// </summary>
        ///<param name="pageJumpType">Specifies how the target will relate to some specific page,</param>
        ///see <see cref="PageJumpType"/> type for details.
        public C1LinkTargetPage(PageJumpTypeEnum pageJumpType)
        {
            _pageJumpType = pageJumpType;
        }

        /// <summary>
        /// Initializes new instance of the <b>C1LinkTargetPage</b> class.
        /// </summary>
        ///<param name="pageJumpType">Specifies how the target will relate to some specific page,</param>
        ///see <see cref="PageJumpType"/> type for details.
        ///<param name="pageNo">Page number that the target will point to. Depending on the <paramref name="pageJumpType"/> parameter the page will
        /// be calculated from the begin of the document, end of the document, from current page, etc.
        /// For example <paramref name="pageNo"/> == 5 and <paramref name="pageJumpType"/> == <see cref="PageJumpTypeEnum.Previous"/>
        /// will point to 5-th page before current.</param>
        public C1LinkTargetPage(PageJumpTypeEnum pageJumpType, int pageNo)
        {
            _pageJumpType = pageJumpType;
            _pageNo = pageNo;
        }

        #endregion
        //-----------------------------------------------------------------------------------------------------
        #region ** Public Properties

        /// <summary>
        /// Gets jump type of the target.
        /// </summary>
        public PageJumpTypeEnum PageJumpType
        {
            get
            {
                return _pageJumpType;
            }
        }

        /// <summary>
        /// Gets target page number.
        /// </summary>
        public int PageNo
        {
            get
            {
                return _pageNo;
            }
        }

        #endregion
        //-----------------------------------------------------------------------------------------------------
        #region ** Public Methods
        #endregion
        //-----------------------------------------------------------------------------------------------------
        #region ** Protected Methods / Properties


        internal override void FromMetafileTag(string[] items)
        {
            base.FromMetafileTag(items);

            // A missing jump type defaults to Next when loading, not to First as the field default
            // does. Enum.Parse throws on a name that is not a PageJumpTypeEnum member.
            _pageJumpType = (items.Length >= 2) ? (PageJumpTypeEnum)Enum.Parse(typeof(PageJumpTypeEnum), items[1]) : PageJumpTypeEnum.Next;
            // A missing or non-numeric page number loads as 0, not as the field default of 1.
            if (items.Length < 3 || !int.TryParse(items[2], out _pageNo))
                _pageNo = 0;
        }

        internal override void ToMetafileTag(StringBuilder sb)
        {
            base.ToMetafileTag(sb);

            AppendField(sb, _pageJumpType.ToString());
            AppendField(sb, _pageNo.ToString());
        }

        public override C1Page GetPage(C1Page currentPage, C1PrintDocument document)
        {
            switch (_pageJumpType)
            {
                case PageJumpTypeEnum.Absolute:
                    // PageNo is 1-based here, so page 5 maps to Pages[4]; zero, negative or
                    // past-the-end numbers yield null instead of throwing.
                    return (_pageNo > 0 && document.Pages.Count > _pageNo - 1) ? document.Pages[_pageNo - 1] : null;

                case PageJumpTypeEnum.First:
                    return document.Pages.Count > 0 ? document.Pages[0] : null;

                case PageJumpTypeEnum.Last:
                    // While the document is still generating, the page count is not final, so the
                    // last page is not known yet and null is returned.
                    return (document.Pages.Count > 0 && (!document.IsGenerating)) ? document.Pages[document.Pages.Count - 1] : null;

                case PageJumpTypeEnum.Next:
                    if (currentPage == null)
                        return null;

                    // On the last page a Next jump stays on the current page rather than returning
                    // null.
                    return currentPage.Index != document.Pages.Count - 1 ? document.Pages[currentPage.Index + 1] : currentPage;

                case PageJumpTypeEnum.Previous:
                    if (currentPage == null)
                        return null;

                    // On the first page a Previous jump stays on the current page rather than
                    // returning null.
                    return currentPage.Index != 0 ? document.Pages[currentPage.Index - 1] : currentPage;

                case PageJumpTypeEnum.Relative:
                    if (currentPage == null)
                        return null;
                    else
                    {
                        // Relative jumps clamp into range: from index 3 with PageNo -10 the result
                        // is index 0, and with PageNo 100 in a 10-page document it is index 9.
                        int num = currentPage.Index + _pageNo;
                        if (num < 0)
                            num = 0;
                        else if (num >= document.Pages.Count)
                            num = document.Pages.Count - 1;

                        // This assumes the document has at least one page; with none, num becomes
                        // -1 and the indexer is called with it.
                        return document.Pages[num];
                    }
            }

            // Jump types not handled above fall back to the base class.
            return base.GetPage(currentPage, document);
        }

        #endregion
    }

    /// <summary>
    /// Represents target pointing to document location.
    /// </summary>
    public class C1LinkTargetDocumentLocation : C1LinkTarget
    {
        [C1.FenleVel.Serialization.C1Reference()]
        [XmlAttribute("DocumentLocation")]
        private IDocumentLocation _documentLocation;

        private DocLocation _location;
        internal class DocLocation
        {
            public int PageIndex;
            public RectangleF BoundsOnPage;
        }

        //-----------------------------------------------------------------------------------------------------
        #region ** ctor

        /// <summary>
        /// Initializes new instance of the <b>C1LinkTargetDocumentLocation</b> class.
        /// </summary>
        public C1LinkTargetDocumentLocation()
        {
        }

        /// <summary>
        /// Initializes new instance of the <b>C1LinkTargetDocumentLocation</b> class.
        /// </summary>
        /// <param name="documentLocation">Target <see cref="IDocumentLocation"/> object.</param>
        public C1LinkTargetDocumentLocation(IDocumentLocation documentLocation)
        {
            _documentLocation = documentLocation;
        }

        #endregion
        //-----------------------------------------------------------------------------------------------------
        #region ** Public Properties

        /// <summary>
        /// Gets the target <see cref="IDocumentLocation"/> object.
        /// </summary>
        public IDocumentLocation DocumentLocation
        {
            get
            {
                return _documentLocation;
            }
            internal set
            {
                _documentLocation = value;
            }
        }

        #endregion
        //-----------------------------------------------------------------------------------------------------
        #region ** Public Methods
        #endregion
        //-----------------------------------------------------------------------------------------------------
        #region ** Protected Methods / Properties


        internal override void FromMetafileTag(string[] items)
        {
            base.FromMetafileTag(items);

            // A tag carrying only the base field leaves _location null, so GetPage and
            // ToMetafileTag use _documentLocation instead.
            if (items.Length <= 1)
                return;

            _location = new DocLocation();
            // When any location field is present, all five are expected. A short or malformed tag
            // throws instead of defaulting. The floats use Utils.FloatFormatInfo to match the
            // format used by ToMetafileTag.
            _location.PageIndex = int.Parse(items[1]);
            _location.BoundsOnPage.X = float.Parse(items[2], Utils.FloatFormatInfo);
            _location.BoundsOnPage.Y = float.Parse(items[3], Utils.FloatFormatInfo);
            _location.BoundsOnPage.Width = float.Parse(items[4], Utils.FloatFormatInfo);
            _location.BoundsOnPage.Height = float.Parse(items[5], Utils.FloatFormatInfo);
        }

        internal override void ToMetafileTag(StringBuilder sb)
        {
            base.ToMetafileTag(sb);

            int pageIndex;
            RectangleF boundsOnPage;

            // A location loaded from a tag takes priority over the live document location, so a
            // reloaded target writes out the same values it read.
            if (_location != null)
            {
                pageIndex = _location.PageIndex;
                boundsOnPage = _location.BoundsOnPage;
            }
            else
            {
                // If there is no page or the location is empty, no location fields are written.
                // FromMetafileTag then sees only the base field and leaves _location null.
                if (_documentLocation == null || _documentLocation.Page == null || _documentLocation.Location.IsEmpty)
                    return;

                pageIndex = _documentLocation.Page.Index;
                // The bounds are always stored in millimetres, converted from whatever unit and
                // DPI the location uses.
                boundsOnPage = Utils.ConvertUnits(_documentLocation.Location, _documentLocation.LocationUnit, UnitTypeEnum.Mm, _documentLocation.LocationDpi, _documentLocation.LocationDpi, 0f, 0f).ToRectangleF();
            }

            AppendField(sb, pageIndex.ToString());
            AppendField(sb, boundsOnPage.X.ToString(Utils.FloatFormatInfo));
            AppendField(sb, boundsOnPage.Y.ToString(Utils.FloatFormatInfo));
            AppendField(sb, boundsOnPage.Width.ToString(Utils.FloatFormatInfo));
            AppendField(sb, boundsOnPage.Height.ToString(Utils.FloatFormatInfo));
        }

        /// <summary>
        /// This holds the page index and bounds in millimetres as loaded from a metafile tag; it is
        /// null when the target was not loaded that way or the tag had no location fields.
        /// </summary>
        internal DocLocation Location
        {
            get
            {
                return _location;
            }
        }

        public override C1Page GetPage(C1Page currentPage, C1PrintDocument document)
        {
            // Only the live document location is consulted here; a location loaded from a tag is
            // ignored.
            return _documentLocation != null && _documentLocation.Page != null ? _documentLocation.Page : null;
        }

        #endregion
    }
}
