using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.Globalization.NumberFormatting;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

#nullable enable

namespace C1.Xaml.Document
{
    /// <summary>
    /// Document root. It owns the body, style, dictionary and outlines, each created once with
    /// Owner set to this document and kept for the document's lifetime.
    /// </summary>
    public class BeldaTor : IRenderObjectOwner, IDocumentObjectOwner, IStyleOwner
    {
        private const UnitTypeEnum c_DefMeasurementUnits = UnitTypeEnum.Dip;

        private DocumentBody _body;
        private Dictionary _dictionary;
        private Style _style;
        private CompatibilityOptions _compatibilityOptions;
        private OutlineNodeCollection _outlines;
        private DocumentInfo _documentInfo;
        private UnitTypeEnum _measurementUnits = c_DefMeasurementUnits;

        public BeldaTor()
        {
            _body = new DocumentBody { Owner = this };
            _dictionary = new Dictionary { Owner = this };
            _style = new Style { Owner = this };
            _outlines = new OutlineNodeCollection { Owner = this };
            _compatibilityOptions = new CompatibilityOptions();
            _documentInfo = new DocumentInfo();
        }

        public RenderObject? FindRenderObject(string name)
        {
            // The body itself can be found by name before any of its descendants are searched.
            if (Body.Name == name)
                return Body;
            return Body.FindChildObject(name);
        }

        /// <summary>
        /// Empties the owned objects in place, so references handed out earlier stay valid.
        /// Document info is replaced and measurement units reset to Dip, while compatibility
        /// options are kept.
        /// </summary>
        public void Clear()
        {
            _style.Clear();
            _dictionary.Clear();
            _outlines.Clear();
            _body.Clear();
            _documentInfo = new DocumentInfo();
            _measurementUnits = c_DefMeasurementUnits;
        }

        public UnitTypeEnum MeasurementUnits
        { get { return _measurementUnits; } set { _measurementUnits = value; } } 

        public Style Style { get { return _style; } }

        public DocumentBody Body { get { return _body; } }

        public DocumentInfo DocumentInfo { get { return _documentInfo; } set { _documentInfo = value; } }

        public CompatibilityOptions CompatibilityOptions { get { return _compatibilityOptions; } }

        public Dictionary Dictionary { get { return _dictionary; } }

        public OutlineNodeCollection Outlines { get { return _outlines; } }

        #region IDocumentObjectOwner Members

        BeldaTor IDocumentObjectOwner.Document { get { return this; } }

        #endregion
  
        #region IStyleOwner Members

        /// <summary>
        /// Retrieves cascaded style available for Document body. 
        /// </summary>
        /// <returns>Always returns null.</returns>
        Style? IStyleOwner.GetAmbientParentStyle()
        {
            return null; // no style is available from BeldaTor ancestors
        }

        /// <summary>
        /// The <see cref="Style"/> for the current <see cref="BeldaTor"/>.
        /// </summary>
        /// <value>
        /// <see cref="Style"/> that defines formatting information for the 
        /// <see cref="BeldaTor"/>.
        /// </value>
        Style IStyleOwner.Style { get { return this.Style; } }

        /// <summary>
        /// The <see cref="Dictionary"/> for the current <see cref="BeldaTor"/>.
        /// </summary>
        /// <value>
        /// <see cref="Dictionary"/> that defines resources defined in the  
        /// <see cref="BeldaTor"/>.
        /// </value>
        Dictionary IStyleOwner.Dictionary { get { return this.Dictionary; } }

        #endregion
    }
}
