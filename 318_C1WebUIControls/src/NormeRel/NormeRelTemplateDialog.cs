using System;
using System.Text;
using System.Text.RegularExpressions;
using C1.Web.UI.Localization;
using System.IO;
using System.Web;
using System.Web.UI;

namespace C1.Web.UI.Controls.NormeRel
{
	public class NormeRelTemplateDialog
	{
		#region Fields

		private string _rootTemplateFolder = "";
		#endregion

		#region Constructor
		public NormeRelTemplateDialog(string templateFolder)
		{
			// Set current upload folder.
			_rootTemplateFolder = VirtualPathUtility.ToAppRelative(Page.ResolveUrl(templateFolder)).TrimStart('~', '/');

			if (!Directory.Exists(GetAppPath() + _rootTemplateFolder))
			{
				// The folder does not exist, lets create a new one.
				Directory.CreateDirectory(GetAppPath() + _rootTemplateFolder);
			}
		}
		#endregion

		#region Properties

		protected Page Page
		{
			get
			{
				Page aspnetPage = (Page)HttpContext.Current.Handler;
				return aspnetPage;
			}
		}

		#endregion

		#region Private Methods

		private string GetAppPath()
		{
			// get the full path to the application
			string appPath = HttpContext.Current.Request.PhysicalApplicationPath;
			return appPath;
		}

		private bool IsHtmlFile(FileInfo aFile)
		{
			return Regex.IsMatch(aFile.Extension.ToLower(), @"\b(html|htm)$");
		}

		private bool IsInTemplateFolder(string path)
		{
			string baseDir = Path.GetFullPath(GetAppPath() + _rootTemplateFolder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(path);
			return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
		}

		private string GetAppUrl()
		{
			string appUrl;
			if (Page.Request.ApplicationPath == "/")
			{
				appUrl = Page.Request.ApplicationPath;
			}
			else
			{
				appUrl = Page.Request.ApplicationPath + "/";
			}

			appUrl = Page.Request.Url.Scheme + "://" + Page.Request.Url.Host + ":" + Page.Request.Url.Port + appUrl;

			return appUrl;
		}

		private string[] ReturnFilesArray()
		{
			if (_rootTemplateFolder != "")
			{
				try
				{

					// Get the full path to the application
					String appPath = HttpContext.Current.Request.PhysicalApplicationPath;

					// Combine rootTemplateFolder with appPath
					String pathToDir = appPath + _rootTemplateFolder;

					// Get all files in the directory
					string[] files = Directory.GetFiles(pathToDir, "*");

					// return files array
					return files;
				}
				catch
				{
					// return a null value
					return null;
				}
			}
			else
			{
				// return a null value
				return null;
			}
		}


		#endregion

		#region Public Methods

		/// <summary>
		/// Returns an HTML string that contains the list of file names inside option tag <option>
		/// </summary>
		/// <returns></returns>
		internal string LoadTemplateFiles()
		{
			string ret = "";

			// Get all files from the ReturnFilesArray function
			string[] files = ReturnFilesArray();

			foreach (string file in files)
			{
				string filename = file.ToString();

				// get the filename from the filepath
				filename = filename.Substring(filename.LastIndexOf("\\") + 1);

				bool isHtml = false;

				// create a full path to the file name
				string fullpath = GetAppPath() + _rootTemplateFolder + "\\" + filename;

				// Get files information 
				string lastModified = "unknown";
				string fileSize = "unknown";

				try
				{
					FileInfo selectedFile = new FileInfo(fullpath);
					lastModified = selectedFile.LastWriteTime.ToString();
					long fileLength = selectedFile.Length;

					isHtml = IsHtmlFile(selectedFile);

					fileSize = fileLength + " Bytes";
				}
				catch { }

				if (isHtml == true)
				{
					String valueField = _rootTemplateFolder + "/" + filename;

					String formatedValueField = valueField + "|"  + lastModified + "," + fileSize;

                    ret += "<option value='" + HttpUtility.HtmlAttributeEncode(formatedValueField) + "'>" + HttpUtility.HtmlEncode(filename.Split('.')[0]) + "</option>";
				}
			}
			return ret;

		}

        /// <summary>
        /// Returns a string with an entry "name@value" for each template file, separated by ']'.
        /// </summary>
        /// <returns></returns>
        internal string LoadTemplateTextValue()
        {
            string ret = "";

            // Get all files from the ReturnFilesArray function
            string[] files = ReturnFilesArray();

            foreach (string file in files)
            {
                string filename = file.ToString();

                // get the filename from the filepath
                filename = filename.Substring(filename.LastIndexOf("\\") + 1);

                bool isHtml = false;

                // create a full path to the file name
                string fullpath = GetAppPath() + _rootTemplateFolder + "\\" + filename;

                // Get files information 
                string lastModified = "unknown";
                string fileSize = "unknown";

                try
                {
                    FileInfo selectedFile = new FileInfo(fullpath);
                    lastModified = selectedFile.LastWriteTime.ToString();
                    long fileLength = selectedFile.Length;

                    isHtml = IsHtmlFile(selectedFile);

                    fileSize = fileLength + " Bytes";
                }
                catch { }

                if (isHtml == true)
                {
                    String valueField = _rootTemplateFolder + "/" + filename;

                    String formatedValueField = valueField + "|" + lastModified + "," + fileSize;

                    ret += filename.Split('.')[0] + "@"  + formatedValueField+ "]";
                }
            }

			// remove the last ']' which was added surperfluously in the above foreach loop.
			if (ret != "")
			{
				ret = ret.Substring(0,ret.Length -1);
			}

            return ret;

        }

		internal bool DeleteTemplate(string optionValue)
		{
			bool ret = false;
			
			try
			{
				string value = optionValue;				
				string[] ops = value.Split('|');
				string fileName = GetAppPath() + ops[0];
				fileName = fileName.Replace("/","\\");
				if (!IsInTemplateFolder(fileName))
				{
					return false;
				}
				File.Delete(fileName);
				ret = true;
			}
			catch
			{

			}

			return ret;
		}

		internal bool SaveTemplate(string name,string desc,string content)
		{
			bool ret = false;

			try
			{
				string savePath;

				// Get the full path to the application
				savePath = GetAppPath() + _rootTemplateFolder + "\\";

				content = "<title>" + desc + "</title>" + content;

				if (!IsInTemplateFolder(savePath + name + ".html"))
				{
					return false;
				}

				using (FileStream objFileStream = File.Open(savePath + name + ".html", System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
				{
					using (StreamWriter objStreamWriter = new StreamWriter(objFileStream, System.Text.Encoding.Default))
					{
						objStreamWriter.Write(content);
					}
				}

				ret = true;
			}
			catch
			{
				 
			}

			return ret;
		}
		#endregion
	}
}
