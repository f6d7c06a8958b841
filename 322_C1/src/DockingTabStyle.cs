/*
 * Holds the look of a docking tab: caption, tab, unpinned-tab, tab-area, corner and border-color
 * sub-styles, plus images, back color, size mode and size. Each sub-style is created with the
 * shared base key and its own sub-key. LoadStyle fills the sub-styles and this object's own
 * properties from a configuration reader, using keys built under that base. Until LoadStyle runs,
 * SizeMode is Fit, BackColor is the system Control color, and the images are unset.
 */
using System;
using System.Drawing;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Docking.Drawing;
using C1.Win.CalviNix.Docking.Style;


internal sealed class DockingTabStyle : IDockingTabStyle {
  private const string BaseKey = "CalviNix\\C1DockingTab";
  private readonly TabAreaStyle _tabAreaStyle;
  private readonly CaptionsStyle _captionStyle;
  private readonly TabsStyle _tabTabsStyle;
  private readonly TabsStyle _tabUnpinnedTabsStyle;
  private readonly CornersStyle _tabCorners;
  private readonly BorderColorsStyle _tabBordersColors;

  public DockingTabStyle(IFontOwner fontOwner) {
    _captionStyle = new CaptionsStyle(BaseKey, "Caption", fontOwner);
    _tabTabsStyle = new TabsStyle(BaseKey, "Tabs", fontOwner);
    _tabUnpinnedTabsStyle = new TabsStyle(BaseKey, "Unpinned", fontOwner);
    _tabAreaStyle = new TabAreaStyle(BaseKey, "Tabs\\TabArea");
    _tabCorners = new CornersStyle(BaseKey, "Corner");
    _tabBordersColors = new BorderColorsStyle(BaseKey, "BorderColor");

    SizeMode = TabSizeModeEnum.Fit;
    BackColor = SystemColors.Control;
  }

  public TabSizeModeEnum SizeMode {
    get;
    set;
  }

  public Size Size {
    get;
    set;
  }

  public Image PinOnImage {
    get;
    set;
  }

  public Image PinOffImage {
    get;
    set;
  }

  public Image CloseImage {
    get;
    set;
  }

  public Image ListImage {
    get;
    set;
  }

  public ITabsStyle Tab {
    get {
      return _tabTabsStyle;
    }
  }

  public ITabsStyle Unpinned {
    get {
      return _tabUnpinnedTabsStyle;
    }
  }

  public ICaptionsStyle Caption {
    get {
      return _captionStyle;
    }
  }

  public ITabAreaStyle TabArea {
    get {
      return _tabAreaStyle;
    }
  }

  public Color BackColor {
    get;
    set;
  }

  public ICorners Corners {
    get {
      return _tabCorners;
    }
  }

  public IBorderColors BorderColor {
    get {
      return _tabBordersColors;
    }
  }

  /// <summary>
  /// Color, size mode and size are read with fallbacks of Control, Fit and 0 by 0, while the images
  /// take whatever GetImage returns. Borders and corners are loaded after the other settings.
  /// </summary>
  internal void LoadStyle(IConfigurationReader reg) {
    _captionStyle.Load(reg);
    _tabTabsStyle.Load(reg);
    _tabUnpinnedTabsStyle.Load(reg);
    _tabAreaStyle.Load(reg);

    PinOnImage = reg.GetImage(BaseKey + "\\PinOnImage");
    PinOffImage = reg.GetImage(BaseKey + "\\PinOffImage");
    CloseImage = reg.GetImage(BaseKey + "\\CloseImage");
    ListImage = reg.GetImage(BaseKey + "\\ListImage");
    BackColor = reg.GetColor(BaseKey + "\\BackColor", SystemColors.Control);
    SizeMode = reg.GetEnum(String.Format("{0}\\SizeMode", BaseKey), TabSizeModeEnum.Fit);
    Size = new Size(
        reg.GetInt(string.Format("{0}\\Size\\Width", BaseKey), 0),
        reg.GetInt(string.Format("{0}\\Size\\Height", BaseKey), 0));

    _tabBordersColors.Load(reg);
    _tabCorners.Load(reg);
  }

  /// <summary>
  /// Returns the base key rather than any property values.
  /// </summary>
  public override string ToString() {
    return BaseKey;
  }
}
