using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Collections.Specialized;
using System.Globalization;

namespace C1.Data.Designer.Common
{
	/// <summary>
	/// Defines utilities for the application level functionality
	/// like the registry root path and the persistence of various 
	/// states and properties between different sessions.
	/// </summary>
	public class ApplicationServices
	{
		static RegistryKey _key = null;
		static string _regPath;

		static private void GetRegKey()
		{
			if(_key == null)
				_key = Registry.CurrentUser.OpenSubKey(_regPath, true);
			if(_key == null)
				_key = Registry.CurrentUser.CreateSubKey(_regPath);
		}

		/// <summary>
		/// This property defines the path of the registry entries 
		/// where all the application settings are stored. 
		/// </summary>
		public static string RegistryPath
		{
			get { return _regPath; }
			set 
			{ 
				_regPath = value; 
				GetRegKey(); 
			}
		}
		/// <summary>
		/// This property represents the registry key for the current 
		/// root registry path, under which all the application settings
		/// part are stored. 
		/// </summary>
		public static RegistryKey SettingsRootKey
		{
			get { return _key; }
		}
		/// <summary>
		/// This method saves the state for the specified Form.
		/// </summary>
		/// <param name="form">The Form whose state is to be saved. </param>
		public static void SaveFormState(Form form)
		{
			if(_key == null)
				return;
			RegistryKey subKey = _key.CreateSubKey(form.Name);
			if(subKey != null)
			{
				subKey.SetValue("Left", form.Left);
				subKey.SetValue("Top", form.Top);
				subKey.SetValue("Height", form.Height);
				subKey.SetValue("Width", form.Width);
				subKey.SetValue("WindowState", form.WindowState);
			}
		}
		/// <summary>
		/// This method loads the state for the specified Form.
		/// </summary>
		/// <param name="form">The Form whose state is to be loaded. </param>
		/// <returns>The state of the form.</returns>
		public static FormWindowState LoadFormState(Form form)
		{
			if(_key == null)
				return FormWindowState.Normal;
			FormWindowState wState = FormWindowState.Normal;

			RegistryKey subKey = _key.OpenSubKey(form.Name);
			if(subKey != null)
			{
		        
				int xLeft = (int)subKey.GetValue("Left", form.Left);
				int xTop = (int)subKey.GetValue("Top", form.Top);
				int xWidth = (int)subKey.GetValue("Width", form.Width);
				int xHeight = (int)subKey.GetValue("Height", form.Height);
				object objWState = subKey.GetValue("WindowState", form.WindowState);
				wState = (FormWindowState)Enum.Parse(typeof(FormWindowState), objWState.ToString());


				form.SetBounds(xLeft, xTop, xWidth, xHeight);
				if(form.WindowState != FormWindowState.Minimized)
					form.WindowState = wState;
			}
			return wState;
		}
		/// <summary>
		/// This method sets the value for the specified attribute.
		/// </summary>
		/// <param name="valueName">The attribute name. </param>
		/// <param name="value">The attribute value.</param>
		public static void SetRegValue(string valueName, object value)
		{
			if(_key == null)
				return;
			_key.SetValue(valueName, value);
		}

		/// <summary>
		/// This method sets the value for the specified attribute of the specified section.
		/// </summary>
		/// <param name="subSection">The section. </param>
		/// <param name="valueName">The attribute name. </param>
		/// <param name="value">The attribute value. </param>
		public static void SetRegValue(string subSection, string valueName, object value)
		{
			if(_key == null)
				return;
			RegistryKey subKey = _key.CreateSubKey(subSection);
			if(subKey != null)
			{
				subKey.SetValue(valueName, value);
			}
		}

		/// <summary>
		/// Retreives the value for the specified attribute.
		/// </summary>
		/// <param name="valueName">The attribute name. </param>
		/// <param name="defValue">The default value if the specified attribute doesn't exist. </param>
		/// <returns>The value of the attribute.</returns>
		public static object GetRegValue(string valueName, object defValue)
		{
			if(_key == null)
				return defValue;
			return _key.GetValue(valueName, defValue);
		}

		/// <summary>
		/// Retreives the value for the specified attribute in the specified section.
		/// </summary>
		/// <param name="subSection">The section. </param>
		/// <param name="valueName">The attribute name. </param>
		/// <param name="defValue">The default value if the specified attribute doesn't exist. </param>
		/// <returns>The value of the attribute. </returns>
		public static object GetRegValue(string subSection, string valueName, object defValue)
		{
			if(_key == null)
				return defValue;
			RegistryKey subKey = _key.OpenSubKey(subSection, false);
			if(subKey == null)
				return defValue;
			return subKey.GetValue(valueName, defValue);
		}
        
		static int _mruCnt= 10;
		internal static int MruCount
		{
			get { return _mruCnt; }
			set 
			{
				_mruCnt = value;
				while(_mruPaths.Count > value)
				{
					_mruPaths.RemoveAt(value);
				}
			}
		}
        
		static StringCollection _mruPaths = new StringCollection();
		internal static StringCollection MruList
		{
			get { return _mruPaths; }
		}
		/// <summary>
		/// Adds the specified file name to the top of the recently used files list.
		/// </summary>
		/// <param name="fileName">The file name. </param>
		public static void AddToRecentFilesList(string fileName)
		{
			bool found=false;
			for(int i=0; i<_mruPaths.Count;i++)
			{
				if(string.Compare(_mruPaths[i], fileName, true, CultureInfo.InvariantCulture) ==0)
				{
					found = true;
					break;
				}
			}
			if(!found)
			{
				_mruPaths.Insert(0, fileName);
				while(_mruPaths.Count > _mruCnt)
				{
					_mruPaths.RemoveAt(_mruCnt);
				}
			}
		}

		/// <summary>
		/// Removes the specified file name from the recently used files list.
		/// </summary>
		/// <param name="fileName">The file name. </param>
		public static void RemoveFromRecentFilesList(string fileName)
		{
			int index = -1;
			for(int i=0;i<_mruPaths.Count; i++)
			{
				if(string.Compare(_mruPaths[i], fileName, true, CultureInfo.InvariantCulture) == 0)
				{
					index=i;
					break;
				}
			}
			if(index > -1)
			{
				_mruPaths.RemoveAt(index);
			}
		}

		/// <summary>
		/// Loads the MRU list.
		/// </summary>
		/// <param name="sectionName">The name of the section, where the MRU list is stored. </param>
		public static void LoadMruList(string sectionName)
		{
			RegistryKey subKey = _key.OpenSubKey(sectionName);
			if(subKey != null)
			{
				string[] valueNames = subKey.GetValueNames();
				int count = valueNames.GetLength(0);
				_mruPaths.Clear();
				for(int i=0; i<count; i++)
				{
					_mruPaths.Add((string)subKey.GetValue(valueNames[i]));
				}
			}
		}

		/// <summary>
		/// Saves the MRU list.
		/// </summary>
		/// <param name="sectionName">The name of the section, where the MRU list is to be stored. </param>
		public static void SaveMruList(string sectionName)
		{
			RegistryKey subKey = _key.CreateSubKey(sectionName);
			if(subKey != null)
			{
				foreach(string valueName in subKey.GetValueNames())
					subKey.DeleteValue(valueName, false);
				for(int i=0; i<_mruPaths.Count; i++)
				{
					subKey.SetValue(i.ToString(CultureInfo.InvariantCulture), _mruPaths[i]);
				}
			}
		}
	}
}
