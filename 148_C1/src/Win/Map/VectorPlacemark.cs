using System;
using System.ComponentModel;
using C1.FlexMap;

namespace C1.Win.Map
{
    /// <summary>
    /// The placemark element.
    /// </summary>
    public class VectorPlacemark : VectorItem
    {
        /// <summary>
        /// Zero means the label width is determined automatically, as do negative values per the
        /// property text.
        /// </summary>
        private const int DefLabelWidth = 0;
        private LOD _lod;
        private int _labelWidth = DefLabelWidth;
        /// <summary>
        /// Marker and label style start non-null but their setters accept null, so every use below
        /// checks for null.
        /// </summary>
        private Marker _marker = new Marker();
        private Style _labelStyle = new C1.Win.Map.Style();

        /// <summary>
        /// Creates a new instance of the <see cref="VectorPlacemark"/> class.
        /// </summary>
        /// <remarks>
        /// Vector placemarks can be added to to any vector layer collection.
        /// </remarks>
        public VectorPlacemark()
        {
            _marker.SetNotify(this);
            _labelStyle.SetNotify(this);
        }

        /// <summary>
        /// Gets the type of this vector element.
        /// </summary>
        public override VectorType Type
        {
            get { return VectorType.Placemark; }
        }

        /// <summary>
        /// Gets or sets the maximum width of the label. Zero or negative value to auto determing.
        /// </summary>
        /// <remarks>
        /// The default value is 0.
        /// </remarks>
        [
        C1Category("Appearance"),
        C1Description("VectorPlacemark.LabelWidth", "Gets or sets the maximum width of the label. Zero or negative value to auto determing."),
        NotifyParentProperty(true), DefaultValue(DefLabelWidth)
        ]
        public int LabelWidth
        {
            get { return _labelWidth; }
            set
            {
                if (_labelWidth == value) return;
                _labelWidth = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the style for label.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("VectorPlacemark.LabelStyle", "Gets or sets the style for label."),
        NotifyParentProperty(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public Style LabelStyle
        {
            get { return _labelStyle; }
            set
            {
                if (_labelStyle == value) return;
                // The old style is detached first so it stops notifying this placemark once it is
                // replaced.
                if (_labelStyle != null)  _labelStyle.SetNotify(null);
                _labelStyle = value;
                if (_labelStyle != null) _labelStyle.SetNotify(this);
                NotifyChanges();
            }
        }
        
        private bool ShouldSerializeLabelStyle()
        {
            // A null label style has nothing to write.
            return _labelStyle != null && _labelStyle.ShouldSerialize();
        }

        /// <summary>
        /// With a null label style there is nothing to reset and no notification is raised.
        /// </summary>
        private void ResetLabelStyle()
        {
            if (_labelStyle != null)
            {
                _labelStyle.Reset();
                NotifyChanges();
            }
        }
       
        /// <summary>
        /// Gets or sets the marker for this placemark.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("VectorPlacemark.Marker", "Gets or sets the marker for this placemark."),
        NotifyParentProperty(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public Marker Marker
        {
            get { return _marker; }
            set
            {
                if (_marker == value) return;
                // The old marker is detached before it is replaced, as with LabelStyle.
                if (_marker != null) _marker.SetNotify(null);
                _marker = value;
                if (_marker != null) _marker.SetNotify(this);
                NotifyChanges();
            }
        }

        private bool ShouldSerializeMarker()
        {
            return _marker != null && _marker.ShouldSerialize();
        }

        private void ResetMarker()
        {
            if (_marker != null)
            {
                _marker.Reset();
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="LOD"/> of this placemark.
        /// </summary>
        /// <remarks>
        /// When current zoom level is out of the range specified by this property, the element will be hidden. LOD.Min and LOD.Max should be defined in the meter scale.
        /// </remarks>
        [
        C1Category("Behavior"),
        C1Description("VectorPlacemark.Lod", "Gets or sets the level of details of this placemark."),
        NotifyParentProperty(true)
        ]
        public LOD Lod
        {
            get { return _lod; }
            set
            {
                // LOD is compared with Equals, which works because the field can never be null.
                if (_lod.Equals(value)) return;
                _lod = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Written only when the LOD differs from its default, as reported by IsDefault.
        /// </summary>
        private bool ShouldSerializeLod()
        {
            return !_lod.IsDefault;
        }

        private void ResetLod()
        {
            // Uses the setter, so a change is raised only if the LOD was not already default.
            Lod = new LOD();
        }

        internal override bool ShouldSerialize()
        {
            return base.ShouldSerialize()
                   || _labelWidth != DefLabelWidth
                   || ShouldSerializeLabelStyle()
                   || ShouldSerializeMarker()
                   || ShouldSerializeLod();
        }

        /// <summary>
        /// Base reset runs first; LabelWidth is set without a notification of its own.
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            _labelWidth = DefLabelWidth;
            ResetLabelStyle();
            ResetMarker();
            ResetLod();
        }
    }
}
