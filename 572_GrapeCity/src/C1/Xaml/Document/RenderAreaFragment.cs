/*
 * A fragment that wraps a RenderArea. CreateSame returns a new fragment for the same render
 * object, and RenderObject is exposed again with the RenderArea type.
 */
using System.ComponentModel;
using RenderFragment = C1.Xaml.Document.RenderFragment;

namespace C1.Xaml.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderAreaFragment : RenderContainerFragment
    {
        public RenderAreaFragment(RenderArea renderObject) : base(renderObject) { }

        public override RenderFragment CreateSame()
        {
            return new RenderAreaFragment(this.RenderObject);
        }

        public new RenderArea RenderObject => (RenderArea)base.RenderObject;
    }
}
