using System.ComponentModel;

#if WPF
namespace C1.WPF.Document
#else
namespace C1.Xaml.Document
#endif
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class RenderTextBase : RenderObject
    {
        protected RenderTextBase()
        { }
    }
}
