using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// The fragment retrieved from a render area (<see cref="RenderArea"/>).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class RenderAreaFragment : RenderContainerFragment
    {
        /// <summary>
        /// Creates a new instance of <see cref="RenderAreaFragment"/>.
        /// </summary>
        /// <param name="renderObject">The <see cref="RenderObject"/> that produced this fragment.</param>
        public RenderAreaFragment(RenderArea renderObject) : base(renderObject)
        {
        }

        /// <summary>
        /// Creates a new instance of the same class.
        /// </summary>
        /// <returns>The new instance of <see cref="RenderAreaFragment"/>.</returns>
        public override RenderFragment CreateSame()
        {
            // The copy shares the same render area; content and children are filled in by
            // AssignFrom.
            return new RenderAreaFragment(RenderObject);
        }

        /// <summary>
        /// Gets the <see cref="RenderArea"/> that produced this fragment.
        /// </summary>
        public new RenderArea RenderObject
        {
            get { return (RenderArea)base.RenderObject; }
        }
    }
}
