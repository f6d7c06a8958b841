/*
 * Backs an image dialog that uploads pictures into a folder under the web application and lists
 * the images already there. OnInit finds the parsed controls and wires client-side OK and Cancel
 * scripts and the upload handler. It ends the response unless the UploadFolder query value
 * resolves inside the application and exists or can be created. LoadFiles fills the list on the
 * first request and again after every upload attempt. Each list entry's value packs the image's
 * relative path and its measured properties for the client.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Controls.NormeRel;
using System.Text.RegularExpressions;
using System.IO;
using System.Drawing;
using System.Web;

namespace C1.Web.UI.Controls.NormeRel.DialogControls
{
    /// <summary>
    /// Summary description for ImageEditorDialog.
    /// </summary>
    public class ImageEditorDialog : UserControlBase
    {
        // --- Constants for response messages -------//
        const string NoFileMessage = "Please select a file.";
        const string UploadSuccessMessage = "Upload successful.";
        const string UploadFailureMessage = "Upload failed.";
        const string NoImagesMessage = "The folder does not exist or is empty.";
        const string NoFolderSpecifiedMessage = "You want to upload to the folder does not exist.";
        const string NoFileToDeleteMessage = "You do not want to delete the selected file.";
        const string InvalidFileTypeMessage = "You can not upload this type of file.";

        /// <summary>
        /// Compared case-insensitively against the text after the last dot of the posted name.
        /// </summary>
        string[] AcceptedFileTypes =
                new string[] { "jpg", "jpeg", "jpe", "gif", "png"  };
        
        // --- HiddenFields to hold application url and the
        // folder where files will be uploaded to ---
        private HiddenField _hid_AppUrl;
        private HiddenField _hid_RootImagesFolder;

        private FileUpload _file_Upload;
        private Button _btn_Upload;
        private Literal _li_ResultsMessage;

        private ListBox _list_Files;


        private Button _btn_Cancel;
        private Button _btn_OK;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            _btn_Upload = this.FindControlRecursive("btn_Upload") as Button;
            _file_Upload = this.FindControlRecursive("file_Upload") as FileUpload;
            _hid_AppUrl = this.FindControlRecursive("hid_AppUrl") as HiddenField;
            _hid_RootImagesFolder = this.FindControlRecursive("hid_RootImagesFolder") as HiddenField;
            _li_ResultsMessage = this.FindControlRecursive("li_ResultsMessage") as Literal;
            _list_Files = this.FindControlRecursive("list_Files") as ListBox;
            _btn_Cancel = this.FindControlRecursive("btn_Cancel") as Button;
            _btn_OK = this.FindControlRecursive("btn_OK") as Button;

            _btn_Cancel.OnClientClick = "CloseDialog('" +
             HttpUtility.JavaScriptStringEncode(this.Page.Request.QueryString["id"].ToString()) +
             "');return false;";
            _btn_OK.OnClientClick = "UpdateActionForm('" +
             HttpUtility.JavaScriptStringEncode(this.Page.Request.QueryString["id"].ToString()) +
             "');return false;";

            _btn_Upload.Click += new EventHandler(Btn_Upload_Click);

            _hid_AppUrl.Value = GetAppUrl();

            string rF = this.Page.Request.QueryString["UploadFolder"].ToString();
            rF = this.Page.ResolveClientUrl(rF);

            _hid_RootImagesFolder.Value = rF;

            // Response.End stops the request, so a folder outside the application is never created
            // or listed.
            if (!IsInsideAppPath(_hid_RootImagesFolder.Value))
            {
                this.Page.Response.Write("Could not find the folder '" + HttpUtility.HtmlEncode(rF) + "'! Please config for the dialog.");
                this.Page.Response.End();
            }
            if (!Directory.Exists(GetAppPath() + _hid_RootImagesFolder.Value))
            {
                Directory.CreateDirectory(GetAppPath() + _hid_RootImagesFolder.Value);
            }
            // Checked again because CreateDirectory may not have produced the folder.
            if (!Directory.Exists(GetAppPath() + _hid_RootImagesFolder.Value))
            {
                this.Page.Response.Write("Could not find the folder '" + HttpUtility.HtmlEncode(rF) + "'! Please config for the dialog.");
                this.Page.Response.End();
            }
        }

        #region FileUpload function
        private void Btn_Upload_Click(Object sender, EventArgs e)
        {
            // Before anything is written, the folder is checked with the same containment test as
            // in OnInit.
            if (_hid_RootImagesFolder.Value != "" && IsInsideAppPath(_hid_RootImagesFolder.Value))
            {
                if (_file_Upload.PostedFile.FileName.Trim() != "")
                {
                    if (IsValidFileType(_file_Upload.PostedFile.FileName))
                    {
                        try
                        {
                            string sTmpFN = "";
                            string localPath = "";
                            sTmpFN = _file_Upload.PostedFile.FileName;
                            // Cutting at the last backslash and then calling Path.GetFileName
                            // keeps only the bare name, so C:\pics\a.png is saved as a.png in the
                            // upload folder.
                            sTmpFN = sTmpFN.Substring(sTmpFN.LastIndexOf("\\") + 1);
                            sTmpFN = Path.GetFileName(sTmpFN);
                            localPath = System.Web.HttpContext.Current.Request.PhysicalApplicationPath;
                            localPath = localPath + _hid_RootImagesFolder.Value;
                            localPath = localPath + "\\";
                            _file_Upload.PostedFile.SaveAs(localPath + sTmpFN);
                            _li_ResultsMessage.Text = UploadSuccessMessage;
                        }
                        catch
                        {
                            // Any exception from saving is swallowed and shown only as the failure
                            // message.
                            _li_ResultsMessage.Text = UploadFailureMessage;
                        }
                    }
                    else
                    {
                        _li_ResultsMessage.Text = InvalidFileTypeMessage;
                    }
                }
                else
                {
                    _li_ResultsMessage.Text = NoFileMessage;
                }
            }
            else
            {
                _li_ResultsMessage.Text = NoFolderSpecifiedMessage;
            }
            // The list is rebuilt after every outcome, so a new file appears at once and a failed
            // one is simply absent.
            LoadFiles();
        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {

            base.OnLoad(e);
            // Filled here only on the first request; on postbacks only the upload handler rebuilds
            // it.
            if (!this.Page.IsPostBack)
            {
                LoadFiles();
            }
        }

        private void LoadFiles()
        {
            string[] filenames;

            filenames = ReturnFilesArray();

            // The list is cleared before the null check, so a missing or unreadable folder leaves
            // it empty.
            this._list_Files.Items.Clear();

            if (filenames == null)
            {
                return;
            }

            foreach (string filename in filenames)
            {
                string sFilename = filename.ToString();
                // Only the name after the last backslash is kept, and the physical path is rebuilt
                // from it below.
                sFilename = sFilename.Substring(sFilename.LastIndexOf("\\") + 1);

                System.Boolean isImageFile = false;

                string imagePhysicalPath = GetAppPath() + _hid_RootImagesFolder.Value + "\\" + sFilename;
                String lastModified = "unknown";
                String sizeInBytes = "unknown";
                String resolutionHorizontal = "unknown";
                String resolutionVertical = "unknown";
                String pixelFormat = "unknown";
                string imageWidth = "";
                string imageHeight = "";
                try
                {
                    // Image.FromFile throws for files it cannot decode, so the empty catch leaves
                    // isImageFile false and such files are skipped even when their extension looks
                    // right.
                    System.Drawing.Image img = System.Drawing.Image.FromFile(imagePhysicalPath);
                    imageWidth = img.Size.Width.ToString();
                    imageHeight = img.Size.Height.ToString();
                    resolutionHorizontal = img.HorizontalResolution + " pixels per inch";
                    resolutionVertical = img.VerticalResolution + " pixels per inch";
                    pixelFormat = img.PixelFormat.ToString();
                    img.Dispose();

                    FileInfo aFile = new FileInfo(imagePhysicalPath);
                    lastModified = aFile.LastWriteTime.ToString();

                    long n = aFile.Length;
                    sizeInBytes = n + " Bytes";
                    // A file must both decode as an image and have an image extension to be
                    // listed.
                    isImageFile = IsImageFile(aFile);
                }
                catch  { }

                if (isImageFile == true)
                {
                    string upLoadFolder = _hid_RootImagesFolder.Value + "/" + sFilename;
                    // The value is the web path, a pipe, then seven comma-separated fields: width,
                    // height, last write time, size, horizontal and vertical resolution, pixel
                    // format. For a 640 by 480 picture a.png in /img, it starts
                    // /img/a.png|640,480,
                    String specialText = upLoadFolder + "|" + imageWidth + "," + imageHeight + "," + lastModified + "," + sizeInBytes + "," + resolutionHorizontal + "," + resolutionVertical + "," + pixelFormat;

                    this._list_Files.Items.Add(new ListItem(sFilename, specialText));
                }
            }

        }

        //  ------ Get App Path, so uploaded files can be saved/displayed  ------ //
        private string GetAppPath()
        {
            string k = System.Web.HttpContext.Current.Request.PhysicalApplicationPath;
            return k;
        }

        private bool IsInsideAppPath(string folder)
        {
            try
            {
                // Both full paths end in a separator, so the prefix test compares whole folder
                // names and rejects a sibling such as site2 next to site; any path GetFullPath
                // rejects counts as outside.
                string basePath = Path.GetFullPath(GetAppPath());
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    basePath += Path.DirectorySeparatorChar;
                }
                string fullPath = Path.GetFullPath(GetAppPath() + folder) + Path.DirectorySeparatorChar;
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        //  ------ Get Url Path, so uploaded files can be saved/displayed  ------ //
        private string GetAppUrl()
        {
            string s;
            // A root application keeps its single slash and a virtual directory gets one appended;
            // then the scheme, host and an explicit port are prefixed.
            if (this.Page.Request.ApplicationPath == "/")
            {
                s = this.Page.Request.ApplicationPath;
            }
            else
            {
                s = this.Page.Request.ApplicationPath + "/";
            }

            s = this.Page.Request.Url.Scheme + "://" + this.Page.Request.Url.Host + ":" +
              this.Page.Request.Url.Port + s;
            return s;
        }

        #region Helper functions
        private bool IsValidFileType(string fileName)
        {
            // Takes everything after the last dot; with no dot, LastIndexOf gives -1, so the whole
            // name is compared. photo.JPG yields JPG, which matches jpg.
            string ftype = fileName.Substring(fileName.LastIndexOf(".") + 1, fileName.Length - fileName.LastIndexOf(".") - 1);
            for (int i = 0; i < AcceptedFileTypes.Length; i++)
            {
                if (ftype.ToLower() == AcceptedFileTypes[i].ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        private string[] ReturnFilesArray()
        {
            // Returns null, not an empty array, when the folder is blank, outside the application
            // or cannot be listed; LoadFiles treats null as no files.
            if (_hid_RootImagesFolder.Value != "" && IsInsideAppPath(_hid_RootImagesFolder.Value))
            {
                try
                {
                    string localPath = System.Web.HttpContext.Current.Request.PhysicalApplicationPath;
                    localPath = localPath + _hid_RootImagesFolder.Value;
                    // Lists only the files at the top level of the folder, not its subfolders.
                    string[] filenames = Directory.GetFiles(localPath, "*");
                    return filenames;
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        private bool IsImageFile(FileInfo aFile)
        {
            // The word boundary lets the extension's leading dot come before the matched name, so
            // .png and a lowered .JPEG match while .xpng does not.
            return Regex.IsMatch(aFile.Extension.ToLower(), @"\b(gif|png|jpg|jpeg|tiff|bmp)$");
        }

        /// <summary>
        /// Makes the same checks and returns null in the same cases as ReturnFilesArray, but
        /// returns the immediate subfolders of the upload folder.
        /// </summary>
        private string[] ReturnDirectoriesArray()
        {
            if (_hid_RootImagesFolder.Value != "" && IsInsideAppPath(_hid_RootImagesFolder.Value))
            {
                try
                {
                    string localPath = System.Web.HttpContext.Current.Request.PhysicalApplicationPath;
                    localPath = localPath + _hid_RootImagesFolder.Value;
                    string[] dirNames = Directory.GetDirectories(localPath, "*");
                    return dirNames;
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        #endregion

        public override string UserControlFileName
        {
            get
            {
                return "ImageEditorDialog.ascx";
            }
        }

    }
}
