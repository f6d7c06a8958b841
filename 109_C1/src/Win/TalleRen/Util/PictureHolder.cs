#region Using

using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Net;
using System.IO;
using C1.Util.Localization;

#endregion

namespace C1.Win.TalleRen.Util
{
  #region " P I C T U R E   H O L D E R "

  /// <summary>
  /// PictureHolder is a class that hold a picture object.
  /// The picture can be bound to a field, loaded from a file
  /// or loaded from an Url.
  /// </summary>
  public class PictureHolder
  {
    #region " F I E L D S "

    /// <summary>
    /// Shared by every PictureHolder. It holds the report directory set by SetReportFile, ending in
    /// "/", and is put before relative file names.
    /// </summary>
    internal static string fullFileName = null;
    /// <summary>
    /// Once a host name fails to resolve, all later URL loads are skipped until SetReportFile
    /// resets this flag.
    /// </summary>
    private static bool badHost = false;

    /// <summary>
    /// The field name to which the picture is bound.
    /// </summary>
    internal string fieldName;

    /// <summary>
    /// The picture object.
    /// </summary>
    internal Image image;

    /// <summary>
    /// The Url of the picture to load.
    /// </summary>
    internal string url;

    #endregion

    #region " C O N S T R U C T I N G "

    // value should be of type string, Image, or PictureHolder
    internal PictureHolder( object value )
    {
      // empty
      if ( value == null )
        return;

      // Image image?
      image = value as Image;

      // yes
      if ( image != null )
        return;

      // string url/filename?
      string s = value as string;

      // yes
      if ( s != null && s.Length > 0 )
      {
        // bound?
        if ( s.StartsWith( "[" ) || s.IndexOf( "." ) < 0 )
        {
          // A string that starts with "[" or has no dot is taken as a bound field name, not a
          // path.
          fieldName = s;
          return;
        }

        // url?
        if ( s.IndexOf( "//" ) > -1 || s.IndexOf( "\\\\" ) > -1 )
        {
          // The url is stored only if the download worked. Otherwise the same string is tried as a
          // local file.
          if ( LoadImageFromUrl( s ) )
          {
            url = s;
            return;
          }
        }

        // maybe it's a local file...
        LoadImageFromFile( s );

        // The string is never rejected. If the file load fails, the holder stays empty.
        return;
      }

      // is another PictureHolder?
      PictureHolder ph = value as PictureHolder;

      // yes
      if ( ph != null )
      {
        fieldName = ph.fieldName;
        // The copy shares the source's Image instance rather than cloning it.
        this.image = ph.image;
        url = ph.url;
        return;
      }

      // Any other non-null type is rejected.
      string err = Metafile.Util.Localization.C1Localizer.GetString( "Invalid parameter for PictureHolder constructor." );
      throw new ArgumentException( err );
    }

    #endregion

    #region " C O N V E R S I O N   F R O M   /   T O "

    public static implicit operator Image( PictureHolder picHolder )
    {
      return picHolder.Image;
    }

    #endregion

    #region " P R O P E R T I E S "

    /// <summary>
    /// Returns a value indicating whether the picture is bound.
    /// </summary>
    public bool IsBound
    {
      get
      {
        return fieldName != null;
      }
    }

    /// <summary>
    /// Returns a value indicating whether the picture is bound to an Url.
    /// </summary>
    public bool IsUrl
    {
      get
      {
        return url != null;
      }
    }

    /// <summary>
    /// Returns a value indicating whether the PictureHolder object
    /// is empty (has no data bound, image, or Url assigned).
    /// </summary>
    public bool IsEmpty
    {
      get
      {
        return fieldName == null && image == null && url == null;
      }
    }

    /// <summary>
    /// Returns the field name to which the picture is bound.
    /// </summary>
    public string FieldName
    {
      get
      {
        return this.fieldName;
      }
    }

    /// <summary>
    /// Returns the Image object loaded from a file or a Url.
    /// </summary>
    public Image Image
    {
      get
      {
        return this.image;
      }
    }

    /// <summary>
    /// Returns the Url from which the image is loaded.
    /// </summary>
    public string Url
    {
      get
      {
        return this.url;
      }
    }

    #endregion

    #region " U T I L I T I E S "

    /// <summary>
    /// Return the string vesrion of this picture holder.
    /// </summary>
    public override string ToString()
    {
      if ( fieldName != null )
        return fieldName;
      if ( url != null )
        return url;
      if ( image != null )
        return Metafile.Util.Localization.C1Localizer.GetString( "(Picture)" );
      return Metafile.Util.Localization.C1Localizer.GetString( "(none)" );
    }

    internal bool LoadFromVar( object ob )
    {
      // Clears the previous image first, so a failed load leaves the holder with no image.
      image = null;
      try
      {
        // string?
        string s = ob as string;
        // Only strings shorter than 260 characters are treated as paths or URLs. Longer strings
        // fall through and return false.
        if ( s != null && s.Length < 260 )
        {
          // url?
          if ( s.IndexOf( "//" ) > -1 || s.IndexOf( "\\\\" ) > -1 )
          {
            if ( LoadImageFromUrl( s ) )
              return true;
          }

          // local file...
          return LoadImageFromFile( ( string )ob );
        }

        // array?
        byte[] b = ob as byte[];
        if ( b != null )
          return LoadFromRes( b );

        Image im = ob as Image;
        if ( im != null )
        {
          image = im;
          return true;
        }
      }
      catch
      {
      }

      return false;
    }

    /// <summary>
    /// Load an image from a network resource, and if we manage, return it 
    /// and true.
    /// </summary>
    internal bool LoadImageFromUrl( string url )
    {
      if ( badHost )
        return false;

      // url?
      try
      {
        WebRequest wr = WebRequest.Create( url );
        using ( WebResponse resp = wr.GetResponse() )
        using ( Stream s = resp.GetResponseStream() )
        {
          MemoryStream ms = new MemoryStream();
          byte[] buf = new byte[0x4000];
          int n;
          while ( ( n = s.Read( buf, 0, buf.Length ) ) > 0 )
            ms.Write( buf, 0, n );
          ms.Position = 0;
          image = Image.FromStream( ms );
          s.Close();
          return true;
        }
      }
      catch ( Exception ex )
      {
        // Only a name-resolution failure sets badHost. Other errors just fail this single load.
        if ( ex is WebException && ( ( WebException )ex ).Status == WebExceptionStatus.NameResolutionFailure )
          badHost = true;

        return false;
      }
    }

    /// <summary>
    /// Try to load an image from a local file. If successful return the image and true.
    /// </summary>
    internal bool LoadImageFromFile( string fileName )
    {
      // if there's no path, use the report path
      if ( fileName.IndexOf( ":" ) < 0 && fullFileName != null )
        fileName = fullFileName + fileName;

      // make sure the file exists
      if ( !File.Exists( fileName ) )
        return false;

      // load the image
      if ( ( Path.GetExtension( fileName ).ToLower() ).Equals( ".cur" ) )
      {
        try
        {
          Cursor c = new Cursor( fileName );

          Rectangle rectDest = new Rectangle( new Point( 0, 0 ), c.Size );

          image = new Bitmap( c.Size.Width, c.Size.Height );
          // The bitmap is drawn from the cursor so the cursor can be disposed afterwards.
          Graphics g = Graphics.FromImage( image );
          c.Draw( g, rectDest );
          c.Dispose();
          return true;
        }
        catch
        {
          return false;
        }
      }
      else
      {
        try
        {
          using ( FileStream fs = new FileStream( fileName, FileMode.Open, FileAccess.Read ) )
          {
            // The file is copied into memory so the image does not depend on the file stream,
            // which is closed when the using block ends.
            MemoryStream ms = new MemoryStream();
            while ( true )
            {
              int i = fs.Read( rgbBuffer, 0, rgbBuffer.Length );
              if ( i == 0 )
                break;
              ms.Write( rgbBuffer, 0, i );
            }
            ms.Flush();
            ms.Position = 0;
            image = Image.FromStream( ms );
            return true;
          }
        }
        catch
        {
          return false;
        }
      }
    }

    internal bool LoadFromRes( byte[] res )
    {
      // no image
      image = null;

      if ( res == null )
        return false;

      // get byte headres
      int headerSize = 0;
      // Resource bytes starting with 21, 28 and at least 80 long have a header before the bitmap.
      // The scan looks for a "BM" signature from offset 78. If none is found, the offset falls
      // back to 135.
      if ( res.Length >= 80 && res[0] == 21 && res[1] == 28 )
      {
        headerSize = 78;
        for ( ; headerSize < res.Length - 1; headerSize++ )
        {
          if ( res[headerSize] == 66 && // B
              res[headerSize + 1] == 77 ) // M
            break;
        }
        if ( res[headerSize] != 66 || res[headerSize + 1] != 77 )
          headerSize = 135;
      }

      //load image from stream
      try
      {
        // A decode failure is swallowed, and the result then reports false because image stays
        // null.
        MemoryStream ms = new MemoryStream( res, headerSize, res.Length - headerSize );
        image = Image.FromStream( ms );
      }
      catch { }

      return image != null;
    }

    internal static void SetReportFile( string fileName )
    {
      fullFileName = Path.GetDirectoryName( fileName );
      if ( fullFileName != null && fullFileName.Length > 0 )
      {
        // A trailing slash is added and backslashes are turned into slashes, so a relative name
        // can simply be appended.
        fullFileName += "/";

        fullFileName = fullFileName.Replace( "\\", "/" );
      }
      badHost = false;
    }

    /// <summary>
    /// Selects a file extension for an image, based on the format of the image(JPG, PNG, BMP).
    /// </summary>
    internal static string GetRelFileName( Image im )
    {
      if ( im == null )
        return null;

      string extension = "pic";
      ImageFormat imf = im.RawFormat;

      if ( imf.Equals( ImageFormat.Bmp ) )
        extension = "bmp";
      else if ( imf.Equals( ImageFormat.MemoryBmp ) )
        extension = "png";
      else if ( imf.Equals( ImageFormat.Gif ) )
        extension = "gif";
      else if ( imf.Equals( ImageFormat.Icon ) )
        extension = "ico";
      else if ( imf.Equals( ImageFormat.Jpeg ) )
        extension = "jpg";
      else if ( imf.Equals( ImageFormat.Png ) )
        extension = "png";
      else if ( imf.Equals( ImageFormat.Tiff ) )
        extension = "tiff";
      else if ( imf.Equals( ImageFormat.Emf ) )
        extension = "png"; //EMF and WMF -> png
      else if ( imf.Equals( ImageFormat.Wmf ) )
        extension = "png";

      return extension;
    }

    /// <summary>
    /// A shared static buffer, so concurrent file loads on different threads would overwrite each
    /// other's chunks.
    /// </summary>
    internal static byte[] rgbBuffer = new byte[0x4000];

    #endregion
  }

  #endregion
}
