using System.ComponentModel;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>Internal interface for rendering.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IRenderer
    {
        /// <summary>Render.</summary>
        void Render(Core.IRenderEngine engine, double width, double height);
    }
}
