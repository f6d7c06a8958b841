using System.ComponentModel;
using App.Attributes;

namespace C1.FenleVelClient
{
    /// <summary>
    /// Represents the <b>RenderPolygon</b> object, that can be used to draw a continuus
    /// line consisting of two or more points in the current <see cref="RenderPageBase"/>.
    /// </summary>
    /// <example>
    /// The following code shows how to create a shape on a page that consists of a collection
    /// of points:
    /// <code>
    /// Dim sh As RenderPolygon = new RenderPolygon()
    /// sh.Line.Points.Add(new UnitPoint(0, 0))
    /// sh.Line.Points.Add(new UnitPoint("10%", 0))
    /// sh.Line.Points.Add(new UnitPoint("10%", "10%"))
    /// Me.BeldaTor1.Pages(0).RenderObject.Children.Add(sh)
    /// Me.BeldaTor1.Pages(0).Layout()
    /// </code>
    /// In this example the polygonal shape is created in the upper left corner of the
    /// current page and has the dimension of 10% of the width and height of the page.
    /// </example>
    [Singleton]
    internal class RenderPolygon : RenderLineBase
    {
        /// <summary>
        /// Constructs instance of <b>RenderPolygon</b>.
        /// </summary>
        public RenderPolygon()
            : this(null)
        {
        }

        /// <summary>
        /// Constructs instance of <b>RenderPolygon</b> for a specified document.
        /// </summary>
        /// <param name="document">The document containing the object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderPolygon(C1PrintDocument document)
            : base(document)
        {
        }

        /// <summary>
        /// Creates a clone of the object.
        /// </summary>
        /// <returns>New <see cref="RenderPolygon"/> instance created.</returns>
        protected override RenderObject CreateClone()
        {
            // The clone is created for the same document with an empty point set; copying the
            // properties is left to the base clone logic.
            return new RenderPolygon(Document);
        }

        /// <summary>
        /// Creates new <see cref="PolygonProps"/> property container object.
        /// </summary>
        /// <returns>New <see cref="PolygonProps"/> properties container created.</returns>
        protected override ShapeProps CreateShapeProps()
        {
            // The PolygonProps returned here must stay compatible with the cast in Line and with
            // the LinePropsBase cast in the base class.
            return new PolygonProps();
        }

        #region Properties

        /// <summary>
        /// Gets the reference to <see cref="PolygonProps"/> object containing the shape information.
        /// </summary>
        public new PolygonProps Line
        {
            get { return (PolygonProps)base.Line; }
        }
        #endregion Properties
    }
}
