/*
 * Serves a chart image over HTTP by turning a request key into image bytes taken from session
 * state, the application cache or a file under the site. ProcessRequest tries the three key
 * lookups in a fixed order and passes the first non-null key to sendFromRequest. That method reads
 * the bytes and a stored name, can remove the source after reading, and writes the bytes with a
 * content type chosen from the name's extension. If no key matches or no bytes are read, the
 * response is not touched.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;

namespace C1.Web.MiviToBase
{
	/// <summary>
	/// HttpHandler that returns the chart image when a particular URL is requested.
	/// The image is taken from the session, the cache or the file system.
	/// </summary>
	public abstract class baseImageHttpHandler : IHttpHandler, IRequiresSessionState
	{
	  /// <summary>
  	  /// Handle the actual request
  	  /// </summary>
  	  /// <param name="context"></param>
      public void ProcessRequest(HttpContext context)
      {
        // The query key is checked first and is served from session state, so it wins over a cache
        // or file key on the same request.
        string name = QueryImageSource.GetKeyName(context.Request); 
        if (name  != null)
        {
          this.sendFromRequest(context, ImageTransferMethodEnum.Session, name); 
          return;
        }

		  name = CacheImageSource.GetKeyName(context.Request); 
		  if (name != null)
        {
          this.sendFromRequest(context, ImageTransferMethodEnum.Cache, name); 
          return;
        }

        name = FileImageSource.GetKeyName(context.Request);
        if (name != null)
        {
          this.sendFromRequest(context, ImageTransferMethodEnum.FileSystem, name); 
          return;
        }
      }

	  /// <summary>
	  /// Return the image (as bytes)
	  /// </summary>
	  /// <param name="context"></param>
	  /// <param name="transferMethod"></param>
	  /// <param name="name"></param>
      private void sendFromRequest(HttpContext context, ImageTransferMethodEnum transferMethod, string name)
	  {
		 byte[] resultImageBytes = null;
         // Each key owns two entries, for example key "c1" reads "c1_ImageBytes" for the data and
         // "c1_Hash" for the name that replaces the key and selects the content type.
         string imageBytesName = name + "_ImageBytes";
         string hashName       = name + "_Hash";
         bool   performRemoveOperation  = C1.Web.MiviToBase.RequestHelper.CheckRemoveSessionCacheAfterUse(context.Request); 

         if (transferMethod == ImageTransferMethodEnum.Session)
         {
            resultImageBytes = (byte[])context.Session[imageBytesName];
            name = (string)context.Session[hashName];
            if (performRemoveOperation == true)
              {
                // Removal failures are swallowed so the image that was already read is still sent.
                try {
                   context.Session.Remove(imageBytesName);
                   context.Session.Remove(hashName);
                } catch { }
              }
         }
         else if (transferMethod == ImageTransferMethodEnum.Cache)
         {
            resultImageBytes = (byte[])context.Cache[imageBytesName];
            name = (string)context.Cache[hashName];
            if (performRemoveOperation == true)
            {
                try {
		            context.Cache.Remove(imageBytesName);
	              	context.Cache.Remove(hashName);
                } catch { }
            }
         }
         else if (transferMethod == ImageTransferMethodEnum.FileSystem)
         {
              try {
                  System.IO.FileInfo fileInfo = new System.IO.FileInfo(context.Server.MapPath(name));
                  string ext = fileInfo.Extension.ToLowerInvariant();
                  // Only .gif, .jpg and .png files are read; any other extension, or an empty
                  // file, gives length 0 and nothing is sent.
                  int iLen = (ext == ".gif" || ext == ".jpg" || ext == ".png") ? (int)fileInfo.Length : 0;
                  if (iLen > 0)
                  {
                    resultImageBytes = new byte[iLen];
                    System.IO.FileStream       fileStream    = fileInfo.OpenRead();
                    // A short read drops the buffer so a partial image is never written.
                    if (fileStream.Read(resultImageBytes, 0, iLen) != iLen)
                      resultImageBytes = null;
                    fileStream.Close();
                    if (performRemoveOperation == true)
                       fileInfo.Delete();
                  }
                } catch {
                  // Any failure while mapping, opening or reading leaves no bytes, so nothing is
                  // sent.
                  resultImageBytes = null;
                }
         }
         
         if (resultImageBytes != null)
	     {
           context.Response.Clear();
           // Once the source has been removed it cannot be fetched again, so the client may cache
           // it for 30 minutes; otherwise it is marked as already expired.
           if (performRemoveOperation == true)
              context.Response.Cache.SetMaxAge(new TimeSpan(0,30,0));
           else
              context.Response.Cache.SetExpires(DateTime.MinValue); 
     	     context.Response.ContentType = this.getContentType(name); 
           context.Response.BinaryWrite(resultImageBytes);
	         context.Response.Flush(); 
	     }  

	  }

	  /// <summary>
	  /// Returns true.
	  /// </summary>
		public bool IsReusable 
		{
			get 
			{
				// The handler keeps no per-request fields, so one instance can serve many
				// requests.
				return true;
			}
		}

	  /// <summary>
	  /// Returns the content type (e.g., "image/png")
	  /// </summary>
	  /// <param name="name"></param>
	  private string getContentType(string name)
	  {
		// Takes the text from the last dot, so "a.jpg" gives image/jpeg; a name with no dot,
		// ".jpeg" or an upper-case ".GIF" falls to image/png.
		int idx = name.LastIndexOf('.'); 
		if (idx < 0) idx = 0;

		switch(name.Substring(idx))
		{
		  case ".gif":
			return "image/gif";

		  case ".jpg":
			return "image/jpeg";

		  default:
			return "image/png";
		}
	  }

	} // end of class baseImageHttpHandler
} // end of namespace C1.Web.MiviToBase
