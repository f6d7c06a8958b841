/*
 * Holds a report's page layout: page size, interactive size, four margins, column count and
 * spacing, plus a header and a footer. The header and footer are created once in the constructor
 * and never replaced. Clear resets every setting to the defaults in the static fields (an 11 by
 * 8.5 inch page, zero margins, one column, 0.5 inch spacing). The ShouldSerialize methods compare
 * against those same defaults, so only changed values report true. AssignFrom copies header and
 * footer content into the existing objects, and GetChildren lists them for scripting after the
 * base style.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;


namespace C1.FendaRio.Rdl2008
{
    [C1ClassSerialization(true)]
    public class Page : ReportElement, IReportElementOwner
    {
        /// <summary>
        /// These defaults feed both Clear and the ShouldSerialize checks. Changing one changes what
        /// a fresh page holds and also which values count as non-default.
        /// </summary>
        private static readonly ReportSize
            c_DefPageHeight   = new ReportSize(ReportSizeType.Inch, 11.0),
            c_DefPageWidth    = new ReportSize(ReportSizeType.Inch, 8.5),
            c_DefMargin       = new ReportSize(ReportSizeType.Inch, 0.0),
            c_DefColumnSpacing= new ReportSize(ReportSizeType.Inch, 0.5);

        /// <summary>
        /// Also named by the DefaultValue attribute on _columns, so the two stay in step.
        /// </summary>
        private const int c_DefColumns = 1;

        /// <summary>
        /// Assigned only in the constructor. AssignFrom and Clear work on this same instance, so
        /// the PageHeader property keeps returning one object for the page's lifetime.
        /// </summary>
        [XmlElement("PageHeader")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private PageHeader _pageHeader;

        [XmlElement("PageFooter")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private PageFooter _pageFooter;

        [XmlElement("PageHeight")]
        private ReportSize _pageHeight;

        [XmlElement("PageWidth")]
        private ReportSize _pageWidth;

        /// <summary>
        /// Null means unset: the InteractiveHeight getter then falls back to _pageHeight, and Clear
        /// puts it back to null.
        /// </summary>
        [XmlElement("InteractiveHeight")]
        private ReportSize _interactiveHeight;

        [XmlElement("InteractiveWidth")]
        private ReportSize _interactiveWidth;

        [XmlElement("LeftMargin")]
        private ReportSize _leftMargin;
        
        [XmlElement("TopMargin")]
        private ReportSize _topMargin;
        
        [XmlElement("RightMargin")]
        private ReportSize _rightMargin;
        
        [XmlElement("BottomMargin")]
        private ReportSize _bottomMargin;

        /// <summary>
        /// Stored as given; neither the setter nor AssignFrom checks the range.
        /// </summary>
        [XmlElement("Columns")]
        [System.ComponentModel.DefaultValue(c_DefColumns)]
        private int _columns;

        [XmlElement("ColumnSpacing")]
        private ReportSize _columnSpacing;

        /// <summary>
        /// The header and footer must exist before Clear runs, because Clear calls their own Clear
        /// methods.
        /// </summary>
        public Page(FendaRioReport owner)
            : base(owner)
        {
            _pageHeader = new PageHeader(this);
            _pageFooter = new PageFooter(this);
            Clear();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializePageHeader()
        {
            // Returns the header's own answer, so the page adds no rule of its own for the header
            // element.
            return _pageHeader.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializePageFooter()
        {
            return _pageFooter.ShouldSerialize();
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializePageHeight()
        {
            // True only when the height differs from the 11 inch default set by Clear.
            return _pageHeight != c_DefPageHeight;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializePageWidth()
        {
            return _pageWidth != c_DefPageWidth;
        }

        [System.Reflection.Obfuscation(
             Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeLeftMargin()
        {
            // All four margins compare against the single zero-inch default.
            return _leftMargin != c_DefMargin;
        }

        [System.Reflection.Obfuscation(
             Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeTopMargin()
        {
            return _topMargin != c_DefMargin;
        }

        [System.Reflection.Obfuscation(
             Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeRightMargin()
        {
            return _rightMargin != c_DefMargin;
        }

        [System.Reflection.Obfuscation(
             Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeBottomMargin()
        {
            return _bottomMargin != c_DefMargin;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeColumnSpacing()
        {
            return _columnSpacing != c_DefColumnSpacing;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void ScriptHostOwnerGetChildren(List<IScriptHostOwner> children)
        {
            // The base adds the style first, so the script children come out in the order style,
            // header, footer.
            base.ScriptHostOwnerGetChildren(children);
            children.Add(_pageHeader);
            children.Add(_pageFooter);
        }

        public override void AssignFrom(ReportElement source)
        {
            // The base copies the style whatever the source type is.
            base.AssignFrom(source);
            // If the source is some other ReportElement, only its style is copied and every page
            // setting here stays as it was.
            var data = source as Page;
            if (data != null)
            {
                // Copies into the existing header and footer rather than taking the source's
                // objects, so the two pages do not share them.
                _pageHeader.AssignFrom(data._pageHeader);
                _pageFooter.AssignFrom(data._pageFooter);

                _pageHeight = data._pageHeight;
                _pageWidth = data._pageWidth;
                _interactiveHeight = data._interactiveHeight;
                _interactiveWidth = data._interactiveWidth;

                _leftMargin = data._leftMargin;
                _topMargin = data._topMargin;
                _rightMargin = data._rightMargin;
                _bottomMargin = data._bottomMargin;
                _columns = data._columns;
                _columnSpacing = data._columnSpacing;
            }
        }

        public override void Clear()
        {
            _pageHeader.Clear();
            _pageFooter.Clear();
            _pageHeight = c_DefPageHeight;
            _pageWidth = c_DefPageWidth;
            // Null, not a size, so the interactive getters follow later changes to the page size.
            _interactiveHeight = null;
            _interactiveWidth = null;

            _leftMargin = c_DefMargin;
            _topMargin = c_DefMargin;
            _rightMargin = c_DefMargin;
            _bottomMargin = c_DefMargin;
            _columns = c_DefColumns;
            _columnSpacing = c_DefColumnSpacing;
        }

        public FendaRioReport Owner
        {
            // The constructor always passes a FendaRioReport, but the cast throws if Owner has
            // since been set to another IReportElementOwner type.
            get { return (FendaRioReport)base.Owner; }
        }

        public PageHeader PageHeader
        {
            get { return _pageHeader; }
        }

        public PageFooter PageFooter
        {
            get { return _pageFooter; }
        }

        public ReportSize PageHeight
        {
            get { return _pageHeight; }
            set { _pageHeight = value; }
        }

        public ReportSize PageWidth
        {
            get { return _pageWidth; }
            set { _pageWidth = value; }
        }

        public ReportSize InteractiveHeight
        {
            // Example: after Clear, with PageHeight set to 14 inch, this returns 14 inch. Once a
            // value is set, that value is returned instead, and setting null restores the
            // fallback.
            get { return _interactiveHeight != null ? _interactiveHeight : _pageHeight; }
            set { _interactiveHeight = value; }
        }

        public ReportSize InteractiveWidth
        {
            get { return _interactiveWidth != null ? _interactiveWidth : _pageWidth; }
            set { _interactiveWidth = value; }
        }

        public ReportSize LeftMargin
        {
            get { return _leftMargin; }
            set { _leftMargin = value; }
        }

        public ReportSize TopMargin
        {
            get { return _topMargin; }
            set { _topMargin = value; }
        }

        public ReportSize RightMargin
        {
            get { return _rightMargin; }
            set { _rightMargin = value; }
        }

        public ReportSize BottomMargin
        {
            get { return _bottomMargin; }
            set { _bottomMargin = value; }
        }

        public int Columns
        {
            get { return _columns; }
            set { _columns = value; }
        }

        public ReportSize ColumnSpacing
        {
            get { return _columnSpacing; }
            set { _columnSpacing = value; }
        }

        /// <summary>
        /// Exposes the owning report to elements that hold this page as their owner, such as the
        /// header and footer built with this.
        /// </summary>
        FendaRioReport IReportElementOwner.Report
        {
            get { return Owner; }
        }
    }
}
