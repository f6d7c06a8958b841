using C1.Xaml.Document.Serialization;
using Windows.Storage.Streams;
using Windows.Foundation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.Graphics.Imaging;
using C1.Xaml.Document.Util;

namespace C1.Xaml.Document
{
	/// <summary>
	/// Represents an object that describes how an area is painted.
	/// </summary>
	/// <remarks>
	/// <para><see cref="C1Brush"/> is an abstract class. At run time, 
	/// use one of three derived classes (<see cref="C1SolidBrush"/>, 
	/// <see cref="C1LinearBrush"/>, or <see cref="C1RadialBrush"/>) to create
	/// a brush object.</para>
	/// </remarks>
	public abstract class C1Brush : VisualPrimitive, IC1Background
	{
		/// <summary>
		/// Must return a hash code computed from the brush properties.
		/// </summary>
		internal abstract int GetHashCodeInt();

		/// <summary>
		/// Must return whether the brush can be treated as simple
		/// in rendering.
		/// </summary>
		internal abstract bool IsSimple { get; }

		/// <summary>
		/// Gets whether brush if visible in given bounds. Used for optimizing rendering speed:
		/// white brush can always be considered invisible on white background.
		/// </summary>
		/// <param name="bounds">Brush bounds</param>
		/// <returns>True if brush is visible within given bounds, false otherwise</returns>
		public virtual bool IsVisible(Rect bounds)
		{
			// The base brush is visible wherever the bounds are non-empty. Subclasses can narrow
			// this, for example to skip a white brush on a white background.
			return !bounds.IsEmpty;
		}

		#region IBackground members
		Windows.UI.Color IC1Background.GetColor()
		{
			// A brush background reports no single color. Callers are expected to use GetBrush
			// instead.
			return C1Colors.Transparent;
		}

		C1Brush IC1Background.GetBrush()
		{
			return this;
		}

		C1Image IC1Background.GetImage()
		{
			return null;
		}

		IImageAlign IC1Background.GetImageAlign()
		{
			return ImageAlign.Default;
		}

		#endregion
	}
}
