#region " U S I N G "

using System;
using System.IO;

#endregion

namespace C1.C1Zip
{
  /// <summary>
  /// Derives from IOException so existing IO error handlers also catch zip failures.
  /// </summary>
  public class ZipFileException : IOException
  {
    #region " C O N S T R U C T O R S "

    /// <summary>
    /// Set the exceptions error message.
    /// </summary>
    public ZipFileException( string msg )
      : base( msg )
    {
    }

    /// <summary>
    /// Set the exceptions error message.
    /// </summary>
    public ZipFileException( string msg, string filename )
      : base( msg )
    {
    }

    /// <summary>
    /// The filename argument is accepted but not kept, so only the message and inner exception
    /// reach the caller.
    /// </summary>
    public ZipFileException( string msg, string filename, Exception innerException )
      : base( msg, innerException )
    {
    }
    #endregion
  }
}
