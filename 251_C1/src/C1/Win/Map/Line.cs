using System.ComponentModel;
using C1.Win.Map.Localization;

namespace C1.Win.Map
{
    /// <summary>
    /// Represents line for style element.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Line : StyleObject
    {
        #region fields
        /// <summary>
        /// Specifies the default value of <see cref="Style"/>.
        /// </summary>
        const DashStyle DefaultStyle = DashStyle.Solid;

        /// <summary>
        /// Specifies the default value of <see cref="Width"/>.
        /// </summary>
        const float DefaultWidth = 0.0f;

        /// <summary>
        /// Line.Color is not marked DefaultValue, so Black exists only through the root line.
        /// </summary>
        static readonly System.Drawing.Color DefaultColor = System.Drawing.Color.Black;

        /// <summary>
        /// This is the root base for every line; a null base in the constructors is replaced by it,
        /// so Style, Width and Color always resolve.
        /// </summary>
        static readonly Line EmptyLine;
        #endregion fields

        #region ctors
        static Line()
        {
            // These keys are the ones the property getters and Border's aggregate methods use;
            // renaming one here means renaming it everywhere.
            EmptyLine = new Line(null, null);
            EmptyLine.SetValue("LineStyle", DashStyle.Solid);
            EmptyLine.SetValue("LineColor", DefaultColor);
            EmptyLine.SetValue("LineWidth", DefaultWidth);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Line"/> class.
        /// </summary>
        /// <param name="parentLine">Specifies parent line.</param>
        public Line(Line parentLine) : this(EmptyLine, parentLine)
        {
        }

        internal Line(Line baseLine, Line parentLine) : base(baseLine ?? EmptyLine, parentLine)
        {
        }
        #endregion ctors

        #region properties
        /// <summary>
        /// Gets or sets the style of the dashed line.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Line.Style", "Gets or sets the style of the dashed line.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DashStyle.Solid)]
        public DashStyle Style
        {
            // The property is named Style, but the stored key is "LineStyle".
            get { return (DashStyle)GetValue("LineStyle"); }
            set { SetValue("LineStyle", value); }
        }

        /// <summary>
        /// Defines if the <see cref="Style"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="Style"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeStyle()
        {
            return HasValue("LineStyle");
        }

        /// <summary>
        /// Resets the <see cref="Style"/> property to the default value.
        /// </summary>
        public void ResetStyle()
        {
            RemoveValue("LineStyle");
        }


        /// <summary>
        /// Gets or sets the width of the line.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Line.Width", "Gets or sets the width of the line.")]
        [NotifyParentProperty(true)]
        [DefaultValue(0.0f)]
        public float Width
        {
            // The cast to float requires the stored value to be a float; the root stores a float
            // through DefaultWidth.
            get { return (float)GetValue("LineWidth"); }
            set { SetValue("LineWidth", value); }
        }

        /// <summary>
        /// Defines if the <see cref="Width"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="Width"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeWidth()
        {
            return HasValue("LineWidth");
        }

        /// <summary>
        /// Resets the <see cref="Width"/> property to the default value.
        /// </summary>
        public void ResetWidth()
        {
            RemoveValue("LineWidth");
        }


        /// <summary>
        /// Gets or sets the color of the line.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Line.Color", "Gets or sets the color of the line.")]
        [NotifyParentProperty(true)]
        public System.Drawing.Color Color
        {
            get { return (System.Drawing.Color)GetValue("LineColor"); }
            set { SetValue("LineColor", value); }
        }

        /// <summary>
        /// Defines if the <see cref="Color"/> property should be serialized.
        /// </summary>
        /// <returns>Returns true if the <see cref="Color"/> property should be serialized, otherwise returns false.</returns>
        public bool ShouldSerializeColor()
        {
            return HasValue("LineColor");
        }

        /// <summary>
        /// Resets the <see cref="Color"/> property to the default value.
        /// </summary>
        public void ResetColor()
        {
            RemoveValue("LineColor");
        }
        #endregion properties
    }
}
