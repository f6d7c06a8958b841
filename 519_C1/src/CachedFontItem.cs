/*
 * Caches GDI font handles built from a .NET Font plus text position, rotation, charset, scale and
 * vertical-face settings. FontFactory.GetFont searches a per-thread list by a hash over those
 * settings, then compares every field. On a hit it returns the item with its reference count
 * raised; otherwise it creates a CachedFontItem, which converts the settings to a LOGFONT and
 * calls CreateFontIndirect. Release lowers the count, and only items at zero references are
 * evicted once the list exceeds MaxCacheSize. Eviction, the finalizers and Dispose free handles
 * with DeleteObject.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;

using C1.FenleVel;
using C1.Util.Win;
using Utils = C1.FenleVel.Utils;
using GraphicsUtils = C1.FenleVel.GraphicsUtils;

internal class CachedFontItem
{
  private int m_usedCount;
  private TextPositionEnum m_textPosition;
  private float m_rotateAngle;
  private string m_name;
  private float m_size;
  private FontStyle m_style;
  private GraphicsUnit m_unit;
  private byte m_gdiCharSet;
  private bool m_gdiVerticalFont;
  private float m_fontScale;
  private float m_fontScaleForRemoteDevice;
  private bool m_gdiSimulation;
  private int m_hashCode;
  private IntPtr m_fontHandle;

  /// <summary>
  /// Stores the settings, folding Underline into the style when requested, creates the GDI handle
  /// from the LOGFONT and caches the hash of the final field values. GetFont passes an already
  /// normalized angle, so stored angles match its lookups.
  /// </summary>
  public CachedFontItem(Font font, string name, byte gdiCharSet, float rotateAngle, TextPositionEnum textPosition, bool underline, float fontScale, float fontScaleForRemoteDevice, bool gdiSimulation)
  {
    m_usedCount = 0;

    m_rotateAngle = rotateAngle;
    m_textPosition = textPosition;

    m_name = name;
    m_size = font.Size;
    m_style = font.Style;
    if (underline)
    {
      m_style |= FontStyle.Underline;
    }

    m_unit = font.Unit;
    m_gdiCharSet = gdiCharSet;
    m_gdiVerticalFont = font.GdiVerticalFont;
    m_fontScale = fontScale;
    m_fontScaleForRemoteDevice = fontScaleForRemoteDevice;
    m_gdiSimulation = gdiSimulation;

    Win32.LOGFONT lfFont = ToLogFont(underline);
    m_fontHandle = Win32.CreateFontIndirect(lfFont);
    m_hashCode = GetHashCode();
  }

  /// <summary>
  /// Frees the GDI handle if DeleteHandle was never called.
  /// </summary>
  ~CachedFontItem()
  {
    DeleteHandle();
  }

  public Win32.LOGFONT ToLogFont(bool underline)
  {
    Win32.LOGFONT lfFont = new Win32.LOGFONT();
    // A negative lfHeight asks GDI for character height rather than cell height. Points become
    // pixels at screen DPI: 12 pt at 96 DPI gives -(12*96/72) = -16.
    lfFont.lfHeight = -Utils.Round(m_size * GraphicsUtils.ScreenDpiY / 72f);
    lfFont.lfWidth = 0;
    float rotateAngle = Utils.NormalizeAngle(m_rotateAngle);
    // Escapement and orientation are in tenths of a degree, so 30.5 degrees becomes 305.
    lfFont.lfOrientation = Utils.Round(rotateAngle * 10f);
    lfFont.lfEscapement = Utils.Round(rotateAngle * 10f);
    // In GDI, an "@" prefix on the face name selects the font's vertical variant.
    lfFont.lfFaceName = m_gdiSimulation ? "@" + m_name : m_name;
    lfFont.lfCharSet = m_gdiCharSet;
    // 400 and 700 are the GDI normal and bold weights.
    lfFont.lfWeight = ((m_style & FontStyle.Bold) == 0) ? 400 : 700;
    lfFont.lfItalic = (byte)(((m_style & FontStyle.Italic) != 0) ? 1 : 0);
    lfFont.lfUnderline = ((m_style & FontStyle.Underline) == 0 && !underline) ? (byte)0 : (byte)1;
    lfFont.lfStrikeOut = (byte)(((m_style & FontStyle.Strikeout) != 0) ? 1 : 0);
    lfFont.lfOutPrecision = 0;
    lfFont.lfClipPrecision = 0;

    // The pixel height is rescaled by m_fontScaleForRemoteDevice / ScreenDpiY, and sub- and
    // superscript shrink it by a further 1.5. With a scale of 96 at 96 DPI, -16 stays -16 for
    // normal text and becomes about -10.7 before rounding for subscript.
    switch (m_textPosition)
    {
    case TextPositionEnum.Subscript:
      lfFont.lfHeight = Utils.Round((lfFont.lfHeight * m_fontScaleForRemoteDevice / GraphicsUtils.ScreenDpiY) / 1.5f);
      break;
    case TextPositionEnum.Superscript:
      lfFont.lfHeight = Utils.Round((lfFont.lfHeight * m_fontScaleForRemoteDevice / GraphicsUtils.ScreenDpiY) / 1.5f);
      break;
    default:
      lfFont.lfHeight = Utils.Round((lfFont.lfHeight * m_fontScaleForRemoteDevice / GraphicsUtils.ScreenDpiY));
      break;
    }

    return lfFont;
  }

  public static int ComputeHash(TextPositionEnum textPosition, float rotateAngle, string name, float size, FontStyle style, GraphicsUnit unit, byte gdiCharSet, bool gdiVerticalFont, float fontScale, float fontScaleForRemoteDevice, bool gdiSimulation)
  {
    // Each float is truncated to int before the XOR, so sizes 10.2 and 10.8 hash alike. The hash
    // only narrows the search, and GetFont still compares every field.
    return ((int)textPosition ^ (int)rotateAngle ^ name.GetHashCode() ^ (int)size ^ (int)style ^ (int)unit ^ gdiCharSet ^ (gdiVerticalFont ? 1 : 0) ^ (int)fontScale ^ (int)fontScaleForRemoteDevice ^ (gdiSimulation ? 1 : 0));
  }

  public override int GetHashCode()
  {
    return ComputeHash(m_textPosition, m_rotateAngle, m_name, m_size, m_style, m_unit, m_gdiCharSet, m_gdiVerticalFont, m_fontScale, m_fontScaleForRemoteDevice, m_gdiSimulation);
  }

  public override bool Equals(object obj)
  {
    CachedFontItem item = obj as CachedFontItem;
    if (item != null)
    {
      return m_textPosition == item.m_textPosition 
        && m_rotateAngle == item.m_rotateAngle 
        && m_name == item.m_name 
        && m_size == item.m_size 
        && m_style == item.m_style 
        && m_unit == item.m_unit 
        && m_gdiCharSet == item.m_gdiCharSet 
        && m_gdiVerticalFont == item.m_gdiVerticalFont 
        && m_fontScale == item.m_fontScale 
        && m_fontScaleForRemoteDevice == item.m_fontScaleForRemoteDevice 
        && m_gdiSimulation == item.m_gdiSimulation;
    }
    // Anything that isn't a CachedFontItem falls back to reference equality.
    return base.Equals(obj);
  }

  /// <summary>
  /// Reference count: GetFont raises it, and eviction removes only items whose count is back at
  /// zero.
  /// </summary>
  public void Release()
  {
    m_usedCount--;
  }

  public void AddRef()
  {
    m_usedCount++;
  }

  /// <summary>
  /// A second call finds the handle already zero and only suppresses the finalizer; after any call,
  /// Handle returns IntPtr.Zero.
  /// </summary>
  public void DeleteHandle()
  {
    if (m_fontHandle != IntPtr.Zero)
    {
      Win32.DeleteObject(m_fontHandle);
      m_fontHandle = IntPtr.Zero;
    }
    GC.SuppressFinalize(this);
  }

  public int RefCount
  {
    get { return m_usedCount; }
  }

  public IntPtr Handle
  {
    get { return m_fontHandle; }
  }

  public TextPositionEnum Position
  {
    get { return m_textPosition; }
  }

  public float Angle
  {
    get { return m_rotateAngle; }
  }

  public string FaceName
  {
    get { return m_name; }
  }

  public float Size
  {
    get { return m_size; }
  }

  public FontStyle Style
  {
    get { return m_style; }
  }

  public GraphicsUnit Unit
  {
    get { return m_unit; }
  }

  public byte CharSet
  {
    get { return m_gdiCharSet; }
  }

  public bool IsVertical
  {
    get { return m_gdiVerticalFont; }
  }

  public float Offset
  {
    get { return m_fontScale; }
  }

  public float ScaleFactor
  {
    get { return m_fontScaleForRemoteDevice; }
  }

  public int Hash
  {
    get { return m_hashCode; }
  }

  public bool UseVerticalFaceName
  {
    get { return m_gdiSimulation; }
  }
}

/// <summary>
/// The cache is itself the list of items, and the class owns their GDI handles.
/// </summary>
internal class FontFactory : List<CachedFontItem>, IDisposable
{
  #region ** fields
  public const int MaxCacheSize = 200;
  /// <summary>
  /// ThreadStatic gives each thread its own cache, so the list needs no lock and a handle is reused
  /// only on the thread that created it.
  /// </summary>
  [ThreadStatic()]
  static FontFactory m_inst;
  #endregion

  #region ** object model
  ~FontFactory()
  {
    Dispose();
  }

  /// <summary>
  /// Deletes the handle of every cached item; the items themselves remain in the list.
  /// </summary>
  public void Dispose()
  {
    for (int i = 0; i < Count; i++)
    {
      this[i].DeleteHandle();
    }

    GC.SuppressFinalize(this);
  }

  public static CachedFontItem GetFont(Font font, string name, byte gdiCharSet, float rotateAngle, TextPositionEnum textPosition, bool underline, float fontScale, float fontScaleForRemoteDevice, bool gdiSimulation)
  {
    // The angle is normalized before hashing so it matches the normalized angle stored in
    // CachedFontItem.
    rotateAngle = Utils.NormalizeAngle(rotateAngle);
    // Underline is folded into the style the same way the constructor does it, so the hash and the
    // field comparison line up with stored items.
    FontStyle style = underline ? font.Style | FontStyle.Underline : font.Style;

    int hashCodeLookup = CachedFontItem.ComputeHash(textPosition, rotateAngle, name, font.Size, style, font.Unit, gdiCharSet, font.GdiVerticalFont, fontScale, fontScaleForRemoteDevice, gdiSimulation);

    // The stored hash rejects most items cheaply, and the full comparison handles collisions.
    foreach (CachedFontItem itemX in Instance)
    {
      if (itemX.Hash == hashCodeLookup
        && itemX.Position == textPosition
        && itemX.Angle == rotateAngle
        && itemX.FaceName == name
        && itemX.Size == font.Size
        && itemX.Style == style
        && itemX.Unit == font.Unit
        && itemX.CharSet == gdiCharSet
        && itemX.IsVertical == font.GdiVerticalFont
        && itemX.Offset == fontScale
        && itemX.ScaleFactor == fontScaleForRemoteDevice
        && itemX.UseVerticalFaceName == gdiSimulation)
      {
        itemX.AddRef();
        return itemX;
      }
    }

    // Above MaxCacheSize, unreferenced items are deleted from the front until the count drops back
    // to MaxCacheSize; referenced items are skipped. For example, 203 items with item 0 in use
    // lose items 1 to 3, leaving 200, and the add then makes 201.
    int i = 0;
    while (Instance.Count > MaxCacheSize && i < Instance.Count)
    {
      if (Instance[i].RefCount == 0)
      {
        Instance[i].DeleteHandle();
        Instance.RemoveAt(i);
      }
      else
      {
        i++;
      }
    }

    // The new item is returned holding one reference.
    CachedFontItem item = new CachedFontItem(font, name, gdiCharSet, rotateAngle, textPosition, underline, fontScale, fontScaleForRemoteDevice, gdiSimulation);
    Instance.Add(item);
    item.AddRef();
    return item;
  }

  public static FontFactory Instance
  {
    get
    {
      if (m_inst == null)
      {
        m_inst = new FontFactory();
      }
      return m_inst;
    }
  }
  #endregion
}
