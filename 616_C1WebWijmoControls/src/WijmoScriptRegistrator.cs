/*
 * Tracks which embedded scripts a page has requested and writes one combined script reference for
 * the newly requested ones. State lives in HttpContext.Items for the current request, or in
 * instance fields when there is no context, so the single static instance held by
 * WijmoScriptManager keeps separate lists per request. On callbacks, the registered set is first
 * seeded from the WijmoControlsScripts request value, so scripts the client already has are not
 * emitted again. Scripts registered since the last render are queued until RenderResources writes
 * them out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;

namespace C1.Web.Wijmo.Controls
{
	internal class WijmoScriptRegistrator
	{
		public delegate TResult Function<TResult, TArg>(TArg obj);

		public const string WIJMOCOMBINEDSCRIPTS = "WijmoControlsCombinedScripts";

		public const string WIJMOCOMBINEDSCRIPTSSYNCHRONIZED = "WijmoControlsCombinedScriptsSynchronized";

		public const string WIJMOCOMBINEDSCRIPTSFORRENDER = "WijmoControlsCombinedScriptsForRender";

		public const string WIJMOSCRIPTCLASSNAME = "wijmocontrolscombinedscript";

		/// <summary>
		/// Fallback state used only when there is no HttpContext.
		/// </summary>
		private bool registredResourcesSynchronized;

		private Dictionary<string, WijmoScriptResourceInfo> registredResources = new Dictionary<string, WijmoScriptResourceInfo>();

		private List<WijmoScriptResourceInfo> combinedResources = new List<WijmoScriptResourceInfo>();

		/// <summary>
		/// Every script counted as present on the client for this request. It is used to skip
		/// duplicates.
		/// </summary>
		public Dictionary<string, WijmoScriptResourceInfo> RegistredResources
		{
			get
			{
				if (HttpContext.Current == null)
				{
					return registredResources;
				}
				return GetContextObject<Dictionary<string, WijmoScriptResourceInfo>>("WijmoControlsCombinedScripts");
			}
		}

		public bool RegistredResourcesSynchronized
		{
			get
			{
				if (HttpContext.Current == null)
				{
					return registredResourcesSynchronized;
				}
				return GetContextValue<bool>("WijmoControlsCombinedScriptsSynchronized", false);
			}
			set
			{
				if (HttpContext.Current == null)
				{
					registredResourcesSynchronized = value;
					return;
				}
				SetContextValue<bool>("WijmoControlsCombinedScriptsSynchronized", value);
			}
		}

		/// <summary>
		/// Only the scripts registered since the last render, waiting to be emitted.
		/// </summary>
		public List<WijmoScriptResourceInfo> ResourcesForRender
		{
			get
			{
				if (HttpContext.Current == null)
				{
					return combinedResources;
				}
				return GetContextObject<List<WijmoScriptResourceInfo>>("WijmoControlsCombinedScriptsForRender");
			}
		}

		/// <summary>
		/// Synchronisation runs before the duplicate check, so scripts the client already holds are
		/// not queued again. FindResourceByName throws for an unknown name.
		/// </summary>
		public void RegisterResource(Page page, Assembly assembly, string resourceName)
		{
			WijmoScriptResourceInfo wijmoScriptResourceInfo = WijmoScriptManager.FindResourceByName(assembly, resourceName);
			if (wijmoScriptResourceInfo != null)
			{
				EnsureResourcesSynchronized(page);
				if (!RegistredResources.ContainsKey(wijmoScriptResourceInfo.Key))
				{
					RegistredResources.Add(wijmoScriptResourceInfo.Key, wijmoScriptResourceInfo);
					ResourcesForRender.Add(wijmoScriptResourceInfo);
				}
			}
		}

		/// <summary>
		/// Runs at most once per request, and only on callbacks. The request value is parsed as a
		/// list of resource numbers.
		/// </summary>
		public void EnsureResourcesSynchronized(Page page)
		{
			if (!RegistredResourcesSynchronized && WijmoScriptRegistrator.IsAnyCallback(page))
			{
				HttpRequest request = WijmoHttpHandler.GetRequest(page);
				if (request != null)
				{
					string list = request.Params["WijmoControlsScripts"];
					foreach (WijmoScriptResourceInfo current in WijmoScriptManager.GetResourcesByListString(list))
					{
						if (!RegistredResources.ContainsKey(current.Key))
						{
							RegistredResources.Add(current.Key, current);
						}
					}
				}
				RegistredResourcesSynchronized = true;
			}
		}

		protected string GetResourcesHtml(Page page, List<WijmoScriptResourceInfo> resources)
		{
			string resourcesUrlString = WijmoScriptManager.GetResourcesUrlString(page, resources);
			if (string.IsNullOrEmpty(resourcesUrlString))
			{
				return string.Empty;
			}
			// The URL is HTML-encoded because it contains "&".
			return string.Format("<script class=\"{0}\" src=\"{1}\" type=\"text/javascript\"></script>", "wijmocontrolscombinedscript", HttpUtility.HtmlEncode(resourcesUrlString));
		}

		/// <summary>
		/// During an async postback, the include goes through ScriptManager instead of being
		/// written inline. The queue is cleared afterwards, so later calls emit only newer scripts.
		/// </summary>
		public void RenderResources(Page page, HtmlTextWriter writer)
		{
			if (ResourcesForRender.Count > 0)
			{
				if (ScriptManager.GetCurrent(page) != null && ScriptManager.GetCurrent(page).IsInAsyncPostBack)
				{
					ScriptManager.RegisterClientScriptInclude(page, base.GetType(), base.ToString(), WijmoScriptManager.GetResourcesUrlString(page, ResourcesForRender));
				}
				else
				{
					writer.Write(GetResourcesHtml(page, ResourcesForRender));
				}
				ResourcesForRender.Clear();
			}
		}

		public static bool IsAnyCallback(Page page)
		{
			return page.IsCallback || WijmoScriptRegistrator.IsUpdatePanelCallback() || WijmoScriptRegistrator.IsMicrosoftAjaxCallback();
		}

		/// <summary>
		/// Looks for the marker both in the combined request collection and in the headers. Any
		/// exception counts as false.
		/// </summary>
		public static bool IsUpdatePanelCallback()
		{
			HttpRequest request = WijmoHttpHandler.GetRequest();
			try
			{
				return request != null && (request["HTTP_X_MICROSOFTAJAX"] != null || (request.Headers != null && request.Headers["HTTP_X_MICROSOFTAJAX"] != null));
			}
			catch
			{
			}
			return false;
		}

		public static bool IsMicrosoftAjaxCallback()
		{
			HttpRequest request = WijmoHttpHandler.GetRequest();
			return request != null && (request["X-Requested-With"] == "XMLHttpRequest" || (request.Headers != null && request.Headers["X-Requested-With"] == "XMLHttpRequest"));
		}

		public static T GetContextValue<T>(object key, T defaultValue)
		{
			HttpContext current = HttpContext.Current;
			if (current != null && current.Items.Contains(key))
			{
				return (T)((object)current.Items[key]);
			}
			return defaultValue;
		}

		public static void SetContextValue<T>(object key, T value)
		{
			if (HttpContext.Current != null)
			{
				HttpContext.Current.Items[key] = value;
			}
		}

		/// <summary>
		/// Creates and stores a new T on first use in each request. Without a context, it returns a
		/// fresh unstored instance on every call.
		/// </summary>
		public static T GetContextObject<T>(string key)
		{
			if (HttpContext.Current == null)
			{
				return (T)((object)Activator.CreateInstance(typeof(T)));
			}
			object obj = HttpContext.Current.Items[key];
			if (obj == null)
			{
				obj = Activator.CreateInstance(typeof(T));
				HttpContext.Current.Items[key] = obj;
			}
			return (T)((object)obj);
		}
	}
}
