#region ** imports

using System;
using Windows.UI;

#endregion

namespace C1.MisaVia
{
  /// <summary>
  /// A label for appointments, keyed either by an int index or by a Guid id.
  /// </summary>
  public class Label : BaseObject
  {
    #region ** constructors
    /// <summary>
    /// Initializes a new instance of the Label class with specified key value <see cref="Int32"/>.
    /// </summary>
    /// <param name="key">Primary key value int.</param>
    public Label(int key) : this()
    {
      SetIndex(key);
    }

    /// <summary>
    /// Initializes a new instance of the Label class with specified key value <see cref="Guid"/>.
    /// </summary>
    /// <param name="key">Primary key value <see cref="Guid"/>.</param>
    public Label(Guid key)
      : this()
    {
      SetId(key);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Label"/> class.
    /// </summary>
    public Label()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Label"/> class.
    /// </summary>
    /// <param name="text">Text caption.</param>
    public Label(string text)
      : base(text)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Label"/> class.
    /// </summary>
    /// <param name="text">Text caption.</param>
    /// <param name="menuCaption">Caption in the menu.</param>
    public Label(string text, string menuCaption)
      : base(text, menuCaption)
    {
    }

    /// <summary>
    /// The color is passed to BaseObject together with both captions.
    /// </summary>
    public Label(Color color, string text, string menuCaption)
      : base(color, text, menuCaption)
    {
    }

    /// <summary>
    /// Internal constructors set a fixed Guid id, so a label keeps its identity across saved data.
    /// </summary>
    internal Label(Guid id, Color color, string text, string menuCaption)
      : base(color, text, menuCaption)
    {
      SetId(id);
    }

    /// <summary>
    /// Uses text for both the caption and the menu caption.
    /// </summary>
    internal Label(Guid id, Color color, string text)
      : base(color, text, text)
    {
      SetId(id);
    }
    #endregion

  }
}
