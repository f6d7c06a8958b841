using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.Map.Design;
using C1.Win.Map.Localization;
using C1.FlexMap;

namespace C1.Win.Map
{
    /// <summary>
    /// Represents an base implementation of MapLayer used to display vector graphics.
    /// </summary>
    public abstract class VectorLayerBase : MapLayer
    {
        #region Fields

        private const LabelVisibility LABELVISIBILITY = LabelVisibility.Hidden;
        private const double OPACITY = 1;
        private const bool TRACK = true; 

        private bool _suspendChanges;
        private LabelVisibility _labelVisibility = LABELVISIBILITY;
        private double _opacity = OPACITY;
        private bool _track = TRACK;
        private readonly Style _style = new Style(); 
        private readonly Style _labelStyle = new Style(); 

        #endregion Fields

        private readonly VectorItemsCollection _items;

        #region Ctor

        /// <summary>
        /// Creates instance of the VectorLayerBase class.
        /// </summary>
        protected VectorLayerBase()
        {
            // Both styles report edits to this layer, so changes to a shared style raise the
            // layer's NotifyChanges.
            _style.SetNotifier(this);
            _labelStyle.SetNotifier(this);

            // Layer must be set before any item is added. Without it, items would not inherit the
            // layer's Style and LabelStyle as parent styles.
            this._items = new VectorItemsCollection
                             {
                                Layer = this
                             };
            this._items.SetNotifyTarget(this);
        }
        #endregion

        #region Publics

        /// <summary>
        /// Gets the collection of vector items displayed in this layer.
        /// </summary>
        internal VectorItemsCollection ItemCollection
        {
            get { return this._items; }
        }

        /// <summary>
        /// Gets or sets the opacity of the layer, from 1 (opaque; default) to 0 (transparent).
        /// </summary>
        [
            C1Description("VectorLayerBase.Opacity", "Gets or sets the opacity of the layer, from 1 (opaque; default) to 0 (transparent)."),
            C1Category("Appearance"),
            DefaultValue(OPACITY),
            NotifyParentProperty(true)
        ]
        public double Opacity
        {
            get
            {
                return _opacity;
            }
            set
            {
                if (_opacity == value)
                {
                    return;
                }

                _opacity = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets a value indicates whether should be used to auto center and zoom.
        /// </summary>
        [
            C1Description("VectorLayerBase.Track", "Gets or sets a value indicates whether should be used to auto center and zoom."),
            C1Category("Behavior"),
            DefaultValue(TRACK),
            NotifyParentProperty(true)
        ]
        public bool Track
        {
            get
            {
                return _track;
            }
            set
            {
                if (_track == value)
                {
                    return;
                }

                _track = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the visibility of the placemark labels.
        /// </summary>
        [
            C1Description("VectorLayerBase.LabelVisibility", "Gets or sets the visibility of the placemark labels."),
            C1Category("Behavior"),
            DefaultValue(LABELVISIBILITY),
            NotifyParentProperty(true)
        ]
        public LabelVisibility LabelVisibility
        {
            get
            {
                return _labelVisibility;
            }
            set
            {
                if (_labelVisibility == value)
                {
                    return;
                }

                _labelVisibility = value;
                NotifyChanges();
            }
        }

        #endregion Publics

        #region Public props
        /// <summary>
        /// Gets the default style for this vector layer items.
        /// </summary>
        [
        C1Description("VectorLayerBase.Style", "Gets the default style for this vector layer items."),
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
            return this._style.HasLocalValues();
        }
        private void ResetStyle()
        {
            this._style.ClearValues();
            NotifyChanges();
        }

        /// <summary>
        /// Gets the default style for labels in this vector layer items.
        /// </summary>
        [
        C1Description("VectorLayerBase.LabelStyle", "Gets the default style for labels in this vector layer items."),
        C1Category("Appearance"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true)
        ]
        public Style LabelStyle
        {
            get { return this._labelStyle; }
        }
        private bool ShouldSerializeLabelStyle()
        {
            return this._labelStyle.HasLocalValues();
        }
        private void ResetLabelStyle()
        {
            this._labelStyle.ClearValues();
            NotifyChanges();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Indicates a series of updates are about ot start.
        /// </summary>
        public void BeginUpdate()
        {
            // This is a plain flag, not a counter. Nested BeginUpdate calls end at the first
            // EndUpdate.
            this._suspendChanges = true;
        }

        /// <summary>
        /// Indicates a series of updates are about to finish.
        /// </summary>
        public void EndUpdate()
        {
            this._suspendChanges = false;
            // Changes suppressed during the update are not queued. This single notification stands
            // in for all of them.
            this.NotifyChanges();
        }

        #endregion Public methods

        #region Internal methods

        ///<summary>Notifies that this object and its child objects have changed.</summary>
        protected override void NotifyChanges()
        {
            // While updating, every change notification, including those from styles and items, is
            // dropped here.
            if (this._suspendChanges)
            {
                return;
            }

            base.NotifyChanges();
        }

        /// <summary>
        /// Determines whether the object was changed.
        /// </summary>
        internal override bool IsModified()
        {
            // Each check mirrors a default, so a layer counts as modified as soon as any value
            // differs from its constructor state.
            return base.IsModified() ||
                !this._track ||
                this._labelVisibility != LabelVisibility.Hidden ||
                this._opacity != OPACITY ||
                ShouldSerializeStyle() ||
                ShouldSerializeLabelStyle();
        }

        /// <summary>
        /// Resets object values to their default.
        /// </summary>
        internal override void ResetToDefaults()
        {
            base.ResetToDefaults();

            this._track = TRACK;

            this._labelVisibility = LABELVISIBILITY;
            this._opacity = OPACITY;
            // ResetStyle and ResetLabelStyle notify, whereas the field assignments above do not.
            // Those calls carry the change notification.
            ResetStyle();
            ResetLabelStyle();
        }

        #endregion
    }

    /// <summary>
    /// Represents a vector layer.
    /// </summary>
    public class VectorLayer : VectorLayerBase
    {
        #region Public properties

        /// <summary>
        /// Gets the collection of vector items displayed in this layer.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("VectorLayer.Items", "Gets the collection of vector items displayed in this layer."),
        NotifyParentProperty(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Editor(typeof(VectorItemsCollectionEditor), typeof(UITypeEditor))
        ]
        public VectorItemsCollection Items
        {
            get { return this.ItemCollection; }
        }
        private bool ShouldSerializeItems()
        {
            // Items are persisted only when present, so an empty layer leaves no collection
            // content in the designer output.
            return this.ItemCollection != null && this.ItemCollection.Count > 0;
        }
        private void ResetItems()
        {
            // Clearing runs OnClearing, which detaches the layer styles from each item before
            // removal.
            this.ItemCollection.Clear();  

            NotifyChanges();
        }
        #endregion Public properties

        #region internal methods

        /// <summary>
        /// Determines whether the object was changed.
        /// </summary>
        internal override bool IsModified()
        {
            return base.IsModified()
                || this.ShouldSerializeItems();
        }

        /// <summary>
        /// Resets object values to their default.
        /// </summary>
        internal override void ResetToDefaults()
        {
            base.ResetToDefaults();

            ResetItems();
        }

        #endregion internal methods
    }
}
