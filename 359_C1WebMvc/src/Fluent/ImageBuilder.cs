using C1.Web.Mvc.Chart;
namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for Image.
  /// </summary>
  public class ImageBuilder
		: ShapeBuilder<Image,ImageBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the ImageBuilder class.
		/// </summary>
    /// <param name="obj">Underlying Image object.</param>
    public ImageBuilder(Image obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "Image.Height"/> and returns self instance.
    /// </summary>
    public ImageBuilder Height(float value)
    {
      // The size values are floats and are not validated here.
      Object.Height = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "Image.Width"/> and returns self instance.
    /// </summary>
    public ImageBuilder Width(float value)
    {
      Object.Width = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "Image.Href"/> and returns self instance.
    /// </summary>
    public ImageBuilder Href(string value)
    {
      // The image reference is stored as given, with no check on its format.
      Object.Href = value;
      return this;
    }
  }
}
