using System.Xml.Serialization;
using System.Xml;
using C1.FenleVel.Serialization;
using System.Collections.Generic;
using C1.FenleVel;
using C1.FendaRio.Rdl2008.Scripting;
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Represents a report section element.
    /// </summary>
    [C1ClassSerialization(true)]
    public abstract class PageSection : ReportElement, ICollectionOwner, IReportElementOwner
    {
        #region Fields

        private const bool  c_DefPrintOnFirstPage = false;
        private const bool c_DefPrintOnLastPage = false;
        private static readonly ReportSize c_DefHeight = new ReportSize(ReportSizeType.Point, 0);
        [XmlElement("Height")]
        ReportSize _height;
        [XmlElement("PrintOnFirstPage")]
        [DefaultValue(c_DefPrintOnFirstPage)]
        bool _printOnFirstPage;
        [XmlElement("PrintOnLastPage")]
        [DefaultValue(c_DefPrintOnLastPage)]
        bool _printOnLastPage;
        [XmlElement("ReportItems")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        ReportItems _reportItems;

        #endregion Fields

        #region Constructors and disposal

        /// <summary>
        /// Initializes a new instance of the PageSection class
        /// </summary>
        public PageSection(Page owner) : base(owner) 
        { 
            // The items collection must exist before Clear runs, because Clear empties it.
            _reportItems = new ReportItems(this);
            Clear();
        }

        #endregion Constructors and disposal

        #region Обработка коллекций и их элементов-свойств

        /// <summary>
        /// A section is written only when its height is set. The print flags and items alone do not
        /// cause it to be serialized.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return !ReportSize.IsNullOrEmpty(_height);
        }

        #region IScriptHostOwner overrides

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void ScriptHostOwnerGetChildren(List<IScriptHostOwner> children)
    	{
            base.ScriptHostOwnerGetChildren(children);
            // Report items in the section receive script hosts after the base element's own
            // children.
            foreach (ReportItem child in _reportItems) children.Add(child);
        }

        #endregion IScriptHostOwner overrides

        #endregion Обработка коллекций и их элементов-свойств

        #region Interface

        /// <summary>
        /// Initializes item with values from specified one.
        /// </summary>
        /// <param name="source">Specifies page section used as source for property values.</param>
        public virtual void AssignFrom(PageSection source)
        {
            // The height is assigned by reference, and the items are copied through the
            // collection's AssignFrom.
            _height = source._height;
            _printOnFirstPage = source._printOnFirstPage;
            _printOnLastPage = source._printOnLastPage;
            _reportItems.AssignFrom(source._reportItems);
        }
        /// <summary>
        /// Clears item to default state.
        /// </summary>
        public override void Clear()
        {
            // Restores the defaults: a height of 0 points, both print flags false, and no items.
            base.Clear();
            _height = c_DefHeight;
            _printOnFirstPage = c_DefPrintOnFirstPage;
            _printOnLastPage = c_DefPrintOnLastPage;
            _reportItems.Clear();
        }
        /// <summary>
        /// Gets the owner of this item as Page.
        /// </summary>
        public new Page Owner { get { return (Page)base.Owner; } }
        /// <summary>
        /// Gets the RDL report containing this item.
        /// </summary>
        public new FendaRioReport Report { get { return Owner.Owner; } }
        /// <summary>
        /// Vertical size of section
        /// </summary>
        public ReportSize Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }
        /// <summary>
        /// Flag that indicates whether to print the header
        /// on the first page.
        /// </summary>
        public bool PrintOnFirstPage
        {
            get
            {
                return _printOnFirstPage;
            }
            set
            {
                _printOnFirstPage = value;
            }
        }

        /// <summary>
        /// Flag that indicates whether to print the header
        /// on the last page.
        /// </summary>
        public bool PrintOnLastPage
        {
            get
            {
                return _printOnLastPage;
            }
            set
            {
                _printOnLastPage = value;
            }
        }
        /// <summary>
        /// Defines list of items belonging to header section.
        /// </summary>
        public ReportItems ReportItems { get { return _reportItems; } }
 
        #endregion Interface

        #region ICollectionOwner implementation

        /// <summary>
        /// These collection change notifications are accepted and ignored, because the section
        /// keeps no state derived from its items.
        /// </summary>
        void ICollectionOwner.OnClear(object sender)
        {
        }
        void ICollectionOwner.OnClearComplete(object sender)
        {
        }
        void ICollectionOwner.OnInsert(object sender, int index, object item)
        {
        }
        void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
        {
        }
        void ICollectionOwner.OnRemove(object sender, int index, object item)
        {
        }
        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
        {
        }
        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
        {
        }
        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
        {
        }

        #endregion ICollectionOwner implementation
}

    /// <summary>
    /// Defines page header element.
    /// </summary>
	public class PageHeader : PageSection
    {
        /// <summary>
        /// Initializes a new instance of the PageHeader class
        /// </summary>
        public PageHeader(Page owner)
            : base(owner)
        { 
        }
    }

    /// <summary>
    /// Defines page footer element.
    /// </summary>
	public class PageFooter : PageSection
    {
        /// <summary>
        /// Initializes a new instance of the PageFooter class
        /// </summary>
        public PageFooter(Page owner)
            : base(owner)
        { 
        }
    }
}
