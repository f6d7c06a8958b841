/*
 * Routes script and hidden-field registration either to the ASP.NET AJAX ScriptManager, which is
 * found by reflection, or to the page's ClientScriptManager. The first Register call triggers a
 * one-time scan of the AppDomain's loaded assemblies. The MethodInfo fields filled by that scan
 * are shared afterwards by every control and thread. The Register methods then either invoke a
 * reflected static ScriptManager method, passing the control as the first argument, or call the
 * same-named method on control.Page.ClientScript.
 */
using System;
using System.Web.UI;
using System.Reflection;

namespace C1.Web.Util
{
	/// <summary>
	/// This class provides the same interface as the ScriptManager class from ASP.NET AJAX 2.0 Futures.
	/// It checks whether the Futures assembly is available and uses it if found.
	/// Otherwise it falls back to the Page.ClientScriptManager class.
	/// </summary>
	internal static class ScriptManagerProxy
	{
		/// <summary>
		/// Set once per AppDomain after the scan, whether or not a ScriptManager was found;
		/// assemblies loaded later are not rescanned.
		/// </summary>
		private static bool initialized = false;
		static readonly object syncRoot = new object();

		private static MethodInfo registerClientScriptResource;
		private static MethodInfo registerClientScriptBlock;
		private static MethodInfo registerStartupScript;
		private static MethodInfo registerHiddenField;
		private static MethodInfo registerClientScriptInclude;


		private static void EnsureInitialized()
		{
			// Double-checked lock: the inner test stops a thread that waited on the lock from
			// scanning a second time.
			if (!initialized)
				lock (syncRoot)
					if (!initialized)
					{
						// find Futures assebmly
						Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
						Assembly futures = null;
						string ns = "System";
						// Takes the first match in load order; a Microsoft-prefixed assembly
						// switches the namespace to Microsoft.Web.UI.
						foreach (Assembly asm in asms)
							if (asm.FullName.StartsWith("System.Web.Extensions,"))
							{
								futures = asm;
								break;
							}
							else if (asm.FullName.StartsWith("Microsoft.Web.Extensions,"))
							{
								ns = "Microsoft";
								futures = asm;
								break;
							}

						// find ScriptManager class
						Type type = null;
						if (futures != null)
							type = Type.GetType(ns + ".Web.UI.ScriptManager, " + futures.FullName, false);

						// if ScriptManager class is not null, get its methods
						if (type != null)
						{
							// try to get all the ScriptManager methods that are equivalents to the
							// Page.ClientScript methods...
							registerClientScriptResource = type.GetMethod("RegisterClientScriptResource", new Type[] { typeof(Control), typeof(Type), typeof(string) });
							// GetMethod matches exact parameter types, so an overload with a
							// different signature leaves its field null.
							registerStartupScript = type.GetMethod("RegisterStartupScript", new Type[] { typeof(Control), typeof(Type), typeof(string), typeof(String), typeof(bool) });
							registerClientScriptBlock = type.GetMethod("RegisterClientScriptBlock", new Type[] { typeof(Control), typeof(Type), typeof(string), typeof(String), typeof(bool) });
							registerHiddenField = type.GetMethod("RegisterHiddenField", new Type[] { typeof(Control), typeof(string), typeof(string) });
							registerClientScriptInclude = type.GetMethod("RegisterClientScriptInclude", new Type[] { typeof(Control), typeof(Type), typeof(string), typeof(string) });
						}

						initialized = true;
					}
		}

		public static void RegisterClientScriptResource(Control control, Type type, string resourceName)
		{
			EnsureInitialized();
			// The ScriptManager methods are static, so the Invoke target is null.
			if (registerClientScriptResource != null)
				registerClientScriptResource.Invoke(null, new object[] { control, type, resourceName });
			else
				control.Page.ClientScript.RegisterClientScriptResource(type, resourceName);
		}

		public static void RegisterClientScriptBlock(Control control, Type type, string key, string script)
		{
			// The four-argument overloads pass addScriptTags as false.
			RegisterClientScriptBlock(control, type, key, script, false);
		}
		public static void RegisterClientScriptBlock(Control control, Type type, string key, string script, bool addScriptTags)
		{
			EnsureInitialized();
			if (registerClientScriptResource != null)
				registerClientScriptBlock.Invoke(null, new object[] { control, type, key, script, addScriptTags });
			else
				control.Page.ClientScript.RegisterClientScriptBlock(type, key, script, addScriptTags);
		}

		public static void RegisterStartupScript(Control control, Type type, string key, string script)
		{
			RegisterStartupScript(control, type, key, script, false);
		}
		public static void RegisterStartupScript(Control control, Type type, string key, string script, bool addScriptTags)
		{
			EnsureInitialized();
			if (registerClientScriptResource != null)
				registerStartupScript.Invoke(null, new object[] { control, type, key, script, addScriptTags });
			else
				control.Page.ClientScript.RegisterStartupScript(type, key, script, addScriptTags);
		}

		public static void RegisterHiddenField(Control control, string name, string value)
		{
			EnsureInitialized();
			// Without a reflected method, this falls back to the page's ClientScriptManager, which
			// needs control.Page to be set.
			if (registerHiddenField != null)
				registerHiddenField.Invoke(null, new object[] { control, name, value });
			else
				control.Page.ClientScript.RegisterHiddenField(name, value);
		}

		public static void RegisterClientScriptInclude(Control control, Type type, string key, string url)
		{
			EnsureInitialized();
			if (registerClientScriptInclude != null)
				registerClientScriptInclude.Invoke(null, new object[] { control, type, key, url });
			else
				control.Page.ClientScript.RegisterClientScriptInclude(type, key, url);
		}
	}
}
