/*
 * Models the vector elements a map layer draws (placemarks, polylines and polygons), each holding
 * a geometry, visibility, a tracking flag, a tag and a Style, and calling NotifyChanges when a
 * setter changes a value. Geometry comes either from a GeoGeometry object or from a Base-64 string
 * decoded by WkCoder, and setting either one clears the other. ShouldSerializeContent and
 * ResetContent let owners test for and clear non-default state, and VectorPlacemark extends both.
 * When bound to a VectorLayerBase, VectorItemsCollection makes the layer's Style and LabelStyle
 * the parent styles of items as they are inserted, and unlinks them when items are removed or
 * cleared.
 */
using System;
using System.ComponentModel;
using C1.FlexMap;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
    /// <summary>
    /// Represents base class for vector primitives.
    /// </summary>
    public abstract class VectorItem : NotifyObject
    {
        #region Fields
        /// <summary>
        /// Defaults shared by the field initializers, the DefaultValue attributes and ResetContent,
        /// so all three agree on what counts as unchanged.
        /// </summary>
        const bool TRACK = true;
        const bool VISIBLE = true;

        private GeoGeometry _geometry;
        /// <summary>
        /// _geometryData holds the Base-64 text last assigned to GeometryData and _wkGeometry its
        /// decoded form, while _geometry holds a directly assigned geometry; the two setters keep
        /// at most one of these sources populated.
        /// </summary>
        private string _geometryData;
        private GeoGeometry _wkGeometry;
        private object _tag;

        private bool _visible = VISIBLE;
        private bool _track = TRACK;
        private readonly Style _style = new Style();

        #endregion Fields

        #region Ctor
        /// <summary>
        /// Creates instance of the VectorItem class.
        /// </summary>
        protected VectorItem()
        {
            // Registers this item with its own style through SetNotifier; the placemark
            // constructor does the same for its marker and label style, and the LabelStyle and
            // Marker setters undo it with null for a replaced instance.
            _style.SetNotifier(this);
        }
        #endregion

        #region Abstract props
        /// <summary>
        /// Gets the type of this vector element.
        /// </summary>
        [
        C1Description("VectorItem.Type", "Gets the type of this vector element."),
        C1Category("Misc"),
        NotifyParentProperty(false),
        Browsable(false)
        ]  
        public abstract VectorType Type { get; }
        #endregion
        #region Public props

        /// <summary>
        /// Gets or sets arbitrary user-defined data.
        /// </summary>
        [
        C1Description("VectorItem.Tag", "Gets or sets arbitrary user-defined data."),
        C1Category("Data"),
        DefaultValue(null),
        NotifyParentProperty(true),
        TypeConverter(typeof(StringConverter))
        ]
        public object Tag
        {
            get { return this._tag; }
            set
            {
                // Object == compares references, so assigning an equal but separately boxed value,
                // for example the number 5 boxed twice, is not seen as unchanged and notifies
                // again.
                if (this._tag == value)
                {
                    return;
                }

                this._tag = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the geometry for this vector element.
        /// </summary>
        [
        C1Description("VectorItem.Geometry", "Gets or sets the geometry for this vector element."),
        C1Category("Data"), 
        NotifyParentProperty(true),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public GeoGeometry Geometry
        {
            // A directly assigned geometry wins; otherwise the geometry decoded from GeometryData
            // is returned, or null when neither is set.
            get { return _geometry ?? _wkGeometry ?? _geometry; }
            set
            {
                // Clearing the encoded form first makes the assigned object the only geometry
                // source. There is no equality check, so every assignment, including the same
                // object or null, notifies.
                _geometryData = null;
                _wkGeometry = null;

                this._geometry = value;
                NotifyChanges();
            }
        }
        private bool ShouldSerializeGeometry()
        {
            // Only a directly assigned geometry counts here; ShouldSerializeContent tests
            // GeometryData instead.
            return this._geometry != null;
        }
        private void ResetGeometry()
        {
            Geometry = null;
        }

        /// <summary>
        /// Gets or sets the geometry data as Based-64 encoded string.
        /// </summary>
        [
        C1Description("VectorItem.GeometryData", "Gets or sets the geometry data as Based-64 encoded string."),
        C1Category("Data"),
        NotifyParentProperty(true),
        EditorBrowsable(EditorBrowsableState.Never),
        TypeConverter(typeof(Design.GeometryDataConverter))
        ]
        public string GeometryData
        {
            get { return this._geometryData; }
            set
            {
                // Dropping the direct geometry lets the Geometry getter fall through to the
                // decoded value.
                _geometry = null;

                this._geometryData = value;
                // Null or empty text clears the decoded geometry rather than being passed to
                // WkCoder.
                this._wkGeometry = string.IsNullOrEmpty(value) ? null : WkCoder.FromBase64String(value);
                NotifyChanges();
            }
        }
        private bool ShouldSerializeGeometryData()
        {
            return this._geometryData != null;
        }
        private void ResetGeometryData()
        {
            GeometryData = null;
        }

        /// <summary>
        /// Gets or sets the visibility of this vector element.
        /// </summary>
        [
            C1Description("VectorItem.Visible", "Gets or sets the visibility of this vector element."),
            C1Category("Misc"),
            DefaultValue(VISIBLE),
            NotifyParentProperty(true)
        ]
        public bool Visible
        {
            get
            {
                return this._visible;
            }
            set
            {
                if (this._visible == value)
                {
                    return;
                }

                this._visible = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets a value indicates whether should be used to auto center and zoom.
        /// </summary>
        [
            C1Description("VectorItem.Track", "Gets or sets a value indicates whether should be used to auto center and zoom."),
            C1Category("Behavior"),
            DefaultValue(TRACK),
            NotifyParentProperty(true)
        ]
        public bool Track
        {
            get
            {
                return this._track;
            }
            set
            {
                if (this._track == value)
                {
                    return;
                }

                this._track = value;
                NotifyChanges();
            }
        }
        /// <summary>
        /// Gets the style for this vector element.
        /// </summary>
        [
        C1Description("VectorItem.Style", "Gets the style for this vector element."),
        C1Category("Appearance"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true)
        ]
        public Style Style
        {
            get { return this._style; }
        }

        private bool ShouldSerializeStyle()
        {
            // The style field is read-only and always present, so only locally set values decide
            // whether it is serialized.
            return this._style.HasLocalValues();
        }

        private void ResetStyle()
        {
            this._style.ClearValues();
            NotifyChanges();
        }
        #endregion Public props

        #region Internal
        /// <summary>
        /// Determines whether the object was changed.
        /// </summary>
        internal virtual bool ShouldSerializeContent()
        {
            // The item counts as changed if either flag is off, Tag is non-null, GeometryData is
            // non-null or the style has local values. A geometry assigned only through Geometry
            // does not count, since just the encoded form is tested.
            return !this._visible ||
                !this._track ||
                this._tag != null ||
                this.ShouldSerializeGeometryData() ||
                this.ShouldSerializeStyle();
        }

        /// <summary>
        /// Resets object values to their default.
        /// </summary>
        internal virtual void ResetContent()
        {
            // Visible, Track and Tag are written to their fields and raise nothing themselves;
            // ResetGeometryData and ResetStyle go through members that call NotifyChanges, so
            // listeners still hear about the reset.
            this._visible = VISIBLE;   

            this._track = TRACK;
            
            this._tag = null;
            ResetGeometryData();
            ResetStyle();
        }
        #endregion Internal
    }

    /// <summary>
    /// Represents a vector placemark.
    /// </summary>
    public class VectorPlacemark : VectorItem
    {
        #region Fields

        /// <summary>
        /// The marker and label style start as fresh instances; either may later be replaced, or
        /// set to null, through its setter.
        /// </summary>
        private Marker _marker = new Marker();
        private int _labelWidth;
        private LOD _lod;
        private Style _labelStyle = new Style(); 

        #endregion Fields

        #region Ctor
        /// <summary>
        /// Creates instance of the VectorPlacemark class.
        /// </summary>
        public VectorPlacemark()
        {
            _marker.SetNotifier(this);

            _labelStyle.SetNotifier(this);
        }
        #endregion Ctor

        #region Public props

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
        [
            C1Description("VectorPlacemark.LabelWidth", "Gets or sets the maximum width of the label. Zero or negative value to auto determing."),
            C1Category("Appearance"),
            DefaultValue(0),
            NotifyParentProperty(true)
        ]
        public int LabelWidth
        {
            get
            {
                return this._labelWidth;
            }
            set
            {
                // Only exactly zero counts as the default in ShouldSerializeContent, so a negative
                // width is still reported as a change.
                if (this._labelWidth == value)
                {
                    return;
                }

                this._labelWidth = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the style for label.
        /// </summary>
        [
        C1Description("VectorPlacemark.LabelStyle", "Gets or sets the style for label."),
        C1Category("Appearance"),
        NotifyParentProperty(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public Style LabelStyle
        {
            get { return this._labelStyle; }
            set
            {
                // Reassigning the same instance does nothing. Otherwise the old style is
                // unregistered with SetNotifier(null) before the new one, which may be null, is
                // registered, so only the current style is registered with this placemark.
                if (this._labelStyle == value)
                {
                    return;
                }

                if (this._labelStyle != null)
                {
                    this._labelStyle.SetNotifier(null);
                }

                this._labelStyle = value;

                if (this._labelStyle != null)
                {
                    this._labelStyle.SetNotifier(this);
                }
                NotifyChanges();
            }
        }
        private bool ShouldSerializeLabelStyle()
        {
            // A null label style serializes nothing, and ResetLabelStyle also does nothing for
            // null.
            return this._labelStyle != null && this._labelStyle.HasLocalValues();
        }
        private void ResetLabelStyle()
        {
            if (this._labelStyle != null)
            {
                this._labelStyle.ClearValues();
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the marker for this placemark.
        /// </summary>
        [
        C1Description("VectorPlacemark.Marker", "Gets or sets the marker for this placemark."),
        C1Category("Appearance"),
        NotifyParentProperty(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public Marker Marker
        {
            get { return this._marker; }
            set
            {
                // Same swap pattern as LabelStyle: the old marker is unregistered, the new one
                // (possibly null) is registered, and then a change is reported.
                if (this._marker == value)
                {
                    return;
                }

                if (this._marker != null)
                {
                    this._marker.SetNotifier(null);
                }

                this._marker = value;

                if (this._marker != null)
                {
                    this._marker.SetNotifier(this);
                }
                NotifyChanges();
            }
        }
        private bool ShouldSerializeMarker()
        {
            // A marker counts only if it exists and differs from its defaults; ResetMarker resets
            // it in place instead of replacing it.
            return this._marker != null && this._marker.HasNonDefaultValues();
        }
        private void ResetMarker()
        {
            if (this._marker != null)
            {
                this._marker.ResetToDefaults();
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the level of details of this placemark.
        /// </summary>
        [
        C1Description("VectorPlacemark.Lod", "Gets or sets the level of details of this placemark."),
        C1Category("Behavior"),
        NotifyParentProperty(true)
        ]
        public LOD Lod
        {
            get { return this._lod; }
            set
            {
                // Compared with Equals, so assigning a value equal to the current level of detail
                // raises no change.
                if (this._lod.Equals(value))
                {
                    return;
                }

                this._lod = value;
                NotifyChanges();
            }
        }
        private bool ShouldSerializeLod()
        {
            // An empty LOD is the default state. ResetLod assigns new LOD() through the setter, so
            // it notifies only when the old value differed from it.
            return !this._lod.IsEmpty;
        }
        private void ResetLod()
        {
            Lod = new LOD();
        }
        #endregion Public props

        #region Internals

        /// <summary>
        /// Determines whether the object was changed.
        /// </summary>
        internal override bool ShouldSerializeContent()
        {
            // Adds the placemark's own state to the base test: a non-zero label width, local label
            // style values, a non-default marker or a non-empty Lod.
            return base.ShouldSerializeContent() ||
                this._labelWidth != 0 ||
                this.ShouldSerializeLabelStyle() ||
                this.ShouldSerializeMarker() ||
                this.ShouldSerializeLod();
        }

        /// <summary>
        /// Resets object values to their default.
        /// </summary>
        internal override void ResetContent()
        {
            base.ResetContent();

            // The label width is reset without notification, while the label style, marker and Lod
            // resets that follow may each notify.
            this._labelWidth = 0;

            ResetLabelStyle();
            ResetMarker();
            ResetLod();
        }
        #endregion
    }

    /// <summary>
    /// Represents a vector line.
    /// </summary>
    public class VectorPolyline : VectorItem
    {
        ///<summary>
        /// Gets the type of this vector element.
        ///</summary>
        public override VectorType Type
        {
            // A polyline carries no state beyond the base item; only the reported type differs.
            get { return VectorType.Polyline; }
        }
    }

    /// <summary>
    /// Represents a vector polygon.
    /// </summary>
    public class VectorPolygon : VectorItem
    {
        ///<summary>
        /// Gets the type of this vector element.
        ///</summary>
        public override VectorType Type
        {
            // Same as VectorPolyline apart from the type it reports.
            get { return VectorType.Polygon; }
        }
    }

    /// <summary>
    /// Represents a collection of VectorItem objects.
    /// </summary>
    public class VectorItemsCollection : MapCollectionBase<VectorItem>
    {
        #region Creator

        internal override VectorItem CreateItem()
        {
            // The collection never builds items itself, because a call here throws
            // NotSupportedException. Items must be constructed as a concrete VectorItem subclass
            // and then added.
            throw new NotSupportedException();
        }

        /// <summary>
        /// The owning layer, assigned by the VectorLayerBase constructor. While it is null,
        /// insertion and removal leave item styles untouched.
        /// </summary>
        private VectorLayerBase _layer;
        internal VectorLayerBase Layer
        {
            get { return this._layer; }
            set { this._layer = value; }
        }
        #endregion Creator

        #region Overriden
        /// Internal method, not for user code.
        internal override void OnInserting(int index, VectorItem value)
        {
            // Styles are linked before the base insertion logic runs.
            this.AttachLayerStyles(value);

            base.OnInserting(index, value);
        }
        /// Internal method, not for user code.
        internal override void OnRemoving(int index, VectorItem value)
        {
            // Unlinking happens before the base removal, while the item is still in the
            // collection.
            this.DetachLayerStyles(value);

            base.OnRemoving(index, value);
        }
        /// Internal method, not for user code.
        internal override void OnClearing()
        {
            // Each item is unlinked before the base clears the list, because afterwards the items
            // could no longer be enumerated here.
            foreach (VectorItem item in this)
            {
                this.DetachLayerStyles(item);
            }
            base.OnClearing();
        }
        #endregion Overriden

        #region Helper classes

        void AttachLayerStyles(VectorItem item)
        {
            // Parents are assigned only at insertion, and only when the style has none. An item
            // already given another parent keeps it, and a LabelStyle assigned after insertion is
            // not linked by this collection.
            if (this._layer != null)
            {
                if (item.Style.GetParentStyle() == null)
                {
                    item.Style.SetParentStyle(this._layer.Style);
                }

                if (item.Type == VectorType.Placemark)
                {
                    VectorPlacemark placemark = (VectorPlacemark)item;

                    // A placemark whose LabelStyle was set to null is skipped here.
                    if (placemark.LabelStyle != null && placemark.LabelStyle.GetParentStyle() == null)
                    {
                        placemark.LabelStyle.SetParentStyle(this._layer.LabelStyle);
                    }
                }
            }
        }

        void DetachLayerStyles(VectorItem item)
        {
            if (this._layer != null)
            {
                // Only a parent that is this layer's style is removed, so a parent set by other
                // code survives removal from the collection.
                if (item.Style.GetParentStyle() == this._layer.Style)
                {
                    item.Style.SetParentStyle(null);
                }

                if (item.Type == VectorType.Placemark)
                {
                    VectorPlacemark placemark = (VectorPlacemark)item;

                    if (placemark.LabelStyle != null && placemark.LabelStyle.GetParentStyle() == this._layer.LabelStyle)
                    {
                        placemark.LabelStyle.SetParentStyle(null);
                    }
                }
            }
        }
        #endregion Helper            
    }
}
