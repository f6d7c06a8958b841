/*
 * Backs a hyperlink dialog that can also upload a file into a folder under the web application.
 * OnInit finds the parsed controls and wires the client-side OK and Cancel scripts and the
 * server-side upload handler. It then ends the response unless the UploadFolder query value lies
 * inside the application's physical path and exists or can be created. Btn_Upload_Click checks the
 * folder again, saves the posted file unless its extension is a server-run type, and fills the
 * address box with the folder-relative path.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Controls.NormeRel;
using System.IO;
using System.Web;
using System.Web.UI.HtmlControls;

namespace C1.Web.UI.Controls.NormeRel.DialogControls
{
    /// <summary>
    /// Summary description for HyperLinkDialog.
    /// </summary>
    public class HyperLinkDialog : UserControlBase
    {
        // --- Constants for response messages -------//
        const string NoFileMessage = "Please select a file.";
        const string UploadSuccessMessage = "Upload successful.";
        const string UploadFailureMessage = "Upload failed.";
        const string NoImagesMessage = "The folder does not exist or is empty.";
        const string NoFolderSpecifiedMessage = "You want to upload to the folder does not exist.";
        const string NoFileToDeleteMessage = "You do not want to delete the selected file.";

        // --- Child controls are created in <CreateChildControls> method --- //
        private HiddenField _hid_ID;

        private Button _btn_OK;
        private Button _btn_Cancel;

        // --- HiddenFields to hold application url and the
        // folder where files will be uploaded to ---
        private HiddenField _hid_AppUrl;
        private HiddenField _hid_RootFolder;

        private FileUpload _file_Upload;
        private Button _btn_Upload;
        private Literal _li_ResultsMessage;

        private TextBox _txtAddr;
        private RadioButtonList _radioList;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            _hid_ID = this.FindControlRecursive("hid_ID") as HiddenField;
            _btn_Upload = this.FindControlRecursive("btn_Upload") as Button;
            _file_Upload = this.FindControlRecursive("file_Upload") as FileUpload;
            _hid_AppUrl = this.FindControlRecursive("hid_AppUrl") as HiddenField;
            _hid_RootFolder = this.FindControlRecursive("hid_RootFolder") as HiddenField;
            _li_ResultsMessage = this.FindControlRecursive("li_ResultsMessage") as Literal;

            _txtAddr = this.FindControlRecursive("txtAddr") as TextBox;
            _radioList = this.FindControlRecursive("radioList") as RadioButtonList;
            _btn_OK = this.FindControlRecursive("btn_OK") as Button;

            _btn_Cancel = this.FindControlRecursive("btn_Cancel") as Button;

            // Both buttons run client script with the JavaScript-encoded id and return false, so
            // neither posts back; the query string must carry id.
            _btn_Cancel.OnClientClick = "CloseDialog('" +
             HttpUtility.JavaScriptStringEncode(this.Page.Request.QueryString["id"].ToString()) +
             "');return false;";
            _btn_OK.OnClientClick = "UpdateActionForm('" +
             HttpUtility.JavaScriptStringEncode(this.Page.Request.QueryString["id"].ToString()) +
             "');return false;";

            _btn_Upload.Click += new EventHandler(Btn_Upload_Click);

            _hid_AppUrl.Value = GetAppUrl();

            // UploadFolder must be present in the query string; the resolved value is stored for
            // the client and appended to the physical application path for each file-system check
            // below.
            string rF = this.Page.Request.QueryString["UploadFolder"].ToString();
            rF = this.Page.ResolveClientUrl(rF);

            _hid_RootFolder.Value = rF;

            // Response.End stops the request here, so a folder that resolves outside the
            // application is never created.
            if (!IsInsideAppPath(_hid_RootFolder.Value))
            {
                this.Page.Response.Write("Could not find the folder '" + HttpUtility.HtmlEncode(rF) + "'! Please config for the dialog.");
                this.Page.Response.End();
            }
            if (!Directory.Exists(GetAppPath() + _hid_RootFolder.Value))
            {
                Directory.CreateDirectory(GetAppPath() + _hid_RootFolder.Value);
            }
            // Checked a second time because creating the folder may not have produced it; the
            // request ends if it is still missing.
            if (!Directory.Exists(GetAppPath() + _hid_RootFolder.Value))
            {
                this.Page.Response.Write("Could not find the folder '" + HttpUtility.HtmlEncode(rF) + "'! Please config for the dialog.");
                this.Page.Response.End();
            }

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The dialog id is echoed into the hidden field only on the first request; every
            // postback blanks it.
            if (!this.Page.IsPostBack)
            {
                _hid_ID.Value = this.Page.Request.QueryString["id"].ToString();
            }
            else
            {
                _hid_ID.Value = "";
            }


        }

        #region FileUpload function
        private void Btn_Upload_Click(Object sender, EventArgs e)
        {
            // Just before writing, the folder is checked again with the same containment test as
            // in OnInit.
            if (_hid_RootFolder.Value != "" && IsInsideAppPath(_hid_RootFolder.Value))
            {
                if (_file_Upload.PostedFile.FileName.Trim() != "")
                {
                    try
                    {
                        string sTmpFN = "";
                        string localPath = "";
                        sTmpFN = _file_Upload.PostedFile.FileName;
                        // Cutting at the last backslash and then calling Path.GetFileName keeps
                        // only the bare name, so C:\pics\a.png becomes a.png and no directory part
                        // reaches SaveAs.
                        sTmpFN = sTmpFN.Substring(sTmpFN.LastIndexOf("\\") + 1);
                        sTmpFN = Path.GetFileName(sTmpFN);
                        if (IsServerExecutable(sTmpFN))
                        {
                            _li_ResultsMessage.Text = UploadFailureMessage;
                            return;
                        }
                        localPath = System.Web.HttpContext.Current.Request.PhysicalApplicationPath;
                        localPath = localPath + _hid_RootFolder.Value;
                        localPath = localPath + "\\";
                        _file_Upload.PostedFile.SaveAs(localPath + sTmpFN);
                        _li_ResultsMessage.Text = UploadSuccessMessage;

                        _txtAddr.Text = _hid_RootFolder.Value + "/" + sTmpFN;
                        // Selects the fourth radio option, index 3, together with the uploaded
                        // file's address.
                        _radioList.SelectedIndex = 3;
                    }
                    catch
                    {
                        // Any exception from saving is swallowed and reported only as the plain
                        // failure message.
                        _li_ResultsMessage.Text = UploadFailureMessage;
                    }
                }
                else
                {
                    _li_ResultsMessage.Text = NoFileMessage;
                    return;
                }
            }
            else
            {
                _li_ResultsMessage.Text = NoFolderSpecifiedMessage;
            }
        }
        #endregion

        //  ------ Get App Path, so uploaded files can be saved/displayed  ------ //
        private string GetAppPath()
        {
            string k = System.Web.HttpContext.Current.Request.PhysicalApplicationPath;
            return k;
        }

        private bool IsServerExecutable(string fileName)
        {
            // Surrounding spaces and trailing dots are stripped before the extension is read, and
            // the comparison is lower-case, so page.ASPX. yields .aspx and is blocked.
            string ext = Path.GetExtension(fileName.Trim().TrimEnd('.', ' ')).ToLowerInvariant();
            string[] blocked = { ".aspx", ".asp", ".ashx", ".asmx", ".asax", ".ascx", ".axd", ".master",
                ".config", ".cshtml", ".vbhtml", ".svc", ".rem", ".soap", ".cs", ".vb", ".asa", ".cer",
                ".shtml", ".shtm", ".stm", ".php", ".pl", ".cgi" };
            return Array.IndexOf(blocked, ext) >= 0;
        }

        private bool IsInsideAppPath(string folder)
        {
            try
            {
                // Both paths are normalized by GetFullPath, which resolves .. segments, and both
                // end in a separator so the prefix test matches whole folder names: with the root
                // C:\site\, a folder of ..\site2 becomes C:\site2\, which does not start with
                // C:\site\.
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
                // Any path that GetFullPath rejects, such as one with invalid characters, counts
                // as outside.
                return false;
            }
        }

        //  ------ Get Url Path, so uploaded files can be saved/displayed  ------ //
        private string GetAppUrl()
        {
            string s;
            // An application at the root already has its slash, and a virtual directory such as
            // /site gets one appended, so the URL ends in exactly one slash.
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

        public override string UserControlFileName
        {
            get
            {
                return "HyperLinkDialog.ascx";
            }
        }
    }
}
