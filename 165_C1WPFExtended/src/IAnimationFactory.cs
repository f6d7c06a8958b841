using System.Windows;
using System.Windows.Media.Animation;

namespace C1.WPF.Extended
{
    /// <summary>
    /// Exposes methods for creating special animations for a specified element.
    /// </summary>
    public interface IAnimationFactory
    {
		/// <summary>
		/// Creates a common forward animation.
		/// The forward animation shows the <paramref name="target"/> the specified way during the animation.
		/// </summary>
		/// <param name="target">The target element of the animation.</param>
		/// <param name="animationType">The animation type.</param>
		/// <returns>An animation.</returns>
		Storyboard GetForwardAnimation(FrameworkElement target, AnimationType animationType);

		/// <summary>
		/// Creates a common backward animation.
		/// The backward animation shows the <paramref name="target"/> the specified way during the animation.
		/// </summary>
		/// <param name="target">The target element of the animation.</param>
		/// <param name="animationType">The animation type.</param>
		/// <returns>An animation.</returns>
		Storyboard GetBackwardAnimation(FrameworkElement target, AnimationType animationType);
	}
}
