/*
 * Lists, saves and deletes HTML template files in a folder under the web application for a user
 * control dialog. OnInit binds the child controls by ID, wires the client-side button scripts with
 * the escaped "id" query value, and stores the resolved "UploadFolder" query value in a hidden
 * field. It also creates that folder on disk when it lies inside the application. LoadFiles, the
 * save handler and the delete handler all join that hidden field to the physical application path.
 * The list box items carry the relative path, last write time and size, which the delete handler
 * parses back.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace C1.Web.UI.Controls.NormeRel.DialogControls
{

    public class TemplateDialog : UserControlBase
    {

        private Button _btn_Save;
        private Button _btn_Cancel;
        private Button _btn_Apply;
        private Button _btn_Delete;
        private ListBox _list_Files;
        /// <summary>
        /// Folder relative to the physical application path; set in OnInit before OnLoad and the
        /// click handlers read it.
        /// </summary>
        private HiddenField _hid_RootTemplateFolder;
        private HiddenField _hid_ToSaveTemplate;
        private TextBox _txtName;
        private TextBox _txtDesc;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            //link server controls 
            _btn_Save = FindControlRecursive("btn_Save") as Button;
            _btn_Cancel = FindControlRecursive("btn_Cancel") as Button;
            _btn_Apply = FindControlRecursive("btn_Apply") as Button;
            _btn_Delete = FindControlRecursive("btn_Delete") as Button;
            _list_Files = FindControlRecursive("list_Files") as ListBox;
            _hid_RootTemplateFolder = FindControlRecursive("hid_RootTemplateFolder") as HiddenField;
            _hid_ToSaveTemplate = FindControlRecursive("hid_ToSaveTemplate") as HiddenField;
            _txtName = FindControlRecursive("txtName") as TextBox;
            _txtDesc = FindControlRecursive("txtDesc") as TextBox;

            // register client script
            _btn_Cancel.OnClientClick = "CloseDialog('" + EscapeScriptString(this.Page.Request.QueryString["id"].ToString()) + "');return false;";
            // The id is escaped so a quote or line break in it cannot end the JavaScript string
            // literal early.
            _btn_Apply.OnClientClick = "UpdateActionForm('" + EscapeScriptString(this.Page.Request.QueryString["id"].ToString()) + "');return false;";
            _btn_Save.OnClientClick = "return PreSave('" + EscapeScriptString(this.Page.Request.QueryString["id"].ToString()) + "');";

            //用户操作触发的事件的引用
            _btn_Save.Click += new EventHandler(Btn_Save_Click);
            _btn_Delete.Click += new EventHandler(Btn_Delete_Click);

            //模板存放的根目录，它是相对于应用程序的目录的相对路径
            string folderTitle = this.Page.Request.QueryString["UploadFolder"].ToString();
            // The resolved URL text is later appended directly to the physical application path,
            // so it must be a relative path.
            folderTitle = this.Page.ResolveClientUrl(folderTitle);
            _hid_RootTemplateFolder.Value = folderTitle;
            //创建文件夹
            if (IsPathInside(this.GetAppPath() + _hid_RootTemplateFolder.Value, this.GetAppPath())
                && !Directory.Exists(this.GetAppPath() + _hid_RootTemplateFolder.Value))
            {
                // The folder is created only when the combined path resolves inside the
                // application root, so a value that climbs out with ".." creates nothing.
                Directory.CreateDirectory(this.GetAppPath() + _hid_RootTemplateFolder.Value);
            }
        }

        /// <summary>
        /// Backslashes are doubled first so the backslashes added for quotes and line breaks are
        /// not doubled again; for example a'b becomes a\'b.
        /// </summary>
        private static string EscapeScriptString(string value)
        {
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>
        /// Both paths are normalized by GetFullPath, and the folder gets exactly one trailing
        /// separator so that "C:\app" does not match "C:\apple\x". The prefix test ignores case.
        /// </summary>
        private static bool IsPathInside(string path, string folder)
        {
            string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }


        /// <summary>
        /// An item value looks like "/Templates/a.html|date,size", so tmpArray[0] is
        /// "/Templates/a.html". A file is deleted only when it lies inside both the application and
        /// the template folder.
        /// </summary>
        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            if (_list_Files.SelectedItem != null)
            {
                string fileName = _list_Files.SelectedItem.Value;
                string[] tmpArray = fileName.Split('|');
                string path = this.GetAppPath() + tmpArray[0];
                path = path.Replace("/", @"\");
                if (!IsPathInside(path, this.GetAppPath())
                    || !IsPathInside(path, this.GetAppPath() + _hid_RootTemplateFolder.Value))
                    return;
                File.Delete(path);
                LoadFiles();
            }
        }

        /// <summary>
        /// Writes the template as name + ".html", overwriting any existing file (FileMode.Create),
        /// with the description prepended as a &lt;title&gt; element. An empty name becomes "New
        /// Template", and a name holding a slash or backslash saves nothing.
        /// </summary>
        private void Btn_Save_Click(object sender, EventArgs e)
        {
            //取得模版存放的文件路径
            string path = this.GetAppPath() + _hid_RootTemplateFolder.Value + "\\";
            //取得文件名
            string fileName = _txtName.Text.Trim() == "" ? "New Template" : _txtName.Text.Trim();
            //输出来要保存成模板的内容
            string encodeContent = _hid_ToSaveTemplate.Value;
            encodeContent = "<title>" + _txtDesc.Text.Trim() + "</title>" + encodeContent;
            if (fileName.IndexOfAny(new char[] { '/', '\\' }) >= 0
                || !IsPathInside(path + fileName + ".html", this.GetAppPath()))
                return;
            using (FileStream stream = File.Open(path + fileName + ".html", FileMode.Create, FileAccess.ReadWrite))
            {
                // Encoding.Default is the system's default encoding, not necessarily UTF-8.
                using (StreamWriter writer = new StreamWriter(stream, Encoding.Default))
                {
                    writer.Write(encodeContent);
                }
            }
            LoadFiles();
        }


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // On postbacks the list keeps its items across requests, and the save and delete
            // handlers refresh it after changing the disk.
            if (!this.Page.IsPostBack)
                LoadFiles(); //加载文件列表
        }

        /// <summary>
        /// 加载文件列表
        /// </summary>
        private void LoadFiles()
        {
            //先得到文件列表
            string[] fileArray = this.ReturnFilesArray();
            // The list is cleared before the null check, so a missing or invalid folder leaves it
            // empty.
            _list_Files.Items.Clear();
            if (fileArray == null)
                return;
            //显示
            foreach (string filePath in fileArray)
            {
                string fileName = filePath.ToString();
                // Only the text after the last backslash is kept, and the path is rebuilt from the
                // folder so both the stat and the stored value use the same root.
                fileName = fileName.Substring(fileName.LastIndexOf("\\") + 1);
                bool isHtmlFile = false;
                string path = this.GetAppPath() + _hid_RootTemplateFolder.Value + "\\" + fileName;
                string lastModifyDate = "unknown";
                string filelength = "unknown";
                //为了防止非预期的错误，将文件的操作都包含在这个try catch中
                try
                {
                    System.IO.FileInfo aFileInfo = new System.IO.FileInfo(path);
                    lastModifyDate = aFileInfo.LastWriteTime.ToString();
                    long filelen = aFileInfo.Length;
                    filelength = filelen.ToString() + " Bytes";
                    isHtmlFile = this.IsHtmlFile(aFileInfo);
                }
                catch { }
                if (isHtmlFile)
                {
                    string fileFullName = _hid_RootTemplateFolder.Value + "/" + fileName;

                    string fileInfo = fileFullName + "|" + lastModifyDate + "," + filelength;
                    // The shown text stops at the first dot, so "report.v2.html" is listed as
                    // "report".
                    _list_Files.Items.Add(new ListItem(fileName.Split('.')[0], fileInfo));
                }
            }
        }

        /// <summary>
        /// 指定文件是否Html文件
        /// </summary>
        /// <param name="aFile"></param>
        /// <returns></returns>
        private bool IsHtmlFile(FileInfo aFile)
        {
            // The extension is lowercased first, so ".HTML" matches. ".xhtml" does not match,
            // because there is no word boundary between "x" and "h".
            if (System.Text.RegularExpressions.Regex.IsMatch(aFile.Extension.ToLower(), @"\b(html|htm)$"))
                return true;
            else
                return false;
        }

        private string GetAppPath()
        {
            string sAppPath = HttpContext.Current.Request.PhysicalApplicationPath;
            return sAppPath;
        }

        private string GetAppUrl()
        {
            string sAppUrl;
            if (this.Page.Request.ApplicationPath == "/")
                sAppUrl = this.Page.Request.ApplicationPath;
            else
                sAppUrl = this.Page.Request.ApplicationPath + "/";
            sAppUrl = this.Page.Request.Url.Scheme + "://" + this.Page.Request.Url.Host + ":" + this.Page.Request.Url.Port + sAppUrl;
            return sAppUrl;
        }

        /// <summary>
        /// Returns every file in the folder, with filtering left to the caller. It returns null
        /// when the folder value is empty, resolves outside the application, or listing throws.
        /// </summary>
        private string[] ReturnFilesArray()
        {
            if ((_hid_RootTemplateFolder.Value != ""))
            {
                try
                {
                    string sAppPath = HttpContext.Current.Request.PhysicalApplicationPath;
                    string RootFolder = sAppPath + _hid_RootTemplateFolder.Value;
                    if (!IsPathInside(RootFolder, sAppPath))
                        return null;
                    string[] m_DocFiles = System.IO.Directory.GetFiles(RootFolder, "*");
                    return m_DocFiles;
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

        public override string UserControlFileName
        {
            get { return "TemplateDialog.ascx"; }
        }
    }
}
