/*
 * Serves stored image bytes over HTTP. The public ProcessRequest finds an id in the request and
 * picks the store. The private overload then reads the bytes and a stored name from session, cache
 * or disk, optionally removes them, and writes them with a content type from GetImageContentType.
 * IRequiresSessionState gives the handler access to the session store.
 */
namespace C1.Web.MiviToBase
{
	using System;
	using System.IO;
	using System.Web.SessionState;
	using System.Web;

	public abstract class baseImageHttpHandler : IHttpHandler, IRequiresSessionState
	{
		public void ProcessRequest(HttpContext context)
		{
			// The session id is checked first, then the cache id, then the file id, so the first
			// one found decides the store; with none, nothing is written.
			string name = SessionQuery.ReadSessionId(context.Request);
			if (name != null)
			{
				ProcessRequest(context, ImageTransferMethodEnum.Session, name);
				return;
			}

			name = CacheQuery.ReadCacheId(context.Request);
			if (name != null)
			{
				ProcessRequest(context, ImageTransferMethodEnum.Cache, name);
				return;
			}

            name = FileQuery.ReadFileId(context.Request);
			if (name != null)
			{
				ProcessRequest(context, ImageTransferMethodEnum.File, name);
			}
		}

        private void ProcessRequest(HttpContext context, ImageTransferMethodEnum method, string key)
		{
            byte[] bytes = null;
			// Each image uses two entries per id, so id "abc" reads "abc_ImageBytes" for the bytes
			// and "abc_Hash" for the name whose extension sets the content type.
			string url = key + "_ImageBytes";
			string url2 = key + "_Hash";
			bool isDeleteAfterRead = DeleteFlagQuery.ReadDeleteFlag(context.Request);
			if (method == ImageTransferMethodEnum.Session)
			{
				bytes = (byte[])context.Session[url];
				key = (string)context.Session[url2];
				if (isDeleteAfterRead)
				{
					try
					{
						context.Session.Remove(url);
						context.Session.Remove(url2);
					}
					catch
					{
					}
				}
			}
			else if (method == ImageTransferMethodEnum.Cache)
			{
				bytes = (byte[])context.Cache[url];
				key = (string)context.Cache[url2];
				if (isDeleteAfterRead)
				{
					try
					{
						context.Cache.Remove(url);
						context.Cache.Remove(url2);
					}
					catch
					{
					}
				}
			}
			else if (method == ImageTransferMethodEnum.File)
			{
				try
				{
                    // Only .gif, .jpg and .png pass; other extensions throw, the catch below sets
                    // bytes to null, and nothing is written.
                    string extension = Path.GetExtension(key).ToLowerInvariant();
                    if (extension != ".gif" && extension != ".jpg" && extension != ".png")
                    {
                        throw new ArgumentException("Only image files can be transferred.");
                    }
                    FileInfo file = new FileInfo(context.Server.MapPath(key));
					int length = (int)file.Length;
					if (length > 0)
					{
						bytes = new byte[length];
                        FileStream stream = file.OpenRead();
						// A short read discards the buffer so no partial image is sent.
						if (stream.Read(bytes, 0, length) != length)
						{
							bytes = null;
						}
						stream.Close();
						if (isDeleteAfterRead)
						{
							file.Delete();
						}
					}
				}
				catch
				{
					bytes = null;
				}
			}
			if (bytes != null)
			{
				context.Response.Clear();
				if (isDeleteAfterRead)
				{
					// A deleted image can be cached by the client for 30 minutes; a kept one
					// expires at once, since DateTime.MinValue lies in the past.
					context.Response.Cache.SetMaxAge(new TimeSpan(0, 30, 0));
				}
				else
				{
					context.Response.Cache.SetExpires(DateTime.MinValue);
				}
				context.Response.ContentType = GetImageContentType(key);
				context.Response.BinaryWrite(bytes);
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

		private string GetImageContentType(string fileName)
		{
            // "chart.jpg" gives ".jpg" and image/jpeg; a name without a dot compares as a whole,
            // and the case-sensitive match sends ".GIF" to image/png.
            int index = fileName.LastIndexOf('.');
            if (index < 0)
            {
                index = 0;
            }
            switch (fileName.Substring(index))
            {
                case ".gif":
                    return "image/gif";
                case ".jpg":
                    return "image/jpeg";
                default:
                    return "image/png";
            }
		}
	}
}
