using System.Collections.Generic;

namespace C1.Xaml.Document
{
    using Util;
    using Windows.UI.Xaml;

    /// <summary>Represents a document.</summary>
    public class BeldaTor : IRenderObjectOwner, IDocumentObjectOwner, IStyleOwner
    {
        /// <summary>
        /// Explicit implementation: the document is the owner at the root of its own tree.
        /// </summary>
        BeldaTor IDocumentObjectOwner.Document
        {
            get { return this; }
        }

        /// <summary>Constructs new BeldaTor object.</summary>
        public BeldaTor()
        {
            // Each part is created with this document as its Owner, so the parts can reach the
            // document.
            _body = new DocumentBody() { Owner = this };
            _dictionary = new Dictionary() { Owner = this };
            _style = new Style() { Owner = this };
            _outlines = new OutlineNodeCollection() { Owner = this };
            _compatibilityOptions = new CompatibilityOptions();
            _documentInfo = new DocumentInfo();
        }

        /// <summary>Finds an object with given name or path in the document object tree.</summary>
        public RenderObject FindRenderObject(string name)
        {
            // The body itself is checked first, since FindChildObject searches below it.
            if (Body.Name == name)
                return Body;

            return Body.FindChildObject(name);
        }

        /// <summary>Clears all document contents and presets all settings to default values.</summary>
        public void Clear()
        {
            // The part objects are cleared in place rather than replaced, so references held
            // elsewhere stay valid.
            _style.Clear();
            _dictionary.Clear();
            _outlines.Clear();
            _body.Clear();

            // DocumentInfo is replaced rather than cleared, and compatibility options are kept.
            _documentInfo = new DocumentInfo();
            _measurementUnits = c_DefMeasurementUnits;
        }

        const UnitTypeEnum c_DefMeasurementUnits = UnitTypeEnum.Dip;

        /// <summary>Specifies measurement units to be used by default in the document tree.</summary>
        public UnitTypeEnum MeasurementUnits
        {
            get { return _measurementUnits; }
            set { _measurementUnits = value; }
        }

        /// <summary>Document style.</summary>
        public Style Style
        {
            get { return _style; }
        }

        /// <summary>Document's body.</summary>
        public DocumentBody Body
        {
            get { return _body; }
        }

        /// <summary>Document information.</summary>
        public DocumentInfo DocumentInfo { get { return _documentInfo; } set { _documentInfo = value; } }

        /// <summary>Contains a set of compatibility options.</summary>
        public CompatibilityOptions CompatibilityOptions
        {
            get { return _compatibilityOptions; }
        }

        /// <summary>Document dictionary.</summary>
        public Dictionary Dictionary
        {
            get { return _dictionary; }
        }

        /// <summary>Document outlines.</summary>
        public OutlineNodeCollection Outlines
        {
            get { return _outlines; }
        }

        DocumentBody _body;
        Dictionary _dictionary;
        Style _style;
        CompatibilityOptions _compatibilityOptions;
        OutlineNodeCollection _outlines;
        DocumentInfo _documentInfo;
        /// <summary>
        /// Starts at the same default that Clear restores, so a new document and a cleared one
        /// agree.
        /// </summary>
        UnitTypeEnum _measurementUnits = c_DefMeasurementUnits;

        /// <summary>
        /// The document is the top of the style chain, so there is no ambient parent.
        /// </summary>
        Style IStyleOwner.GetAmbientParentStyle()
        {
            // can never reach, since this object already is a document
            return null;
        }

        Style IStyleOwner.Style
        {
            get { return this.Style; }
        }

        Dictionary IStyleOwner.Dictionary
        {
            get { return this.Dictionary; }
        }
    }
}
