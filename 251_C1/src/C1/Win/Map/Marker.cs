/*
 * Describes how a map marker is drawn: its caption, its shape, an optional custom shape, the
 * position and rotation of its label, and its size. The class can be expanded in a property grid.
 * Each setter notifies only on a real change. The CustomShape setter also moves its notifier
 * registration from the old shape to the new one, but it notifies only while Shape is Custom.
 * HasNonDefaultValues and ResetToDefaults cover every property, so they can drive serialization
 * and reset.
 */
namespace C1.Win.Map
{
	using System.ComponentModel;
	using System.Drawing;
	using C1.Win.Map.Localization;
	using FlexMap = C1.FlexMap;
    using Design = C1.Win.Map.Design;

	/// <summary>
	/// Defines the settings of a map marker.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Marker : NotifyObject, IVisualElement
	{
		#region Constants  

		/// <summary>
		/// SizeF cannot be a const, so the default is static readonly. For the same reason, Size
		/// has ShouldSerializeSize and ResetSize instead of a DefaultValue attribute.
		/// </summary>
		private readonly static SizeF DefaultSize = new SizeF(10, 10);
		private const FlexMap.MarkerShape DefaultMarkerShape = FlexMap.MarkerShape.None;
		private const FlexMap.LabelPosition DefaultLabelPosition = FlexMap.LabelPosition.Center;

		#endregion Constants  

		#region Fields 

		private string _caption = string.Empty;
		private FlexMap.MarkerShape _markerShape = DefaultMarkerShape;
		private FlexMap.LabelPosition _labelPosition = DefaultLabelPosition;
		/// <summary>
		/// A zero angle is the default, matching DefaultValue(0f) and the checks in
		/// HasNonDefaultValues and ResetToDefaults.
		/// </summary>
		private float _labelAngle = 0;
		private SizeF _size = DefaultSize;
		/// <summary>
		/// Null means no custom shape has been assigned.
		/// </summary>
		private CustomShape _customShape;

		#endregion Fields  

		#region Ctor  

		/// <summary>
		/// Initializes a new instance of a <see cref="Marker"/> class.
		/// </summary>
		public Marker()
        {
        }

        #endregion Ctor  

        #region Properties 

        /// <summary>
        /// Gets or sets a caption of the marker.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Marker.Caption", "Gets or sets the caption of this marker.")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                // Strings are compared by value, so null and an empty string are different values
                // here. HasNonDefaultValues, however, treats both as default.
                if (_caption == value)
                    return;
                _caption = value;
                NotifyChanges();
            }
        }		

		/// <summary>
		/// Gets or sets the shape to used in the <see cref="Marker"/>.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Marker.Shape", "Gets or sets the shape of this marker.")]
		[NotifyParentProperty(true)]
		[DefaultValue(DefaultMarkerShape)]
		public FlexMap.MarkerShape Shape
		{
			get
			{
				return _markerShape;
			}
			set
			{
				if (_markerShape == value)
					return;
				_markerShape = value;
				NotifyChanges();
			}
		}

        /// <summary>
        /// Gets or sets a custom shape for the marker.
        /// </summary>
        /// <remarks>
        /// The custom shape takes place only if <see cref="Marker.Shape"/> is set to <see cref="C1.FlexMap.MarkerShape.Custom"/>
        /// </remarks>
        [C1Category("Appearance")]
		[C1Description("Marker.CustomShape", "Gets or sets the custom shape if Shape property is Custom.")]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(Design.CustomShapeConverter))]
		public CustomShape CustomShape
        {
			get
			{
				return _customShape;
			}
			set
			{
				if (_customShape == value)
					return;
                // The old shape is detached so its later edits stop notifying this marker. A
                // non-null new shape is then attached.
                if (_customShape != null)
                {
                    _customShape.SetNotifier(null);
                }
                _customShape = value;
                if (_customShape != null)
                {
                    _customShape.SetNotifier(this);
                }
                // A custom shape only takes effect when Shape is Custom, so swapping it under any
                // other shape sends no notification. Switching Shape to Custom later notifies
                // through the Shape setter.
                if (_markerShape == FlexMap.MarkerShape.Custom)
                {
                    NotifyChanges();
                }
            }
        }

        private bool ShouldSerializeCustomShape()
        {
            // Any assigned custom shape is serialized, and null is not.
            return _customShape != null;
        }

        private void ResetCustomShape()
        {
            CustomShape = null;
        }

        /// <summary>
        /// Gets or sets the relative caption position of the <see cref="Marker"/>.
        /// </summary>
        [C1Category("Layout")]
		[C1Description("Marker.LabelPosition", "Gets or sets the label position relatively to the marker.")]
		[NotifyParentProperty(true)]
		[DefaultValue(DefaultLabelPosition)]
		public FlexMap.LabelPosition LabelPosition
		{
			get
			{
				return _labelPosition;
			}
			set
			{
				if (_labelPosition == value)
					return;
				_labelPosition = value;
				NotifyChanges();
			}
		}

        /// <summary>
        /// Gets or sets the rotation angle for the <see cref="Marker"/> caption.
        /// </summary>
        [C1Category("Layout")]
		[C1Description("Marker.LabelAngle", "Gets or sets the label rotation angle.")]
		[NotifyParentProperty(true)]
		[DefaultValue(0f)]
		public float LabelAngle
		{
			get
			{
				return _labelAngle;
			}
			set
			{
				if (_labelAngle == value)
					return;
				_labelAngle = value;
				NotifyChanges();
			}
		}

        /// <summary>
        /// Gets or sets a size of the <see cref="Marker"/>.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("Marker.Size", "Gets or sets the size of the marker shape.")]
        [NotifyParentProperty(true)]
        public SizeF Size
        {
            get
            {
                return _size;
            }
            set
            {
                if (_size == value)
                    return;
                _size = value;
                NotifyChanges();
            }
        }

        private bool ShouldSerializeSize()
        {
            // SizeF equality is exact per component. For example, 10 by 10.5 differs from the 10
            // by 10 default and is serialized.
            return _size != DefaultSize;
        }

        private void ResetSize()
        {
            Size = DefaultSize;
        }

        #endregion Properties         

        #region Methods 

        internal virtual bool HasNonDefaultValues()
        {
            // Reports true if any one property differs from its default. An empty or null caption
            // counts as default.
            return _markerShape != DefaultMarkerShape || _labelPosition != DefaultLabelPosition || _labelAngle != 0 || !string.IsNullOrEmpty(_caption) || ShouldSerializeSize() || ShouldSerializeCustomShape();
        }

        internal virtual void ResetToDefaults()
        {
            // These four fields are written directly without notifying. Because Shape is already
            // back to None when ResetCustomShape runs, clearing the custom shape raises no
            // notification either. Only ResetSize can notify, and only when the size differed from
            // the default.
            _markerShape = DefaultMarkerShape;
            _labelPosition = DefaultLabelPosition;
            _labelAngle = 0;
            _caption = string.Empty;
            ResetSize();
            ResetCustomShape();
        }

		#endregion Methods 
	}
}
