using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Xml;
using PD = C1.Win.C1Tile.Design;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile
{
  /// <summary>
  /// Defines a template for drawing tiles.
  /// </summary>
  /// <remarks>
  /// Templates allow applications to control the appearance of tiles 
  /// independently from other aspects of tile configuration, such as 
  /// notification and badge information, text and image content, etc.
  /// </remarks>
#pragma warning disable 3009
  [ToolboxItem(false)]
  [DesignTimeVisible(false)]
  public class Template : System.ComponentModel.Component, ICloneable, ISlideHost
#pragma warning restore 3009
  {
    C1TileControl _control;

    string _name = string.Empty;

    string _description = string.Empty;
    Color _backColor = Color.Empty;
    BackColorSelector _backColorSelector = BackColorSelector.Default;
    Padding _padding = DefaultValues.TemplatePadding;

    int _defaultHorzSize = 1;
    int _defaultVertSize = 1;

    IntValueSelector _enabledSelector = IntValueSelector.Unbound;

    bool _enabled = true;

    ElementCollection _elements;
    ElementCollection _topmostElements;
    SlideCollection _slides;

    bool _isDefault;
    bool _disposed;

    ColorMatrix _fadeMatrix;

    EventHandler<TemplatePaintEventArgs> _paintEvent;

    /// <summary>
    /// Initializes a new instance of the Template class.
    /// </summary>
    public Template()
    {
      // All three collections are owned by this template and cleared when it is disposed.
      _elements = new ElementCollection(this);
      _topmostElements = new ElementCollection(this);
      _slides = new SlideCollection(this);
    }

    internal Template(bool isDefault)
      : this()
    {
      _isDefault = isDefault;
    }

    /// <summary>
    /// Releases the unmanaged resources used by the Template and optionally releases the managed 
    /// resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; 
    /// false to release only unmanaged resources</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The default template is never detached here. Tiles that use this template have it set to
        // null, and this template is taken out of the control's Templates.
        if (_control != null && !_isDefault)
        {
          GroupCollection groups = _control.Groups;
          for (int g = 0; g < groups.Count; g++)
          {
            TileCollection tiles = groups[g].Tiles;
            for (int t = 0; t < tiles.Count; t++)
            {
              Tile tile = tiles[t];
              if (tile.Template == this)
                tile.Template = null;
            }
          }
          TemplateCollection templates = _control.Templates;
          if (templates.Count > 0)
            templates.Remove(this);

          _control = null;
        }

        _elements.Clear(true);
        _topmostElements.Clear(true);
        _slides.Clear(true);
      }

      // IsDisposed turns true only after base disposal has finished.
      base.Dispose(disposing);
      _disposed = true;
    }

    internal void ReadXml(XmlNode node)
    {
      // The default template keeps its fixed description, so a stored one is ignored. The name is
      // not read in this method.
      if (!IsDefault)
        Description = node.Str("description", string.Empty);
      Enabled = node.Attr("enabled", true);
      // Each missing attribute resets its property to the default, so reading replaces the whole
      // state and does not merge. This matches WriteXml, which leaves out default values.
      // Enum.Parse throws on an unknown name.
      string text = node.Str("enabledSelector", string.Empty);
      if (text.Length > 0)
        EnabledSelector = (IntValueSelector)Enum.Parse(typeof(IntValueSelector), text);
      else
        EnabledSelector = IntValueSelector.Unbound;

      text = node.Str("backColor", string.Empty);
      if (text.Length > 0)
        BackColor = ColorTextConverter.FromText(text);
      else
        ResetBackColor();

      text = node.Str("backColorSelector", string.Empty);
      if (text.Length > 0)
        BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), text);
      else
        BackColorSelector = BackColorSelector.Default;

      text = node.Str("padding", string.Empty);
      if (text.Length > 0)
      {
        TypeConverter converter = TypeDescriptor.GetConverter(typeof(Padding));
        // Padding is parsed with the invariant culture, the same culture WriteXml uses, so files
        // load the same in every locale.
        Padding = (Padding)converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, text);
      }
      else
        ResetPadding();

      DefaultHorizontalSize = node.Attr("defaultHorizontalSize", 1);
      DefaultVerticalSize = node.Attr("defaultVerticalSize", 1);

      System.ComponentModel.PropertyDescriptor propDesc = null;
      System.ComponentModel.Design.IComponentChangeService changeService = null;
      // Designer change notifications are raised only for a non-default template whose control
      // supplies a change service. Each collection replacement is bracketed, so the designer
      // records it as a change to that one property.
      if (!IsDefault)
      {
        C1TileControl host = TileControl;
        if (host != null)
          changeService = host.GetComponentChangeService();
      }
      if (changeService != null)
      {
        propDesc = System.ComponentModel.TypeDescriptor.GetProperties(this).Find("Elements", false);
        changeService.OnComponentChanging(this, propDesc);
      }
      Elements.Clear(true);
      node.ReadCollection(Elements, "elements");

      if (changeService != null)
        changeService.OnComponentChanged(this, propDesc, null, null);

      if (changeService != null)
      {
        propDesc = System.ComponentModel.TypeDescriptor.GetProperties(this).Find("TopmostElements", false);
        changeService.OnComponentChanging(this, propDesc);
      }
      TopmostElements.Clear(true);
      node.ReadCollection(TopmostElements, "topmostElements");

      if (changeService != null)
        changeService.OnComponentChanged(this, propDesc, null, null);

      if (changeService != null)
      {
        propDesc = System.ComponentModel.TypeDescriptor.GetProperties(this).Find("Slides", false);
        changeService.OnComponentChanging(this, propDesc);
      }
      Slides.Clear(true);
      XmlNode node2 = node.SelectSingleNode("slides");
      if (node2 != null)
      {
        foreach (XmlNode node3 in node2.ChildNodes)
        {
          // Only child elements named "slide" become slides. Comments, text and other elements are
          // skipped.
          if (node3.NodeType == XmlNodeType.Element && node3.Name == "slide")
          {
            Slide slide = new Slide();
            slide.ReadFromXml(node3);
            Slides.Add(slide);
          }
        }
      }

      if (changeService != null)
        changeService.OnComponentChanged(this, propDesc, null, null);
    }

    internal void WriteXml(XmlWriter w, string name)
    {
      w.WriteStartElement(name);
      // Name and description are written only for non-default templates.
      if (!IsDefault)
      {
        w.Attr("name", Name, string.Empty);
        w.Attr("description", Description, string.Empty);
      }
      w.Attr("enabled", Enabled, true);
      if (EnabledSelector != IntValueSelector.Unbound)
        w.WriteAttributeString("enabledSelector", EnabledSelector.ToString());
      if (ShouldSerializeBackColor())
        w.WriteAttributeString("backColor", ColorTextConverter.ToText(BackColor));
      if (BackColorSelector != BackColorSelector.Default)
        w.WriteAttributeString("backColorSelector", BackColorSelector.ToString());
      if (ShouldSerializePadding())
      {
        string text = TypeDescriptor.GetConverter(typeof(Padding)).ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, Padding);
        w.WriteAttributeString("padding", text);
      }
      w.Attr("defaultHorizontalSize", DefaultHorizontalSize, 1);
      w.Attr("defaultVerticalSize", DefaultVerticalSize, 1);
      if (ShouldSerializeElements())
      {
        w.WriteStartElement("elements");
        foreach (BaseElement elem in Elements)
          elem.SaveToXml(w);
        w.WriteEndElement();
      }
      if (ShouldSerializeTopmostElements())
      {
        w.WriteStartElement("topmostElements");
        foreach (BaseElement elem in TopmostElements)
          elem.SaveToXml(w);
        w.WriteEndElement();
      }
      if (ShouldSerializeSlides())
      {
        w.WriteStartElement("slides");
        foreach (Slide slide in Slides)
          slide.WriteToXml(w);
        w.WriteEndElement();
      }

      w.WriteEndElement();
    }

    #region Cloning

    /// <summary>
    /// Creates a copy of this instance of Template except for the Name property.
    /// </summary>
    /// <returns>Returns a Template object that represents a copy of this Template.</returns>
    protected virtual Template CloneTemplate()
    {
      // The copy has no control, is not a default template, keeps an empty name and has no Paint
      // handlers. Elements and slides are copied one by one with their own Clone.
      Template clone = new Template();
      clone._description = _description;
      clone._enabled = _enabled;
      clone._enabledSelector = _enabledSelector;
      clone._backColor = _backColor;
      clone._backColorSelector = _backColorSelector;
      clone._padding = _padding;
      clone._defaultHorzSize = _defaultHorzSize;
      clone._defaultVertSize = _defaultVertSize;

      foreach (BaseElement elem in _elements)
        clone._elements.Add((BaseElement)elem.Clone());
      foreach (BaseElement elem in _topmostElements)
        clone._topmostElements.Add((BaseElement)elem.Clone());
      foreach (Slide slide in _slides)
        clone._slides.Add((Slide)slide.Clone());

      return clone;
    }

    /// <summary> 
    /// Supports the .NET Framework infrastructure. Not intended to be used directly from your code.
    /// </summary>
    /// <returns>Returns a Template object that represents a copy of this Template.</returns>
    public object Clone()
    {
      return CloneTemplate();
    }
    #endregion

    #region ISlideHost private implementation

    Template ISlideHost.GetTemplate()
    {
      return this;
    }

    ElementCollection ISlideHost.GetElements()
    {
      // Slides share this template's main element collection through the host interface.
      return _elements;
    }

    void ISlideHost.Update()
    {
      UpdateTiles();
    }
    #endregion

    #region Public members

    /// <summary>
    /// Gets a value indicating whether this instance has been disposed. 
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool IsDisposed
    {
      get { return _disposed; }
    }

    /// <summary>
    /// Gets or sets a name for the template, which is used for identification.
    /// </summary>
    [DefaultValue("")]
    [Browsable(false)]
    public string Name
    {
      get
      {
        // The default template always has an empty name. A sited template reports the designer
        // site's name instead of the stored field.
        return _isDefault ?
          string.Empty : (Site == null ? _name : Site.Name);
      }
      set
      {
        // Assignments to the default template's name are ignored, and null is stored as empty.
        if (!_isDefault)
          _name = value ?? string.Empty;
      }
    }

    internal string StoredName
    {
      // This is the field as stored, without the site name that Name gives.
      get { return _name; }
    }

    /// <summary>
    /// Gets the <see cref="C1TileControl"/> that contains the Template.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public C1TileControl TileControl
    {
      get { return _control; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance of Template is 
    /// a default template assigned to the C1TileControl.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool IsDefault
    {
      get { return _isDefault; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the associated tile is enabled, i.e. it can be pressed, checked, or moved by the end user.
    /// </summary>
#pragma warning disable 1574
    /// <remarks>
    /// Template.Enabled property can be used to switch the <see cref="C1.Win.C1Tile.Tile.Enabled">Tile.Enabled</see> property 
    /// value for multiple C1Tile objects. Please see the <see cref="EnabledSelector"/> property for more details.
    /// </remarks>
#pragma warning restore 1574
    [C1Category("Behavior")]
    [C1Description("Template.Enabled", "Indicates whether the associated tile is enabled, i.e. it can be pressed, checked, or moved by the end user.")]
    [DefaultValue(true)]
    public bool Enabled
    {
      get { return _enabled; }
      set
      {
        if (_enabled == value) return;
        _enabled = value;
        // Tiles are refreshed only when the selector is Unbound. Otherwise this value does not
        // affect tiles until the selector changes.
        if (_enabledSelector == IntValueSelector.Unbound)
          UpdateTiles();
      }
    }

    /// <summary>
    /// Specifies which property of a Tile is checked to determine whether the tile is enabled.
    /// </summary>
#pragma warning disable 1574
    /// <remarks>
    /// Template.EnabledSelector property can be used to switch the <see cref="C1.Win.C1Tile.Tile.Enabled">Tile.Enabled</see> 
    /// property value for multiple C1Tile objects, which is useful for the scenarios such as invalid forms that should be marked as disabled, active/inactive state, etc. 
    /// If the value of the EnabledSelector property is not Unbound, it defines which property of a tile is checked to determine whether the tile is enabled. 
    /// If the selector property value is zero, the tile is disabled, otherwise the tile is enabled.
    /// </remarks>
#pragma warning restore 1574
    [C1Category("Behavior")]
    [C1Description("Template.EnabledSelector", "Specifies which property of a Tile is checked to determine whether the tile is enabled.")]
    [DefaultValue(IntValueSelector.Unbound)]
    public IntValueSelector EnabledSelector
    {
      get { return _enabledSelector; }
      set
      {
        if (_enabledSelector == value) return;
        _enabledSelector = value;
        UpdateTiles();
      }
    }

    /// <summary>
    /// Gets the collection of template elements.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Template.Elements", "The collection of template elements.")]
    [Editor(typeof(PD.ElementCollectionEditor), typeof(UITypeEditor))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public ElementCollection Elements
    {
      get { return _elements; }
    }

    /// <summary>
    /// Indicates whether the Elements collection should be serialized.
    /// </summary>
    /// <returns>True if collection has assigned elements.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected bool ShouldSerializeElements()
    {
      return _elements.Count > 0;
    }

    /// <summary>
    /// Gets the collection of elements that appear above all slides.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Template.TopmostElements", "The collection of elements that appear above all slides.")]
    [Editor(typeof(PD.ElementCollectionEditor), typeof(UITypeEditor))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public ElementCollection TopmostElements
    {
      get { return _topmostElements; }
    }

    /// <summary>
    /// Indicates whether the TopmostElements collection should be serialized.
    /// </summary>
    /// <returns>True if collection has assigned elements.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected bool ShouldSerializeTopmostElements()
    {
      return _topmostElements.Count > 0;
    }

    /// <summary>
    /// Gets the collection of template slides.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Template.Slides", "The collection of template slides.")]
    [Editor(typeof(PD.SlideCollectionEditor), typeof(UITypeEditor))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public SlideCollection Slides
    {
      get { return _slides; }
    }

    /// <summary>
    /// Indicates whether the Slides collection should be serialized.
    /// </summary>
    /// <returns>True if collection has assigned slides.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected bool ShouldSerializeSlides()
    {
      return _slides.Count > 0;
    }

    /// <summary>
    /// Gets or sets a string value that indicates description of the template.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("Template.Description", "Specifies the description of this template.")]
    public string Description
    {
      get
      {
        // The default template always reports a localized fixed description, and assignments to it
        // are ignored.
        return _isDefault ?
          Strings.MiscStrings.DefaultTemplate : _description;
      }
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
    /// <summary>
    /// Indicates whether the Description property should be serialized.
    /// </summary>
    /// <returns>True if should be serialized.</returns>
    protected bool ShouldSerializeDescription()
    {
      // The default template's description is never serialized, since it cannot be set.
      return !_isDefault && Description.Length > 0;
    }
    /// <summary>
    /// Resets the Description property to its default value.
    /// </summary>
    public void ResetDescription()
    {
      Description = string.Empty;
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
        if (_backColor == value) return;
        _backColor = value;
        // The color only reaches tiles when the selector is Unbound, so refreshing is needed only
        // then.
        if (_backColorSelector == BackColorSelector.Unbound)
          UpdateTiles();
      }
    }
    /// <summary>
    /// Indicates whether the BackColor property should be serialized.
    /// </summary>
    /// <returns>True if should be serialized.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected bool ShouldSerializeBackColor()
    {
      return !_backColor.IsEmpty;
    }
    /// <summary>
    /// Resets the BackColor property to its default value.
    /// </summary>
    public void ResetBackColor()
    {
      BackColor = Color.Empty;
    }

    /// <summary>
    /// Gets or sets which property of a Tile object behaves as the source of background color.
    /// </summary>
    /// <remarks>
    /// Tile objects have custom color properties named <see cref="C1.Win.C1Tile.Tile.BackColor1"/> 
    /// through <see cref="C1.Win.C1Tile.Tile.BackColor5"/>.
    /// These properties are accessible from template to control tile background similar to the EnabledSelector property. 
    /// The values BackColor1..BackColor5 return the associated colors for each tile. 
    /// The value of Unbound means that the Template.BackColor property serves as the background color and is used for all tiles. 
    /// Default uses the tile's own default background color.
    /// </remarks>
    [C1Category("Appearance")]
    [C1Description("Template.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color.")]
    [DefaultValue(BackColorSelector.Default)]
    public BackColorSelector BackColorSelector
    {
      get { return _backColorSelector; }
      set
      {
        if (_backColorSelector == value) return;
        _backColorSelector = value;
        UpdateTiles();
      }
    }

    /// <summary>
    /// The interior spacing of the template.
    /// </summary>
    [C1Category("Layout")]
    [C1Description("Template.Padding", "The interior spacing of the Template.")]
    [Localizable(true)]
    public Padding Padding
    {
      get { return _padding; }
      set
      {
        if (_padding == value) return;
        _padding = value;
        UpdateTiles();
      }
    }
    /// <summary>
    /// Indicates whether the Padding property should be serialized.
    /// </summary>
    /// <returns>True if should be serialized.</returns>
    protected bool ShouldSerializePadding()
    {
      return Padding != DefaultValues.TemplatePadding;
    }
    /// <summary>
    /// Resets the Padding property to its default value.
    /// </summary>
    public void ResetPadding()
    {
      Padding = DefaultValues.TemplatePadding;
    }

    /// <summary>
    /// Gets or sets the default width of an auto-generated tile, in cells.
    /// </summary>
    [C1Category("Layout")]
    [C1Description("Template.DefaultHorizontalSize", "Specifies the default width of an auto-generated tile, in cells.")]
    [DefaultValue(1)]
    public int DefaultHorizontalSize
    {
      get { return _defaultHorzSize; }
      set
      {
        // The allowed range is 1 to 1000 cells. Values outside it throw and leave the size
        // unchanged.
        if (value < 1) ColorTextConverter.ThrowArgumentMinOutOfRange("DefaultHorizontalSize", value, 1);
        if (value > 1000) ColorTextConverter.ThrowArgumentMaxOutOfRange("DefaultHorizontalSize", value, 1000);
        _defaultHorzSize = value;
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
      get { return _defaultVertSize; }
      set
      {
        // The allowed range is 1 to 1000 cells. Values outside it throw and leave the size
        // unchanged.
        if (value < 1) ColorTextConverter.ThrowArgumentMinOutOfRange("DefaultVerticalSize", value, 1);
        if (value > 1000) ColorTextConverter.ThrowArgumentMaxOutOfRange("DefaultVerticalSize", value, 1000);
        _defaultVertSize = value;
      }
    }

    /// <summary>
    /// Occurs when the template is used for drawing a tile.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("Template.Paint", "Occurs when the template is used for drawing a tile.")]
    public event EventHandler<TemplatePaintEventArgs> Paint
    {
      add { _paintEvent += value; }
      remove { _paintEvent -= value; }
    }

    /// <summary>
    /// Raises the Paint event.
    /// </summary>
    /// <param name="e">A TemplatePaintEventArgs that contains the event data.</param>
    protected virtual void OnPaint(TemplatePaintEventArgs e)
    {
      if (_paintEvent != null)
        _paintEvent(this, e);
    }
    #endregion

    #region Internal members

    internal void SetTileControl(C1TileControl c)
    {
      _control = c;
    }

    internal void ScaleTemplate(float t)
    {
      // Each side is scaled on its own. The field is then set directly, which skips the Padding
      // setter and its tile refresh.
      int left = _padding.Left;
      int right = _padding.Right;
      int top = _padding.Top;
      int bottom = _padding.Bottom;
      ColorTextConverter.Scale(t, ref left);
      ColorTextConverter.Scale(t, ref right);
      ColorTextConverter.Scale(t, ref top);
      ColorTextConverter.Scale(t, ref bottom);
      _padding = new Padding(left, top, right, bottom);

      foreach (BaseElement elem in _elements)
        elem.Scale(t);
      foreach (BaseElement elem in _topmostElements)
        elem.Scale(t);
      // Slide elements are scaled through their slide, alongside this template's own element
      // lists.
      foreach (Slide slide in _slides)
        slide.ScaleElements(t);
    }

    internal void ResetSlides()
    {
      // Only visible tiles in visible groups are touched. The default template serves tiles with
      // no template, and any other template serves only the tiles that reference it.
      if (_control != null)
      {
        bool slideChanged = false;
        GroupCollection groups = _control.Groups;
        for (int g = 0; g < groups.Count; g++)
        {
          Group group = groups[g];
          if (!group.Visible)
            continue;
          TileCollection tiles = group.Tiles;
          for (int t = 0; t < tiles.Count; t++)
          {
            Tile tile = tiles[t];
            if (!tile.Visible)
              continue;

            if ((_isDefault && tile.Template == null) || (tile.Template == this))
            {
              tile.ResetElements();
              // The slide engine is updated here only for tiles showing slides. The timer restarts
              // at most once, after the loop, and only if some engine changed.
              if (tile.ShowSlides)
                slideChanged |= tile.UpdateSlideEngine();
            }
          }
        }

        if (slideChanged)
          _control.RestartSlideTimer();
      }
    }

    internal void UpdateTiles()
    {
      if (_control != null)
      {
        bool slideChanged = false;
        GroupCollection groups = _control.Groups;
        for (int g = 0; g < groups.Count; g++)
        {
          Group group = groups[g];
          if (!group.Visible)
            continue;
          TileCollection tiles = group.Tiles;
          for (int t = 0; t < tiles.Count; t++)
          {
            Tile tile = tiles[t];
            if (!tile.Visible)
              continue;

            // The rules match ResetSlides, but every matching tile's slide engine is updated,
            // whether or not it shows slides.
            if ((_isDefault && tile.Template == null) || (tile.Template == this))
            {
              tile.ResetElements(false);
              slideChanged |= tile.UpdateSlideEngine();
            }
          }
        }

        if (slideChanged)
          _control.RestartSlideTimer();
      }
    }

    internal void ReloadElementImages()
    {
      // Only image and panel elements directly in these two collections are resized. Slide
      // elements are not visited.
      foreach (BaseElement elem in _elements)
      {
        ImageElement imgElem = elem as ImageElement;
        if (imgElem != null)
          imgElem.UpdateSize();
        else
        {
          PanelElement panelElem = elem as PanelElement;
          if (panelElem != null)
            panelElem.UpdateSize();
        }
      }
      foreach (BaseElement elem in _topmostElements)
      {
        ImageElement imgElem = elem as ImageElement;
        if (imgElem != null)
          imgElem.UpdateSize();
        else
        {
          PanelElement panelElem = elem as PanelElement;
          if (panelElem != null)
            panelElem.UpdateSize();
        }
      }
    }

    internal void DrawSlide(Graphics g, Tile t, Slide slide)
    {
      Color back = slide.ResolveBackColor(t);
      // A slide color with zero alpha leaves the surface as it is, unlike DrawTemplate, which
      // always clears.
      if (back.A > 0)
        g.Clear(back);

      // Only the slide's own elements are drawn here. Topmost elements are added later, over the
      // finished bitmap.
      Render(g, t, slide.Elements);

      TemplatePaintEventArgs e = new TemplatePaintEventArgs(
        g, new Rectangle(0, 0, t.Width, t.Height), t, slide);
      OnPaint(e);
    }

    internal void DrawTemplate(Graphics g, Tile t)
    {
      Color back = GetBackColor(t);
      // An empty color clears to transparent, because Clear needs a concrete color.
      g.Clear(back.IsEmpty ? Color.Transparent : back);

      Render(g, t, _elements);

      TemplatePaintEventArgs e = new TemplatePaintEventArgs(
        g, new Rectangle(0, 0, t.Width, t.Height), t);
      OnPaint(e);
    }

    internal void DrawBitmapBackground(Graphics g, Tile t, Bitmap bmp)
    {
      // The pre-rendered slide bitmap replaces the surface, and only topmost elements are drawn on
      // top of it.
      g.Clear(Color.Transparent);
      g.DrawImage(bmp, 0, 0, new Rectangle(0, 0, t.Width, t.Height), GraphicsUnit.Pixel);

      Render(g, t, _topmostElements);
    }

    internal void DrawSlideTransition(Graphics g, Tile t, Bitmap bmp1, Bitmap bmp2, SlideTransition transition, double alpha)
    {
      g.Clear(Color.Transparent);

      int width = t.Width;
      int height = t.Height;

      // Push directions are mirrored for right-to-left tiles before the geometry below is chosen.
      // The fade check further down uses the transition as passed in.
      SlideTransition trn = ColorTextConverter.GetRtlCompatibleTransition(transition, t.Rtl);

      switch (trn)
      {
        case SlideTransition.Fade:
          // For a fade the outgoing slide is drawn fully opaque here, and the incoming slide is
          // blended over it below.
          g.DrawImage(bmp1, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
          break;
        case SlideTransition.PushFromBottom:
          {
            // The split offset rounds to the nearest pixel: alpha 0.25 on a 100-pixel-high tile
            // gives y = 25. At 0 or the full height a single bitmap is drawn whole, so no source
            // rectangle ever has zero height.
            int y = (int)(alpha * height + .5);
            if (y == 0)
              g.DrawImage(bmp1, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            else if (y == height)
              g.DrawImage(bmp2, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            else
            {
              // The outgoing slide moves up by y pixels while the top y rows of the incoming slide
              // fill the band left free at the bottom.
              g.DrawImage(bmp1, 0, 0, new Rectangle(0, y, width, height - y), GraphicsUnit.Pixel);
              g.DrawImage(bmp2, 0, height - y, new Rectangle(0, 0, width, y), GraphicsUnit.Pixel);
            }
          }
          break;
        case SlideTransition.PushFromTop:
          {
            int y = (int)(alpha * height + .5);
            if (y == 0)
              g.DrawImage(bmp1, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            else if (y == height)
              g.DrawImage(bmp2, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            else
            {
              // The incoming slide's bottom y rows enter at the top and push the outgoing slide
              // down by y.
              g.DrawImage(bmp2, 0, 0, new Rectangle(0, height - y, width, y), GraphicsUnit.Pixel);
              g.DrawImage(bmp1, 0, y, new Rectangle(0, 0, width, height - y), GraphicsUnit.Pixel);
            }
          }
          break;
        case SlideTransition.PushFromLeft:
          {
            int x = (int)(alpha * width + .5);
            if (x == 0)
              g.DrawImage(bmp1, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            else if (x == width)
              g.DrawImage(bmp2, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            else
            {
              // The incoming slide's rightmost x columns enter at the left and push the outgoing
              // slide right by x.
              g.DrawImage(bmp2, 0, 0, new Rectangle(width - x, 0, x, height), GraphicsUnit.Pixel);
              g.DrawImage(bmp1, x, 0, new Rectangle(0, 0, width - x, height), GraphicsUnit.Pixel);
            }
          }
          break;
        case SlideTransition.PushFromRight:
          {
            int x = (int)(alpha * width + .5);
            if (x == 0)
              g.DrawImage(bmp1, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            else if (x == width)
              g.DrawImage(bmp2, 0, 0, new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
            else
            {
              // The outgoing slide moves left by x while the leftmost x columns of the incoming
              // slide fill the right edge.
              g.DrawImage(bmp1, 0, 0, new Rectangle(x, 0, width - x, height), GraphicsUnit.Pixel);
              g.DrawImage(bmp2, width - x, 0, new Rectangle(0, 0, x, height), GraphicsUnit.Pixel);
            }
          }
          break;
      }

      // The incoming bitmap is drawn with its alpha channel scaled by alpha, so 0.5 shows it at
      // half opacity over the outgoing slide.
      if (transition == SlideTransition.Fade)
      {
        // The matrix is built once and kept; later calls only change the alpha scale in Matrix33.
        if (_fadeMatrix == null)
        {
          float[][] matrix =
          {
            new float[] {1, 0, 0, 0, 0},
            new float[] {0, 1, 0, 0, 0},
            new float[] {0, 0, 1, 0, 0},
            new float[] {0, 0, 0, (float) alpha, 0},
            new float[] {0, 0, 0, 0, 1}
          };
          _fadeMatrix = new ColorMatrix(matrix);
        }
        else
          _fadeMatrix.Matrix33 = (float)alpha;
        // A new ImageAttributes is made and disposed on every call; only the matrix is reused.
        ImageAttributes ia = new ImageAttributes();
        ia.SetColorMatrix(_fadeMatrix);
        g.DrawImage(bmp2,
          new Rectangle(0, 0, width, height), 0, 0, width, height, GraphicsUnit.Pixel, ia);
        ia.Dispose();
      }

      // Topmost elements are drawn last, so they stay above both slides during the whole
      // transition.
      Render(g, t, _topmostElements);
    }

    void Render(Graphics g, Tile t, ElementCollection elements)
    {
      // Left and right padding are swapped for right-to-left tiles. With a 100x50 tile and padding
      // 5 on every side, clientRect is (5, 5, 90, 40).
      Padding padding = ColorTextConverter.GetRtlCompatiblePadding(Padding, t.Rtl);
      Rectangle r = new Rectangle(0, 0, t.Width, t.Height);
      Rectangle clientRect = r;
      clientRect.X += padding.Left;
      clientRect.Width -= padding.Horizontal;
      clientRect.Y += padding.Top;
      clientRect.Height -= padding.Vertical;
      // Docked panels take space from clientRect in collection order, so each one lays out inside
      // what the earlier ones left. Other elements lay out against the whole tile and the padding,
      // ignoring docked panels.
      foreach (BaseElement elem in elements)
      {
        PanelElement panelElem = elem as PanelElement;
        if (panelElem != null && panelElem.Dock != DockStyle.None)
          panelElem.LayoutSide(g, t, ref clientRect);
        else
          elem.Layout(g, t, r, padding);
        // Elements whose layout gives zero width or height are skipped and not rendered.
        if (elem.Width > 0 && elem.Height > 0)
          elem.Render(g, t);
      }
    }

    Color GetBackColor(Tile t)
    {
      // Default takes the tile's own background, Unbound takes this template's BackColor, and
      // BackColor1..5 read the matching tile property. Any other enum value paints magenta.
      switch (BackColorSelector)
      {
        case BackColorSelector.Default:
          return t.GetBackColor();
        case BackColorSelector.Unbound:
          return BackColor;
        case BackColorSelector.BackColor1:
          return t.BackColor1;
        case BackColorSelector.BackColor2:
          return t.BackColor2;
        case BackColorSelector.BackColor3:
          return t.BackColor3;
        case BackColorSelector.BackColor4:
          return t.BackColor4;
        case BackColorSelector.BackColor5:
          return t.BackColor5;
        default:
          return Color.Magenta;
      }
    }
    #endregion
  }
}
