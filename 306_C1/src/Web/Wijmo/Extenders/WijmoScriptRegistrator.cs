/*
 * Tracks the script resources a page asks for and emits them as one combined script reference.
 * State lives in HttpContext.Items per request when a context exists, and otherwise in instance
 * fields. RegisterResource adds each resource once to both the registered set and the
 * pending-render list. RenderResources emits the pending list as a script tag, or as an include
 * during an async postback, and then clears it. On callbacks the registered set is first seeded
 * from the WijmoExtendersScripts request parameter, so resources the client lists there are not
 * queued again.
 */
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;

namespace C1.Web.Wijmo.Extenders
{
	internal class WijmoScriptRegistrator
	{
		public delegate TResult Function<TResult, TArg>(TArg obj);

		public const string WIJMOCOMBINEDSCRIPTS = "WijmoExtendersCombinedScripts";
		public const string WIJMOCOMBINEDSCRIPTSSYNCHRONIZED = "WijmoExtendersCombinedScriptsSynchronized";
		public const string WIJMOCOMBINEDSCRIPTSFORRENDER = "WijmoExtendersCombinedScriptsForRender";
		public const string WIJMOSCRIPTCLASSNAME = "wijmoextenderscombinedscript";

		private bool registredResourcesSynchronized;

		#region Properties
		
		/// <summary>
		/// Per request, the dictionary is created on first access and stored in Items under
		/// WIJMOCOMBINEDSCRIPTS.
		/// </summary>
		public Dictionary<string, WijmoScriptResourceInfo> RegistredResources
		{
			get
			{
				if (HttpContext.Current != null)
				{
					return GetContextObject<Dictionary<string, WijmoScriptResourceInfo>>(WIJMOCOMBINEDSCRIPTS);
				}
				else
				{
					return registredResources;
				}
			}
		}
		/// <summary>
		/// Defaults to false for each new request, so seeding happens at most once per request.
		/// </summary>
		public bool RegistredResourcesSynchronized
		{
			get
			{
				if (HttpContext.Current != null)
				{
					return GetContextValue<bool>(WIJMOCOMBINEDSCRIPTSSYNCHRONIZED, false);
				}
				else
				{
					return registredResourcesSynchronized;
				}
			}
			set
			{
				if (HttpContext.Current != null)
				{
					SetContextValue<bool>(WIJMOCOMBINEDSCRIPTSSYNCHRONIZED, value);
				}
				else
				{
					registredResourcesSynchronized = value;
				}
			}
		}
		public List<WijmoScriptResourceInfo> ResourcesForRender
		{
			get
			{
				if (HttpContext.Current != null)
				{
					return GetContextObject<List<WijmoScriptResourceInfo>>(WIJMOCOMBINEDSCRIPTSFORRENDER);
				}
				else
				{
					return combinedResources;
				}
			}
		}
		#endregion

		#region Routines

		/// <summary>
		/// Seeding runs before the duplicate check, so resources the client reported on a callback
		/// count as already registered and are not added to the render list.
		/// </summary>
		public void RegisterResource(Page page, Assembly assembly, string resourceName)
		{
			WijmoScriptResourceInfo resource = WijmoScriptManager.FindResourceByName(assembly, resourceName);
			if (resource != null)
			{
				EnsureResourcesSynchronized(page);
				if (!RegistredResources.ContainsKey(resource.Key))
				{
					RegistredResources.Add(resource.Key, resource);
					ResourcesForRender.Add(resource);
				}
			}
		}

		/// <summary>
		/// Acts only once and only on a callback. The flag is set even when no request is
		/// available, so seeding is not retried.
		/// </summary>
		public void EnsureResourcesSynchronized(Page page)
		{
			if (!RegistredResourcesSynchronized &&
				IsAnyCallback(page))
			{
				HttpRequest request = WijmoHttpHandler.GetRequest(page);
				if (request != null)
				{
					// try to get requested resources
					string listStrings = request.Params["WijmoExtendersScripts"];
					List<WijmoScriptResourceInfo> resources = WijmoScriptManager.GetResourcesByListString(listStrings);
					foreach (WijmoScriptResourceInfo scriptUrlInfo in resources)
					{
						if (!RegistredResources.ContainsKey(scriptUrlInfo.Key))
						{
							RegistredResources.Add(scriptUrlInfo.Key, scriptUrlInfo);
						}
					}
				}
				RegistredResourcesSynchronized = true;
			}
		}

		/// <summary>
		/// The URL is HTML-encoded because it contains "&amp;" and goes into an attribute. An empty
		/// URL yields no markup.
		/// </summary>
		protected string GetResourcesHtml(Page page, List<WijmoScriptResourceInfo> resources)
		{
			string scriptUrl = WijmoScriptManager.GetResourcesUrlString(page, resources);
			if (string.IsNullOrEmpty(scriptUrl))
			{
				return string.Empty;
			}
			else
			{
				return string.Format(
					"<script class=\"{0}\" src=\"{1}\" type=\"text/javascript\"></script>",
					   WIJMOSCRIPTCLASSNAME, HttpUtility.HtmlEncode(scriptUrl));
			}
		}

		public void RenderResources(Page page, HtmlTextWriter writer)
		{
			if(ResourcesForRender.Count > 0)
			{
				// The include is keyed by this type and its ToString() value.
				if (ScriptManager.GetCurrent(page) != null && ScriptManager.GetCurrent(page).IsInAsyncPostBack)
				{
					// when inside the UpdatePanel
					// has to use RegisterClientScriptInclude
					ScriptManager.RegisterClientScriptInclude(
						page, GetType(), ToString(),
						WijmoScriptManager.GetResourcesUrlString(page, ResourcesForRender));
				}
				else
				{
					writer.Write(GetResourcesHtml(page, ResourcesForRender));
				}
				// Clearing means a later call renders only resources registered after this one.
				ResourcesForRender.Clear();
			}
		}

		public static bool IsAnyCallback(Page page)
		{
			// Any one of the page callback, the AJAX header or the XMLHttpRequest header counts as
			// a callback.
			if (page.IsCallback || IsUpdatePanelCallback() || IsMicrosoftAjaxCallback())
				return true;
			return false;
		}

		public static bool IsUpdatePanelCallback()
		{
			HttpRequest request = WijmoHttpHandler.GetRequest();
			try
			{
				// Looks for the HTTP_X_MICROSOFTAJAX name in the request collections and in the
				// headers; an exception while reading them results in false.
				return request != null &&
					(request["HTTP_X_MICROSOFTAJAX"] != null ||
					(request.Headers != null && request.Headers["HTTP_X_MICROSOFTAJAX"] != null));
			}
			catch
			{
				// On some prlatforms may throw exception due to security reasons
			}
			return false;
		}

		public static bool IsMicrosoftAjaxCallback()
		{
			HttpRequest request = WijmoHttpHandler.GetRequest();
			if (request == null)
				return false;
			// True when X-Requested-With equals "XMLHttpRequest" in either the request collections
			// or the headers.
			return ((request["X-Requested-With"] == "XMLHttpRequest") ||
				(request.Headers != null &&
				request.Headers["X-Requested-With"] == "XMLHttpRequest"));
		}

		#endregion

		#region Context

		public static T GetContextValue<T>(object key, T defaultValue)
		{
			var context = HttpContext.Current;
			// Returns the default when there is no context or the key is absent; a stored value of
			// another type throws on the cast.
			return (context != null && context.Items.Contains(key)) ? (T)context.Items[key] : defaultValue;
		}
		public static void SetContextValue<T>(object key, T value)
		{
			var context = HttpContext.Current;
			if (HttpContext.Current != null)
				HttpContext.Current.Items[key] = value;
		}
		public static T GetContextObject<T>(string key)
		{
			if (HttpContext.Current == null)
			{
				// Without a context, returns a new instance on each call and stores nothing; T
				// needs a parameterless constructor.
				return (T)System.Activator.CreateInstance(typeof(T));
			}
			object value = HttpContext.Current.Items[key];
			if (value == null)
			{
				value = System.Activator.CreateInstance(typeof(T));
				HttpContext.Current.Items[key] = value;
			}
			return (T)value;
		}

		/// <summary>
		/// Fallback storage, used only when HttpContext.Current is null.
		/// </summary>
		private Dictionary<string, WijmoScriptResourceInfo> registredResources 
			= new Dictionary<string, WijmoScriptResourceInfo>();
		private List<WijmoScriptResourceInfo> combinedResources 
			= new List<WijmoScriptResourceInfo>();
		#endregion
	}
}
