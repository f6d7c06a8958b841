using System.ComponentModel;

namespace C1.Framework
{
  /// <summary>
  /// Provides persistable information about Style. Should be same class to render target.
  /// </summary>
  public class DynamicStyle
  {
    #region Fields
    private Style _style;
    private TextDecoration _textDecoration;
    /// <summary>
    /// Until set, this holds the default Color.Empty, and every brush and the back image are null.
    /// </summary>
    private System.Drawing.Color _foreColor;
    private IBrushProvider _backBrushProvider;
    private System.Drawing.Brush _borderBrush;
    private System.Drawing.Brush _borderLeft;
    private System.Drawing.Brush _borderTop;
    private System.Drawing.Brush _borderRight;
    private System.Drawing.Brush _borderBottom;
    private Thickness _border;
    private System.Drawing.Image _backImage;
    #endregion

    #region Static
    /// <summary>
    /// Empty DynamicStyle
    /// </summary>
    public static readonly DynamicStyle Empty = new DynamicStyle(Style.DefaultStyle);
    #endregion

    #region Constructor
    [EditorBrowsable(EditorBrowsableState.Never)]
    public DynamicStyle(Style style)
    {
      // The style is not checked here, so a null style only fails later, with a
      // NullReferenceException when Name, Owner or RightToLeft is read.
      _style = style;
    }

    internal DynamicStyle WithStyle(Style style)
    {
      // MemberwiseClone makes a shallow copy, so the brushes, back image and brush provider are
      // shared with the original. Disposing or changing one of them affects both styles.
      DynamicStyle copy = (DynamicStyle)MemberwiseClone();
      // Only the underlying style is swapped. The copy takes Name, Owner and RightToLeft from the
      // new style and keeps every drawing setting of the original.
      copy._style = style;
      return copy;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets the name of the Style object.
    /// </summary>
    public string Name
    {
      // This is read through the underlying style on each call, so changes made to that style show
      // up here.
      get { return _style.Name; }
    }
    /// <summary>
    /// Gets the owner of style object.
    /// </summary>
    public object Owner
    {
      get { return _style.Owner; }
    }

    /// <summary>
    /// Gets a value indicating whether the control's elements are aligned to support locales using right-to-left fonts.
    /// </summary>
    public bool RightToLeft
    {
      get { return _style.RightToLeft; }
    }
    
    /// <summary>
    /// Gets or sets the text decoration.
    /// </summary>
    public TextDecoration TextDecoration
    {
      get { return _textDecoration; }
      set { _textDecoration = value; }
    }
    /// <summary>
    /// Gets or sets the fore color of the text.
    /// </summary>
    public System.Drawing.Color ForeColor
    {
      get { return _foreColor; }
      set { _foreColor = value; }
    }
    /// <summary>
    /// Gets or sets the back brush provider.
    /// </summary>
    public IBrushProvider BackBrushProvider
    {
      get { return _backBrushProvider; }
      set { _backBrushProvider = value; }
    }
    /// <summary>
    /// Gets or sets the all of the border.
    /// </summary>
    public System.Drawing.Brush BorderBrush
    {
      get { return _borderBrush; }
      set { _borderBrush = value; }
    }
    /// <summary>
    /// Gets or sets the border left.
    /// </summary>
    public System.Drawing.Brush BorderLeft
    {
      get { return _borderLeft; }
      set { _borderLeft = value; }
    }
    /// <summary>
    /// Gets or sets the border top.
    /// </summary>
    public System.Drawing.Brush BorderTop
    {
      get { return _borderTop; }
      set { _borderTop = value; }
    }
    /// <summary>
    /// Gets or sets the border right.
    /// </summary>
    public System.Drawing.Brush BorderRight
    {
      get { return _borderRight; }
      set { _borderRight = value; }
    }
    /// <summary>
    /// Gets or sets the border bottom.
    /// </summary>
    public System.Drawing.Brush BorderBottom
    {
      get { return _borderBottom; }
      set { _borderBottom = value; }
    }

    /// <summary>
    /// Gets or sets the border.
    /// </summary>
    public Thickness Border
    {
      get { return _border; }
      set { _border = value; }
    }
    /// <summary>
    /// Gets or sets the image draw as a background.
    /// </summary>
    public System.Drawing.Image BackImage
    {
      get { return _backImage; }
      set { _backImage = value; }
    }
    #endregion
  }
}
