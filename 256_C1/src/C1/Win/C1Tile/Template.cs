using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.C1Tile.Localization;
using System.Drawing.Imaging;

namespace C1.Win.C1Tile
{
  /// <summary>
  /// Defines the template for rendering tiles.
  /// </summary>
  [DesignTimeVisible(false), ToolboxItem(false)]
  public class Template : Component, ICloneable, ISlideHost
  {
    #region Fields

    private C1TileControl _tileControl;
    private Color _backColor = Color.Empty;
    private BackColorSelector _backColorSelector = BackColorSelector.Default;
    private Padding _padding = TileLayout.EmptyPadding;
    private ElementCollection _elements;
    private ElementCollection _topmostElements;
    private SlideCollection _slides;
    private string _templateName = string.Empty;
    private string _description = string.Empty;
    private int _defaultHorizontalSize = 1;
    private int _defaultVerticalSize = 1;

    private IntValueSelector _enabledSelector = IntValueSelector.Unbound;
    private bool _enabled = true;

    private bool _isDefault;
    private bool _isDisposed;
    private ColorMatrix _colorMatrix;

    #endregion

    #region 构造与释放

    /// <summary>
    /// Initializes a new instance of the <see cref="Template"/> class.
    /// </summary>
    /// <remarks>
    /// This constructor creates an empty template with no elements.
    /// </remarks>
    public Template()
    {
      _elements = new ElementCollection(this);
      _topmostElements = new ElementCollection(this);
      _slides = new SlideCollection(this);
    }

    internal Template(bool defaultTemplate)
      : this()
    {
      _isDefault = defaultTemplate;
    }

    /// <summary>
    /// Releases all resources used by this template.
    /// </summary>
    /// <param name="disposing">
    /// True to release both managed and unmanaged resources; False to release only unmanaged resources.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      // For a non-default template attached to a control, every tile using it is set back to null
      // before the template leaves the control's collection, so no tile keeps pointing at a
      // disposed template. The default template is not detached here.
      if (disposing)
      {
        if (_tileControl != null && !_isDefault)
        {
          GroupCollection groups = _tileControl.Groups;
          for (int i = 0; i < groups.Count; i++)
          {
            TileCollection tiles = groups[i].Tiles;
            for (int j = 0; j < tiles.Count; j++)
            {
              if (tiles[j].Template == this)
                tiles[j].Template = null;
            }
          }
          TemplateCollection templates = _tileControl.Templates;
          if (templates.Count > 0)
            templates.Remove(this);
          _tileControl = null;
        }
        // The element and slide collections are cleared whether or not a control is attached.
        _elements.Clear(true);
        _topmostElements.Clear(true);
        _slides.Clear(true);
      }
      base.Dispose(disposing);
      // IsDisposed turns true only after base.Dispose has run.
      _isDisposed = true;
    }

    #endregion

    #region 序列化/反序列化

    /// <summary>
    /// An attribute missing from the XML resets its property to the default instead of keeping the
    /// current value. This matches WriteXml, which omits default values. An enum name that does not
    /// parse makes Enum.Parse throw.
    /// </summary>
    internal void LoadXml(System.Xml.XmlNode element)
    {
      // The default template ignores description writes, so reading the description is skipped for
      // it.
      if (!this.IsDefault)
        this.Description = C1.Framework.XmlUtil.Read(element, "description", string.Empty);

      this.Enabled = C1.Framework.XmlUtil.Read(element, "enabled", true);

      string xmlEnabledSelector = C1.Framework.XmlUtil.Read(element, "enabledSelector", string.Empty);
      if (xmlEnabledSelector.Length > 0)
        this.EnabledSelector = (IntValueSelector)Enum.Parse(typeof(IntValueSelector), xmlEnabledSelector);
      else
        this.EnabledSelector = IntValueSelector.Unbound;

      string backColor = C1.Framework.XmlUtil.Read(element, "backColor", string.Empty);
      if (backColor.Length > 0)
        BackColor = TileHelpers.StringToColor(backColor);
      else
        ResetBackColor();

      string backColorSelector = C1.Framework.XmlUtil.Read(element, "backColorSelector", string.Empty);
      if (backColorSelector.Length > 0)
        this.BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), backColorSelector);
      else
        this.BackColorSelector = BackColorSelector.Default;

      string padding = C1.Framework.XmlUtil.Read(element, "padding", string.Empty);
      if (padding.Length > 0)
      {
        // The invariant culture keeps the padding string readable across locales and matches the
        // format WriteXml produces.
        TypeConverter converter = TypeDescriptor.GetConverter(typeof(Padding));
        this.Padding = (Padding)converter.ConvertFromString(null,
          CultureInfo.InvariantCulture, padding);
      }
      else
        ResetPadding();

      // Values outside 1..1000 throw from the property setters.
      DefaultHorizontalSize = C1.Framework.XmlUtil.Read(element, "defaultHorizontalSize", 1);
      DefaultVerticalSize = C1.Framework.XmlUtil.Read(element, "defaultVerticalSize", 1);

      PropertyDescriptor prop = null;
      IComponentChangeService componentChangeService = null;
      C1TileControl tileControl;
      // Get the component change service
      if (!this.IsDefault)
      {
        tileControl = this.TileControl;
        if (tileControl != null)
          componentChangeService = tileControl.GetComponentChangeService();
      }

      if (componentChangeService != null) {
        // Each collection replacement is bracketed by OnComponentChanging and OnComponentChanged
        // so the designer can record it as a change of that property.
        prop = TypeDescriptor.GetProperties(this)["Elements"];
        // Start of the transaction
        // Signals that we're about to change this component in some way	
        componentChangeService.OnComponentChanging(this, prop);
      }

      Elements.Clear(true);
      TileHelpers.LoadElements(element, Elements, "elements");

      if (componentChangeService != null) {
        // Marks the end of the transaction
        componentChangeService.OnComponentChanged(this, prop, null, null);
      }

      if (componentChangeService != null) {
        prop = TypeDescriptor.GetProperties(this)["TopmostElements"];
        // Start of the transaction
        // Signals that we're about to change this component in some way	
        componentChangeService.OnComponentChanging(this, prop);
      }

      TopmostElements.Clear(true);
      TileHelpers.LoadElements(element, TopmostElements, "topmostElements");

      if (componentChangeService != null) {
        // Marks the end of the transaction
        componentChangeService.OnComponentChanged(this, prop, null, null);
      }

      if (componentChangeService != null) {
        prop = TypeDescriptor.GetProperties(this)["Slides"];
        // Start of the transaction
        // Signals that we're about to change this component in some way	
        componentChangeService.OnComponentChanging(this, prop);
      }

      Slides.Clear(true);
      System.Xml.XmlNode node = element.SelectSingleNode("slides");
      if (node != null)
      {
        foreach (System.Xml.XmlNode slideElement in node.ChildNodes)
        {
          // Only element children named "slide" are loaded; whitespace, comments and other
          // elements are skipped.
          if ((slideElement.NodeType == System.Xml.XmlNodeType.Element) &&
            (slideElement.Name == "slide"))
          {
            Slide slide = new Slide();
            slide.LoadXml(slideElement);
            Slides.Add(slide);
          }
        }
      }

      if (componentChangeService != null) {
        // Marks the end of the transaction
        componentChangeService.OnComponentChanged(this, prop, null, null);
      }
    }

    /// <summary>
    /// The name and description are written only for a non-default template. Every other value is
    /// omitted when it equals the default that LoadXml falls back to.
    /// </summary>
    internal void WriteXml(System.Xml.XmlWriter writer, string name)
    {
      writer.WriteStartElement(name);

      if (!this.IsDefault)
      {
        C1.Framework.XmlUtil.Write(writer, "name", this.Name, string.Empty);
        C1.Framework.XmlUtil.Write(writer, "description", this.Description, string.Empty);
      }

      C1.Framework.XmlUtil.Write(writer, "enabled", this.Enabled, true);
      // The attribute is omitted when the selector is Unbound, which is the value LoadXml assumes
      // when the attribute is absent.
      if (this.EnabledSelector != IntValueSelector.Unbound)
        writer.WriteAttributeString("enabledSelector", this.EnabledSelector.ToString());

      if (ShouldSerializeBackColor())
        writer.WriteAttributeString("backColor", TileHelpers.ColorToString(BackColor));
      if (BackColorSelector != BackColorSelector.Default)
        writer.WriteAttributeString("backColorSelector", BackColorSelector.ToString());
      if (ShouldSerializePadding())
      {
        string padding = TypeDescriptor.GetConverter(typeof(Padding)).ConvertToString(null,
         CultureInfo.InvariantCulture, this.Padding);
        writer.WriteAttributeString("padding", padding);
      }

      C1.Framework.XmlUtil.Write(writer, "defaultHorizontalSize", this.DefaultHorizontalSize, 1);
      C1.Framework.XmlUtil.Write(writer, "defaultVerticalSize", this.DefaultVerticalSize, 1);

      if (ShouldSerializeElements())
      {
        writer.WriteStartElement("elements");
        foreach (BaseElement element in this.Elements)
        {
          element.WriteXml(writer);
        }
        writer.WriteEndElement();
      }

      if (ShouldSerializeTopmostElements())
      {
        writer.WriteStartElement("topmostElements");
        foreach (BaseElement element in this.TopmostElements)
        {
          element.WriteXml(writer);
        }
        writer.WriteEndElement();
      }

      if (ShouldSerializeSlides())
      {
        writer.WriteStartElement("slides");
        foreach (Slide slide in this.Slides)
        {
          slide.WriteXml(writer);
        }
        writer.WriteEndElement();
      }

      writer.WriteEndElement();
    }

    #endregion

    #region C#克隆

    /// <summary>
    /// Creates a deep copy of the current <see cref="Template"/> object.
    /// </summary>
    /// <returns>Returns a copy of this template.</returns>
    /// <remarks>
    /// <para>The <b>Clone</b> method copies the current <see cref="Template"/> object, including all elements and slides.
    ///	The <see cref="TileControl"/> property of the returned template is set to a null reference (<b>Nothing</b> in Visual Basic).</para>
    /// </remarks>
    protected virtual Template CloneTemplate()
    {
      // The clone is built with the public constructor, so it is never the default template. It
      // also has no stored name and no tile control until one is assigned. Fields are copied
      // directly, so no tile refresh happens.
      Template t = new Template();

      t._description = _description;
      t._enabled = this._enabled;
      t._enabledSelector = _enabledSelector;
      t._backColor = _backColor;
      t._backColorSelector = _backColorSelector;
      t._padding = _padding;
      t._defaultHorizontalSize = _defaultHorizontalSize;
      t._defaultVerticalSize = _defaultVerticalSize;

      // copy elements
      foreach (BaseElement el in _elements)
      {
        t._elements.Add((BaseElement)el.Clone());
      }

      // copy topmost elements
      foreach (BaseElement el in _topmostElements)
      {
        t._topmostElements.Add((BaseElement)el.Clone());
      }

      // copy slides
      foreach (Slide slide in _slides)
      {
        t._slides.Add((Slide)slide.Clone());
      }

      return t;
    }

    /// <summary>
    /// Creates a deep copy of the current <see cref="Template"/> object.
    /// </summary>
    /// <returns>Returns a copy of this template.</returns>
    public object Clone()
    {
      return this.CloneTemplate();
    }

    #endregion

    #region ISlideHost Members

    Template ISlideHost.GetTemplate()
    {
      return this;
    }

    /// <summary>
    /// Slides hosted by this template see only the main Elements, not TopmostElements.
    /// </summary>
    ElementCollection ISlideHost.GetElements()
    {
      return this._elements;
    }

    void ISlideHost.UpdateTiles()
    {
      this.RefreshTiles();
    }

    #endregion

    #region API

    /// <summary>
    /// Gets a value indicating whether the object is disposed.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsDisposed
    {
      get { return _isDisposed; }
    }

    /// <summary>
    /// Gets or sets the unique name of the template.
    /// </summary>
    [Browsable(false), DefaultValue("")]
    public string Name
    {
      // The default template is always unnamed. A sited template reports its site name, and
      // RawName still returns the stored name.
      get
      {
        if (_isDefault)
          return string.Empty;
        else
        {
          // Only the template that belongs to a tile control,
          // can be serialized under its name.
          if (Site == null)
            return _templateName;
          else
            return Site.Name;
        }
      }
      set
      {
        // Writes to the default template are dropped, and null is stored as an empty string.
        if (!_isDefault)
          _templateName = value == null ? string.Empty : value;
      }
    }

    internal string RawName
    {
      get { return _templateName; }
    }

    /// <summary>
    /// Gets the associated tile control.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public C1TileControl TileControl
    {
      get { return _tileControl; }
    } 

    /// <summary>
    /// Gets a value indicating whether this is the default template.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsDefault
    {
      get { return _isDefault; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the associated tile is enabled,
    /// i.e. it can be pressed, checked, or moved by the end user.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("Template.Enabled", "Indicates whether the associated tile is enabled, i.e. it can be pressed, checked, or moved by the end user.")]
    [DefaultValue(true)]
    public bool Enabled
    {
      get { return _enabled; }
      set
      {
        if (this._enabled != value)
        {
          _enabled = value;
          // While a selector is bound, the tile's property decides enablement. Changing this flag
          // then does not affect drawing, so no refresh is needed.
          if (this._enabledSelector == IntValueSelector.Unbound)
            RefreshTiles();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value that indicates which property of a <see cref="Tile"/> is used
    /// to determine whether the tile is enabled.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("Template.EnabledSelector", "Specifies which property of a Tile is checked to determine whether the tile is enabled.")]
    [DefaultValue(IntValueSelector.Unbound)]
    public IntValueSelector EnabledSelector
    {
      get { return _enabledSelector; }
      set
      {
        if (_enabledSelector != value)
        {
          _enabledSelector = value;
          RefreshTiles();
        }
      }
    }

    /// <summary>
    /// Gets the collection of the elements in this template.
    /// </summary>
    /// <remarks>
    /// The elements are processed one at a time and are painted in the order they appear in the collection.
    /// </remarks>
    [C1Category("Appearance")]
    [C1Description("Template.Elements", "The collection of template elements.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Editor(typeof(C1.Win.C1Tile.Design.ElementCollectionEditor), typeof(UITypeEditor))]
    public ElementCollection Elements
    {
      get { return _elements; }
    }


    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected bool ShouldSerializeElements()
    {
      return _elements.Count > 0;
    }

    /// <summary>
    /// Gets the collection of the topmost elements in this template.
    /// </summary>
    /// <remarks>
    /// The elements are processed one at a time and are painted in the order they appear in the collection.
    /// </remarks>
    [C1Category("Appearance")]
    [C1Description("Template.TopmostElements", "The collection of elements that appear above all slides.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Editor(typeof(C1.Win.C1Tile.Design.ElementCollectionEditor), typeof(UITypeEditor))]
    public ElementCollection TopmostElements
    {
      get { return _topmostElements; }
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected bool ShouldSerializeTopmostElements()
    {
      return _topmostElements.Count > 0;
    }

    /// <summary>
    /// Gets a collection of slides of this template.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Template.Slides", "The collection of template slides.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Editor(typeof(C1.Win.C1Tile.Design.SlideCollectionEditor), typeof(UITypeEditor))]
    public SlideCollection Slides
    {
      get { return _slides; }
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected bool ShouldSerializeSlides()
    {
      return _slides.Count > 0;
    }

    /// <summary>
    /// Gets or sets the description of the template.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("Template.Description", "Specifies the description of this template.")]
    public string Description
    {
      // The default template reports a localized description and ignores writes.
      get { return _isDefault ? Strings.DefaultTemplate : _description; }
      set
      {
        if (!_isDefault)
        {
          if (value == null)
            value = string.Empty;
          _description = value;
        }
      }
    }

    /// <exclude/>
    protected bool ShouldSerializeDescription()
    {
      return !_isDefault && (this.Description.Length > 0);
    }

    /// <exclude/>
    public void ResetDescription()
    {
      this.Description = string.Empty;
    }

    /// <summary>
    /// Gets or sets the background color for tiles drawn with this template.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Template.BackColor", "Specifies the background color for tiles drawn with this template.")]
    [Localizable(true)]
    public Color BackColor
    {
      get { return _backColor; }
      set
      {
        if (_backColor != value)
        {
          _backColor = value;
          // As with Enabled, the color only matters for drawing while the selector is Unbound.
          if (_backColorSelector == BackColorSelector.Unbound)
            RefreshTiles();
        }
      }
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected bool ShouldSerializeBackColor()
    {
      return !BackColor.IsEmpty;
    }

    /// <exclude/>
    public void ResetBackColor()
    {
      BackColor = Color.Empty;
    }

    /// <summary>
    /// Gets or sets a value indicating which property of a <see cref="Tile"/> object
    /// is used as the source of background color.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Template.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color.")]
    [DefaultValue(BackColorSelector.Default)]
    public BackColorSelector BackColorSelector
    {
      get { return _backColorSelector; }
      set
      {
        if (_backColorSelector != value)
        {
          _backColorSelector = value;
          this.RefreshTiles();
        }
      }
    }

    /// <summary>
    /// Gets or sets the interior spacing of the template.
    /// </summary>
    /// <remarks>
    /// The value of this property has no effect on the client size of a <see cref="TileControl"/> and a <see cref="Tile"/>.
    /// Its purpose is for visually aligning the elements of a template ater the tiles they are attached to.
    /// </remarks>
    [C1Category("Layout")]
    [C1Description("Template.Padding", "The interior spacing of the Template.")]
    [Localizable(true)]
    public Padding Padding
    {
      get { return _padding; }
      set
      {
        if (_padding != value)
        {
          _padding = value;
          RefreshTiles();
        }
      }
    }

    /// <exclude/>
    protected bool ShouldSerializePadding()
    {
      return this.Padding != TileLayout.EmptyPadding;
    }

    /// <exclude/>
    public void ResetPadding()
    {
      Padding = TileLayout.EmptyPadding;
    }

    /// <summary>
    /// Gets or sets the default width of an auto-generated tile, in cells.
    /// </summary>
    [C1Category("Layout")]
    [C1Description("Template.DefaultHorizontalSize", "Specifies the default width of an auto-generated tile, in cells.")]
    [DefaultValue(1)]
    public int DefaultHorizontalSize
    {
      get { return _defaultHorizontalSize; }
      set
      {
        if (value < 1)
          TileHelpers.ThrowMustBeGreaterOrEqual("DefaultHorizontalSize", value, 1);
        if (value > 1000)
          TileHelpers.ThrowMustBeLessOrEqual("DefaultHorizontalSize", value, 1000);
        _defaultHorizontalSize = value;
      }
    }

    /// <summary>
    /// Gets or sets the default height of an auto-generated tile, in cells.
    /// </summary>
    [C1Category("Layout")]
    [C1Description("Template.DefaultVerticalSize", "Specifies the default height of an auto-generated tile, in cells.")]
    [DefaultValue(1)]
    public int DefaultVerticalSize
    {
      get { return _defaultVerticalSize; }
      set
      {
        if (value < 1)
          TileHelpers.ThrowMustBeGreaterOrEqual("DefaultVerticalSize", value, 1);
        if (value > 1000)
          TileHelpers.ThrowMustBeLessOrEqual("DefaultVerticalSize", value, 1000);
        _defaultVerticalSize = value;
      }
    }

    /// <summary>
    /// Occurs when the template is used for drawing a tile.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Template.Paint", "Occurs when the template is used for drawing a tile.")]
    public event EventHandler<TemplatePaintEventArgs> Paint;

    /// <summary>
    /// Raises the <see cref="Paint"/> event.
    /// </summary>
    /// <param name="e">Provides data for the <see cref="Paint"/> event.</param>
    protected virtual void OnPaint(TemplatePaintEventArgs e)
    {
      if (Paint != null)
        Paint(this, e);
    }

    #endregion

    #region 内部方法

    internal void SetTileControl(C1TileControl tileControl)
    {
      _tileControl = tileControl;
    }

    /// <summary>
    /// Each padding side is scaled separately. _padding is assigned directly, so unlike the Padding
    /// setter this triggers no tile refresh.
    /// </summary>
    internal void ScaleTemplate(float factor)
    {
      // padding
      int left = _padding.Left;
      int right = _padding.Right;
      int top = _padding.Top;
      int bottom = _padding.Bottom;

      TileHelpers.ScaleInPlace(factor, ref left);
      TileHelpers.ScaleInPlace(factor, ref right);
      TileHelpers.ScaleInPlace(factor, ref top);
      TileHelpers.ScaleInPlace(factor, ref bottom);

      this._padding = new Padding(left, top, right, bottom);
      // normal elements
      foreach (BaseElement el in _elements)
      {
        el.ApplyScale(factor);
      }

      // topmost elements
      foreach (BaseElement el in _topmostElements)
      {
        el.ApplyScale(factor);
      }

      // slides
      foreach (Slide slide in _slides)
      {
        slide.ScaleElements(factor);
      }
    }

    /// <summary>
    /// Only visible tiles in visible groups are touched. The default template also serves tiles
    /// whose Template is null. The control is invalidated once, after the loop, if any tile
    /// reported a cache change.
    /// </summary>
    internal void ResetSlides()
    {
      if (_tileControl != null)
      {
        bool needDraw = false;
        GroupCollection groups = _tileControl.Groups;

        for (int i = 0; i < groups.Count; i++)
        {
          Group group = groups[i];

          if (group.Visible)
          {
            TileCollection tiles = group.Tiles;

            for (int j = 0; j < tiles.Count; j++)
            {
              Tile tile = tiles[j];
              if (tile.Visible)
              {
                if ((_isDefault && (tile.Template == null)) || (tile.Template == this))
                {
                  tile.StopSlideShow();
                  if (tile.ShowSlides)
                    needDraw |= tile.ConsumeImageCacheFlag();
                }
              }
            }
          }
        }

        if (needDraw)
          _tileControl.InvalidateTilesDC();
      }
    }

    /// <summary>
    /// This follows the same tile selection as ResetSlides, but it discards slide images on every
    /// matching tile, not only those showing slides.
    /// </summary>
    internal void RefreshTiles()
    {
      if (_tileControl != null)
      {
        bool needDraw = false;
        GroupCollection groups = _tileControl.Groups;

        for (int i = 0; i < groups.Count; i++)
        {
          Group group = groups[i];

          if (group.Visible)
          {
            TileCollection tiles = group.Tiles;

            for (int j = 0; j < tiles.Count; j++)
            {
              Tile tile = tiles[j];
              if (tile.Visible)
              {
                if ((_isDefault && (tile.Template == null)) || (tile.Template == this))
                {
                  tile.DisposeSlideImages(false);
                  needDraw |= tile.ConsumeImageCacheFlag();
                }
              }
            }
          }
        }

        if (needDraw)
          _tileControl.InvalidateTilesDC();
      }
    }

    /// <summary>
    /// Only the top-level entries of Elements and TopmostElements are visited; elements inside
    /// slides are not reached here.
    /// </summary>
    internal void ReloadElementImages()
    {
      foreach (BaseElement el in _elements)
      {
        ImageElement ie = el as ImageElement;
        if (ie != null)
          ie.NotifyChanged();
        else
        {
          PanelElement pe = el as PanelElement;
          if (pe != null)
            pe.RefreshImages();
        }
      }

      foreach (BaseElement el in _topmostElements)
      {
        ImageElement ie = el as ImageElement;
        if (ie != null)
          ie.NotifyChanged();
        else
        {
          PanelElement pe = el as PanelElement;
          if (pe != null)
            pe.RefreshImages();
        }
      }
    }

    internal void PaintSlide(Graphics dc, Tile tile, C1.Win.C1Tile.Slide slide)
    {
      Color backColor = slide.ResolveBackColor(tile);
      // A slide color with zero alpha, including Color.Empty, leaves the surface as it is instead
      // of clearing it.
      if (backColor.A > 0)
        dc.Clear(backColor);
      RenderElements(dc, tile, slide.Elements);

      TemplatePaintEventArgs e = new TemplatePaintEventArgs(dc, new Rectangle(0, 0, tile.Width, tile.Height), tile, slide);

      this.OnPaint(e);
    }

    internal void PaintTile(Graphics dc, Tile tile)
    {
      Color backColor = ResolveBackColor(tile);
      // An empty back color clears the surface to transparent.
      dc.Clear(backColor.IsEmpty ? Color.Transparent : backColor);
      RenderElements(dc, tile, _elements);

      TemplatePaintEventArgs e = new TemplatePaintEventArgs(dc, new Rectangle(0, 0, tile.Width, tile.Height), tile);

      this.OnPaint(e);
    }

    internal void PaintTopmostElements(Graphics dc, Tile tile, Bitmap backBmp)
    {
      // The surface is cleared first so transparent areas of the back bitmap do not keep old
      // pixels. Topmost elements are then drawn over the copied slide.
      dc.Clear(Color.Transparent);
      dc.DrawImage(backBmp, 0, 0, new Rectangle(0, 0, tile.Width, tile.Height), GraphicsUnit.Pixel);
      RenderElements(dc, tile, _topmostElements);
    }

    /// <summary>
    /// Composes one frame of a slide change. The back bitmap is the outgoing slide and the front
    /// bitmap is the incoming one. frac runs from 0 (only back shows) to 1 (only front shows).
    /// Topmost elements are drawn last so they stay above both slides.
    /// </summary>
    internal void PaintTransition(Graphics dc, Tile tile, Bitmap backBitmap, Bitmap frontBitmap, SlideTransition transition, double frac)
    {
      dc.Clear(Color.Transparent);

      int width = tile.Width;
      int height = tile.Height;
      // Push directions are mirrored according to the tile's group layout. Fade has no direction,
      // so the alpha pass below tests the transition as passed in.
      SlideTransition actual = TileHelpers.MirrorTransition(transition, tile.IsInGroupLayout);

      // draw back and front slides
      switch (actual)
      {
        case SlideTransition.Fade:
          // Fade draws only the back slide here; the front is blended over it below.
          dc.DrawImage(backBitmap, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
          break;

        case SlideTransition.PushFromBottom:
          {
            // h is rounded, not truncated. Example: height 100 and frac 0.3 give h = 30. The back
            // slide's rows 30..99 move up to 0..69, and the front slide's rows 0..29 fill 70..99.
            int h = (int)(frac * height + 0.5);
            // At h = 0 or h = height one whole bitmap is drawn, so no strip of zero height is
            // drawn.
            if (h == 0)
              dc.DrawImage(backBitmap, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            else if (h == height)
              dc.DrawImage(frontBitmap, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            else
            {
              dc.DrawImage(backBitmap, 0, 0, new Rectangle(0, h, width, height - h), GraphicsUnit.Pixel);
              dc.DrawImage(frontBitmap, 0, height - h, new Rectangle(0, 0, width, h), GraphicsUnit.Pixel);
            }
          }
          break;

        case SlideTransition.PushFromTop:
          {
            int h = (int)(frac * height + 0.5);
            if (h == 0)
              dc.DrawImage(backBitmap, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            else if (h == height)
              dc.DrawImage(frontBitmap, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            else
            {
              // The front enters from above: its bottom h rows are drawn at the top, and the back
              // slide is shifted down by h.
              dc.DrawImage(frontBitmap, 0, 0, new Rectangle(0, height - h, width, h), GraphicsUnit.Pixel);
              dc.DrawImage(backBitmap, 0, h, new Rectangle(0, 0, width, height - h), GraphicsUnit.Pixel);
            }
          }
          break;

        case SlideTransition.PushFromLeft:
          {
            int w = (int)(frac * width + 0.5);
            if (w == 0)
              dc.DrawImage(backBitmap, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            else if (w == width)
              dc.DrawImage(frontBitmap, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            else
            {
              // This is the same split done horizontally. Example: width 150 and frac 0.5 give w =
              // 75, and the front's right half lands on the tile's left half.
              dc.DrawImage(frontBitmap, 0, 0, new Rectangle(width - w, 0, w, height), GraphicsUnit.Pixel);
              dc.DrawImage(backBitmap, w, 0, new Rectangle(0, 0, width - w, height), GraphicsUnit.Pixel);
            }
          }
          break;

        case SlideTransition.PushFromRight:
          {
            int w = (int)(frac * width + 0.5);
            if (w == 0)
              dc.DrawImage(backBitmap, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            else if (w == width)
              dc.DrawImage(frontBitmap, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            else
            {
              // This mirrors PushFromLeft: the back slide's right part moves left, and the front's
              // first w columns appear at the right edge.
              dc.DrawImage(backBitmap, 0, 0, new Rectangle(w, 0, width - w, height), GraphicsUnit.Pixel);
              dc.DrawImage(frontBitmap, width - w, 0, new Rectangle(0, 0, w, height), GraphicsUnit.Pixel);
            }
          }
          break;
      }

      // add alpha value for fade transition
      if (transition == SlideTransition.Fade)
      {
        // The matrix is cached on the template, and after the first frame only its alpha scale
        // (Matrix33) changes. The initial array already carries frac for the first frame.
        if (_colorMatrix == null)
        {
          float[][] ptsArray ={
							  new float[] {1,  0,  0,  0, 0},
							  new float[] {0,  1,  0,  0, 0},
							  new float[] {0,  0,  1,  0, 0},
							  new float[] {0,  0,  0, (float)frac, 0},
							  new float[] {0,  0,  0,  0, 1}
						  };
          this._colorMatrix = new ColorMatrix(ptsArray);
        }
        else
          this._colorMatrix.Matrix33 = (float)frac;

        // The front's alpha is multiplied by frac, so frac 0.25 shows the front at 25% opacity
        // over the back. The attributes object is created and disposed for every frame.
        ImageAttributes imageAttributes = new ImageAttributes();
        imageAttributes.SetColorMatrix(_colorMatrix);
        dc.DrawImage(frontBitmap, new Rectangle(0, 0, width, height), 0, 0, width, height, GraphicsUnit.Pixel, imageAttributes);
        imageAttributes.Dispose();
      }

      RenderElements(dc, tile, _topmostElements);
    }

    /// <summary>
    /// Elements are drawn in collection order, so later elements paint over earlier ones.
    /// </summary>
    private void RenderElements(Graphics dc, Tile tile, ElementCollection elements)
    {
      // Padding is mirrored according to IsInGroupLayout, so its left and right sides can differ
      // between tiles that share this template.
      Padding padding = TileHelpers.MirrorPadding(this.Padding, tile.IsInGroupLayout);

      // cliping rectangle (for relative positioned elements)
      Rectangle clientRect = new Rectangle(0, 0, tile.Width, tile.Height);

      // inner client rectangle for docked panels
      Rectangle innerRect = clientRect;

      // Example: a 150x150 tile with padding 10 on every side gives an inner rectangle of (10, 10,
      // 130, 130).
      innerRect.X += padding.Left;
      innerRect.Width -= padding.Horizontal;
      innerRect.Y += padding.Top;
      innerRect.Height -= padding.Vertical;

      foreach (BaseElement element in elements)
      {
        // render docked panel
        PanelElement panel = element as PanelElement;
        if (panel != null && panel.Dock != PanelDock.None)
        {
          // Docked panels receive the inner rectangle by reference and may shrink it. Each docked
          // panel therefore lays out in the space left by the docked panels before it, and
          // reordering the collection changes the layout. Other elements get the full tile
          // rectangle plus the padding.
          panel.LayoutDocked(dc, tile, ref innerRect);
        }
        else
        {
          // render plain element
          element.DrawElement(dc, tile, clientRect, padding);
        }

        // This runs after drawing, and only for elements whose Column and Row are both above zero.
        if (element.Column > 0 && element.Row > 0)
          element.DefaultValues(dc, tile);
      }
    }

    /// <summary>
    /// Unbound can return Color.Empty, which PaintTile turns into a transparent clear. Any selector
    /// value not listed here yields Magenta.
    /// </summary>
    private Color ResolveBackColor(Tile tile)
    {
      switch (this.BackColorSelector)
      {
        case BackColorSelector.Default: return tile.GetBackColor();
        case BackColorSelector.Unbound: return this.BackColor;
        case BackColorSelector.BackColor1: return tile.BackColor1;
        case BackColorSelector.BackColor2: return tile.BackColor2;
        case BackColorSelector.BackColor3: return tile.BackColor3;
        case BackColorSelector.BackColor4: return tile.BackColor4;
        case BackColorSelector.BackColor5: return tile.BackColor5;
      }
      return Color.Magenta;
    }

    #endregion
  }

}
