using System;
using System.Web.UI;

namespace C1.Web.Util
{
/// <summary>
/// Reaches the AJAX ScriptManager by reflection so there is no compile-time reference to it; every
/// method falls back to the page's ClientScriptManager.
/// </summary>
static internal class ScriptManagerProxy
	{
	static bool _initialized;
	static System.Reflection.MethodInfo _registerClientScriptResource;
	static System.Reflection.MethodInfo _registerClientScriptBlock;
	static System.Reflection.MethodInfo _registerStartupScript;
	static System.Reflection.MethodInfo _registerHiddenField;
	static System.Reflection.MethodInfo _registerClientScriptInclude;
	static System.Reflection.MethodInfo _getCurrentMethod;
	static System.Reflection.PropertyInfo _isInAsyncPostBackProperty;
	static readonly object _lock = new object();

	/// <summary>
	/// Initializes the ScriptManager wrapper using reflection.
	/// </summary>
	static void Initialize()
		{
		// Double-checked lock: lookup runs once per AppDomain, and the flag is set last so other
		// threads never see half-filled fields.
		if (!_initialized)
			{
			lock (_lock)
				{
				if (!_initialized)
					{
					// look for ASP.NET AJAX 1.0 assembly
					AppDomain domain = AppDomain.CurrentDomain;
					System.Reflection.Assembly[] assemblies = domain.GetAssemblies();
					System.Reflection.Assembly aspNetAjaxAssembly = null;
					string orgPrefix = "System";
					foreach (System.Reflection.Assembly assy in assemblies)
						{
						// The first match wins; the namespace prefix follows the assembly name.
						if (assy.FullName.StartsWith("System.Web.Extensions,"))
							{
							aspNetAjaxAssembly = assy;
							break;
							}
						if (assy.FullName.StartsWith("Microsoft.Web.Extensions,"))
                                                        {
                                                        orgPrefix = "Microsoft";
							aspNetAjaxAssembly = assy;
							break;
							}
						}
					// get ScriptManager type from ASP.NET AJAX assembly
					Type scriptManager = null;
					if (aspNetAjaxAssembly != null)
						{
						scriptManager = Type.GetType(orgPrefix + ".Web.UI.ScriptManager, " + aspNetAjaxAssembly.FullName, false);
						}
					// find methods
					if (scriptManager != null)
						{
						_registerClientScriptResource = scriptManager.GetMethod("RegisterClientScriptResource", new Type[] {typeof(Control), typeof(Type), typeof(string)});
						_registerClientScriptBlock = scriptManager.GetMethod("RegisterClientScriptBlock", new Type[] {typeof(Control), typeof(Type), typeof(string), typeof(string), typeof(bool)});
						_registerStartupScript = scriptManager.GetMethod("RegisterStartupScript", new Type[] {typeof(Control), typeof(Type), typeof(string), typeof(string), typeof(bool)});
						_registerHiddenField = scriptManager.GetMethod("RegisterHiddenField", new Type[] {typeof(Control), typeof(string), typeof(string)});
						_registerClientScriptInclude = scriptManager.GetMethod("RegisterClientScriptInclude", new Type[] {typeof(Control), typeof(Type), typeof(string), typeof(string)});
						_getCurrentMethod = scriptManager.GetMethod("GetCurrent", new Type [] { typeof(System.Web.UI.Page) });
						_isInAsyncPostBackProperty = scriptManager.GetProperty("IsInAsyncPostBack");
						}
					// Set even when no ScriptManager is found, so the search is not repeated and
					// the fallbacks are used from then on.
					_initialized = true;
					}
				}
			}
		}

	/// <summary>
	/// Check if we're in the middle of an async postback (callback).
	/// </summary>
	static public bool IsAsyncPostBack(System.Web.UI.Control c)
		{
		Initialize();
		if (_getCurrentMethod != null && _isInAsyncPostBackProperty != null)
			{
			// A null result means the page has no ScriptManager, which counts as not being in an
			// async postback.
			object obj = _getCurrentMethod.Invoke(null, new object[] { c.Page });
			if (obj != null)
				{
				return (bool)_isInAsyncPostBackProperty.GetValue(obj, null);
				}
			}
		return false;
		}

	/// <summary>
	/// Registers an embedded resource via the ScriptManager if ASP.NET AJAX 1.0 is
	/// present, or via the ClientScriptManager if it is not.
	/// </summary>
	static public void RegisterClientScriptResource(Control c, Type type, string resourceName)
		{
		Initialize();
		if (_registerClientScriptResource != null)
			{
			_registerClientScriptResource.Invoke(null, new object[] { c, type, resourceName });
			}
		else
			{
			c.Page.ClientScript.RegisterClientScriptResource(type, resourceName);
			}
		}

	/// <summary>
	/// Registers a literal script block with the page via the ScriptManager if
	/// ASP.NET AJAX 1.0 is present, or via the ClientScriptManager if it is not.
	/// </summary>
	static public void RegisterClientScriptBlockSimple(Control c, Type type, string key, string script)
		{
		Initialize();
		ScriptManagerProxy.RegisterClientScriptBlock(c, type, key, script, false);
		}

	static public void RegisterClientScriptBlock(Control c, Type type, string key, string script, bool addScriptTags)
		{
		Initialize();
		// Both the block and startup methods test the resource method's presence instead of their
		// own before invoking.
		if (_registerClientScriptResource != null)
			{
			_registerClientScriptBlock.Invoke(null, new object[] {c, type, key, script, addScriptTags});
			}
		else
			{
			c.Page.ClientScript.RegisterClientScriptBlock(type, key, script, addScriptTags);
			}
		}

	/// <summary>
	/// Registers a startup script with the page via the ScriptManager if
	/// ASP.NET AJAX 1.0 is present, or via the ClientScriptManager if it is not.
	/// </summary>
	static public void RegisterStartupScriptSimple(Control c, Type type, string key, string script)
		{
		Initialize();
		ScriptManagerProxy.RegisterStartupScript(c, type, key, script, false);
		}

	static public void RegisterStartupScript(Control c, Type type, string key, string script, bool addScriptTags)
		{
		Initialize();
		if (_registerClientScriptResource != null)
			{
			_registerStartupScript.Invoke(null, new object[] {c, type, key, script, addScriptTags});
			}
		else
			{
			c.Page.ClientScript.RegisterStartupScript(type, key, script, addScriptTags);
			}
		}

	/// <summary>
	/// Registers a hidden form field with the page via the ScriptManager if
	/// ASP.NET AJAX 1.0 is present, or via the ClientScriptManager if it is not.
	/// </summary>
	static public void RegisterHiddenField(Control c, string name, string value)
		{
		Initialize();
		if (_registerHiddenField != null)
			{
			_registerHiddenField.Invoke(null, new object[] { c, name, value });
			}
		else
			{
			c.Page.ClientScript.RegisterHiddenField(name, value);
			}
		}

	/// <summary>
	/// Registers a client script include via the ScriptManager if ASP.NET AJAX 1.0
	/// is present, or via the ClientScriptManager if it is not.
	/// </summary>
	static public void RegisterClientScriptInclude(Control c, Type type, string key, string url)
		{
		Initialize();
		if (_registerClientScriptInclude != null)
			{
			_registerClientScriptInclude.Invoke(null, new object[] { c, type, key, url });
			}
		else
			{
			c.Page.ClientScript.RegisterClientScriptInclude(type, key, url);
			}
		}
	}
}
