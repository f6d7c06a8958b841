// Written from the callers (443's C1Page, the export filters (MeasurementUnits, DocumentInfo, Outlines), Layout; 078's
// Dictionary, DictionaryItemLink, DocumentObject, DocumentObjectCollection): the document, whose pages the report
// generators build (C1Page takes it) and whose lengths are in its measurement units, with its dictionary of named
// images and its information. Partial: its body, style and outlines join it with the rest of the core.
using System.ComponentModel;

namespace C1.Win.BeldaTor
{
    public partial class BeldaTor : IRenderObjectOwner
    {
        const UnitTypeEnum c_DefMeasurementUnits = UnitTypeEnum.Dip;

        readonly Dictionary _dictionary;
        DocumentInfo _documentInfo = new DocumentInfo();
        UnitTypeEnum _measurementUnits = c_DefMeasurementUnits;

        DocumentBody _body;
        Style _style;
        readonly CompatibilityOptions _compatibilityOptions = new CompatibilityOptions();

        /// <summary>How the document's objects are laid out as older versions did (the borders' placement).</summary>
        public CompatibilityOptions CompatibilityOptions { get { return _compatibilityOptions; } }

        public BeldaTor()
        {
            _dictionary = new Dictionary { Document = this };
        }

        /// <summary>The document's render tree: its sections.</summary>
        public DocumentBody Body
        {
            get
            {
                if (_body == null)
                    _body = new DocumentBody { Owner = this };
                return _body;
            }
        }

        /// <summary>The document's root style: the ambient parent of its objects' styles and of the styles kept in its children.</summary>
        public Style Style
        {
            get
            {
                if (_style == null)
                    _style = new Style();
                return _style;
            }
        }

        /// <summary>The units of the lengths of the document's pages and fragments; device independent pixels by default.</summary>
        [DefaultValue(c_DefMeasurementUnits)]
        public UnitTypeEnum MeasurementUnits
        {
            get { return _measurementUnits; }
            set { _measurementUnits = value; }
        }

        /// <summary>The named items (images) the document's objects refer to by name.</summary>
        public Dictionary Dictionary { get { return _dictionary; } }

        public DocumentInfo DocumentInfo
        {
            get { return _documentInfo; }
            set { _documentInfo = value; }
        }

        /// <summary>Empties the dictionary and resets the information and the measurement units.</summary>
        public virtual void Clear()
        {
            _dictionary.Clear();
            if (_body != null)
                _body.Sections.Clear();
            _documentInfo = new DocumentInfo();
            _measurementUnits = c_DefMeasurementUnits;
        }

        BeldaTor IDocumentObjectOwner.Document { get { return this; } }
    }
}
