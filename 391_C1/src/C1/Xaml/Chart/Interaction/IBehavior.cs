using DorviRo;
using C1.Xaml.Chart;

namespace C1.Xaml.Chart.Interaction
{
    /// <summary>
    /// Defines an interface that must be implemented by all behaviors.
    /// </summary>
    public interface IBehavior
    {
        /// <summary>
        /// Gets or sets the <see cref="DorviRo.IChart"/> object.
        /// </summary>
        DorviRo.IChart Chart { get; set; }

        /// <summary>
        /// Called when the behavior is attached to the container.
        /// </summary>
        void OnAttach();

        /// <summary>
        /// Called when the behavior is detached to the container.
        /// </summary>
        void OnDetach();
    }
}
