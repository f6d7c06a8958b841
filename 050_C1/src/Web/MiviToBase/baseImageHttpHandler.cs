/*
 * Serves image bytes over HTTP from one of three stores, chosen by query parameters: session
 * state, the application cache, or a file on the server. ProcessRequest tries the SessionID,
 * CacheID and FileID parameters in turn and hands the first key it finds to
 * ProcessRequestInternal. If none is present, nothing is written. For session and cache, the bytes
 * live under key plus "_ImageBytes" and a name carrying an extension under key plus "_Hash". A
 * Delete flag removes those entries, or a temporary file, once they have been read.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.IO;

namespace C1.Web.MiviToBase
{
	public abstract class baseImageHttpHandler : IHttpHandler, IRequiresSessionState
	{
		#region IHttpHandler Members
		public void ProcessRequest( System.Web.HttpContext context )
		{	
			// This order decides the source when a request carries several IDs, so session wins
			// over cache, and cache wins over file.
			String key = urlSession.Id( context.Request );
			if ( key != null )
			{
				ProcessRequestInternal( context, ImageTransferMethodEnum.Session, key );
				return;
			}

			key = urlCache.Id( context.Request );
			if ( key != null )
			{
				ProcessRequestInternal( context, ImageTransferMethodEnum.Cache, key );
				return;
			}

			key = urlFile.Id( context.Request );
			if ( key != null )
			{
				ProcessRequestInternal( context, ImageTransferMethodEnum.File, key );
				return;
			}
		}

		private void ProcessRequestInternal( System.Web.HttpContext context, ImageTransferMethodEnum transfer, String key )
		{
			byte[] byteImage = null;
			// Whatever stores an image must use these same suffixes, or these lookups return null
			// and no image is sent.
			String ImageBytes = key + "_ImageBytes";
			String ImageHash = key + "_Hash";


			bool deleteStatus = urlDelete.DeleteStatus( context.Request );

			if ( transfer == ImageTransferMethodEnum.Session )
			{
					byteImage = ( byte[] ) context.Session[ ImageBytes ] ;
					// The key is replaced by the stored name so that getContentType can read its
					// extension, for example "chart.gif".
					key = ( String ) context.Session[ ImageHash ];

					if ( deleteStatus )
					{
						try
						{
							context.Session.Remove( ImageBytes );
							context.Session.Remove( ImageHash );
						}
						catch
						{
						}
					}
			}
			else if ( transfer == ImageTransferMethodEnum.Cache )
			{
					byteImage = ( byte[] ) context.Cache[ ImageBytes ];
					key = ( String ) context.Cache[ ImageHash ];

					if ( deleteStatus )
					{
						try
						{
							context.Cache.Remove( ImageBytes );
							context.Cache.Remove( ImageHash );
						}
						catch
						{
						}
					}
			}
			else if ( transfer == ImageTransferMethodEnum.File )
			{
				try
				{
					FileInfo fi = new FileInfo( context.Server.MapPath( key ) );

					// A file whose extension is not .gif, .jpg or .png gets a length of 0 and is
					// never opened.
					int cb = isImageFile( fi ) ? ( int ) fi.Length : 0;

					if ( cb > 0 )
					{
						byteImage = new byte[ cb ];

						FileStream fs = fi.OpenRead();
						// A short read drops the image, so partial bytes are never sent.
						if ( fs.Read( byteImage, 0, cb ) != cb )
						{
							byteImage = null;
						}
						fs.Close();
						
						if ( deleteStatus && isTempImageFile( fi ) )
						{
							fi.Delete();
						}
					}
				}
				catch
				{
					byteImage = null;
				}
			}


			if ( byteImage != null )
			{
				context.Response.Clear();

				// A request that deletes its source may be cached by the client for 30 minutes;
				// any other request is marked as already expired.
				if ( deleteStatus )
				{
					context.Response.Cache.SetMaxAge( new TimeSpan( 0, 30, 0 ) );
				}
				else
				{
					context.Response.Cache.SetExpires( DateTime.MinValue );
				}

				context.Response.ContentType = getContentType( key );

				context.Response.BinaryWrite( byteImage );
				context.Response.Flush();
			}
		}

		public bool IsReusable
		{
			get
			{
				return true;
			}
		}
		#endregion
		
		private static bool isImageFile( FileInfo fi )
		{
			String ext = fi.Extension.ToLowerInvariant();
			return ext == ".gif" || ext == ".jpg" || ext == ".png";
		}

		// the chart asks for a file to be deleted after use only when it wrote it under its unique id, a Guid's 32 hex digits
		private static bool isTempImageFile( FileInfo fi )
		{
			Guid id;
			return Guid.TryParseExact( Path.GetFileNameWithoutExtension( fi.Name ), "N", out id );
		}

		private String getContentType( String key )
		{
			// The comparison starts at the last dot, so "a.b.gif" yields ".gif". With no dot the
			// whole key is compared, which falls through to png. The match is case-sensitive, so
			// ".JPG" also yields png.
			int i = key.LastIndexOf( '.' );
			if ( i < 0 )
			{
				i = 0;
			}

			switch ( key.Substring( i ) )
			{
				case ".gif":
				{
					return "image/gif";
				}
				case ".jpg":
				{
					return "image/jpeg";
				}
				default:
				{
					return "image/png";
				}
			}
		}
	}
}
