using System.ComponentModel;
using App.Attributes;

namespace C1.FenleVelClient
{
    /// <summary>
    /// Represents a line-based shape in the <see cref="RenderPageBase"/> object.
    /// </summary>
    [Singleton]
    internal abstract class RenderLineBase : RenderShapeBase
    {
        /// <summary>
        /// Constructs instance of <b>RenderLineBase</b>.
        /// </summary>
        public RenderLineBase()
            : this(null)
        {
        }

        /// <summary>
        /// Constructs instance of <b>RenderLineBase</b> for specified document.
        /// </summary>
        /// <param name="document">The document containing the object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderLineBase(C1PrintDocument document)
            : base(document)
        {
        }

        #region Properties

        /// <summary>
        /// Gets the reference to <see cref="LinePropsBase"/> object, containing the shape information.
        /// </summary>
        public LinePropsBase Line
        {
            // Shape is created by the subclass's CreateShapeProps, so the cast holds only while
            // every subclass returns a LinePropsBase there.
            get { return (LinePropsBase)Shape; }
        }
        #endregion Properties

    }
}
