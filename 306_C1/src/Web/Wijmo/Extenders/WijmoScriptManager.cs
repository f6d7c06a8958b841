/*
 * Builds URLs for combined embedded JavaScript and serves them through an HTTP handler. The static
 * constructor scans the assembly's WebResource attributes and records each text/javascript entry
 * in a shared dictionary. Each entry gets an index equal to the dictionary's count when the entry
 * is created. Those indexes form the semicolon-separated "scripts" list in the URL, and
 * GetResourcesByListString turns the list back into resources. ProcessRequestForWijmoCombinedJS
 * answers 304 when If-Modified-Since matches the date, and otherwise writes each resource with
 * year-long public caching. The modification date is taken from the assembly file's write time
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web.UI;
using System.Web;
using System.Web.Caching;
using System.Security.Permissions;
using System.IO;
using System.Security;

namespace C1.Web.Wijmo.Extenders
{
	internal static class WijmoScriptManager
	{
		/// <summary>
		/// Runs once before any member is used, so the dictionary is filled before any lookup by
		/// index or name.
		/// </summary>
		static WijmoScriptManager()
		{
			currentAssembly = typeof(WijmoScriptManager).Assembly;
			WijmoScriptManager.RegisterAllScriptResources(currentAssembly);
		}

		#region Static methodss

		internal static bool ProcessRequestForWijmoCombinedJS()
		{
			HttpRequest request = WijmoHttpHandler.GetRequest();
			HttpResponse response = WijmoHttpHandler.GetResponse();
			HttpCachePolicy cache = response.Cache;

			// try to get requested resources
			var resources = GetRequestedResources();
			// An absent or empty "scripts" parameter, or one with no known ids, gives an empty
			// list and is answered as 304 with no body rather than as an error.
			if (resources.Count == 0)
			{
				response.StatusCode = (int)System.Net.HttpStatusCode.NotModified;
				response.AddHeader("content-length", "0");
				// prevent HttpApplication to continue processing, required
				WijmoHttpHandler.EndResponse();
				return true;
			}

			// get the modification date
			DateTime modificationDate = GetWijmoScriptsModificationDate(resources);

			// Both sides use the RFC1123 "R" format, which drops fractions of a second. The string
			// matches the Last-Modified value this method sets below, so a browser echoing it back
			// gets a 304.
			string ifModifiedSince = request.Headers["If-Modified-Since"];
			if (modificationDate.ToString("R") == ifModifiedSince)
			{
				// return 304 status code

				// Content-Type header is needed for Firefox!
				response.ContentType = GetResourcesContentType(resources);

				response.StatusCode = (int)System.Net.HttpStatusCode.NotModified;
				response.AddHeader("content-length", "0");
				// prevent HttpApplication to continue processing, required
				WijmoHttpHandler.EndResponse();
				return true;
			}

			// Clears any buffered output so only the script text reaches the client.
			response.Clear();
			try
			{
				// Resources are written in list order, which is the order their indexes appear in
				// the query string.
				foreach (WijmoScriptResourceInfo scriptResource in resources)
				{
					scriptResource.WriteContent(response.OutputStream);
				}

				// caching
				cache.SetCacheability(HttpCacheability.Public);
				cache.SetLastModified(modificationDate);
				// A long expiry is workable because the URL carries a "t" stamp of the same date,
				// so a newer assembly produces a different URL.
				cache.SetExpires(modificationDate.AddDays(365.0));
				cache.SetMaxAge(new TimeSpan(365, 0, 0, 0));
				// Throws when the resources have different content types; the catch below then
				// turns the response into a 500.
				response.ContentType = GetResourcesContentType(resources);
			}
			catch (System.Exception ex)
			{
				// Discards the headers and any partially written script so the client gets only
				// the error status, with the exception message as its description.
				response.ClearHeaders();
				response.ClearContent();

				response.StatusCode = 500;
				response.StatusDescription = ex.Message;
			}

			// prevent HttpApplication to continue processing, required
			WijmoHttpHandler.EndResponse();
			return true;
		}

		/// <summary>
		/// Looks the name up in currentAssembly; the type's assembly is used only while
		/// currentAssembly is still null.
		/// </summary>
		public static void RegisterScriptResource(Page page, Type type, string resourceName)
		{
			if (currentAssembly == null)
				currentAssembly = type.Assembly;
			scriptRegistrator.RegisterResource(page, currentAssembly, resourceName);
		}

		public static void RenderScriptResources(Page page, HtmlTextWriter writer)
		{
			scriptRegistrator.RenderResources(page, writer);
		}

		#endregion


		#region Internal routines

		/// <summary>
		/// Example: with application path "/app" and resources with indexes 3 and 7, the result is
		/// "/app/WijmoExtendersResource.axd?scripts=3;7&amp;t=" followed by the modification date's
		/// tick count.
		/// </summary>
		internal static string GetResourcesUrlString(Page page, IEnumerable<WijmoScriptResourceInfo> resources)
		{
			return GetApplicationUrl(page) +
				"WijmoExtendersResource.axd?scripts=" +
				GetResourcesListString(resources) + "&t=" + GetDateStamp(GetWijmoScriptsModificationDate(resources));
		}

		/// <summary>
		/// Unknown or non-numeric ids are skipped. For example, "3;x;7" yields the resources
		/// indexed 3 and 7 if both are registered. Null or empty input yields an empty list.
		/// </summary>
		internal static List<WijmoScriptResourceInfo> GetResourcesByListString(string list)
		{
			List<WijmoScriptResourceInfo> result = new List<WijmoScriptResourceInfo>();
			if (!string.IsNullOrEmpty(list))
			{
				foreach (string index in list.Split(new char[] { ';' }))
				{
					WijmoScriptResourceInfo resource = FindResourceByID(index);
					if (resource != null)
						result.Add(resource);
				}
			}
			return result;
		}

		[SecuritySafeCritical]
		public static DateTime GetAssemblyModificationDate(Assembly assembly)
		{
			// Converts the code base URI to a file path and the write time to UTC. A time later
			// than now is clamped to now, so Last-Modified never lies in the future.
			var date = File.GetLastWriteTime(new Uri(assembly.EscapedCodeBase).LocalPath).ToUniversalTime();
			return date > DateTime.UtcNow ? DateTime.UtcNow : date; 
		}

		public static string GetAssemblyShortName(Assembly assembly)
		{
			// For a full name such as "Name, Version=..., Culture=..., PublicKeyToken=...",
			// returns "Name".
			var name = assembly.FullName.Split(new char[] { ',' });
			if (name.Length > 0)
			{
				return name[0].Trim();
			}
			else
			{
				return assembly.FullName;
			}
		}
		public static string GetDateStamp(DateTime date)
		{
			// The cache is shared by all requests, so it is read and filled under the lock; the
			// stamp is the date's Ticks as a string.
			lock (dateStampsLock)
			{
				if (!dateStamps.ContainsKey(date))
				{
					dateStamps.Add(date, date.Ticks.ToString());
				}
				return dateStamps[date];
			}
		}

		public static string GetResourceKey(WijmoScriptResourceInfo resource, string rootFolder)
		{
			// Returns the key from the first occurrence of rootFolder onward, lower-cased, or an
			// empty string when rootFolder does not occur in it.
			int index = resource.Key.IndexOf(rootFolder);
			return index > -1 ? resource.Key.Substring(index).ToLower() : string.Empty;
		}

		public static string GetResourceKey(Assembly assembly, string resourceName)
		{
			// Produces "ShortName_resourceName", the same form WijmoScriptResourceInfo.Key builds
			// and the dictionary is keyed by.
			return GetAssemblyShortName(assembly) + "_" + resourceName;
		}

		internal static WijmoScriptResourceInfo FindResourceByName(Assembly assembly, string resourceName)
		{
			var result = FindResourceByNameCore(assembly, resourceName);
			// On a miss, the assembly is rescanned under the lock and the lookup is retried once;
			// if it still fails, an exception is thrown instead of returning null.
			if (result == null)
			{
				lock (findResourcesLock)
				{
					RegisterAllScriptResources(assembly);
					result = FindResourceByNameCore(assembly, resourceName);
				}
			}
			if (result == null)
				throw new System.Exception("Can not find the '" + resourceName + "' resource.'");
			return result;
		}
		#endregion

		#region Private routines

		private static List<WijmoScriptResourceInfo> GetRequestedResources()
		{
			// Reads the "scripts" parameter of the current request's query string.
			string list = WijmoHttpHandler.GetRequest().QueryString["scripts"];

			List<WijmoScriptResourceInfo> resources = new List<WijmoScriptResourceInfo>();
			foreach (WijmoScriptResourceInfo resource in GetResourcesByListString(list))
				resources.Add(resource);
			return resources;
		}


		/// <summary>
		/// The result is the write time of currentAssembly, or DateTime.MinValue when
		/// currentAssembly is null.
		/// </summary>
		private static DateTime GetWijmoScriptsModificationDate(IEnumerable<WijmoScriptResourceInfo> resources)
		{
			DateTime result = DateTime.MinValue;

						// check assembly modification
			var assemblyDate = DateTime.MinValue;
			if (currentAssembly != null)
				assemblyDate = GetAssemblyModificationDate(currentAssembly);

			if (assemblyDate > result)
				result = assemblyDate;

			return result;
		}

		private static string GetResourcesContentType(IEnumerable<WijmoScriptResourceInfo> resources)
		{
			// The first resource sets the type, and any later resource with a different type
			// throws; an empty sequence gives an empty string.
			string result = string.Empty;
			foreach (WijmoScriptResourceInfo resource in resources)
			{
				if(string.IsNullOrEmpty(result))
					result = resource.ResourceType;
				else if (result != resource.ResourceType)
					throw new System.Exception("Error, the content is different!");
			}
			return result;
		}

		private static string GetResourceUrlInternal(Page page, Assembly assembly, string resourceName)
		{
			string result = string.Empty;
			// Without an HttpContext, falls back to the page's standard WebResource URL, using the
			// assembly's first type as host; otherwise it builds a combined-handler URL for this
			// one resource.
			if (HttpContext.Current == null)
			{
				Type[] assemblyTypes = assembly.GetTypes();
				Type resourceHostType = assemblyTypes.Length > 0 ? assemblyTypes[0] : null;
				if (page != null && resourceHostType != null)
					return page.ClientScript.GetWebResourceUrl(resourceHostType, resourceName);
				else
					return string.Empty;
			}
			WijmoScriptResourceInfo resource = FindResourceByName(assembly, resourceName);
			if (resource != null)
			{
				result = GetResourcesUrlString(page, new WijmoScriptResourceInfo[] { resource });
			}
			return result;
		}

		private static void RegisterAllScriptResources(Assembly assembly)
		{
			object[] assemblyAttributes = null;
			try
			{
				// Reading the attributes can throw on some platforms; nothing is registered then.
				assemblyAttributes = assembly.GetCustomAttributes(typeof(WebResourceAttribute), false);
			}
			catch
			{
				// On some prlatforms may throw exception due to security reasons
				return;
			}

			if (assemblyAttributes.Length != 0)
			{
				for (int i = 0; i < assemblyAttributes.Length; i++)
				{
					WebResourceAttribute assemblyAttribute = ((WebResourceAttribute)assemblyAttributes[i]);
					if (assemblyAttribute.ContentType == "text/javascript")
					{
						// The index is the entry count at creation. When the key already exists
						// the new object is dropped, so an index given out earlier stays the same.
						WijmoScriptResourceInfo resource = new WijmoScriptResourceInfo(embeddedResourcesHash.Keys.Count,
							assemblyAttribute.WebResource, assemblyAttribute.ContentType);
						lock (findAllWebResourcesLock)
						{
							if (!embeddedResourcesHash.ContainsKey(resource.Key))
								embeddedResourcesHash.Add(resource.Key, resource);
						}
					}
				}
			}
		}

		/// <summary>
		/// Linear search by Index; a non-numeric id or a null currentAssembly gives null.
		/// </summary>
		private static WijmoScriptResourceInfo FindResourceByID(string id)
		{
			int number;
			if (int.TryParse(id, out number))
				if (currentAssembly != null)
				{
					foreach (var resource in embeddedResourcesHash.Values)
					{
						if (resource.Index == number)
						{
							return resource;
						}
					}
				}
			return null;
		}

		private static WijmoScriptResourceInfo FindResourceByNameCore(Assembly assembly, string resourceName)
		{
			string key = GetResourceKey(assembly, resourceName);
			if (embeddedResourcesHash.ContainsKey(key))
				return embeddedResourcesHash[key];
			else
				return null;
		}

		private static string GetResourcesListString(IEnumerable<WijmoScriptResourceInfo> resources)
		{
			string result = string.Empty;
			foreach (WijmoScriptResourceInfo resource in resources)
				result += resource.Index + ";";
			// Drops the trailing separator; for example, indexes 3 and 7 become "3;7".
			return result.Remove(result.Length - 1);
		}

		private static int WebResourceAttributeSorter(object x, object y)
		{
			WebResourceAttribute xAttribute = x as WebResourceAttribute;
            WebResourceAttribute yAttribute = y as WebResourceAttribute;
            // Orders the attributes by WebResource name using invariant-culture comparison.
            return StringComparer.InvariantCulture.Compare(xAttribute.WebResource, yAttribute.WebResource);
        }

		public static string GetApplicationUrl(Page page)
		{
			string result = string.Empty;
			HttpRequest request = WijmoHttpHandler.GetRequest(page);
			if (request == null)
				return result;
			// Ensures one trailing slash: "/app" becomes "/app/" and "/" stays "/". Returns an
			// empty string when there is no request.
			if (request.ApplicationPath != "/")
				return result + request.ApplicationPath + "/";
			else
				return result + request.ApplicationPath;
		}
		#endregion

		private static System.Reflection.Assembly currentAssembly;
		private static Dictionary<DateTime, string> dateStamps = new Dictionary<DateTime, string>();
		private static readonly object dateStampsLock = new object();
		/// <summary>
		/// Shared by all requests, keyed by "ShortName_resourceName"; entries are added and never
		/// removed.
		/// </summary>
		private static Dictionary<string, WijmoScriptResourceInfo> embeddedResourcesHash = new Dictionary<string, WijmoScriptResourceInfo>();
		private static object findResourcesLock = new object();
		private static object findAllWebResourcesLock = new object();
		private static WijmoScriptRegistrator scriptRegistrator = new WijmoScriptRegistrator();
	}
}
