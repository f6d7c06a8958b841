using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// The fragment retrieved from a render section (<see cref="RenderSection"/>).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class RenderSectionFragment : RenderContainerFragment
    {
        /// <summary>
        /// Creates a new instance of <see cref="RenderSectionFragment"/>.
        /// </summary>
        /// <param name="renderObject">The <see cref="RenderObject"/> that produced this fragment.</param>
        public RenderSectionFragment(RenderSection renderObject) : base(renderObject)
        {
        }

        /// <summary>
        /// Creates a new instance of the same class.
        /// </summary>
        /// <returns>The new instance of <see cref="RenderSectionFragment"/>.</returns>
        public override RenderFragment CreateSame()
        {
            // The copy shares the same render section; its children are copied later by
            // AssignFrom.
            return new RenderSectionFragment(RenderObject);
        }

        /// <summary>
        /// Gets the <see cref="RenderSection"/> that produced this fragment.
        /// </summary>
        public new RenderSection RenderObject
        {
            get { return (RenderSection) base.RenderObject; }
        }
    }
}
