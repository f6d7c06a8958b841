using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="Image"/> type.
	/// </summary>
	public class ImageBuilder : ShapeBuilder<Image, ImageBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public ImageBuilder(Image obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="Image.Height"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ImageBuilder Height(float value)
		{
			// Height and width are separate, unchecked values.
			Object.Height = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="Image.Width"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ImageBuilder Width(float value)
		{
			Object.Width = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="Image.Href"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ImageBuilder Href(string value)
		{
			// The reference is stored as a plain string and not checked here.
			Object.Href = value;
			return this;
		}
	}
}
