/*
 * Serves the JavaScript embedded in this assembly as combined downloads and builds the URLs that
 * request them. The static constructor indexes every text/javascript WebResource attribute into a
 * shared dictionary keyed by assembly short name plus resource name. Each entry is numbered by the
 * dictionary size when it was added. Page URLs point to WijmoControlsResource.axd with a
 * semicolon-separated list of those numbers and a timestamp. The handler parses that list back
 * into resources, answers 304 when If-Modified-Since matches the assembly's write time, and
 * otherwise concatenates the scripts with year-long public caching.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Reflection;
using System.IO;

namespace C1.Web.Wijmo.Controls
{
	internal static class WijmoScriptManager
	{
		/// <summary>
		/// The assembly whose file date drives caching and whose resources are indexed at startup.
		/// </summary>
		private static Assembly currentAssembly = typeof(WijmoScriptManager).Assembly;

		/// <summary>
		/// Caches the tick string for each distinct date. Access is guarded by dateStampsLock.
		/// </summary>
		private static Dictionary<DateTime, string> dateStamps = new Dictionary<DateTime, string>();

		private static readonly object dateStampsLock = new object();

		/// <summary>
		/// All known scripts. Their Index values are the ids used in request URLs.
		/// </summary>
		private static Dictionary<string, WijmoScriptResourceInfo> embeddedResourcesHash = new Dictionary<string, WijmoScriptResourceInfo>();

		private static object findResourcesLock = new object();

		private static object findAllWebResourcesLock = new object();

		private static WijmoScriptRegistrator scriptRegistrator = new WijmoScriptRegistrator();

		static WijmoScriptManager()
		{
			RegisterAllScriptResources(currentAssembly);
		}

		/// <summary>
		/// Handles the combined-script request and returns true on every path. If no requested id
		/// resolves to a resource, the answer is an empty 304.
		/// </summary>
		internal static bool ProcessRequestForWijmoCombinedJS()
		{
			HttpRequest request = WijmoHttpHandler.GetRequest();
			HttpResponse response = WijmoHttpHandler.GetResponse();
			HttpCachePolicy cache = response.Cache;
			List<WijmoScriptResourceInfo> resources = GetRequestedResources();

			if (resources.Count == 0)
			{
				response.StatusCode = 304;
				response.AddHeader("content-length", "0");
				WijmoHttpHandler.EndResponse();
				return true;
			}

			DateTime lastModified = GetWijmoScriptsModificationDate(resources);

			string requestlastModified = request.Headers["If-Modified-Since"];
			// This is an exact string comparison with the RFC1123 ("R") form of the UTC assembly
			// date, which is the same value later sent as Last-Modified.
			if (lastModified.ToString("R") == requestlastModified)
			{
				response.ContentType = GetResourcesContentType(resources);
				response.StatusCode = 304;
				response.AddHeader("content-length", "0");
				WijmoHttpHandler.EndResponse();
				return true;
			}

			// Clears any buffered output before the scripts are concatenated in request order.
			response.Clear();
			try
			{
				foreach (WijmoScriptResourceInfo resource in resources)
				{
					resource.WriteContent(response.OutputStream);
				}
				// The year-long expiry is usable because the URL's t parameter changes whenever
				// the assembly date changes.
				cache.SetCacheability(HttpCacheability.Public);
				cache.SetLastModified(lastModified);
				cache.SetExpires(lastModified.AddDays(365));
				cache.SetMaxAge(new TimeSpan(365, 0, 0, 0));
				response.ContentType = GetResourcesContentType(resources);
			}
			catch (Exception ex)
			{
				// On failure, any partial script output and headers are dropped, and a 500
				// response carries the exception message.
				response.ClearHeaders();
				response.ClearContent();
				response.StatusCode = 500;
				response.StatusDescription = ex.Message;
			}
			WijmoHttpHandler.EndResponse();
			return true;
		}

		/// <summary>
		/// The type's assembly is used only when currentAssembly is null.
		/// </summary>
		public static void RegisterScriptResource(Page page, Type type, string resourceName)
		{
			if (currentAssembly == null)
			{
				currentAssembly = type.Assembly;
			}
			scriptRegistrator.RegisterResource(page, currentAssembly, resourceName);
		}

		public static void RenderScriptResources(Page page, HtmlTextWriter writer)
		{
			scriptRegistrator.RenderResources(page, writer);
		}

		internal static string GetResourcesUrlString(Page page, IEnumerable<WijmoScriptResourceInfo> resources)
		{
			// For example, application path "/app" with indexes 0 and 3 yields
			// "/app/WijmoControlsResource.axd?scripts=0;3&t=" followed by the date's ticks.
			return GetApplicationUrl(page) + "WijmoControlsResource.axd?scripts=" + GetResourcesListString(resources) + "&t=" + GetDateStamp(GetWijmoScriptsModificationDate(resources));
		}

		/// <summary>
		/// Ids that are not numeric or that match no resource are dropped silently. A null or empty
		/// list gives an empty result.
		/// </summary>
		internal static List<WijmoScriptResourceInfo> GetResourcesByListString(string list)
		{
			List<WijmoScriptResourceInfo> result = new List<WijmoScriptResourceInfo>();
			if (!string.IsNullOrEmpty(list))
			{
				string[] array = list.Split(new char[]
				{
					';'
				});
				for (int i = 0; i < array.Length; i++)
				{
					string id = array[i];
					WijmoScriptResourceInfo wijmoScriptResourceInfo = WijmoScriptManager.FindResourceByID(id);
					if (wijmoScriptResourceInfo != null)
					{
						result.Add(wijmoScriptResourceInfo);
					}
				}
			}
			return result;
		}

		[System.Security.SecuritySafeCritical]
		public static DateTime GetAssemblyModificationDate(Assembly assembly)
		{
			// Reads the write time of the file behind the assembly's code base, in UTC. A time in
			// the future is clamped to now.
			DateTime lastWriteTime = File.GetLastWriteTime(new Uri(assembly.EscapedCodeBase).LocalPath).ToUniversalTime();
			if (lastWriteTime > DateTime.UtcNow)
			{
				lastWriteTime = DateTime.UtcNow;
			}
			return lastWriteTime;
		}

		/// <summary>
		/// Returns the text before the first comma of the full name, which is the simple assembly
		/// name.
		/// </summary>
		public static string GetAssemblyShortName(Assembly assembly)
		{
			string[] array = assembly.FullName.Split(new char[]
			{
				','
			});
			if (array.Length > 0)
			{
				return array[0].Trim();
			}
			return assembly.FullName;
		}

		public static string GetDateStamp(DateTime date)
		{
			bool lockTaken = false;
			string result;
			try
			{
				Monitor.Enter(dateStampsLock, ref lockTaken);
				if (!dateStamps.ContainsKey(date))
				{
					dateStamps.Add(date, date.Ticks.ToString());
				}
				result = dateStamps[date];
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(dateStampsLock);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the lower-cased tail of the key, starting at the first occurrence of rootFolder,
		/// or an empty string when rootFolder is absent.
		/// </summary>
		public static string GetResourceKey(WijmoScriptResourceInfo resource, string rootFolder)
		{
			int num = resource.Key.IndexOf(rootFolder);
			if (num > -1)
			{
				return resource.Key.Substring(num).ToLower();
			}
			return string.Empty;
		}

		/// <summary>
		/// Builds keys in the form "ShortName_resourceName", matching WijmoScriptResourceInfo.Key.
		/// </summary>
		public static string GetResourceKey(Assembly assembly, string resourceName)
		{
			return GetAssemblyShortName(assembly) + "_" + resourceName;
		}

		/// <summary>
		/// The first lookup runs without the lock. On a miss, the assembly is rescanned under
		/// findResourcesLock and the lookup retried. The method either returns a resource or
		/// throws.
		/// </summary>
		internal static WijmoScriptResourceInfo FindResourceByName(Assembly assembly, string resourceName)
		{
			WijmoScriptResourceInfo wijmoScriptResourceInfo = FindResourceByNameCore(assembly, resourceName);
			bool lockTaken = false;
			try
			{
				if (wijmoScriptResourceInfo == null)
				{
					Monitor.Enter(findResourcesLock, ref lockTaken);
					RegisterAllScriptResources(assembly);
					wijmoScriptResourceInfo = FindResourceByNameCore(assembly, resourceName);
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(findResourcesLock);
				}
			}
			if (wijmoScriptResourceInfo == null)
			{
				throw new Exception("Can not find the '" + resourceName + "' resource.'");
			}
			return wijmoScriptResourceInfo;
		}

		private static List<WijmoScriptResourceInfo> GetRequestedResources()
		{
			string text = WijmoHttpHandler.GetRequest().QueryString["scripts"];
			List<WijmoScriptResourceInfo> list = new List<WijmoScriptResourceInfo>();
			foreach (WijmoScriptResourceInfo current in WijmoScriptManager.GetResourcesByListString(text))
			{
				list.Add(current);
			}
			return list;
		}

		/// <summary>
		/// The result comes from currentAssembly's write time alone, so every combination of
		/// scripts shares one timestamp. It is MinValue when there is no assembly.
		/// </summary>
		private static DateTime GetWijmoScriptsModificationDate(IEnumerable<WijmoScriptResourceInfo> resources)
		{
			DateTime dateTime = DateTime.MinValue;
			DateTime assemblyModificationDate = DateTime.MinValue;
			if (currentAssembly != null)
			{
				assemblyModificationDate = WijmoScriptManager.GetAssemblyModificationDate(currentAssembly);
			}
			if (assemblyModificationDate > dateTime)
			{
				dateTime = assemblyModificationDate;
			}
			return dateTime;
		}

		/// <summary>
		/// Every resource must share one content type, otherwise this throws. An empty sequence
		/// gives an empty string.
		/// </summary>
		private static string GetResourcesContentType(IEnumerable<WijmoScriptResourceInfo> resources)
		{
			string text = string.Empty;
			foreach (WijmoScriptResourceInfo current in resources)
			{
				if (string.IsNullOrEmpty(text))
				{
					text = current.ResourceType;
				}
				else
				{
					if (text != current.ResourceType)
					{
						throw new Exception("Error, the content is different!");
					}
				}
			}
			return text;
		}

		/// <summary>
		/// Without an HttpContext, this falls back to the standard web resource URL, using the
		/// assembly's first type. Otherwise it builds a single-resource combined URL.
		/// </summary>
		private static string GetResourceUrlInternal(Page page, Assembly assembly, string resourceName)
		{
			string result = string.Empty;
			if (HttpContext.Current == null)
			{
				Type[] types = assembly.GetTypes();
				Type type = (types.Length > 0) ? types[0] : null;
				if (page == null || type == null)
				{
					return string.Empty;
				}
				return page.ClientScript.GetWebResourceUrl(type, resourceName);
			}
			else
			{
				WijmoScriptResourceInfo wijmoScriptResourceInfo = WijmoScriptManager.FindResourceByName(assembly, resourceName);
				if (wijmoScriptResourceInfo != null)
				{
					result = WijmoScriptManager.GetResourcesUrlString(page, new WijmoScriptResourceInfo[]
					{
						wijmoScriptResourceInfo
					});
				}
				return result;
			}
		}

		/// <summary>
		/// If reading the attributes fails, nothing is registered. Only text/javascript entries are
		/// kept, and a key seen before keeps its first entry.
		/// </summary>
		private static void RegisterAllScriptResources(Assembly assembly)
		{
			object[] customAttributes;
			try
			{
				customAttributes = assembly.GetCustomAttributes(typeof(WebResourceAttribute), false);
			}
			catch
			{
				return;
			}
			if (customAttributes.Length != 0)
			{
				for (int i = 0; i < customAttributes.Length; i++)
				{
					WebResourceAttribute webResourceAttribute = (WebResourceAttribute)customAttributes[i];
					if (webResourceAttribute.ContentType == "text/javascript")
					{
						// The index equals the entry count at this moment, so scripts are numbered
						// 0, 1, 2 in registration order.
						WijmoScriptResourceInfo wijmoScriptResourceInfo = new WijmoScriptResourceInfo(embeddedResourcesHash.Keys.Count, webResourceAttribute.WebResource, webResourceAttribute.ContentType);
						bool lockTaken = false;
						try
						{
							Monitor.Enter(findAllWebResourcesLock, ref lockTaken);
							if (!embeddedResourcesHash.ContainsKey(wijmoScriptResourceInfo.Key))
							{
								embeddedResourcesHash.Add(wijmoScriptResourceInfo.Key, wijmoScriptResourceInfo);
							}
						}
						finally
						{
							if (lockTaken)
							{
								Monitor.Exit(findAllWebResourcesLock);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Linear search of the indexed scripts by their number.
		/// </summary>
		private static WijmoScriptResourceInfo FindResourceByID(string id)
		{
			int index = 0;
			if (int.TryParse(id, out index) && currentAssembly != null)
			{
				foreach (WijmoScriptResourceInfo current in embeddedResourcesHash.Values)
				{
					if (current.Index == index)
					{
						return current;
					}
				}
			}
			return null;
		}

		private static WijmoScriptResourceInfo FindResourceByNameCore(Assembly assembly, string resourceName)
		{
			string resourceKey = WijmoScriptManager.GetResourceKey(assembly, resourceName);
			if (embeddedResourcesHash.ContainsKey(resourceKey))
			{
				return embeddedResourcesHash[resourceKey];
			}
			return null;
		}

		/// <summary>
		/// Joins the indexes with ";" and drops the final separator, so indexes 0 and 3 become
		/// "0;3". The method needs at least one resource.
		/// </summary>
		private static string GetResourcesListString(IEnumerable<WijmoScriptResourceInfo> resources)
		{
			string text = string.Empty;
			foreach (WijmoScriptResourceInfo current in resources)
			{
				text = text + current.Index + ";";
			}
			return text.Remove(text.Length - 1);
		}

		private static int WebResourceAttributeSorter(object x, object y)
		{
			WebResourceAttribute webResourceAttribute = x as WebResourceAttribute;
			WebResourceAttribute webResourceAttribute2 = y as WebResourceAttribute;
			return StringComparer.InvariantCulture.Compare(webResourceAttribute.WebResource, webResourceAttribute2.WebResource);
		}

		/// <summary>
		/// The result always ends with "/": "/app" becomes "/app/", and the root "/" stays as is.
		/// With no request it returns an empty string.
		/// </summary>
		public static string GetApplicationUrl(Page page)
		{
			string text = string.Empty;
			HttpRequest request = WijmoHttpHandler.GetRequest(page);
			if (request == null)
			{
				return text;
			}
			if (request.ApplicationPath != "/")
			{
				return text + request.ApplicationPath + "/";
			}
			return text + request.ApplicationPath;
		}
	}
}
