/*
 * Holds the state shared by every map vector element: geometry, visibility, tracking flag, user
 * tag and style. Each setter that changes state calls NotifyChanges, and the style is linked to
 * this item as its notify target. Geometry comes from one of two mutually exclusive sources, a
 * geometry object or a Base64 string decoded on assignment. The ShouldSerialize and Reset pair
 * compares and restores fields against the same defaults used by the DefaultValue attributes.
 */
using System;
using System.ComponentModel;
using C1.FlexMap;

namespace C1.Win.Map
{
    /// <summary>
    /// The base class of all vector elements in the map.
    /// </summary>
    public abstract class VectorItem : NotifyObject
    {
        /// <summary>
        /// These defaults feed the field initialisers, the DefaultValue attributes, ShouldSerialize
        /// and Reset, so a change here keeps all four in step.
        /// </summary>
        private const bool DefVisible = true;
        private const bool DefTrack = true;
        private GeoGeometry _geometry;
        private string _geometryData;
        /// <summary>
        /// Decoded form of _geometryData, kept so that reads need not decode again; null when the
        /// string is null or empty.
        /// </summary>
        private GeoGeometry _geometryDataGeometry;
        private object _tag;

        /// <summary>
        /// Gets the type of this vector element.
        /// </summary>
        [
        C1Category("Misc"),
        C1Description("VectorItem.Type", "Gets the type of this vector element."),
        NotifyParentProperty(false),
        Browsable(false)
        ]
        public abstract VectorType Type { get; }

        private bool _visible = DefVisible;
        private bool _track = DefTrack;
        /// <summary>
        /// Created once and never replaced, so the notify link made in the constructor lasts for
        /// the item's lifetime.
        /// </summary>
        private readonly Style _style = new Style();

        /// <summary>
        /// Creates an instance of the base <see cref="VectorItem"/> class.
        /// </summary>
        protected VectorItem()
        {
            // Makes this item the style's notify target, so edits to the style are reported
            // through this item.
            _style.SetNotify(this);
        }


        /// <summary>
        /// Gets or sets arbitrary user-defined data.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("VectorItem.Tag", "Gets or sets arbitrary user-defined data."),
        NotifyParentProperty(true),
        TypeConverter(typeof (StringConverter)),
        DefaultValue(null)
        ]
        public object Tag
        {
            get { return _tag; }
            set
            {
                // Reference comparison: assigning an equal but separately boxed value still counts
                // as a change and notifies.
                if (_tag == value) return;
                _tag = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the geometry for this vector element.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("VectorItem.Geometry", "Gets or sets the geometry for this vector element."),
        NotifyParentProperty(true), Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public GeoGeometry Geometry
        {
            // Returns the directly assigned geometry first, falls back to the one decoded from
            // GeometryData, and gives null when neither is set.
            get
            {
                GeoGeometry res = _geometry;
                if (res == null)
                {
                    res = _geometryDataGeometry;
                    if (res == null)
                    {
                        res = null;
                    }
                }
                return res;
            }
            set
            {
                // Clears the Base64 source so both sources never hold a value at once; notifies
                // even when the same geometry is assigned again.
                _geometryData = null;
                _geometryDataGeometry = null;
                _geometry = value;
                NotifyChanges();
            }
        }

        private bool ShouldSerializeGeometry()
        {
            // Only a directly assigned geometry counts here; a decoded one is serialized through
            // GeometryData instead.
            return _geometry != null;
        }

        private void ResetGeometry()
        {
            Geometry = null;
        }

        /// <summary>
        /// Gets or sets the geometry data as Based-64 encoded string.
        /// </summary>
        /// <remarks>
        /// This property should not be used in the code.
        /// </remarks>
        [
        C1Category("Data"),
        C1Description("VectorItem.GeometryData", "Gets or sets the geometry data as Based-64 encoded string."),
        NotifyParentProperty(true), EditorBrowsable(EditorBrowsableState.Never),
        TypeConverter("C1.Win.Map.Design.GeometryDataConverter, C1.Win.Map.4.Design")
        ]
        public string GeometryData
        {
            get { return _geometryData; }
            set
            {
                // Drops any directly assigned geometry, then decodes at once, so decoding happens
                // during this assignment and not on a later read.
                _geometry = null;
                _geometryData = value;
                // Null or empty strings give no geometry without calling the decoder.
                _geometryDataGeometry = (string.IsNullOrEmpty(value) ? null : WkCoder.FromBase64String(value));
                NotifyChanges();
            }
        }

        private bool ShouldSerializeGeometryData()
        {
            // An empty string is not null, so it is still serialized even though it yields no
            // geometry.
            return _geometryData != null;
        }

        private void ResetGeometryData()
        {
            GeometryData = null;
        }

        /// <summary>
        /// Gets or sets the visibility of this vector element.
        /// </summary>
        [
        C1Category("Misc"),
        C1Description("VectorItem.Visible", "Gets or sets the visibility of this vector element."),
        NotifyParentProperty(true), DefaultValue(DefVisible)
        ]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value) return;
                _visible = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets a value indicates whether should be used to auto center and zoom.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("VectorItem.Track", "Gets or sets a value indicates whether should be used to auto center and zoom."),
        NotifyParentProperty(true), DefaultValue(DefTrack)
        ]
        public bool Track
        {
            get { return _track; }
            set
            {
                if (_track == value) return;
                _track = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets the style for this vector element.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("VectorItem.Style", "Gets the style for this vector element."),
        NotifyParentProperty(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public Style Style
        {
            get { return _style; }
        }

        private bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();
        }

        private void ResetStyle()
        {
            _style.Reset();
            NotifyChanges();
        }

        internal virtual bool ShouldSerialize()
        {
            return _visible != DefVisible
                   || _track != DefTrack
                   || _tag != null
                   || ShouldSerializeGeometryData()
                   || ShouldSerializeStyle();
        }

        internal virtual void Reset()
        {
            // These three fields are restored without notifying; the two calls below go through
            // code that calls NotifyChanges, so listeners still hear of the reset.
            _visible = DefVisible;
            _track = DefTrack;
            _tag = null;
            // Assigning null to GeometryData also clears a directly assigned Geometry, leaving
            // both sources empty.
            ResetGeometryData();
            ResetStyle();
        }
    }
}
