using System;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.IO;

namespace C1.Web.UI.Controls.NormeRel
{
	public class NormeRelHyperLinkDialog
	{
		private const string NoFileMessage = "Please select a file.";
		private const string UploadSuccessMessage = "Upload successful.";
		private const string UploadFailureMessage = "Upload failed.";
		private const string NoImagesMessage = "The folder does not exist or is empty.";
		private const string NoFolderSpecifiedMessage = "You want to upload to the folder does not exist.";
		private const string NoFileToDeleteMessage = "You do not want to delete the selected file.";

		#region Fields

		private string _rootFolder = "";

		private static readonly string[] BlockedExtensions = { ".aspx", ".asp", ".asa", ".ascx", ".ashx", ".asmx", ".asax", ".axd", ".config", ".cs", ".vb", ".cshtml", ".vbhtml", ".master", ".svc", ".soap", ".rem", ".resx", ".shtml", ".shtm", ".stm", ".php", ".jsp", ".cgi", ".pl", ".py" };

		#endregion Fields 

		#region Constructors (1) 

        public NormeRelHyperLinkDialog(string rootFolder)
		{
            _rootFolder = Page.ResolveClientUrl(rootFolder);
			if(!Directory.Exists(GetAppPath() + this._rootFolder))
			{
                Directory.CreateDirectory(GetAppPath() + this._rootFolder);
			}
		}

		#endregion Constructors 

		#region Properties (1) 

		protected Page Page
		{
			get
			{
				Page page = (Page)HttpContext.Current.Handler;
				return page;
			}
			
		}

		#endregion Properties 

		#region Methods (2) 

		private string GetAppPath()
		{
			string appPath = HttpContext.Current.Request.PhysicalApplicationPath;

			return appPath;
		}

		private string GetAppUrl()
		{
			string appUrl;

			if(Page.Request.ApplicationPath == "/")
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

		private static bool IsBlockedExtension(string fileName)
		{
			string ext = Path.GetExtension(fileName.TrimEnd('.', ' '));
			return Array.IndexOf(BlockedExtensions, ext.ToLowerInvariant()) >= 0;
		}

		#endregion Methods 

         #region Upload Methods
        /// <summary>
        /// Save the uploaded file.
        /// </summary>
        /// <param name="file">Need to upload document objects, as an HttpPostedFile object.</param>
        /// <param name="filePath">Uploaded files return of absolute path.</param>
        /// <returns>Uploaded file information prompted to return.</returns>
        internal string SaveUploadFile(HttpPostedFile file, ref string filePath)
        {
            string message = "";
            //Test to see whether or not the specified folder exists.		
            if (_rootFolder != "")
            {
                //Test to see if uploaded files.			
                if (file.FileName.Trim() != "")
                {
                    //According to the path properties of the input file on the client to create this file on the server			
                    try
                    {
                        //Read the file name				
                        string fileName = "";
                        //Files saved on the server's path				
                        string savePath = "";
                        fileName = file.FileName;
                        fileName = fileName.Substring(fileName.LastIndexOf("\\") + 1);
                        fileName = Path.GetFileName(fileName);
                        savePath = HttpContext.Current.Request.PhysicalApplicationPath;
                        savePath += _rootFolder;
                        savePath += "\\";
                        string fullPath = Path.GetFullPath(savePath + fileName);
                        string folderPath = Path.GetFullPath(savePath).TrimEnd('\\', '/');
                        string fileFolder = Path.GetDirectoryName(fullPath);
                        if (fileName == "" || fileFolder == null || IsBlockedExtension(fileName) ||
                            !string.Equals(fileFolder.TrimEnd('\\', '/'), folderPath, StringComparison.OrdinalIgnoreCase))
                        {
                            //Report that the upload failed
                            message = UploadFailureMessage;
                        }
                        else
                        {
                            //Save the file on the server					
                            file.SaveAs(fullPath);
                            //Report that the upload succeeded					
                            message = UploadSuccessMessage;
                            filePath = _rootFolder + "/" + fileName;
                        }
                    }
                    catch 
                    {
                        //Report that the upload failed				
                        message = UploadFailureMessage;
                    }
                }
                else
                {
                    //Uploaded file does not specify a message.			
                    message = NoFileMessage;
                }

            }
            else
            {
                message = NoFolderSpecifiedMessage;
            }

            return message;
        }
        #endregion Upload Methods

	}
}
