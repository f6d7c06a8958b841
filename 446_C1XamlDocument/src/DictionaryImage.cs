/*
 * A named dictionary entry holding one C1Image, set through the constructor or the Image property.
 * CreateSame returns an empty instance with no name and no image.
 */
using System.ComponentModel;

namespace C1.Xaml.Document
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class DictionaryImage : DictionaryItem
  {
    public DictionaryImage()
    {
    }

    public DictionaryImage(string name)
      : base(name)
    {
    }

    public DictionaryImage(string name, C1Image image)
      : base(name)
    {
        _image = image;    
    }

    public override object CreateSame()
    {
      return new DictionaryImage();
    }

    /// <summary>
    /// Takes the source's image, null included. A source that is not a DictionaryImage leaves this
    /// entry unchanged. The name is not copied here.
    /// </summary>
    public override void AssignFrom(object source)
    {
      DictionaryImage image = source as DictionaryImage;
      if (image != null)
      {
          if (image._image == null)
                _image = null;
          else _image = image._image;
      }
    }

    private C1Image _image;

    public C1Image Image
    {
      get { return _image; }
      set { _image = value; }
    }
  }
}
