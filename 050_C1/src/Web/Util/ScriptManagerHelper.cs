using System;
using System.Web.UI;
using System.Reflection;
using System.Web;
using System.Security;
using System.Security.Permissions;

namespace C1.Web.Util
{
	// helper class for finding and invoking ScriptManager methods from Microsoft Web Extensions assembly
	internal static class ScriptManagerHelper
	{
		private static readonly object s_reflectionLock = new object();
		private static bool s_methodsInitialized;
		private static MethodInfo s_registerClientScriptResourceMethod;
		private static MethodInfo s_registerClientScriptBlockMethod;
		private static MethodInfo s_registerStartupScriptMethod;
		private static MethodInfo s_registerHiddenFieldMethod;
		private static MethodInfo s_registerClientScriptIncludeMethod;
		private static MethodInfo s_getCurrentMethod;

		// find necessary methods in the System.Web.Extensions assembly.
		// this allows our C1CS assemblies to not have a dependency on System.Web.Extensions/Microsoft.Web.Extensions
		// while still being able to use AJAX features. If the AJAX dlls are present, methods will use them, otherwise we'll fall back to the regular Page API
		private static void InitializeReflection()
		{
			// initialize only if we haven't already done so.
			if (!s_methodsInitialized)
			{
				// use a lock to ensure that multiple threads don't do this at the same time
				lock (s_reflectionLock)
				{
					// check again just to be sure
					if (!s_methodsInitialized)
					{
                        Assembly[] adHere = System.AppDomain.CurrentDomain.GetAssemblies();
                        Assembly asm = null;
                        string name = "System";
                        foreach (Assembly ad in adHere)
                        {
                            // The first assembly whose name matches either prefix wins; "System"
                            // stays the namespace unless the Microsoft one is found.
                            if (ad.FullName.StartsWith("System.Web.Extensions,"))
                            {
                                asm = ad;
                                break;
                            }
                            else if (ad.FullName.StartsWith("Microsoft.Web.Extensions,"))
                            {
                                name = "Microsoft";
                                asm = ad;
                                break;
                            }

                        }
						Type scriptManagerType = null;
						// return the ScriptManager type
                        if (asm != null)
                        {
                            // Type.GetType with false returns null instead of throwing, leaving
                            // the methods null.
                            scriptManagerType = Type.GetType(name + ".Web.UI.ScriptManager, " + asm.FullName, false);
                        }
						
						// With no ScriptManager every method stays null and each call falls back
						// to Page.ClientScript.
						if (scriptManagerType != null)
						{
							// initialize all the methods
							s_registerClientScriptResourceMethod = scriptManagerType.GetMethod("RegisterClientScriptResource",
								new Type[] { typeof(Control), typeof(Type), typeof(string) } );
							s_registerStartupScriptMethod = scriptManagerType.GetMethod("RegisterStartupScript",
								new Type[] { typeof(Control), typeof(Type), typeof(string), typeof(string), typeof(bool) } );
							s_registerClientScriptBlockMethod = scriptManagerType.GetMethod("RegisterClientScriptBlock",
								new Type[] { typeof(Control), typeof(Type), typeof(string), typeof(string), typeof(bool) } );
							s_registerHiddenFieldMethod = scriptManagerType.GetMethod("RegisterHiddenField",
								new Type[] { typeof(Control), typeof(string), typeof(string) } );
							s_registerClientScriptIncludeMethod = scriptManagerType.GetMethod("RegisterClientScriptInclude",
                                new Type[] { typeof(Control), typeof(Type), typeof(string), typeof(string) });
							s_getCurrentMethod = scriptManagerType.GetMethod("GetCurrent", new Type[] { typeof(Page) });
						}

						// mark that we're done
						s_methodsInitialized = true;
					}
				}
			}
		}

		// Whether the page of the control is in a partial (asynchronous) postback of its ScriptManager; without
		// the AJAX assembly or a ScriptManager there is none.
		public static bool IsInAsyncPostback(Control control)
		{
			InitializeReflection();
			if (s_getCurrentMethod == null || control.Page == null)
			{
				return false;
			}
			object manager = s_getCurrentMethod.Invoke(null, new object[] { control.Page });
			return manager != null && (bool)manager.GetType().GetProperty("IsInAsyncPostBack").GetValue(manager, null);
		}

		public static void RegisterClientScriptResource(Control control, Type type, string resourceName)
		{
            InitializeReflection();
			// Each wrapper checks its MethodInfo and otherwise needs control.Page to be set.
			if (s_registerClientScriptResourceMethod != null)
			{
				s_registerClientScriptResourceMethod.Invoke(null, new object[] { control, type, resourceName });
			}
			else
			{
				control.Page.ClientScript.RegisterClientScriptResource(type, resourceName);
            }
		}
		public static void RegisterClientScriptBlock(Control control, Type type, string key, string script)
		{
			RegisterClientScriptBlock(control, type, key, script, false);
		}
		public static void RegisterClientScriptBlock(Control control, Type type, string key, string script, bool addScriptTags)
		{
            InitializeReflection();
			// This checks the resource method, not the block method, before invoking the block
			// method.
			if (s_registerClientScriptResourceMethod != null)
			{
				s_registerClientScriptBlockMethod.Invoke(null, new object[] { control, type, key, script, addScriptTags });
			}
			else
			{
				control.Page.ClientScript.RegisterClientScriptBlock(type, key, script, addScriptTags);
            }
		}
		public static void RegisterStartupScript(Control control, Type type, string key, string script)
		{
			RegisterStartupScript(control, type, key, script, false);
		}
		public static void RegisterStartupScript(Control control, Type type, string key, string script, bool addScriptTags)
		{
            InitializeReflection();
			// This also checks the resource method before invoking the startup-script method.
			if (s_registerClientScriptResourceMethod != null)
			{
				s_registerStartupScriptMethod.Invoke(null, new object[] { control, type, key, script, addScriptTags });
            }
			else
			{
				control.Page.ClientScript.RegisterStartupScript(type, key, script, addScriptTags);
            }
		}
		public static void RegisterHiddenField(Control control, string hiddenFieldName, string hiddenFieldInitialValue)
		{
            InitializeReflection();
			if (s_registerHiddenFieldMethod != null)
			{
				s_registerHiddenFieldMethod.Invoke(null, new object[] { control, hiddenFieldName, hiddenFieldInitialValue });
            }
			else
			{
				control.Page.ClientScript.RegisterHiddenField(hiddenFieldName, hiddenFieldInitialValue);
            }
		}
		public static void RegisterClientScriptInclude(Control control, Type type, string key, string url)
		{
            InitializeReflection();
			if (s_registerClientScriptIncludeMethod != null)
			{
				s_registerClientScriptIncludeMethod.Invoke(null, new object[] { control, type, key, url });
			}
			else
			{
				control.Page.ClientScript.RegisterClientScriptInclude(type, key, url);
			}
		}
	}
}
