using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.Map.Rendering;

namespace C1.Win.Map
{
  /// <summary>
  /// Base class for visual element of a MapViewport. Element of a C1Map.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public abstract class MapVisualItem : NotifyObject
  {
    #region Fields & Constructor
    private Padding _padding;
    private Padding _margin;
    private readonly Style _style = new Style();

    /// <summary>
    /// Initializes a new instance of the <see cref="MapVisualItem"/> class.
    /// </summary>
    protected MapVisualItem()
    {
      // Style edits are reported as changes of this item.
      _style.SetNotify(this);
    }
    #endregion

    #region Public

    /// <summary>
    /// Gets the style for this element.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MapVisualItem.Style", "Gets the style for this element.")]
    [NotifyParentProperty(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public Style Style
    {
      get { return _style; }
    }
    
    private bool ShouldSerializeStyle()
    {
      return _style.ShouldSerialize();
    }
    private void ResetStyle()
    {
      _style.Reset();
      NotifyChanges();
    }

    /// <summary>
    /// Gets or sets the padding space for this element.
    /// </summary>
    [C1Category("Layout")]
    [C1Description("MapVisualItem.Padding", "Gets or sets the padding space for this element.")]
    [NotifyParentProperty(true)]
    public Padding Padding
    {
      get { return _padding; }
      set
      {
        if (_padding == value) return;
        _padding = value;
        NotifyChanges();
      }
    }

    private bool ShouldSerializePadding()
    {
      // Empty padding is the default and is not serialized.
      return _padding != Padding.Empty;
    }
    private void ResetPadding()
    {
      this.Padding = Padding.Empty;
    }

    /// <summary>
    /// Gets or sets the margin space for this element.
    /// </summary>
    [C1Category("Layout")]
    [C1Description("MapVisualItem.Margin", "Gets or sets the margin space for this element.")]
    [NotifyParentProperty(true)]
    public Padding Margin
    {
      get { return _margin; }
      set
      {
        if (_margin == value) return;
        _margin = value;
        NotifyChanges();
      }
    }

    private bool ShouldSerializeMargin()
    {
      return _margin != Padding.Empty;
    }
    private void ResetMargin()
    {
      this.Margin = Padding.Empty;
    }
    #endregion

    internal virtual bool ShouldSerialize()
    {
      // An item is saved when any of margin, padding or style differs from its default.
      return
        ShouldSerializeMargin() ||
        ShouldSerializePadding() ||
        ShouldSerializeStyle();        
    }

    internal virtual void Reset()
    {
      // The margin and padding resets go through the setters, so they notify only when a value
      // actually changes.
      ResetMargin();
      ResetPadding();
      ResetStyle();
    }
  }
}
