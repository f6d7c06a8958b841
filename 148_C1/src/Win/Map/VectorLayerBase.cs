using System.ComponentModel;
using C1.FlexMap;

namespace C1.Win.Map
{
    /// <summary>
    /// Serves as a base class for the VectorLayer and VirtualLayer classes.
    /// </summary>
    public abstract class VectorLayerBase : MapLayer
    {
        /// <summary>
        /// Defaults are consts so they can feed both the DefaultValue attributes and the
        /// ShouldSerialize and Reset checks; a change here must keep all three in step.
        /// </summary>
        private const LabelVisibility DefLabelVisibility = LabelVisibility.Hidden;
        private const double DefOpacity = 1d;
        private const bool DefTrack = true;

        /// <summary>
        /// While true, NotifyChanges is swallowed; this is a flag, not a counter, so nested
        /// BeginUpdate calls end at the first EndUpdate.
        /// </summary>
        private bool _updating;

        /// <summary>
        /// Starts at Hidden, the same value as DefLabelVisibility, so a new layer serializes
        /// nothing for this property.
        /// </summary>
        private LabelVisibility _labelVisibility = LabelVisibility.Hidden;
        private double _opacity = DefOpacity;
        private bool _track = DefTrack;
        private readonly Style _style = new C1.Win.Map.Style();
        private readonly Style _labelStyle = new C1.Win.Map.Style();
        private readonly VectorItemsCollection _items = new VectorItemsCollection();

        /// <summary>
        /// Creates an instance of the <see cref="VectorLayerBase"/> class.
        /// </summary>
        protected VectorLayerBase()
        {
            // Both styles and the item collection report to this layer, so edits to any of them
            // reach NotifyChanges and honor the update flag.
            _style.SetNotify(this);
            _labelStyle.SetNotify(this);
            // Layer must be set before any item is inserted, since the collection uses it to
            // parent item styles to the layer styles.
            _items.Layer = this;
            _items.SetNotify(this);
        }

        internal VectorItemsCollection InternalItems
        {
            get { return _items; }
        }

        /// <summary>
        /// Gets or sets the opacity of the layer, from 1 (opaque; default) to 0 (transparent).
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("VectorLayerBase.Opacity", "Gets or sets the opacity of the layer, from 1 (opaque; default) to 0 (transparent)."),
        NotifyParentProperty(true), DefaultValue(DefOpacity)
        ]
        public double Opacity
        {
            get { return _opacity; }
            set
            {
                // Setting the same value is a no-op, so repeated assignments raise no change
                // notification.
                if (_opacity == value) return;
                _opacity = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets a value indicates whether should be used to auto center and zoom.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("VectorLayerBase.Track", "Gets or sets a value indicates whether should be used to auto center and zoom."),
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
        /// Gets or sets the visibility of the placemark labels.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("VectorLayerBase.LabelVisibility", "Gets or sets the visibility of the placemark labels."),
        NotifyParentProperty(true), DefaultValue(DefLabelVisibility)
        ]
        public LabelVisibility LabelVisibility
        {
            get { return _labelVisibility; }
            set
            {
                if (_labelVisibility == value) return;
                _labelVisibility = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets the default style for this vector layer items.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("VectorLayerBase.Style", "Gets the default style for this vector layer items."),
        NotifyParentProperty(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public Style Style
        {
            get { return _style; }
        }

        /// <summary>
        /// Found by name by the designer serializer; Style is read-only, so only its content is
        /// written, and only when it differs from default.
        /// </summary>
        private bool ShouldSerializeStyle()
        {
            return _style.ShouldSerialize();
        }

        /// <summary>
        /// Found by name by the designer; resets the style in place because the property has no
        /// setter.
        /// </summary>
        private void ResetStyle()
        {
            _style.Reset();
            NotifyChanges();
        }

        /// <summary>
        /// Gets the default style for labels in this vector layer items.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("VectorLayerBase.LabelStyle", "Gets the default style for labels in this vector layer items."),
        NotifyParentProperty(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public Style LabelStyle
        {
            get { return _labelStyle; }
        }

        private bool ShouldSerializeLabelStyle()
        {
            return _labelStyle.ShouldSerialize();
        }

        private void ResetLabelStyle()
        {
            _labelStyle.Reset();
            NotifyChanges();
        }

        /// <summary>
        /// Begins the update of this item to improve performance.
        /// </summary>
        /// <remarks>
        /// After calling this method, make sure <see cref="EndUpdate"/> is called.
        /// </remarks>
        public void BeginUpdate()
        {
            // Suppresses change notifications until EndUpdate; every change made meanwhile is
            // reported as one notification.
            _updating = true;
        }

        /// <summary>
        /// Ends the update.
        /// </summary>
        /// <remarks>
        /// Notice the layer is updated.
        /// </remarks>
        public void EndUpdate()
        {
            // Clears the flag first so the notification below is not swallowed; it fires even if
            // nothing changed.
            _updating = false;
            NotifyChanges();
        }

        /// <summary>
        /// Notifies the parent layer in case of any changes.
        /// </summary>
        protected override void NotifyChanges()
        {
            // While updating, parents are not told of changes; EndUpdate sends the single catch-up
            // notification.
            if (_updating) return;
            base.NotifyChanges();
        }

        internal override bool ShouldSerialize()
        {
            // True when any layer setting differs from its default, so the layer is written only
            // if something was changed.
            return base.ShouldSerialize()
                   || _track != DefTrack
                   || _labelVisibility != DefLabelVisibility
                   || _opacity != DefOpacity
                   ||
                   ShouldSerializeStyle() || ShouldSerializeLabelStyle();
        }

        /// <summary>
        /// Fields are set directly to avoid one notification each; ResetStyle and ResetLabelStyle
        /// still notify.
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            _track = DefTrack;
            _labelVisibility = DefLabelVisibility;
            _opacity = DefOpacity;
            ResetStyle();
            ResetLabelStyle();
        }
    }
}
