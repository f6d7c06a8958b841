namespace C1.Web.Wijmo.Extenders.DorviRo
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Web.UI;
    using System.Web.UI.Design;
    using C1.Web.Wijmo.Extenders.Localization;

    /// <summary>
    /// Represents the base of annotation data object of chart.
    /// </summary>
    public abstract class AnnotationBase : Settings, IJsonEmptiable
    {
        #region Regular Properties

        /// <summary>
        /// Gets the type of annotation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [WidgetOption]
        [DefaultValue("")]
        public abstract string Type { get; }

        #endregion

        #region Public Regular Properties

        /// <summary>
        /// Gets or sets the attachment of annotation.
        /// </summary>
        [DefaultValue(AnnotationAttachment.Absolute)]
        [WidgetOption]
        [C1Description("DorviRo.ChartAnnotation.Attachment")]
        [NotifyParentProperty(true)]
        [C1Category("Category.Appearance")]
        public AnnotationAttachment Attachment
        {
            get;
            set;
        }

        /// <summary>
        ///Gets or sets a value indicates should the annotation be visible or not.
        ///</summary>
        [DefaultValue(true)]
        [WidgetOption]
        [C1Description("DorviRo.ChartAnnotation.IsVisible")]
        [NotifyParentProperty(true)]
        [C1Category("Category.Behavior")]
        public bool IsVisible
        {
            get;
            set;
        }

        /// <summary>
        ///Gets or sets the offset of the annotation.
        ///</summary>
        [WidgetOption]
        [C1Description("DorviRo.ChartAnnotation.Offset")]
        [NotifyParentProperty(true)]
        [C1Category("Category.Appearance")]
        public Point Offset
        {
            get;
            set;
        }

        /// <summary>
        ///Gets or sets a point location of the annotation.
        ///</summary>
        [WidgetOption]
        [C1Description("DorviRo.ChartAnnotation.Point")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Category("Category.Data")]
        public DataPoint Point
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets index of the series where annotation is placed.
        /// </summary>
        [DefaultValue(0)]
        [WidgetOption]
        [C1Description("DorviRo.ChartAnnotation.PointIndex")]
        [NotifyParentProperty(true)]
        [C1Category("Category.Behavior")]
        public int PointIndex
        {
            get;
            set;
        }

        /// <summary>
        ///Gets or sets the position of the annotation.
        ///</summary>
        [DefaultValue(AnnotationPosition.Center)]
        [WidgetOption]
        [C1Description("DorviRo.ChartAnnotation.Position")]
        [NotifyParentProperty(true)]
        [C1Category("Category.Appearance")]
        public AnnotationPosition Position
        {
            get;
            set;
        }

        ///<summary>
        ///Gets or sets the index of the series where annotation is placed.
        ///</summary>
        [DefaultValue(0)]
        [WidgetOption]
        [C1Description("DorviRo.ChartAnnotation.SeriesIndex")]
        [NotifyParentProperty(true)]
        [C1Category("Category.Behavior")]
        public int SeriesIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the style setting of the annotation.
        /// </summary>
        [WidgetOption]
        [WidgetOptionName("style")]
        [C1Description("DorviRo.ChartAnnotation.AnnotationStyle")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
        [C1Category("Category.Style")]
        public virtual ChartStyle AnnotationStyle
        {
            get;
            set;
        }
        
        ///<summary>
        ///Gets or sets the tooltip of the annotation.
        ///</summary>
        [DefaultValue("")]
        [WidgetOption]
        [C1Description("DorviRo.ChartAnnotation.Tooltip")]
        [NotifyParentProperty(true)]
        [C1Category("Category.Data")]
        public string Tooltip
        {
            get;
            set;
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the AnnotationBase class.
        /// </summary>
        public AnnotationBase()
            : base()
        {
            // These assignments must match the DefaultValue attributes and the checks in
            // ShouldSerialize; if one drifts, a fresh annotation counts as changed and is sent to
            // the widget.
            this.Attachment = AnnotationAttachment.Absolute;
            this.Position = AnnotationPosition.Center;
            this.Offset = System.Drawing.Point.Empty;
            // AnnotationStyle and Point are created here because ShouldSerialize dereferences both
            // without a null check; setting either to null later makes it throw.
            this.AnnotationStyle = new ChartStyle();
            this.Point = new DataPoint();
            this.IsVisible = true;
        }

        #endregion

        #region Private Methods and Functions

        #endregion

        #region protected and internal methods and Functions

        /// <summary>
        /// The JSON writer treats an annotation as empty exactly when ShouldSerialize returns
        /// false, so both must follow the same rules.
        /// </summary>
        bool IJsonEmptiable.IsEmpty
        {
            get { return !ShouldSerialize(); }
        }

        /// <summary>
        /// Returns a value that indicates whether serialization processes should serialize the object's state.
        /// </summary>
        /// <returns>
        /// true if serialization processes should serialize; otherwise, false.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal virtual bool ShouldSerialize()
        {
            // Each check compares one property with the value set in the constructor and stops at
            // the first difference; the order only affects how soon it returns.
            if (this.Attachment != AnnotationAttachment.Absolute)
            {
                return true;
            }

            // IsVisible defaults to true, so only a hidden annotation counts as a change.
            if (!this.IsVisible)
            {
                return true;
            }
            if (!this.Offset.Equals(System.Drawing.Point.Empty))
            {
                return true;
            }

            // Point counts as changed once either of its coordinates is non-null.
            if (!((IJsonEmptiable)this.Point).IsEmpty)
            {
                return true;
            }
            if (this.Position != AnnotationPosition.Center)
            {
                return true;
            }

            if (this.PointIndex != 0)
            {
                return true;
            }

            if (this.SeriesIndex != 0)
            {
                return true;
            }
            // A null and an empty tooltip are both treated as unset.
            if (!string.IsNullOrEmpty(this.Tooltip))
            {
                return true;
            }

            if (this.AnnotationStyle.ShouldSerialize())
            {
                return true;
            }
            // Every annotation shown here returns a non-empty Type, so for them this check always
            // makes the method return true; derived classes' own checks only decide the result
            // earlier.
            if (!string.IsNullOrEmpty(this.Type)) 
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
