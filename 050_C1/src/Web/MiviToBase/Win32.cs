using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Reflection;
using System.Diagnostics;

using Graphics = System.Drawing.Graphics;
using Size = System.Drawing.Size;
using Point = System.Drawing.Point;
using Color = System.Drawing.Color;
using Bitmap = System.Drawing.Bitmap;
using Microsoft.Win32;
using System.IO;
using System.Resources;

namespace C1.Web.MiviToBase
{
	#region Win32 API
	/// <summary>
	/// Summary description for Win32.
	/// </summary>
	internal class Win32
	{
		#region internal helper class
		/// <summary>
		/// Wraps a type from the designer helper assembly and calls its static methods by name,
		/// caching each MethodInfo after the first lookup.
		/// </summary>
		class Win32Helper
		{
			private Type m_type;
			private Dictionary<string, MethodInfo> m_methods = new Dictionary<string, MethodInfo>();
			public Win32Helper(Type type)
			{
				m_type = type;
			}
			/// <summary>
			/// Returns null when there is no type or no static method of that name, so callers that
			/// cast the result must only call names the helper defines.
			/// </summary>
			public object InvokeMethod(string name, object[] parameters)
			{
				object result = null;
				if(m_type != null)
				{
					if(m_methods.ContainsKey(name))
					{
						// Static methods are invoked with a null target; arguments passed by ref
						// come back through the parameters array.
						result = m_methods[name].Invoke(null, parameters);
					}
					else
					{
						MethodInfo m = m_type.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
						if(m != null)
						{
							m_methods.Add(name, m);
							result = m.Invoke(null, parameters);
						}
					}
				}
				return result;
			}
		}
		#endregion

		#region ** fields
		/// <summary>
		/// Lookup of the helper happens once: m_first stops a failed load from being retried on
		/// every call.
		/// </summary>
		static Win32Helper m_helper = null;
		static bool m_first = true;
		#endregion

		/// <summary>
		/// Every wrapper below returns a neutral value (zero, false or null) when the helper
		/// assembly could not be loaded.
		/// </summary>
		public static IntPtr GetFocus()
		{
			if (!Loaded)
				return IntPtr.Zero;
			else
				return (IntPtr)Helper.InvokeMethod("GetFocus", null);
		}
		public static bool ClientToScreen(IntPtr hwnd, ref Point pt)
		{
			if(!Loaded)
				return false;
			// The point is boxed into the array so the invoked method can write it back; it is
			// copied out of o[1] afterwards.
			object[] o = new object[]{hwnd,pt};
			bool res = (bool)Helper.InvokeMethod("ClientToScreenPublic", o);
			pt = (Point)o[1];
			return res;
		}
		public static bool ScreenToClient(IntPtr hwnd, ref Point pt)
		{
			if(!Loaded)
				return false;
			object[] o = new object[]{hwnd,pt};
			bool res = (bool)Helper.InvokeMethod("ScreenToClientPublic", o);
			pt = (Point)o[1];
			return res;
		}

		public static int SetWindowsHookCurrentThreadEx(int idHook, HookProc lpfn)
		{
			if (!Loaded)
				return 0;
			else
				return (int)Helper.InvokeMethod("SetWindowsHookCurrentThreadEx",new object[]{idHook,lpfn});
		}
		public static bool UnhookWindowsHookEx(int idHook)
		{
			return Loaded && (bool)Helper.InvokeMethod("UnhookWindowsHookEx", new object[]{idHook});
		}
		public static int CallNextHookEx(int idHook,int nCode,IntPtr wParam,IntPtr lParam)
		{
			if (!Loaded)
				return 0;
			else
				return (int)Helper.InvokeMethod("CallNextHookEx", new object[]{idHook, nCode, wParam, lParam});
		}
		public static object PtrToStructure(IntPtr ptr, Type type)
		{
			if (!Loaded)
				return null;
			else 
				return Helper.InvokeMethod("PtrToStructure", new object[]{ptr, type});
		}

		#region Internals
		// load the MiviTo.Designer.DLL
		static System.Reflection.Assembly LoadDesignerHelper(string name)
		{
			System.Reflection.Assembly result = null;
			System.Reflection.Assembly executing = System.Reflection.Assembly.GetExecutingAssembly();
			// Appends everything after the first comma of this assembly's full name, e.g. "A.B.4"
			// plus ", Version=..., Culture=..., PublicKeyToken=...", so only a matching build is
			// accepted.
			string regValue = name + executing.FullName.Substring(executing.FullName.IndexOf(',')); 
			// first, check whether or not the assembly is already loaded.
			foreach(System.Reflection.Assembly asmy in AppDomain.CurrentDomain.GetAssemblies())
			{
				if(asmy.FullName == regValue)
				{
					result = asmy;
					return result;
				}
			}
			// next, check whether or not Can load the assembly directly without the registry.
			try
			{
				result = System.Reflection.Assembly.Load(regValue);
			}
			catch
			{
				result = null;
			}
			// last, check the registry.
			if(result == null)
			{
				// A 64-bit process reads the Wow6432Node branch of the registry.
				string regKey = @"SOFTWARE" + ((IntPtr.Size == 8) ? @"\Wow6432Node" : "") + @"\Microsoft\.NETFramework";
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regKey))
				{
					if(key != null)
					{
						string[] subKeyNames = key.GetSubKeyNames();
						// Takes the part after the last dot of the name; with
						// "C1.Web.MiviTo.Designer.4" this is "4", compared against the first
						// digit of each framework key.
						string vn = name.Substring(name.LastIndexOf('.') + 1);
						foreach(string s in subKeyNames)
						{
							//s must be like v|d|d...
							if(s.Length >= 2 && s[0] == 'v' && Char.IsDigit(s[1]) && s[1] >= vn[0])
							{
								using(RegistryKey k = key.OpenSubKey(s + "\\AssemblyFoldersEx"))
								{
									if(k == null) 
										continue;
									foreach(string subKeyName in k.GetSubKeyNames())
									{
										using(RegistryKey subKey = k.OpenSubKey(subKeyName))
										{
											if(subKey == null) continue;
											// get path
											string file = subKey.GetValue(String.Empty) as string;
											if(file == null || file.Length < 1) continue;
											try
											{
												file = Path.Combine(file, name + ".dll");
												if(File.Exists(file))
												{
													FileVersionInfo info = FileVersionInfo.GetVersionInfo(file);
													string version = "Version=" + info.FileMajorPart.ToString() + "." + info.FileMinorPart.ToString() + "."
														+ info.FileBuildPart.ToString() + "." + info.FilePrivatePart.ToString() + ",";
													if(regValue.Contains(version))
													{
														result = System.Reflection.Assembly.LoadFrom(file);
														//double check here
														if(result.FullName != regValue)
														{
															result = null;
															continue;
														}
														else 
															return result;
													}
												}
											}
											catch
											{
												continue;
											}
										}// end using subkey
									}
								}// end using k
							}
						}// end of foreach string...
					}// end if key not null
				}// end of using key
			}
			return result;
		}
		#endregion Internals
		private static Win32Helper Helper
		{
			get
			{
				// The designer assembly name and helper type name must match what the helper
				// assembly defines; any failure leaves m_helper null for the rest of the process.
				if(m_helper == null && m_first)
				{
					m_first = false;
					string name = null;
					name = "C1.Web.MiviTo.Designer.4";
					try
					{
						Assembly asmy = LoadDesignerHelper(name);
						if(asmy != null)
						{
							Type type = asmy.GetType("C1.Web.MiviToBase.Designer.Win32Helper");
							if(type != null)
							{
								m_helper = new Win32Helper(type);
							}
						}
					}
					catch
					{

					}
				}
				return m_helper;
			}
		}
		public static bool Loaded
		{
			get
			{
				return Helper != null;
			}
		}

		#region ** Win32 Structs

		// for WH_CALLWNDPROCRET hook
		//
		public struct CWPRETSTRUCT
		{
			public IntPtr lResult;
			public IntPtr lParam;
			public IntPtr wParam;
			public UInt32 message;
			public IntPtr hwnd;
		}
		#endregion

		// Callback prototypes

		/// <summary>
		/// This is the function that the CALLBACK receives as parameter.
		/// A hook function can examine or modify a message and then call the
		/// CallNextHookEx function to pass information to the next hook procedure in the chain.
		/// </summary>
		public delegate int HookProc(int nCode, IntPtr wParam, IntPtr lParam);

		// Win32 constants

		/// <summary>
		/// event SetCursor.
		/// </summary>
		public const uint WM_SETCURSOR  = 0x0020;  // event SetCursor
		/// <summary>
		/// for Get Message from window
		/// </summary>
		public const int WH_CALLWNDPROCRET = 12;

		/// <summary>
		/// Installs a hook procedure that monitors mouse messages. 
		/// </summary>
		public const int WH_MOUSE  = 7;

		#region ** Win32 Structs

		// for WH_MOUSE hook
		//
		public struct MouseHookStruct
		{
			public POINT pt;
			public IntPtr hwnd;
			public int wHitTestCode;
			public IntPtr dwExtraInfo;
		}

		public struct POINT
		{
			public int x;
			public int y;
		}
		#endregion
	}
	#endregion

	public class DefaultMapAreaAttribute : Attribute { }
}
