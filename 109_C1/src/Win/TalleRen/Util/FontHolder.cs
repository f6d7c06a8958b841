#region Using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;

#endregion

namespace C1.Win.TalleRen.Util
{
  #region " F O N T   H O L D E R "

  /// <summary>
  /// Provides font holder.
  /// </summary>
  [TypeConverter( typeof( ExpandableObjectConverter ) )]
  [Editor( typeof( FontHolderEditor ), typeof( UITypeEditor ) )]
  public class FontHolder
  {
    #region " F I E L D S "

    // holds the font object
    internal Font font;

    // owner that changes are reported to
    internal IFontOwner owner;

    #endregion

    #region " I N I T  &  D I S P O S E "

    /// <summary>
    /// Imported from the C runtime so that SetNativeVars can reset the floating-point control word
    /// before a Font is created.
    /// </summary>
    [DllImport( "msvcrt.dll", EntryPoint = "_controlfp" )]
    static extern int _controlfp( int n1, int n2 );

    internal FontHolder( IFontOwner owner, Font font )
    {
      this.owner = owner;
      this.font = font;
    }

    /// <summary>
    /// Without a font argument the holder starts with a 9pt Arial font.
    /// </summary>
    internal FontHolder( IFontOwner owner )
    {
      this.owner = owner;
      this.font = new Font( "Arial", 9 );
    }

    /// <summary>
    /// Constructs a FontHolder object defining a new font for a viewer.
    /// </summary>
    /// <param name="font">A <see cref="Font"/> object which specifies attributes 
    /// such as the size, name, and style of the new font.</param>
    public FontHolder( Font font )
    {
      this.font = font;
    }

    #endregion

    #region " C O N V E R S I O N  F R O M   /   T O"

    /// <summary>
    /// Converts FontHolder to System.Drawing.Font.
    /// </summary>
    public static implicit operator Font( FontHolder fontHolder )
    {
      // Throws NullReferenceException when the holder is null, because the Font property is read
      // from it.
      return fontHolder.Font;
    }

    /// <summary>
    /// Converts System.Drawing.Font to FontHolder.
    /// </summary>
    public static implicit operator FontHolder( Font f )
    {
      // A holder made by conversion has no owner, so later changes to it notify nobody.
      return new FontHolder( null, f );
    }

    #endregion

    #region " P R O P E R T I E S "

    /// <summary>
    /// Gets the wrapped Font object.
    /// </summary>

    [Browsable( false ), EditorBrowsable( EditorBrowsableState.Never )]
    public Font Font
    {
      get
      {
        return font;
      }

      set
      {
        PinSetFont( value );
      }
    }

    /// <summary>
    /// Gets the face name of the font.
    /// </summary>
    public string Name
    {
      get
      {
        return font.Name;
      }

      set
      {
        // Each setter builds a new Font from the current values and replaces the old one, because
        // a Font cannot be changed in place. PinSetFont then notifies the owner.
        SetNativeVars();
        PinSetFont( new Font( value, Size, font.Style ) );
      }
    }

    /// <summary>
    /// Gets the size of the font.
    /// </summary>
    public float Size
    {
      get
      {
        return font.Size;
      }

      set
      {
        SetNativeVars();
        PinSetFont( new Font( Name, value, font.Style ) );
      }
    }

    /// <summary>
    /// Gets a value that determines whether the font is bold.
    /// </summary>

    [DefaultValue( false )]
    public bool Bold
    {
      get
      {
        return font.Bold;
      }

      set
      {
        SetNativeVars();
        PinSetFont( new Font( Name, Size, BitModify( FontStyle.Bold, value ) ) );
      }
    }

    /// <summary>
    /// Gets a value that determines whether the font has italic style applied.
    /// </summary>
    [DefaultValue( false )]
    public bool Italic
    {
      get
      {
        return font.Italic;
      }

      set
      {
        SetNativeVars();
        PinSetFont( new Font( Name, Size, BitModify( FontStyle.Italic, value ) ) );
      }
    }

    /// <summary>
    /// Gets a value that determines whether the font is underlined.
    /// </summary>
    [DefaultValue( false )]
    public bool Underline
    {
      get
      {
        return font.Underline;
      }

      set
      {
        SetNativeVars();
        PinSetFont( new Font( Name, Size, BitModify( FontStyle.Underline, value ) ) );
      }
    }

    /// <summary>
    /// Gets a value that determines whether the font has strikethrough formatting applied.
    /// </summary>
    [DefaultValue( false )]
    public bool Strikethrough
    {
      get
      {
        return font.Strikeout;
      }

      set
      {
        SetNativeVars();
        PinSetFont( new Font( Name, Size, BitModify( FontStyle.Strikeout, value ) ) );
      }
    }
    /// <summary>
    /// Gets the GDI character set of the font.
    /// </summary>
    public byte GdiCharSet
    {
      get
      {
        return font.GdiCharSet;
      }

      set
      {
        SetNativeVars();
        // Rebuilding with GraphicsUnit.Point assumes the current size is in points.
        PinSetFont( new Font( Name, Size, font.Style, GraphicsUnit.Point, value ) );
      }
    }

    #endregion

    #region " U T I L I T I E S "

    /// <summary>
    /// Returns a standard presentation of FontHolder.
    /// </summary>
    public override string ToString()
    {
      if ( font == null )
        return "null";

      return string.Format( CultureInfo.CurrentCulture, "{0}, {1}pt, {2}",
        font.Name, font.Size, font.Style );
    }

    /// <summary>
    /// Sets the floating-point control word on Windows 9x platforms.
    /// </summary>
    static void SetNativeVars()
    {
      // Runs only on platforms older than Win32NT. Any failure of the native call is ignored, so
      // font creation continues.
      if ( Environment.OSVersion.Platform < PlatformID.Win32NT )
      {
        try
        {
          _controlfp( 0x8001F, 0x10 );
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Returns FontStyle with modification of specified styles.
    /// </summary>
    FontStyle BitModify( FontStyle fs, bool setBit )
    {
      // Turns one style bit on or off and leaves the others unchanged. For example, clearing Bold
      // from Bold|Italic gives Italic.
      return setBit ? ( font.Style | fs ) : ( (FontStyle)( (int)( font.Style ) & ~(int)( fs ) ) );
    }

    /// <summary>
    /// Sets font.
    /// </summary>
    void PinSetFont( System.Drawing.Font font )
    {
      this.font = font;
      if ( this.owner != null )
        // notify changes
        this.owner.ResetFonts();
    }

    #endregion
  }

  #endregion

  #region " F O N T   H O L D E R   E D I T O R "

  class FontHolderEditor : UITypeEditor
  {
    public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
    {
      // Without a context instance the property grid gets the base style and no dialog is shown.
      if ( context == null || context.Instance == null )
        return base.GetEditStyle( context );

      return UITypeEditorEditStyle.Modal;
    }

    public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
    {
      if ( context == null || context.Instance == null )
        return value;

      FontHolder fh = value as FontHolder;
      // show font dialog
      using ( FontDialog fd = new FontDialog() )
      {
        fd.AllowVerticalFonts = false;
        fd.Font = fh != null ? fh.Font : Control.DefaultFont;
        if ( fd.ShowDialog() == DialogResult.OK )
        {
          // A new owner-less holder is returned instead of changing the old one, so the designer
          // sees a new value and assigns it.
          fh = new FontHolder( null, fd.Font );
        }
      }
      return fh;
    }
  }
  #endregion
}
