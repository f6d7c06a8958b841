using System;
using System.Drawing;
using System.IO;
using System.Web;
using System.Text.RegularExpressions;
using C1.Web.UI.Localization;
using System.Web.UI;

namespace C1.Web.UI.Controls.NormeRel
{
	public class NormeRelImageEditorDialog
	{		
		#region Fields

		private const string NoFileMessage = "Please select a file.";
		private const string UploadSuccessMessage = "Upload successful.";
		private const string UploadFailureMessage = "Upload failed.";
		private const string NoImagesMessage = "The folder does not exist or is empty.";
		private const string NoFolderSpecifiedMessage = "You want to upload to the folder does not exist.";
		private const string NoFileToDeleteMessage = "You do not want to delete the selected file.";
		private const string InvalidFileTypeMessage = "You can not upload this type of file.";

		private string[] AcceptedFileTypes = { "jpg", "jpeg", "jpe", "gif", "png" };

		private string _rootImagesFolder = "";
		#endregion

		#region Constructor
		public NormeRelImageEditorDialog(string imagesFolder)
		{
			// Set current upload folder.
			_rootImagesFolder = Page.ResolveClientUrl(imagesFolder);

			if (!Directory.Exists(GetAppPath() + _rootImagesFolder))
			{
				// The folder not existing, lets create a new one.
				Directory.CreateDirectory(GetAppPath() + _rootImagesFolder);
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

		
		internal string GetAppUrl()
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
		
		/// <summary>
		/// Checks to see if the uploaded file is one of the accepted file types
		/// </summary>
		/// <returns></returns>
		private bool IsValidFileType(string fileName)
		{
			// Get the uploaded file extension and compare it to the list of AcceptedFileTypes	
			string inFileType = fileName.Substring(fileName.LastIndexOf(".") + 1, fileName.Length - fileName.LastIndexOf(".") - 1);
			for (int i = 0; i < AcceptedFileTypes.Length; i++)
			{
				if (inFileType.ToLower() == AcceptedFileTypes[i].ToLower())
				{
					// retutn true if the file types matches one of the AcceptedFileTypes
					return true;
				}
			}

			return false;
		}

		private string[] ReturnFilesArray()
		{
			if (_rootImagesFolder != "")
			{
				try
				{

					// Get the full path to the application
					String appPath = HttpContext.Current.Request.PhysicalApplicationPath;

					// Combine rootImagesFolder with appPath
					String pathToDir = appPath + _rootImagesFolder;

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


		private bool IsInImagesFolder(string path)
		{
			string baseDir = Path.GetFullPath(GetAppPath() + _rootImagesFolder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
			string fullPath = Path.GetFullPath(path);
			return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
		}

		private bool IsImageFile(FileInfo aFile)
		{

			return Regex.IsMatch(aFile.Extension.ToLower(), @"\b(gif|png|jpg|jpeg|tiff|bmp)$");
		}
		private string[] ReturnDirectoriesArray()
		{
			if (_rootImagesFolder != "")
			{
				try
				{

					// Get the full path to the application
					String appPath = HttpContext.Current.Request.PhysicalApplicationPath;

					// Combine rootImagesFolder with appPath
					String pathToDir = appPath + _rootImagesFolder;

					// Get all directory in the selected directory
					string[] directories = Directory.GetDirectories(pathToDir, "*");

					// return directories array
					return directories;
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
		internal string LoadImageFiles()
		{
			string ret = "";

			// Get all files from the ReturnFilesArray function
			string[] files = ReturnFilesArray();

			foreach (string file in files)
			{
				string filename = file.ToString();

				// get the filename from the filepath
				filename = filename.Substring(filename.LastIndexOf("\\") + 1);

				bool isImage = false;

				// create a full path to the file name
				string fullpath = GetAppPath() + _rootImagesFolder + "\\" + filename;

				// Get files information 
				string lastModified = "unknown";
				string fileSize = "unknown";
				string horizontalResolution = "unknown";
				string verticalResolution = "unknown";
				string pixelFormat = "unknown";
				string width = "";
				string height = "";

				try
				{
					// Open the file
					using (Image img = System.Drawing.Image.FromFile(fullpath))
					{
						width = img.Size.Width.ToString();
						height = img.Size.Height.ToString();
						horizontalResolution = img.HorizontalResolution + " pixels per inch";
						verticalResolution = img.VerticalResolution + " pixels per inch";
						pixelFormat = img.PixelFormat.ToString();
					}
					FileInfo selectedFile = new FileInfo(fullpath);
					lastModified = selectedFile.LastWriteTime.ToString();
					long fileLength = selectedFile.Length;

					isImage = IsImageFile(selectedFile);

					fileSize = fileLength + " Bytes";
				}
				catch { }

				if (isImage == true)
				{
					String valueField = _rootImagesFolder + "/" + filename;

					String formatedValueField = valueField + "|" + width + "," + height + "," + lastModified + "," + fileSize + "," + horizontalResolution + "," + verticalResolution + "," + pixelFormat;

                    ret += "<option value='" + HttpUtility.HtmlEncode(formatedValueField) + "'>" + HttpUtility.HtmlEncode(filename) + "</option>";
				}
			}
			return ret;

		}

        /// <summary>
        /// Returns a string with an entry "name@value" for each image file, separated by ']'.
        /// </summary>
        /// <returns></returns>
        internal string LoadImageFileTextValue()
        {
            string ret = "";

            // Get all files from the ReturnFilesArray function
            string[] files = ReturnFilesArray();

            foreach (string file in files)
            {
                string filename = file.ToString();

                // get the filename from the filepath
                filename = filename.Substring(filename.LastIndexOf("\\") + 1);

                bool isImage = false;

                // create a full path to the file name
                string fullpath = GetAppPath() + _rootImagesFolder + "\\" + filename;

                // Get files information 
                string lastModified = "unknown";
                string fileSize = "unknown";
                string horizontalResolution = "unknown";
                string verticalResolution = "unknown";
                string pixelFormat = "unknown";
                string width = "";
                string height = "";

                try
                {
                    // Open the file
                    using (Image img = System.Drawing.Image.FromFile(fullpath))
                    {
                        width = img.Size.Width.ToString();
                        height = img.Size.Height.ToString();
                        horizontalResolution = img.HorizontalResolution + " pixels per inch";
                        verticalResolution = img.VerticalResolution + " pixels per inch";
                        pixelFormat = img.PixelFormat.ToString();
                    }
                    FileInfo selectedFile = new FileInfo(fullpath);
                    lastModified = selectedFile.LastWriteTime.ToString();
                    long fileLength = selectedFile.Length;

                    isImage = IsImageFile(selectedFile);

                    fileSize = fileLength + " Bytes";
                }
                catch { }

                if (isImage == true)
                {
                    String valueField = _rootImagesFolder + "/" + filename;

                    String formatedValueField = valueField + "|" + width + "," + height + "," + lastModified + "," + fileSize + "," + horizontalResolution + "," + verticalResolution + "," + pixelFormat;

                    ret += filename + "@" + formatedValueField + "]";
                }
            }

			// remove the last ']' which was added surperfluously in the above foreach loop.
			if (ret != "")
			{
				ret = ret.Substring(0,ret.Length -1);
			}

            return ret;

        }


		/// <summary>
		/// Allows to save a image file in to a directory specified in the constructor.
		/// </summary>
		/// <param name="postedFile">the fileobject defined as httppostedfile</param>
		/// <returns></returns>
		internal string SaveImageFile(HttpPostedFile postedFile)
		{			
			string status = "";

			if (_rootImagesFolder != "")
			{
				if (postedFile.FileName.Trim() != "")
				{
					if (IsValidFileType(postedFile.FileName))
					{
						try
						{
							string fileName = "";
							string savePath = "";

							fileName = postedFile.FileName;
							fileName = fileName.Substring(fileName.LastIndexOf("\\") + 1);

							// Get the full path to the application
							savePath = HttpContext.Current.Request.PhysicalApplicationPath;

							// Add directory that is specified to the application path
							savePath += _rootImagesFolder;

							// add '\'
							savePath += "\\";

							// save the uploaded file using the filename plus application path
							// that will cause the file to be uploaded to the application you are running the control in.   

							if (IsInImagesFolder(savePath + fileName))
							{
								postedFile.SaveAs(savePath + fileName);
								status = UploadSuccessMessage;
							}
							else
							{
								status = UploadFailureMessage;
							}

						}
						catch
						{
							status = UploadFailureMessage;
						}
					}
					else
					{
						status = InvalidFileTypeMessage;
					}
				}
				else
				{
					status = NoFileMessage;
				}
			}
			else
			{
				status = NoFolderSpecifiedMessage;
			}

			return status;
		}
		#endregion

	}
}
