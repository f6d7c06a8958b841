using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using C1.Framework;

using System.Net.Http;

/// <summary>
/// Provides static methods for resolving URLs and retrieving URL resources either from the
/// local HTML cache or from an external HTTP request.
/// </summary>
internal class ContentLoader
{
	private static Hashtable _htmlCache = new Hashtable( StringComparer.InvariantCultureIgnoreCase );

	/// <summary>
	/// Retrieves an HTML resource - either from our in-memory cache or from
	/// an HTTP request.
	/// </summary>
	/// <param name="url">
	/// The URL of the resource to retrieve.
	/// </param>
	/// <param name="connected">
	/// Whether to perform an HTTP request to retrieve the resource.
	/// </param>
	/// <returns>
	/// A string representing the contents of the request.
	/// </returns>
	public static string LoadText(string url, bool connected)
	{
		return LoadTextContent (url, connected);
	}

	/// <summary>
	/// Retrieves an HTML resource - either from our in-memory cache or from
	/// an HTTP request.
	/// </summary>
	/// <param name="baseUrl">
	/// The base URL of the document.  Use this to resolve relative links.
	/// </param>
	/// <param name="relUrl">
	/// The URL of the resource to retrieve from the base url.
	/// </param>
	/// <param name="connected">
	/// Whether to perform an HTTP request to retrieve the resource.
	/// </param>
	/// <returns>
	/// A string representing the contents of the request.
	/// </returns>
	public static string LoadTextRelative(string baseUrl, string relUrl, bool connected)
	{
		return LoadTextContent (_ResolveUrl (baseUrl, relUrl), connected);
	}

	/// <summary>
	/// Retrieves an Image - either from our in-memory cache or from an HTTP request.
	/// </summary>
	/// <param name="url">
	/// The URL of the resource to retrieve.
	/// </param>
	/// <param name="connected">
	/// Whether to perform an HTTP request to retrieve the image.
	/// </param>
	/// <returns>
	/// An Image representing the result of the HTTP request or resource retrieval.
	/// </returns>
	public static Image GetImage(string url, bool connected)
	{
		return _internalGetImage(url, connected);
	}

	/// <summary>
	/// Retrieves an Image - either from our in-memory cache or from an HTTP request.
	/// </summary>
	/// <param name="baseUrl">
	/// The base URL of the document.  Use this to resolve relative links.
	/// </param>
	/// <param name="relUrl">
	/// The URL of the resource to retrieve from the base url.
	/// </param>
	/// <param name="connected">
	/// Whether to perform an HTTP request to retrieve the image.
	/// </param>
	/// <returns>
	/// An Image representing the result of the HTTP request or resource retrieval.
	/// </returns>
	public static Image GetImage(string baseUrl, string relUrl, bool connected)
	{
		return _internalGetImage(_ResolveUrl(baseUrl, relUrl), connected);
	}

	/// <summary>
	/// Determines whether the provided URL can be retrieved without an HTTP request,
	/// either because it is not an HTTP URL or because it is in our in-memory cache.
	/// </summary>
	/// <param name="baseUrl">
	/// The base URL to resolve.  This is the document containing the link.
	/// </param>
	/// <param name="url">
	/// The URL to resolve against the base URL
	/// </param>
	public static bool CanLoadSynchronously( string baseUrl, string url )
	{
		string key = _ResolveUrl (baseUrl, url);

		if ( _IsWebUrl( key ) && _htmlCache[ key ] == null )
			return false;
		return true;
	}

	/// <summary>
	/// Clears the in-memory HTTP cache
	/// </summary>
	public static void ClearCache()
	{
		_htmlCache.Clear();
	}

	public static string LoadTextContent(string url, bool connected)
	{
		string text = _htmlCache[ url ] as string;
		if ( text != null )
			return text;

		string lowerUrl = url.ToLower();
		if ( lowerUrl.StartsWith( "http://" ) )
			url = "http://" + url.Substring( 7 );
		else if ( lowerUrl.StartsWith( "https://" ) )
			url = "https://" + url.Substring( 8 );
		else if ( lowerUrl.StartsWith( "www." ) )
			url = "www." + url.Substring( 4 );
		else
			url = lowerUrl;

		// look for this url in **THIS ASSEMBLY**
		if ( url.StartsWith( "res://" ) )
		{
			using (Stream s = ResourceLoader.GetStream(url.Substring( 6 )))
			using (StreamReader reader = new StreamReader(s, System.Text.Encoding.Default))
				return reader.ReadToEnd();
		}

		if ( url.StartsWith( "www." ) )
			url = "http://"+url;

		if ( connected && _IsWebUrl( url ) )
		{
			using (var client = new HttpClient())
			{
				var response = client.GetAsync(url).Result;
				if (response.IsSuccessStatusCode)
				{
					using (var message = response.Content.ReadAsStreamAsync().Result)
					using (StreamReader reader = new StreamReader(message, System.Text.Encoding.Default))
					{
						text = reader.ReadToEnd();
						_htmlCache[url] = text;
						return text;
					}
				}
				return string.Empty;
			}
		}
		else if ( File.Exists( url ) )
		{
			using (StreamReader reader = new StreamReader(url, System.Text.Encoding.Default))
				return reader.ReadToEnd();
		}
		else
			return null;
	}

	private static Image _internalGetImage(string url, bool connected)
	{
		Image img = _htmlCache[ url ] as Image;
		if ( img != null )
			return img;

		if ( url.StartsWith( "data:image/" ) )
		{
			int baseIndex = url.IndexOf( ";base64," );
			if ( ( baseIndex > 11 ) && ( baseIndex < 17 ) )
			{
				using (var ms = new MemoryStream(Convert.FromBase64String(url.Substring(baseIndex + 8))))
				using (Image tmp = Image.FromStream(ms))
					return new Bitmap(tmp);
			}
		}

		if ( url.StartsWith( "res://" ) )
			return ResourceLoader.GetImage( url.Substring( 6 ) );

		if ( connected && _IsWebUrl( url ) )
		{
			using (var client = new HttpClient())
			{
				var response = client.GetAsync(url).Result;
				if (response.IsSuccessStatusCode)
				{
					using (Stream s = response.Content.ReadAsStreamAsync().Result)
					using (Image tmp = Image.FromStream(s))
					{
						img = new Bitmap(tmp);
						_htmlCache[url] = img;
						return img;
					}
				}
				return null;
			}
		}
		if ( File.Exists( url ) )
		{
			img = Image.FromFile( url );
			Bitmap ret = new Bitmap(img);
			img.Dispose();
			_htmlCache[url] = ret;
			return ret;
		}
		else
			return null;
	}

	/// <summary>
	/// Whether the url is a web address (http or https).
	/// </summary>
	private static bool _IsWebUrl(string url)
	{
		return url.StartsWith( "http://" ) || url.StartsWith( "https://" );
	}

	/// <summary>
	/// Ensures that the provided url is completely resolved.  It handles changing local files
	/// into URLs
	/// </summary>
	private static string _ResolveUrl(string baseUrl, string url)
	{
		if ( baseUrl == null )
			baseUrl = String.Empty;
		if (baseUrl.StartsWith("www."))
			baseUrl = "http://" + baseUrl;
		if (url.StartsWith("www."))
			url = "http://" + url;

		// data:image/png;base64,iVBORw0KGgoAAAANSU
		if (url.StartsWith("data:image/"))
			return url;

		// http://www.a.example/u/a
		// href=res://image.gif
		if ( url.StartsWith( "res://" ) )
			return url;

		// http://www.a.example/u/b
		// href = http://www.c.example/d/e
		if ( _IsWebUrl( url ) )
			return url;

		// http://www.a.example/u/b
		// href = /directory/file
		if ( _IsWebUrl( baseUrl ) )
		{
			int dir = baseUrl.IndexOf( '/', 8 );
			if ( dir > -1 )
				baseUrl = url.StartsWith( "/" ) ? baseUrl.Substring( 0, dir ) : baseUrl.Substring( 0, baseUrl.LastIndexOf( '/' ) );
			if ( !url.StartsWith( "/" ) )
				url = "/" + url;
			
			return baseUrl + url;
		}

		// c:\windows\a.html
		// url=file:///c:/windows/b.html
		if (url.StartsWith("file:///"))
		{
			url = url.Substring(8);
			url = PathUtil.FixSlash(url);
			if ((url.Length > 2) && (url[1] == ':'))
				return url;
		}

		// c:\windows\a.html
		// href = b.html
		// href is relative to the current file, so chop the name off and append it.
		if (baseUrl.Length > 0)
			url = Path.Combine(Path.GetDirectoryName(baseUrl), url);

		url = url.Replace('/', '\\');
		return PathUtil.FixSlash( url );
	}
}
