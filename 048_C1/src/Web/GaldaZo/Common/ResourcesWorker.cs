namespace C1.Web.GaldaZo.Common
{
	using System;
	using System.IO;
	using System.Reflection;

	/// <summary>
	/// Helps working with resources source files.
	/// </summary>
	internal class ResourcesWorker
	{
		/// <summary>
		/// Variable contains value "C1.Web.GaldaZo.Resources.".
		/// </summary>
		private const string RESOURCES_PATH_PREFIX = "C1.Web.GaldaZo.Resources.";

		/// <summary>
		/// Files contains Java Script code for MaskEdit compoents including C1WebDateEdit and C1WebNumericEdit.
		/// </summary>
		static private string[] _C1MaskedEditJSIncludes = {
			findResourceName("C1MaskedTextProvider.js"),
			findResourceName("C1MaskedEdit.js")
		};
		/// <summary>
		/// Files contains Java Script code for C1WebDateEdit component.
		/// </summary>
		static private string[] _C1WebDateEditJSIncludes = {
			findResourceName("C1MaskedTextProvider.js"),
			findResourceName("C1MaskedEdit.js"),
			findResourceName("C1WebDateEdit.js")
		};
		/// <summary>
		/// Files contains Java Script code for C1WebNumericEdit component.
		/// </summary>
		static private string[] _C1WebNumericEditJSIncludes = {
			findResourceName("C1MaskedTextProvider.js"),
			findResourceName("C1MaskedEdit.js"),
			findResourceName("C1WebNumericEdit.js")
		};

		/// <summary>
		/// Format recsource short name into resource name with path needed to get from assembly using in C# System.Resource calls.
		/// </summary>
		/// <param name="value">C1.Web.GaldaZo.Resources.MyFile.js or MyFile.js.</param>
		/// <returns>Returns namespace name of the resource already formated for processing by System.Resource calls.</returns>
		internal static string GetClientResourceFullName(string value)
		{
			// A name already holding the prefix is returned as is, so
			// "C1.Web.GaldaZo.Resources.A.js" and "A.js" give the same result.
			if(value.IndexOf(RESOURCES_PATH_PREFIX) != -1)	return value;
			else return String.Format("C1.Web.GaldaZo.Resources.{0}", value);
		}

#region old
		/// <summary>
		/// Function searches for a resource name taking a resource short name.
		/// </summary>
		/// <param name="aResourceShortName">Resource short name to search</param>
		/// <returns>Full name of the resource supplied.</returns>
		internal static string findResourceName(string aResourceShortName)
		{
			// Matching is by substring, so the first manifest name containing the short name wins;
			// an empty string means no match.
			Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			foreach (string aResName in executingAssembly.GetManifestResourceNames())
			{
				if (aResName.IndexOf(aResourceShortName) != -1)
				{
					return aResName;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Return all resources files content for specific component type
		/// </summary>
		/// <param name="Component">Specifis component for wich include file content will be returned.</param>
		/// <returns>Script blocks with the content of the component's include files.</returns>
		internal static string getJSIncludesTextForComponent(object Component)
		{
			const string BSCRIPT = "<script>";
			const string ESCRIPT = "</script>";

			string[] fileNamesArray = null;
			string retValue = "";

			// The date and mask checks compare exact types, while the numeric check uses "is" and
			// so also covers derived types; another type yields an empty string.
			if (typeof (C1WebMaskEdit).Equals(Component.GetType()))
			{
				fileNamesArray = _C1MaskedEditJSIncludes;
			}

			if (typeof (C1WebDateEdit).Equals(Component.GetType()))
			{
				fileNamesArray = _C1WebDateEditJSIncludes;
			}

			if (Component is C1WebNumericEdit)
			{
				fileNamesArray = _C1WebNumericEditJSIncludes;
			}

			if (fileNamesArray !=  null)
			{
				for (int i = 0; i < fileNamesArray.Length; i++)
				{
					// Each file is wrapped in its own script block, kept in the array order so the
					// provider and base edit scripts come before the control script.
					retValue += BSCRIPT + getResourceTextData(fileNamesArray[i]) + ESCRIPT;
				}
			}
			return retValue;
		}

		/// <summary>
		/// Get resuorce file content by namespace path.
		/// </summary>
		/// <param name="sResourceName">Full name of resource needed to be return.</param>
		/// <returns>Resource content as text, or an empty string on failure.</returns>
		internal static string getResourceTextData(string sResourceName)
		{
			Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			try 
			{
				string data = "";
				// A missing resource gives a null stream, the reader then throws, and the catch
				// turns that into an empty string.
				Stream dataStream = executingAssembly.GetManifestResourceStream(sResourceName);
				using(StreamReader dataStreamReader = new StreamReader(dataStream))
				{
					data = dataStreamReader.ReadToEnd();
				}
				return data;
			}
			catch (Exception)
			{
				return "";
			}
		}

		/// <summary>
		/// Get resuorce file content by namespace path.
		/// </summary>
		/// <param name="sResourceName">Full name of resource needed to be return.</param>
		/// <returns>Resource content as Stream instance.</returns>
		internal static Stream getResourceStream(string sResourceName)
		{
			Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			try 
			{
				// Returns null when the resource is not found; the caller must dispose a stream
				// that is returned.
				return executingAssembly.GetManifestResourceStream(sResourceName);
			}
			catch (Exception)
			{
				return null;
			}
		}
#endregion
	}
}
