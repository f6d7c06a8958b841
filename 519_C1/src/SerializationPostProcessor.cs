using System;
using System.Windows.Forms;
using System.Collections.Generic;

using C1.Util;
using C1.Util.Win;
using C1.FenleVel;
using C1.FenleVel.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.IO;
#if PRINT_CORE
// C1.Util.FontKey (a font's name, bold and italic as a dictionary key) is 260's, a UWP assembly; the same key here
using FontKey = System.Tuple<string, bool, bool>;
#endif

/// <summary>
/// Fonts loaded from embedded data, keyed by name, bold and italic. Nothing here removes an entry,
/// so a font stays registered once added.
/// </summary>
internal static class SerializationPostProcessor
{
  /// <summary>
  /// Holds either a memory handle or a temp file and releases whichever is set. The finalizer
  /// covers a missed Dispose.
  /// </summary>
  class FontRegistration : IDisposable
  {
    public FontKey Key;
    public byte[] FontData;
    public IntPtr MemoryHandle;
    public string TempFilePath;

    ~FontRegistration()
    {
      Dispose();
    }

    public void Dispose()
    {
      if (MemoryHandle != IntPtr.Zero)
      {
        Win32.RemoveFontMemResourceEx(MemoryHandle);
        MemoryHandle = IntPtr.Zero;
      }
      if (TempFilePath != null)
      {
        Win32.RemoveFontResource(TempFilePath);
        File.Delete(TempFilePath);
        TempFilePath = null;
      }
      GC.SuppressFinalize(this);
    }
  }

  static Dictionary<FontKey, FontRegistration> _registry;

  public unsafe static void Register(EmbeddedFont embeddedFont)
  {
    // One lock serializes all registrations and the lazy creation of _registry.
    lock (typeof(SerializationPostProcessor))
    {
      if (_registry == null)
        _registry = new Dictionary<FontKey, FontRegistration>();
      FontKey key = new FontKey(embeddedFont.FontName, embeddedFont.Bold, embeddedFont.Italic);
      FontRegistration registryItem;
      if (_registry.TryGetValue(key, out registryItem))
      {
        // Key already used, check if fonts are different
        if (registryItem.FontData.Length == embeddedFont.FontData.Length)
        {
          int i;
          for (i = 0; i < registryItem.FontData.Length && registryItem.FontData[i] == embeddedFont.FontData[i]; i++) { }
          if (i >= registryItem.FontData.Length)
            return; // same font anyway.
        }
        // report duplicate font to the user
        WarningForm.ShowWarning(string.Format(C1.FenleVel.Localization.Strings.EmbeddedFont.Errors.DuplicateFontNameWarning, embeddedFont.FontName), "Software\\VelteNor\\C1PrintDocument\\DisableDuplicateFontWarning");
        return;
      }
      // Check if font exists on the machine
      using (InstalledFontCollection fontCollection = new InstalledFontCollection())
      {
        foreach (FontFamily family in fontCollection.Families)
        {
          if (family.Name == embeddedFont.FontName && family.IsStyleAvailable(embeddedFont.Style))
            return;
        }
      }
      // Add font resource
      IntPtr handle = IntPtr.Zero;
      string tempFileName = null;
      // PlatformID below Win32NT lacks AddFontMemResourceEx. The temp file stays until Dispose
      // removes the resource and deletes it.
      if ((int)Environment.OSVersion.Platform < 2) // Win32s or Windows 9x, not Windows NT
      {
        // For older systems like Win98 - copy the font file to the temporary directory and add it as a font resource.
        tempFileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        using (FileStream stm = new FileStream(tempFileName, FileMode.Create, FileAccess.Write))
          stm.Write(embeddedFont.FontData, 0, embeddedFont.FontData.Length);
        Win32.AddFontResource(tempFileName);
      }
      else
      {
        // Add font from memory
        int numFonts = 0;
        // The array is pinned only during the call, because GDI keeps its own copy of the data.
        fixed (byte* pData = embeddedFont.FontData)
          handle = Win32.AddFontMemResourceEx((IntPtr)pData, embeddedFont.FontData.Length, IntPtr.Zero, ref numFonts);
      }
      // Save the data
      registryItem = new FontRegistration();
      // The bytes are kept so a later font with the same key can be compared.
      registryItem.FontData = embeddedFont.FontData;
      registryItem.Key = key;
      registryItem.MemoryHandle = handle;
      registryItem.TempFilePath = tempFileName;
      _registry.Add(key, registryItem);
    }

  }
}
