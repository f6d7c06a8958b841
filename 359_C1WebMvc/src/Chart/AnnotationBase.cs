using System;
using System.ComponentModel;
using System.Drawing;
using C1.JsonNet.Converters;
using C1.JsonNet;

namespace C1.Web.Mvc.Chart
{
	/// <summary>
	/// Represents a class that provides the common properties and methods of the annotations for the chart.
    /// </summary>
    /// <remarks>
    /// Annotations associated with a chart are located in different charting area. 
    /// Valid values for the Position of annotation are Top, Left, Bottom, Right, and Center. 
    /// </remarks>
    public abstract class AnnotationBase
    {
        SVGStyle _style;

        #region ** ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationBase"/> class.
        /// </summary>
        protected AnnotationBase()
        {
            Initialize();
        }
        #endregion ** ctor

        #region ** object model

        /// <summary>
        /// Gets the type of the annotation.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
        public virtual string Type
        {
            // The default Type is the runtime class name, for example "Circle". This value drives
            // the Position serialization rule below.
            get { return GetType().Name; }
        }

        SVGStyle _GetStyle()
        {
            return _style ?? (_style = new SVGStyle());
        }

        void _SetStyle(SVGStyle style)
        {
            _style = style;
        }

        bool _ShouldSerializeStyle()
        {
            // Calling Style creates an SVGStyle on first use, so this check never sees null.
            return !Style.IsDefault;
        }

        bool _ShouldSerializePosition()
        {
            // Text and Line set their default Position to Top in their constructors, and every
            // other annotation defaults to Center. Position is left out of serialization only when
            // it equals the default for that type.
            if (Type.Equals("Text") || Type.Equals("Line"))
            {
                return Position != AnnotationPosition.Top;
            }
            else
            {
                return Position != AnnotationPosition.Center;
            }
        }

        /// <summary>
        /// Runs before any subclass constructor body, so subclasses can override these values
        /// afterwards.
        /// </summary>
        void Initialize()
        {
            Attachment = AnnotationAttachment.Absolute;
            IsVisible = true;
            Position = AnnotationPosition.Center;
        }
        #endregion ** object model

		/// <summary>
		/// Gets or sets a value determining annotations current attachment. Annotations can be attached to relative or absolute position on chart.
		/// </summary>
		[DefaultValue(AnnotationAttachment.Absolute)]
		public AnnotationAttachment Attachment { get; set; }
		/// <summary>
		/// Gets or sets a value determining annotation visibility. If true annotation will be visible, otherwise annotation will be hidden.
		/// </summary>
		[DefaultValue(true)]
		public bool IsVisible { get; set; }
        /// <summary>
		/// Gets or sets the identifier of the element.
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Gets or sets the X and Y offset position of annotation.
		/// </summary>
		[JsonConverter(typeof(C1PointConverter))]
		public PointF Offset { get; set; }
        /// <summary>
        /// Gets or sets a value that is used when some annotation needs to be attached to specified data point. 
        /// Use PointIndex and SeriesIndex properties to attach annotation to specified point. 
        /// When Point property is not null, PointIndex and SeriesIndex are ignored.
        /// </summary>
        public DataPoint Point { get; set; }
        /// <summary>
        /// Gets or sets a value that is used when some annotation needs to be attached to specified data point. 
        /// Use PointIndex and SeriesIndex properties to attach annotation to specified point. 
        /// When Point property is not null, PointIndex and SeriesIndex are ignored.
        /// </summary>
        public int PointIndex { get; set; }
		/// <summary>
		/// Gets or sets a value determining the annotation position in the plot area.
		/// </summary>
		[DefaultValue(AnnotationPosition.Center)]
		public AnnotationPosition Position { get; set; }
		/// <summary>
		/// Called by the serializer by naming convention. It must stay public and keep this name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePosition()
        {
            return _ShouldSerializePosition();
        }
        /// <summary>
		/// Gets or sets the index of the series that contains the annotation's associated data point.
		/// </summary>
		public int SeriesIndex { get; set; }
		/// <summary>
		/// Gets or sets the SVG style attribute values for the annotation.
		/// </summary>
		public SVGStyle Style
        {
            // Created lazily, so reading Style never returns null unless null was assigned
            // explicitly.
            get { return _GetStyle(); }
            set { _SetStyle(value); }
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeStyle()
        {
            return _ShouldSerializeStyle();
        }
		/// <summary>
		/// Gets or sets the text to display in the tooltip when the user hovers the mouse cursor over the annotation.
		/// </summary>
		public string Tooltip { get; set; }
	}
}
