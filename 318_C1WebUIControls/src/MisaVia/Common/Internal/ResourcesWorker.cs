using System;
using System.IO;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Web.UI.Controls.MisaVia.Common.Internal
{
	internal class ResourcesWorker
	{
		#region const
		const string RESOURCES_PATH_PREFIX = "C1.Web.UI.Controls.MisaVia.Resources.";
		#endregion const

		internal static string GetClientResourceFullName(string value)
		{
			// Names already holding the prefix anywhere are returned unchanged, so calling this
			// twice does not double the prefix.
			if (value.IndexOf(RESOURCES_PATH_PREFIX) != -1)
			{
				return value;
			}
			return string.Format("{0}{1}", RESOURCES_PATH_PREFIX, value);
		}

		#region Reading resources
		/// <summary>
		/// Looking for resource file name by part of name.
		/// </summary>
		/// <returns>Full resource file name.</returns>
		internal static string findResourceName(string aResourceShortName)
		{
			
			// Only resources embedded in this assembly are searched.
			Assembly assem = Assembly.GetExecutingAssembly();
			string[] resnames = assem.GetManifestResourceNames();
			foreach(string name in resnames)
			{
				// Substring match, so the first manifest name containing the short name wins; a
				// short name matching several resources depends on manifest order.
				if (name.IndexOf(aResourceShortName) != -1)
				{
					return name;
				}
			}
			// Callers get an empty string, not null, when no resource matches.
			return string.Empty;
		}

		/// <summary>
		/// Reading resource file by file name.
		/// </summary>
		/// <param name="sResourceName">Full resource file name.</param>
		internal static string getResourceTextData(string sResourceName)
		{
			Assembly assem = Assembly.GetExecutingAssembly();
			try
			{
				string s = "";
				// A missing resource gives a null stream; the StreamReader constructor then
				// throws, which the catch turns into an empty string.
				Stream res = assem.GetManifestResourceStream(sResourceName);
				using (StreamReader sr = new StreamReader(res))
				{
					s = sr.ReadToEnd();
				}
				return s;
			}
			catch (Exception)
			{
				// resource file not found
				return "";
			}
		}
		/// <summary>
		/// Reading resource file by file name.
		/// </summary>
		/// <param name="sResourceName">Full resource file name.</param>
		internal static Stream getResourceStream(string sResourceName)
		{
			Assembly assem = Assembly.GetExecutingAssembly();
			try
			{
				// The caller owns the returned stream and must dispose it; a missing name gives
				// null.
				return assem.GetManifestResourceStream(sResourceName);
			}
			catch (Exception)
			{
				// resource file not found
				return null;
			}
		}
		#endregion Reading resources
	}
}
