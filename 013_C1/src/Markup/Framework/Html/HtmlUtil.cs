using System;
using System.Collections;
using System.Drawing;
using System.Web;
using System.IO;
using System.Net;

namespace Markup.Framework.Html
{
	internal class HtmlUtil
	{		
		/// <summary>
		/// Holds strings from LoadText and images from ReadImage under path keys; only HTTP results
		/// are stored.
		/// </summary>
		private static Hashtable Cache = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
		
		public static string ReadText(string path, bool supportHttp)
		{		
			return LoadText(path, supportHttp);
		}
		
		public static Image LoadImage(string path, bool supportHttp)
		{
			return ReadImage(path, supportHttp);
		}

		public static string ReadTextFrom(string basePath, string path, bool supportHttp)
		{
			path = GetAbsolutePath(basePath, path);
			
			return LoadText(path, supportHttp);
		}

		public static Image LoadImageFrom(string basePath, string path, bool supportHttp)
		{
			path = GetAbsolutePath(basePath, path);
			
			return ReadImage(path, supportHttp);
		}
		
		public static bool IsAvailable(string basePath, string path)
		{
			string src = GetAbsolutePath(basePath, path);
			
			// True for every non-HTTP path, and for an HTTP path only once it is in the cache;
			// local files are not checked.
			if( !src.StartsWith("http://") || Cache[src] != null )
			{
				return true;
			}
			
			return false;
		}

		public static void ClearCache() 
		{
			Cache.Clear();
		}
		
		public static string LoadText(string path, bool loadHTTP)
		{
			string s = Cache[path] as string;
			if( s != null )
			{
				return s;
			}
			// The path is lowercased before the prefix tests; the cache ignores case, so the
			// lowercased key stored below still matches later lookups.
			path = path.ToLower();
			if( path.StartsWith("res://") )
			{
				using( Stream stream = ResourceLoader.GetStream(path.Substring(6)) )
				using( StreamReader sr = new StreamReader(stream, System.Text.Encoding.Default) )
				return sr.ReadToEnd();
			}

			if( path.StartsWith("www.") )
			{
				path = "http://" + path;
			}
			
			// With loadHTTP false, an http path falls through to the file check.
			if( loadHTTP && path.StartsWith("http://") )
			{
				WebRequest request = WebRequest.Create(path);
				using(WebResponse response = request.GetResponse())
				using (Stream stream = response.GetResponseStream())
				using (StreamReader sr = new StreamReader(stream, System.Text.Encoding.Default))
				{
					s = sr.ReadToEnd();
					Cache[path] = s;
					return s;
				}
			}
			else if( File.Exists(path) )
			{
				using( StreamReader sr = new StreamReader(path, System.Text.Encoding.Default) )
				return sr.ReadToEnd();
			}
			
			return null;
		}
		
		
		private static Image ReadImage(string path, bool loadHTTP)
		{
			Image image = Cache[path] as Image;
			if( image != null )
			{
				return image;
			}
			if( path.StartsWith("res://") )
			{
				return ResourceLoader.GetImage(path.Substring(6));
			}

			if( loadHTTP && path.StartsWith("http://") )
			{
				WebRequest request = WebRequest.Create(path);
				using(WebResponse response = request.GetResponse())
				using (Stream stream = response.GetResponseStream())
				{
					// the image reads its stream for its whole life: it gets a copy in memory, left open with it
					MemoryStream ms = new MemoryStream();
					stream.CopyTo(ms);
					image = Image.FromStream(ms);
					Cache[path] = image;
					return image;
				}
			}

			if( File.Exists(path) )
			{
				return Image.FromFile(path);
			}
			
			return null;
		}
		
		private static string GetAbsolutePath(string root, string path)
		{
			if( root == null ) root = string.Empty;
			if( root.StartsWith("www.") )
			{
				root = "http://" + root;
			}
			if( path.StartsWith("www.") )
			{
				path = "http://" + path;
			}
			if( path.StartsWith("res://") )
			{
				return path;
			}
			else if ( path.StartsWith("http://") )
			{
				return path;
			}
			else if( root.StartsWith("http://") )
			{
				// The search starts past the scheme's "//", so the root is cut at the first slash
				// after the host. Relative paths therefore resolve from the host root, not from
				// the page's folder.
				int pos = root.IndexOf('/', 8);
				if( pos > -1 )
				{
					root = root.Substring(0, pos);
				}
				if( !path.StartsWith("/"))
				{
					path = "/" + path;
				}
				return root + path;
			}
			else if( path.StartsWith("file:///") )
			{
				path = path.Substring(8);
				path = HttpUtility.UrlDecode(path);
				// A decoded file URL with a drive letter, such as "C:/x.png", is returned as it
				// is; other file URLs fall through and are joined to the root.
				if( path.Length > 2 && path[1] == ':' )
				{
					return path;
				}
			}
			// Root "C:\docs\page.html" with path "img/a%20b.png" gives dir "C:\docs". After
			// joining, slashes turn to backslashes and URL-decoding yields "C:\docs\img\a b.png".
			if( root.Length > 0 )
			{
				string dir = Path.GetDirectoryName(root);
				path = Path.Combine(dir, path);
			}
			path = path.Replace('/', '\\');
			return HttpUtility.UrlDecode(path);
		}
	}
}
