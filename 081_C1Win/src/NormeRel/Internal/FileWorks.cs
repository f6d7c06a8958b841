// Written from its callers in 081_C1Win (the browser base, the file name checks of IO, the media items of the
// dialogs; no part holds it): the editor's path and URI helpers (file URIs of paths, paths of document-relative
// URIs, web URIs, reserved device names), and the bookmark name list of the dialogs (280_C1's case-insensitive string
// list under the name and member the bookmark item calls).
using System;
using System.IO;

namespace C1.Win.NormeRel.Internal
{
	internal static class FileWorks
	{
		private static readonly string[] s_reservedNames = new string[]
		{
			"CON", "PRN", "AUX", "NUL", "CLOCK$",
			"COM1", "COM2", "COM3", "COM4", "COM5", "COM6", "COM7", "COM8", "COM9",
			"LPT1", "LPT2", "LPT3", "LPT4", "LPT5", "LPT6", "LPT7", "LPT8", "LPT9"
		};

		/// <summary>The file URI of a path.</summary>
		public static string GetUriFromPath(string path)
		{
			return new Uri(Path.GetFullPath(path)).AbsoluteUri;
		}

		/// <summary>The URI of the file relative to the folder (escaped, with forward slashes); the absolute file URI when it lies elsewhere.</summary>
		public static string GetUriFromPath(string folder, string fileName)
		{
			Uri baseUri = new Uri(Common.AddBackSlashIfNeeded(Path.GetFullPath(folder)));
			Uri fileUri = new Uri(Path.GetFullPath(fileName));
			return baseUri.IsBaseOf(fileUri) ? baseUri.MakeRelativeUri(fileUri).ToString() : fileUri.AbsoluteUri;
		}

		/// <summary>The local path a URI of the document refers to (relative URIs against the document's folder); null for a URI that is no file.</summary>
		public static string GetPathFromUri(string documentFileName, string uri)
		{
			if (string.IsNullOrEmpty(uri))
				return null;
			Uri absolute;
			if (Uri.TryCreate(uri, UriKind.Absolute, out absolute))
				return absolute.IsFile ? absolute.LocalPath : null;
			string folder = Path.GetDirectoryName(Path.GetFullPath(documentFileName));
			string relative = Uri.UnescapeDataString(uri).Replace('/', Path.DirectorySeparatorChar);
			return Path.GetFullPath(Path.Combine(folder, relative));
		}

		/// <summary>Whether the text is an absolute URI of the web (http, https or ftp).</summary>
		public static bool IsWebUri(string uri)
		{
			Uri result;
			return Uri.TryCreate(uri, UriKind.Absolute, out result) &&
				(result.Scheme == Uri.UriSchemeHttp || result.Scheme == Uri.UriSchemeHttps || result.Scheme == Uri.UriSchemeFtp);
		}

		/// <summary>Whether the path lies inside the folder (at any depth).</summary>
		public static bool IsPathWithinPath(string path, string folder)
		{
			if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(folder))
				return false;
			string full = Path.GetFullPath(path);
			string dir = Common.AddBackSlashIfNeeded(Path.GetFullPath(folder));
			return full.StartsWith(dir, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>Whether the file name (without its extension) is a reserved device name such as CON or LPT1.</summary>
		public static bool IsReservedFileName(string fileName)
		{
			string name = Path.GetFileNameWithoutExtension(fileName ?? string.Empty);
			return Array.IndexOf(s_reservedNames, name.ToUpperInvariant()) >= 0;
		}
	}
}

namespace C1.Win.Util
{
	/// <summary>A list of names that answers whether it holds one, ignoring case or not.</summary>
	internal class StringList : CaseInsensitiveStringList
	{
		public bool Contains(string value, bool ignoreCase)
		{
			return ignoreCase ? ContainsIgnoreCase(value, false) : Contains(value);
		}
	}
}
