/*
 * Handles HTML5 file uploads as a server control that works with a client script through an upload
 * session kept in application state under "C1Upload_" plus a GUID. On each load, OnLoad looks up
 * the session named by the posted C1UploadId parameter or the view-state id. If that session
 * reports progress 1, OnLoad collects and validates its files, moves the valid ones to the target
 * folder and raises Uploaded. It then starts a fresh session whose id reaches the client through
 * the JsonAttribute-marked UploadId. On postback, LoadPostData reads a JSON field and writes back
 * only JsonAttribute-marked properties. Rendering shows a static preview at design time and a
 * progress pane at run time, plus the JSON field and script registration.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using C1.Web.UI.Controls.C1ProgressBar;
using C1.Util.Licensing;
using C1.Web.UI.Localization;
using C1.Web.UI.Controls;
using System.Reflection;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;

namespace C1.Web.UI.Controls.C1Upload
{
	/// <summary>
	/// Represents an ASP.NET server control that enables uploading files using HTML5 multiple file upload.
	/// </summary>
	[ToolboxBitmap(typeof(C1Upload), "C1Upload.png")]
	[ToolboxData("<{0}:C1Upload runat=server Width='250px'></{0}:C1Upload>")]
	[Designer("C1.Web.UI.Design.C1UploadDesigner, C1.Web.UI.Design.3")]
	[ParseChildren(true)]
    [LicenseProvider()]
	public class C1Upload : C1ThemeableControl, IPostBackDataHandler
	{
        /// <summary>
        /// Files that failed a size, extension or MIME check or were rejected by a ValidatingFile
        /// handler. It stays null until PopulateUploadedFiles runs, so InvalidFiles is null on any
        /// request that did not process a finished session.
        /// </summary>
        private C1FileInfoCollection _invalidFiles;
        /// <summary>
        /// Files that passed validation. Once this is non-null, PopulateUploadedFiles returns at
        /// once, so the split into valid and invalid files happens at most once per control
        /// instance.
        /// </summary>
        private C1FileInfoCollection _uploadedFiles;
#pragma warning disable 169, 414
        /// <summary>
        /// True when license validation found a valid license or a localhost request. Either
        /// constructor sets it, and only OnPreRender reads it, passing it to the license check.
        /// </summary>
        internal bool _productLicensed;
#pragma warning restore 169, 414

        /// <summary>
        /// Reads the posted JSON in LoadPostData and writes the JSON field in Render. Only the
        /// public constructor creates it.
        /// </summary>
        private C1.Web.UI.Interfaces.JsonSerializableHelper _jsonSerializableImpl;

        #region ** initializing

        ///<summary>
        /// Initializes a new instance of the Upload class.
        ///</summary>
		public C1Upload()
			: base(HtmlTextWriterTag.Div)
        {
            // Licensing is decided in the constructor, but its result is used only later, in
            // OnPreRender.
            VerifyLicense();

            // Created after the license check so that LoadPostData and Render can serialize the
            // JsonAttribute-marked properties.
            _jsonSerializableImpl = new C1.Web.UI.Interfaces.JsonSerializableHelper(this, this);
        }

        /// <summary>
        /// Validates against an explicit key and the calling assembly instead of calling
        /// VerifyLicense. It does not create the JSON helper.
        /// </summary>
        internal C1Upload(string key)
            : base(HtmlTextWriterTag.Div)
        {
            // Assembly.GetCallingAssembly returns the assembly whose method called this
            // constructor, so validation is tied to that caller.
            LicenseInfo info = ProviderInfo.Validate(typeof(C1Upload), this, Assembly.GetCallingAssembly(), key);
            // A request from localhost counts as licensed just as a valid license does.
            _productLicensed = info.IsValid || info.IsLocalHost;
        }


        /// <summary>
        /// Load the cached values.
        /// </summary>
        /// <param name="e">
        /// A <see cref="T:System.EventArgs"/> object that contains the event data.
        /// </param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e); 

            // A C1UploadId request parameter takes precedence over the id restored from view state
            // or set from posted JSON. Request.Params searches the query string, form, cookies and
            // server variables.
            if (HttpContext.Current != null && HttpContext.Current.Request.Params["C1UploadId"] != null)
            {
                UploadId = HttpContext.Current.Request.Params["C1UploadId"];
            }

            // An empty id means no upload was started from a prior render, so no session is looked
            // up.
            if (UploadId != "")
            {
                // The key format matches the one CreateUploadSession writes. A missing entry
                // yields null and skips all file processing.
                UploadSession session = (UploadSession)HttpContext.Current.Application["C1Upload_" + UploadId];

                if (session != null)
                {
                    // Progress 1 is treated as a finished upload. The three steps must run in this
                    // order, so that Uploaded handlers see UploadedFiles and InvalidFiles already
                    // split and the valid files already moved.
                    if (session.Progress == 1)
                    {
                        PopulateUploadedFiles();
                        ProcessValidFiles();
                        OnUploaded(EventArgs.Empty);
                    }

                    // Processed is set whenever the session exists, whether or not its upload had
                    // finished.
                    session.Processed = true;
                }
            }

            // Every load ends by replacing UploadId with a new session id, so the next render
            // hands the client a new session. The previous entry is not removed from application
            // state here.
            UploadId = CreateUploadSession();
        }

        /// <summary>
        /// Virtual so a derived type can change how the license is checked. The public constructor
        /// calls it.
        /// </summary>
        internal virtual void VerifyLicense()
        {
            LicenseInfo info = ProviderInfo.Validate(typeof(C1Upload), this);
            _productLicensed = info.IsValid || info.IsLocalHost;
        }

        #endregion

        #region ** theme support

        /// <summary>
        /// Gets the names of the supported embedded visual styles.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override string[] EmbeddedVisualStyles
        {
            get
            {
                // Returns a new array on each read. These names are the visual styles offered as
                // embedded themes.
                return new string[]
				{
					"ArcticFox",
					"Office2007Black",
					"Office2007Blue",
					"Office2007Silver",
					"Vista"
				};
            }
        }
        #endregion end of ** theme support.

        #region ** options

        /// <summary>
        /// JsonAttribute puts this property in the client JSON round trip, and LoadClientData
        /// writes back only properties that carry it. At design time the text also labels the add
        /// button in the preview command row.
        /// </summary>
        [JsonAttribute(true, true, "Add File")]
        [C1Category("Category.Appearance")]
        [C1Description("C1Upload.AddButtonText")]
        [DefaultValue("Add File")]
        public string AddButtonText
        {
            get
            {
                object value = ViewState["AddButtonText"];
                return value != null ? (string)value : "Add File";
            }
            set
            {
                ViewState["AddButtonText"] = value;
            }
        }

        /// <summary>
        /// Labels the second button in the design-time command row and is sent to the client.
        /// </summary>
        [C1Description("C1Upload.UploadButtonText")]
        [C1Category("Category.Appearance")]
        [JsonAttribute(true, true, "Upload")]
        [DefaultValue("Upload")]
        public string UploadButtonText
        {
            get
            {
                object value = ViewState["UploadButtonText"];
                return value != null ? (string)value : "Upload";
            }
            set
            {
                ViewState["UploadButtonText"] = value;
            }
        }

        /// <summary>
        /// Sent to the client only; no server-side rendering in this class uses it.
        /// </summary>
        [DefaultValue("Cancel")]
        [C1Description("C1Upload.CancelButtonText")]
        [JsonAttribute(true, true, "Cancel")]
        [C1Category("Category.Appearance")]
        public string CancelButtonText
        {
            get
            {
                object value = ViewState["CancelButtonText"];
                return value != null ? (string)value : "Cancel";
            }
            set
            {
                ViewState["CancelButtonText"] = value;
            }
        }

        /// <summary>
        /// Reads as true when never set, because only a stored false turns it off.
        /// </summary>
        [DefaultValue("Upload")]
        [C1Description("C1Upload.ShowTooltip")]
        [JsonAttribute(true, true, true)]
        [C1Category("Category.Appearance")]
        public bool ShowTooltip
        {
            get
            {
                object tooltip = ViewState["ShowTooltip"];
                return (tooltip == null || (bool)tooltip);
            }
            set
            {
                ViewState["ShowTooltip"] = value;
            }
        }

        /// <summary>
        /// Sent to the client, which decides when uploading starts. It reads as OnUploadClick when
        /// unset.
        /// </summary>
        [DefaultValue(UploadTrigger.OnUploadClick)]
        [C1Description("C1Upload.UploadTrigger")]
        [JsonAttribute(true, true, UploadTrigger.OnUploadClick)]
        [C1Category("Category.Behavior")]
        public UploadTrigger UploadTrigger
        {
            get
            {
                object value = ViewState["UploadTrigger"];
                return value != null ? (UploadTrigger)value : UploadTrigger.OnUploadClick;
            }
            set
            {
                ViewState["UploadTrigger"] = value;
            }
        }

        /// <summary>
        /// Reads as true when unset, like ShowTooltip.
        /// </summary>
        [C1Description("C1Upload.ShowEmptyPlaceholder")]
        [DefaultValue(true)]
        [JsonAttribute(true, true, true)]
        [C1Category("Category.Behavior")]
        public bool ShowEmptyPlaceholder
        {
            get
            {
                object showPlaceholder = ViewState["ShowEmptyPlaceholder"];
                return (showPlaceholder == null || (bool)showPlaceholder);
            }
            set
            {
                ViewState["ShowEmptyPlaceholder"] = value;
            }
        }

        /// <summary>
        /// Reads as false unless true was stored.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("C1Upload.ShowFullPath")]
        [JsonAttribute(true, true, false)]
        [C1Category("Category.Appearance")]
        public bool ShowFullPath
        {
            get
            {
                object showFullPath = ViewState["ShowFullPath"];
                return (showFullPath != null && (bool)showFullPath);
            }
            set
            {
                ViewState["ShowFullPath"] = value;
            }
        }

        // Written from its caller, 615's upload designer (its smart tag's ShowTooltip reads it): a client option, as
        // ShowFullPath is, that the client widget reads to show a file's full path as the tooltip of its name.
        [DefaultValue(false)]
        [C1Description("C1Upload.ShowFullPathToolTip")]
        [JsonAttribute(true, true, false)]
        [C1Category("Category.Appearance")]
        public bool ShowFullPathToolTip
        {
            get
            {
                object value = ViewState["ShowFullPathToolTip"];
                return (value != null && (bool)value);
            }
            set
            {
                ViewState["ShowFullPathToolTip"] = value;
            }
        }

        /// <summary>
        /// Has no JsonAttribute, so it is never sent to the client or overwritten by posted data.
        /// It is enforced only on the server, in IsValidExtension. Entries must match what
        /// C1FileInfo.Extension returns, apart from letter case. The empty default turns extension
        /// checking off.
        /// </summary>
        [C1Category("Category.Behavior")]
        [DefaultValue("")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [TypeConverter("C1.Web.UI.Design.Converters.StringArrayConverter, C1.Web.UI.Design.3")]
        [C1Description("C1Upload.ValidFileExtensions")]
        public string[] ValidFileExtensions
        {
            get
            {
                object value = ViewState["ValidFileExtensions"];
                // Unset reads as a new empty array, so callers get no null unless null was
                // assigned.
                return (value != null ? (string[])value : new string[] { });
            }
            set
            {
                ViewState["ValidFileExtensions"] = value;
            }
        }

        /// <summary>
        /// Server-side only, like ValidFileExtensions. Entries are compared with
        /// C1FileInfo.ContentType, ignoring case, and an empty list turns the MIME check off.
        /// </summary>
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue("")]
        [TypeConverter("C1.Web.UI.Design.Converters.StringArrayConverter, C1.Web.UI.Design.3")]
        [C1Category("Category.Behavior")]
        [C1Description("C1Upload.ValidMimeTypes")]
        public string[] ValidMimeTypes
        {
            get
            {
                object value = ViewState["ValidMimeTypes"];
                return (value != null ? (string[])value : new string[] { });
            }
            set
            {
                ViewState["ValidMimeTypes"] = value;
            }
        }

        /// <summary>
        /// A client option. Its description text is passed to C1Description directly, while the
        /// other properties pass a resource key.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("Gets or sets a value indicating whether to reset the file input list automatically after uploading is completed.")]
        [JsonAttribute(true, true, false)]
        [C1Category("Category.Behavior")]
        public bool AutoReset
        {
            get
            {
                object value = ViewState["AutoReset"];
                return value != null && (bool)value;
            }
            set
            {
                ViewState["AutoReset"] = value;
            }
        }

        /// <summary>
        /// Reads as true when unset. It is sent to the client, which decides whether to show the
        /// progress pane.
        /// </summary>
        [JsonAttribute(true, true, true)]
        [DefaultValue(true)]
        [C1Description("C1Upload.ShowProgress")]
        [C1Category("Category.Behavior")]
        public bool ShowProgress
        {
            get
            {
                object value = ViewState["ShowProgress"];
                return (value == null || (bool)value);
            }
            set
            {
                ViewState["ShowProgress"] = value;
            }
        }

        /// <summary>
        /// A composite format string with two placeholders. The server only stores and sends it,
        /// and the client fills in the values.
        /// </summary>
        [DefaultValue("{0} of {1}")]
        [C1Description("C1Upload.ProgressTextFormat")]
        [JsonAttribute(true, true, "{0} of {1}")]
        [C1Category("Category.Appearance")]
        public string ProgressTextFormat
        {
            get
            {
                object value = ViewState["ProgressTextFormat"];
                return (value != null ? (string)value : "{0} of {1}");
            }
            set
            {
                ViewState["ProgressTextFormat"] = value;
            }
        }

        /// <summary>
        /// Sent to the client, and copied into each new session as MaximumFiles by
        /// CreateUploadSession.
        /// </summary>
        [DefaultValue(1)]
        [JsonAttribute(true, true, 1)]
        [C1Description("C1Upload.MaximumFiles")]
        [C1Category("Category.Behavior")]
        public int MaximumFiles
        {
            get
            {
                object maximumFiles = ViewState["MaximumFiles"];
                return (maximumFiles != null ? (int)maximumFiles : 1);
            }
            set
            {
                // Values below 1 are clamped, so 0 or -5 is stored as 1 and the stored value is
                // never below 1.
                if (value < 1)
                {
                    value = 1;
                }

                ViewState["MaximumFiles"] = value;
            }
        }

        /// <summary>
        /// Measured in kilobytes: IsValidSize and CreateUploadSession both multiply by 1024, so 500
        /// means 512,000 bytes. Zero, the default, turns the size check off through
        /// CheckingFileSize. It is not sent to the client as JSON.
        /// </summary>
        [DefaultValue(0)]
        [C1Description("C1Upload.MaximumFileSize")]
        [C1Category("Category.Behavior")]
        public int MaximumFileSize
        {
            get
            {
                object maximumFileSize = ViewState["MaximumFileSize"];
                return (maximumFileSize != null ? (int)maximumFileSize : 0);
            }
            set
            {
                ViewState["MaximumFileSize"] = value;
            }
        }

        /// <summary>
        /// Sent to the client. At design time it also fills the file-name label of the preview
        /// input row.
        /// </summary>
        [C1Description("C1Upload.EmptyText")]
        [DefaultValue("No file")]
        [JsonAttribute(true, true, "No file")]
        [C1Category("Category.Appearance")]
        public string EmptyText
        {
            get
            {
                object text = ViewState["EmptyText"];
                return (text != null ? (string)text : "No file");
            }
            set
            {
                ViewState["EmptyText"] = value;
            }
        }

        /// <summary>
        /// Null until a finished session has been processed during OnLoad, and filled in the
        /// reverse of the session's file order.
        /// </summary>
        [Browsable(false)]
        public C1FileInfoCollection InvalidFiles
        {
            get
            {
                return _invalidFiles;
            }
        }

        /// <summary>
        /// Null until a finished session has been processed. Afterwards it holds the files that
        /// passed validation, including those left unmoved because the target already existed.
        /// </summary>
        [Browsable(false)]
        public C1FileInfoCollection UploadedFiles
        {
            get
            {
                return _uploadedFiles;
            }
        }

        /// <summary>
        /// Holds client-side handler text sent through JSON. The setter stores an empty string as
        /// null, so unset and empty both read back as string.Empty.
        /// </summary>
        [DefaultValue("")]
        [JsonAttribute(true, true, "")]
        [Layout(LayoutType.Behavior)]
        [C1Description("C1Upload.OnClientAdding")]
        [C1Category("Category.ClientSideEvents")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        [Bindable(false)]
        public string OnClientAdding
        {
            get
            {
                if (ViewState["OnClientAdding"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["OnClientAdding"];
            }
            set
            {
                ViewState["OnClientAdding"] = value == string.Empty ? null : value;
            }
        }

        /// <summary>
        /// Uses the same empty-to-null storage as OnClientAdding.
        /// </summary>
        [DefaultValue("")]
        [JsonAttribute(true, true, "")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        [C1Category("Category.ClientSideEvents")]
        [Layout(LayoutType.Behavior)]
        [C1Description("C1Upload.OnClientAdded")]
        [Bindable(false)]
        public string OnClientAdded
        {
            get
            {
                if (ViewState["OnClientAdded"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["OnClientAdded"];
            }
            set
            {
                ViewState["OnClientAdded"] = value == string.Empty ? null : value;
            }
        }

        /// <summary>
        /// Uses the same storage rule. It is called on the client while an upload reports progress.
        /// </summary>
        [DefaultValue("")]
        [JsonAttribute(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [Layout(LayoutType.Behavior)]
        [C1Description("C1Upload.OnClientProgressChanged")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientProgressChanged
        {
            get
            {
                if (ViewState["OnClientProgressChanged"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["OnClientProgressChanged"];
            }
            set
            {
                ViewState["OnClientProgressChanged"] = value == string.Empty ? null : value;
            }
        }

        /// <summary>
        /// Uses the same storage rule as the other client handler properties.
        /// </summary>
        [DefaultValue("")]
        [JsonAttribute(true, true, "")]
        [Layout(LayoutType.Behavior)]
        [C1Description("C1Upload.OnClientRemoving")]
        [C1Category("Category.ClientSideEvents")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        [Bindable(false)]
        public string OnClientRemoving
        {
            get
            {
                if (ViewState["OnClientRemoving"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["OnClientRemoving"];
            }
            set
            {
                ViewState["OnClientRemoving"] = value == string.Empty ? null : value;
            }
        }

        [DefaultValue("")]
        [JsonAttribute(true, true, "")]
        [C1Category("Category.ClientSideEvents")]
        [Layout(LayoutType.Behavior)]
        [C1Description("C1Upload.OnClientRemoved")]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        [Bindable(false)]
        public string OnClientRemoved
        {
            get
            {
                if (ViewState["OnClientRemoved"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["OnClientRemoved"];
            }
            set
            {
                ViewState["OnClientRemoved"] = value == string.Empty ? null : value;
            }
        }

        /// <summary>
        /// Unlike the adding and removing handlers, this one carries no Bindable attribute. The
        /// storage rule is the same.
        /// </summary>
        [DefaultValue("")]
        [JsonAttribute(true, true, "")]
        [C1Description("C1Upload.OnClientUploadBegin")]
        [C1Category("Category.ClientSideEvents")]
        [Layout(LayoutType.Behavior)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientUploadBegin
        {
            get
            {
                if (ViewState["OnClientUploadBegin"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["OnClientUploadBegin"];
            }
            set
            {
                ViewState["OnClientUploadBegin"] = value == string.Empty ? null : value;
            }
        }

        [DefaultValue("")]
        [JsonAttribute(true, true, "")]
        [C1Description("C1Upload.OnClientUploadEnd")]
        [C1Category("Category.ClientSideEvents")]
        [Layout(LayoutType.Behavior)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientUploadEnd
        {
            get
            {
                if (ViewState["OnClientUploadEnd"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["OnClientUploadEnd"];
            }
            set
            {
                ViewState["OnClientUploadEnd"] = value == string.Empty ? null : value;
            }
        }

        /// <summary>
        /// Uses the same empty-to-null storage as the other client handlers.
        /// </summary>
        [DefaultValue("")]
        [JsonAttribute(true, true, "")]
        [C1Description("C1Upload.OnClientError")]
        [C1Category("Category.ClientSideEvents")]
        [Layout(LayoutType.Behavior)]
        [Editor("C1.Web.UI.Design.UITypeEditors.C1ClientHandlerUITypeEditor, C1.Web.UI.Design.3", typeof(UITypeEditor))]
        public string OnClientError
        {
            get
            {
                if (ViewState["OnClientError"] == null)
                {
                    return string.Empty;
                }
                return (string)ViewState["OnClientError"];
            }
            set
            {
                ViewState["OnClientError"] = value == string.Empty ? null : value;
            }
        }

        /// <summary>
        /// Read once per ProcessValidFiles call. When false, a file whose target already exists is
        /// not moved, and FileExists is raised for it instead.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("C1Upload.OverwriteExistingFiles")]
        [C1Category("Category.Behavior")]
        public bool OverwriteExistingFiles
        {
            get
            {
                object overwriteFile = ViewState["OverwriteExistingFiles"];
                return (overwriteFile != null && (bool)overwriteFile);
            }
            set
            {
                ViewState["OverwriteExistingFiles"] = value;
            }
        }

        /// <summary>
        /// Sent to the client; the server never reads it. It defaults to 200.
        /// </summary>
        [DefaultValue(200)]
        [JsonAttribute(true, true, 200)]
        [C1Description("C1Upload.ProgressUpdateInterval")]
        [C1Category("Category.Behavior")]
        public int ProgressUpdateInterval
        {
            get
            {
                object value = ViewState["ProgressUpdateInterval"];
                return value != null ? (int)value : 200;
            }
            set
            {
                ViewState["ProgressUpdateInterval"] = value;
            }
        }

        /// <summary>
        /// Copied into each new session by CreateUploadSession, so the value in effect at the end
        /// of OnLoad applies to the next upload.
        /// </summary>
        [DefaultValue("")]
        [C1Description("C1Upload.TempFolder")]
        [C1Category("Category.Behavior")]
        public string TempFolder
        {
            get
            {
                object tempfolder = ViewState["TempFolder"];
                return (tempfolder != null ? (string)tempfolder : "");
            }
            set
            {
                ViewState["TempFolder"] = value;
            }
        }

        /// <summary>
        /// A virtual path that GetTargetFolder maps through Server.MapPath. It is ignored whenever
        /// TargetPhysicalFolder is non-empty.
        /// </summary>
        [DefaultValue("")]
        [C1Description("C1Upload.TargetFolder")]
        [C1Category("Category.Behavior")]
        public string TargetFolder
        {
            get
            {
                object targetFolder = ViewState["TargetFolder"];
                return (targetFolder != null ? (string)targetFolder : "");
            }
            set
            {
                ViewState["TargetFolder"] = value;
            }
        }

        /// <summary>
        /// Used as given, without mapping, and takes precedence over TargetFolder. When both are
        /// empty, no files are saved.
        /// </summary>
        [DefaultValue("")]
        [C1Description("C1Upload.TargetPhysicalFolder")]
        [C1Category("Category.Behavior")]
        public string TargetPhysicalFolder
        {
            get
            {
                object targetPhysicalFolder = ViewState["TargetPhysicalFolder"];
                return (targetPhysicalFolder != null ? (string)targetPhysicalFolder : "");
            }
            set
            {
                ViewState["TargetPhysicalFolder"] = value;
            }
        }
        #endregion

        /// <summary>
        /// Each Checking flag enables one validation step and is computed from the current option
        /// values when it is read.
        /// </summary>
        private bool CheckingFileSize
        {
            get
            {
                return MaximumFileSize > 0;
            }
        }

        private bool CheckingFileExtension
        {
            get
            {
                return ValidFileExtensions.Length > 0;
            }
        }

        private bool CheckingMimeType
        {
            get
            {
                return ValidMimeTypes.Length > 0;
            }
        }

        #region ** events

        /// <summary>
        /// Multiplying by 1024L makes the arithmetic long, so 2,100,000 KB gives 2,150,400,000
        /// bytes without passing int.MaxValue. A file exactly at the limit passes.
        /// </summary>
        private bool IsValidSize(C1FileInfo file)
        {
            return file.Size <= MaximumFileSize * 1024L;
        }

        /// <summary>
        /// Returns true on the first entry equal to the file's extension under current-culture
        /// ToLower, and false when nothing matches. It is called only when the list is non-empty.
        /// </summary>
        private bool IsValidExtension(C1FileInfo file)
        {
            foreach (string ext in ValidFileExtensions)
            {
                if (file.Extension.ToLower() == ext.ToLower())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches the file's ContentType against each configured type in the same case-insensitive
        /// way.
        /// </summary>
        private bool IsValidMimeType(C1FileInfo file)
        {
            foreach (string mimeType in ValidMimeTypes)
            {
                if (file.ContentType.ToLower() == mimeType.ToLower())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the three Checking flags at call time and forwards them to the full overload.
        /// </summary>
        private bool IsValidUploadedFile(C1FileInfo file)
        {
            return IsValidUploadedFile(file, CheckingFileSize, CheckingFileExtension, CheckingMimeType);
        }

        /// <summary>
        /// Runs the checks in a fixed order: size, then extension, then MIME type. Each check runs
        /// only while the file is still valid, so the first failure skips the rest.
        /// </summary>
        private bool IsValidUploadedFile(C1FileInfo fi, bool checkingFileSize, bool checkingFileExtension, bool checkingMimeType)
        {
            bool valid = true;

            if (valid)
            {
                if (checkingFileSize && !IsValidSize(fi))
                {
                    valid = false;
                }
            }

            if (valid)
            {
                if (checkingFileExtension && !IsValidExtension(fi))
                {
                    valid = false;
                }
            }

            if (valid)
            {
                if (checkingMimeType && !IsValidMimeType(fi))
                {
                    valid = false;
                }
            }

            // The event fires for every file, failed or not. The method returns whatever e.IsValid
            // holds after the handlers run, so a handler has the final say.
            ValidateFileEventArgs e = new ValidateFileEventArgs(fi, valid);
            OnValidatingFile(e);

            return e.IsValid;
        }

        /// <summary>
        /// Raised once per file during PopulateUploadedFiles, before that file is sorted into
        /// UploadedFiles or InvalidFiles.
        /// </summary>
        public event ValidateFileEventHandler ValidatingFile;

        protected virtual void OnValidatingFile(ValidateFileEventArgs e)
        {
            if (ValidatingFile != null)
            {
                ValidatingFile(this, e);
            }
        }

        /// <summary>
        /// Raised from ProcessValidFiles for each file not moved because its target path already
        /// exists and overwriting is off.
        /// </summary>
        public UploadedFileEventHandler FileExists;

        protected virtual void OnFileExists(UploadedFileEventArgs e)
        {
            if (FileExists != null)
            {
                FileExists(this, e);
            }
        }

        /// <summary>
        /// Raised once during OnLoad, after a finished session's files have been validated and
        /// saved.
        /// </summary>
        public event EventHandler Uploaded;

        protected virtual void OnUploaded(EventArgs e)
        {
            if (Uploaded != null)
            {
                Uploaded(this, e);
            }
        }

        /// <summary>
        /// Builds both file collections from the current session: it copies the session's files,
        /// then moves each rejected file into InvalidFiles. It does nothing at design time or once
        /// the collections exist.
        /// </summary>
        private void PopulateUploadedFiles()
        {
            if (DesignMode)
            {
                return;
            }

            if (_uploadedFiles != null)
            {
                return;
            }

            // Both collections are created before the lookup, so they are empty rather than null
            // when the session entry is missing.
            _invalidFiles = new C1FileInfoCollection();
            _uploadedFiles = new C1FileInfoCollection();

            UploadSession session = (UploadSession)HttpContext.Current.Application["C1Upload_" + UploadId];

            if (session != null)
            {
                foreach (C1FileInfo fi in session.UploadedFiles)
                {
                    // IE8 uploads files with length = 0, and name = "" under Xml HttpRequest
                    if (fi.Size != 0 && !string.IsNullOrEmpty(fi.FileName))
                    {
                        _uploadedFiles.Add(fi);
                    }
                }
            }

            // The flags are captured once, so every file is judged by the same settings and
            // ViewState is not read again for each file.
            bool checkingFileSize = this.CheckingFileSize;
            bool checkingFileExtension = this.CheckingFileExtension;
            bool checkingMimeType = this.CheckingMimeType;

            // validate file
            for (int i = this.UploadedFiles.Count - 1; i >= 0; i--)
            {
                // Walking from the end means removing item i shifts only items already visited, so
                // no file is skipped.
                C1FileInfo fi = this.UploadedFiles[i];

                if (!IsValidUploadedFile(fi, checkingFileSize, checkingFileExtension, checkingMimeType))
                {
                    // Because of the backward walk, InvalidFiles ends up reversed: from A, B, C
                    // with A and C invalid, it holds C then A.
                    this._uploadedFiles.Remove(fi);
                    this._invalidFiles.Add(fi);
                }
            }
        }

        /// <summary>
        /// Chooses where valid files go. A non-empty physical folder is returned as is; otherwise a
        /// non-empty TargetFolder such as "~/Uploads" is mapped to a physical path. When both are
        /// empty it returns an empty string.
        /// </summary>
        private string GetTargetFolder()
        {
            bool isPhysicalPath = TargetPhysicalFolder.Length > 0;
            string targetFolder = isPhysicalPath ? TargetPhysicalFolder : TargetFolder;

            if (targetFolder.Length == 0)
            {
                return string.Empty;
            }

            if (!isPhysicalPath)
            {
                targetFolder = this.Context.Server.MapPath(targetFolder);
            }

            return targetFolder;
        }

        /// <summary>
        /// Saves the valid files: each is moved to the target folder under its own FileName, then
        /// Delete is called on each of them.
        /// </summary>
        private void ProcessValidFiles()
        {
            string targetFolder = this.GetTargetFolder();
            // With no target folder, nothing is moved and Delete is not called.
            if ((targetFolder.Length == 0) == false)
            {
                bool overwriteFile = OverwriteExistingFiles;

                // save validate files
                foreach (C1FileInfo fi in this.UploadedFiles)
                {
                    // The target name is the folder joined with the file's FileName, so two
                    // uploads with the same name resolve to the same path.
                    string targetFile = System.IO.Path.Combine(targetFolder, fi.FileName);

                    if (overwriteFile)
                    {
                        fi.MoveTo(targetFile, true);
                    }
                    else
                    {
                        // Without overwrite, an existing target is checked first and MoveTo is
                        // called with overwrite false.
                        if (!File.Exists(targetFile))
                        {
                            fi.MoveTo(targetFile, false);
                        }
                        else
                        {
                            // The existing file is left in place, and the FileExists event
                            // receives the uploaded file's info.
                            this.OnFileExists(new UploadedFileEventArgs(fi));
                        }
                    }
                }

                // delete temp file
                foreach (C1FileInfo fi in this.UploadedFiles)
                {
                    // Delete is called on every file in UploadedFiles, including files just moved
                    // and files skipped because their target existed.
                    fi.Delete();
                }
            }
        }
        #endregion

        #region ** client-side option

        /// <summary>
        /// Hidden from the designer but carried through JSON, so the client receives the session
        /// id. In the page lifecycle, LoadPostData usually runs before Load, so a posted value can
        /// set this before OnLoad reads it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue("")]
        [JsonAttribute(true, true, "")]
        public string UploadId
        {
            get
            {
                object id = ViewState["UploadId"];
                return id != null ? (string)id : "";
            }
            set
            {
                ViewState["UploadId"] = value;
            }
        }

        /// <summary>
        /// Starts a new upload session under a fresh GUID and returns the id. The session is
        /// configured from the current TempFolder, size limit and file count.
        /// </summary>
        private string CreateUploadSession()
        {
            string id = Guid.NewGuid().ToString();
            UploadSession session = new UploadSession();

            session.TempFolder = this.TempFolder;
            // Converts kilobytes to bytes with int arithmetic: 4096 becomes 4,194,304. The default
            // of 0 stays 0.
            session.MaximumBytes = this.MaximumFileSize * 1024;
            session.MaximumFiles = this.MaximumFiles;

            // Application state is shared by all requests, so the GUID key keeps sessions apart.
            // OnLoad and PopulateUploadedFiles read back the same key.
            HttpContext.Current.Application["C1Upload_" + id] = session;

            return id;
        }

        /// <summary>
        /// Gets a collection of <see cref="T:System.Web.UI.ScriptDescriptor"/> 
        /// objects that define the client-side component.
        /// </summary>
        /// <returns>
        /// A collection of <see cref="T:System.Web.UI.ScriptDescriptor"/> objects.
        /// </returns>
        protected override List<ScriptDescriptor> GetScriptDescriptors()
        {
            // let base render all other script.
            List<ScriptDescriptor> scr = base.GetScriptDescriptors();
            // Names the client component after the full .NET type name and binds it to the
            // rendered element's ClientID.
            ScriptControlDescriptor scd = new ScriptControlDescriptor(typeof(C1Upload).FullName, ClientID);
            scr.Add(scd);
            return scr;
        }

        /// <summary>
        /// Gets a collection of <see cref="T:System.Web.UI.ScriptReference" /> 
        /// objects used by the control.
        /// </summary>
        /// <returns>
        /// A collection of <see cref="T:System.Web.UI.ScriptReference"/> objects.
        /// </returns>
        protected override List<ScriptReference> GetScriptReferences()
        {
            List<ScriptReference> scrs = base.GetScriptReferences();
            // Loads the client script from an embedded resource in the named assembly.
            // NotifyScriptLoaded asks the script manager to signal when the script has loaded.
            ScriptReference scr = new ScriptReference("C1.Web.UI.Controls.C1Upload.Resources.C1UploadClient.js", "C1.Web.UI.Controls.3");
            scr.NotifyScriptLoaded = true;
            scrs.Add(scr);

         
            return scrs;
        }

		#endregion

        #region IPostBackDataHandler Members
        /// <summary>
        /// When implemented by a class, processes posted data for the <see cref="T:System.Web.UI.WebControls.WebControl"/> and 
        /// determines whether the control needs to send a <see cref="T:System.Web.UI.WebControls.WebControl.PostDataChangedNotification"/> 
        /// event to the control.
        /// </summary>
        /// <param name="postDataKey">The key of the data item associated with this 
        /// <see cref="T:System.Web.UI.WebControls.WebControl"/> object in the post collection.</param>
        /// <param name="postCollection">A <see cref="T:System.Collections.Specialized.NameValueCollection"/> containing all incoming data posted to the Web server.</param>
        /// <returns>
        /// true if the control needs to raise a change event; otherwise, false.
        /// </returns>
        public bool LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            // Always returns false, so the page never calls RaisePostDataChangedEvent for this
            // control.
            bool raiseChangedEvent = false;

            // The helper parses this control's JSON field out of the posted data. A null result
            // makes LoadClientData do nothing.
            Hashtable hash = _jsonSerializableImpl.GetJsonData(postCollection);
            this.LoadClientData(hash);

            return raiseChangedEvent;
        }

        /// <summary>
        /// When implemented by a class, signals the server control to notify the ASP.NET application that the state of the control has changed.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {

        }

        /// <summary>
        /// Load client-side data
        /// </summary>
        internal void LoadClientData(Hashtable data)
        {
            if (data == null)
                return;

            foreach (string key in data.Keys)
            {
                // Looks up a public property by the exact key on the runtime type. A key with no
                // such property, or a property without JsonAttribute, is skipped, so server-only
                // options such as TargetFolder cannot be set from the client.
                PropertyInfo propInfo = this.GetType().GetProperty(key);

                if (propInfo == null || !propInfo.IsDefined(typeof(JsonAttribute), true))
                {
                    continue;
                }

                // SetValue receives the raw hashtable value, so that value must be assignable to
                // the property's type, or reflection throws.
                if (propInfo.GetValue(this, null) != data[key])
                {
                    propInfo.SetValue(this, data[key], null);
                }
            }
        }

        #endregion

        #region ** rendering

        /// <summary>
        /// Adds the control's attributes to render, leaving out the height.
        /// </summary>
        /// <param name="writer">The <see cref="HtmlTextWriter"/> that receives the rendered output.</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // isolate the height for controls if the height be defined.
            Unit height = this.Height;
            // The height is cleared only while the outer div's attributes are written, then
            // restored, so the div gets no height style while the Height property keeps its value.
            this.Height = Unit.Empty;

            // render base content
            base.AddAttributesToRender(writer);

            // resume the height for controls
            this.Height = height;
        }

        /// <summary>
        /// Builds the design-time input row: nested panels around a span whose label shows
        /// EmptyText, followed by a Remove link.
        /// </summary>
        private Panel CreateInputRow()
        {
            Panel inputRow = new Panel();
            inputRow.CssClass = "C1FileRow";

            Panel rowLayout = new Panel();
            rowLayout.CssClass = "C1RowLayout";

            Panel fileNamePanel = new Panel();
            fileNamePanel.CssClass = "C1FileName";

            WebControl fileName = new WebControl(HtmlTextWriterTag.Span);
            Label text = new Label();
            text.Text = this.EmptyText;
            fileName.Controls.Add(text);
            fileNamePanel.Controls.Add(fileName);

            rowLayout.Controls.Add(fileNamePanel);

            inputRow.Controls.Add(rowLayout);

            HyperLink removeButton = new HyperLink();
            removeButton.CssClass = "Remove";
            inputRow.Controls.Add(removeButton);

            return inputRow;
        }

        /// <summary>
        /// Builds a link styled as a button, with the text nested in outer, inner and text spans.
        /// The javascript:void(0) URL stops the click from navigating.
        /// </summary>
        private HyperLink CreateButton(string text)
        {
            HyperLink button = new HyperLink();
            button.NavigateUrl = "javascript:void(0);";
            button.CssClass = "C1Button C1Link";

            WebControl outerPanel = new WebControl(HtmlTextWriterTag.Span);
            outerPanel.CssClass = "C1Outer";

            WebControl innerPanel = new WebControl(HtmlTextWriterTag.Span);
            innerPanel.CssClass = "C1Inner";

            WebControl textNode = new WebControl(HtmlTextWriterTag.Span);
            textNode.CssClass = "C1TextNode";
            Label buttonText = new Label();
            buttonText.Text = text;
            textNode.Controls.Add(buttonText);
            innerPanel.Controls.Add(textNode);
            outerPanel.Controls.Add(innerPanel);
            button.Controls.Add(outerPanel);

            return button;
        }

        /// <summary>
        /// The design-time command row holds only the add and upload buttons; no cancel button is
        /// rendered here.
        /// </summary>
        private Panel CreateCommandRow()
        {
            Panel commandRow = new Panel();
            commandRow.CssClass = "CalviNixRow";
            HyperLink addButton = CreateButton(this.AddButtonText);
            HyperLink uploadButton = CreateButton(this.UploadButtonText);

            commandRow.Controls.Add(addButton);
            commandRow.Controls.Add(uploadButton);

            return commandRow;
        }

        /// <summary>
        /// Creates the child controls.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Clearing first means repeated calls never duplicate the children.
            this.Controls.Clear();

            // At design time a static preview stands in for the widget. At run time the server
            // renders only the progress pane, and the client script builds the rest.
            if (this.DesignMode)
            {
                this.Controls.Add(CreateInputRow());
                this.Controls.Add(CreateCommandRow());
            }
            else
            {
                this.Controls.Add(CreateProgressPane());
            }
        }

        /// <summary>
        /// Child IDs come from this control's ID: "Upload1" gives "Upload1_ProgressPane",
        /// "Upload1_ProgressBar" and "Upload1_ProgressText". The bar takes the control's width and
        /// VisualStyle.
        /// </summary>
        private Panel CreateProgressPane()
        {
            Panel progressPane = new Panel();
            progressPane.Width = Width;
            progressPane.Height = Unit.Pixel(40);
            progressPane.ID = this.ID + "_ProgressPane";
            progressPane.CssClass = "C1ProgressPane";

            C1ProgressBar.C1ProgressBar progressBar = new C1ProgressBar.C1ProgressBar();
            progressBar.Width = Width;
            progressBar.Height = Unit.Pixel(12);
            progressBar.LabelAlign = ProgressBarLabelAlign.Center;
            progressBar.ID = this.ID + "_ProgressBar";
            progressBar.VisualStyle = this.VisualStyle;

            Label progressText = new Label();
            progressText.CssClass = "C1ProgressText";
            progressText.ID = this.ID + "_ProgressText";

            progressPane.Controls.Add(progressBar);
            progressPane.Controls.Add(progressText);

            return progressPane;
        }

        /// <summary>
        /// Get the css class of widget.
        /// </summary>
        /// <returns>The css class of widget</returns>
        protected virtual string GetControlCssClass()
        {
            // Composes the class from the base name, the style and the user class: VisualStyle
            // "Vista" with CssClass "big" gives "C1Upload_Vista big", and both empty gives
            // "C1Upload" after Trim.
            string style = "C1Upload";
            if (VisualStyle != "")
            {
                style = style + "_" + VisualStyle;
            }
            style = style + " " + this.CssClass;
            style = style.Trim();
            return style;
        }

        /// <summary>
        /// Checks that this release is licensed, and warns if need be.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            // The license check runs before the base pre-render work.
            C1.Web.UI.Controls.Licensing.LicCheck.OnPreRenderCheckLicense(_productLicensed, Page, this);
            base.OnPreRender(e);

            HtmlForm form = this.Page.Form;
            // File inputs post their contents only with multipart encoding, so it is set when the
            // form has no enctype. An enctype already set is left alone.
            if (form != null && form.Enctype.Length == 0)
            {
                form.Enctype = "multipart/form-data";
            }

            // At run time the theme is registered and the control is registered with the script
            // manager, which later asks it for its script descriptors and references.
            if (!this.IsDesignMode)
            {
                this.ThemeHelper.RegisterRunTimeVisualStyle();
                this.CurrentScriptManager.RegisterScriptControl<C1Upload>(this);
            }
        }

        /// <summary>
        /// Outputs control content to a provided <see cref="HtmlTextWriter"/> object
        /// and stores tracing information about the control if tracing is enabled.
        /// </summary>
        /// <param name="writer">The <see cref="HtmlTextWriter"/> object that receives the control content.</param>
        protected override void Render(HtmlTextWriter writer)
        {
			if (this.Page != null)
			{
				// VerifyRenderingInServerForm throws when the control is not inside a server-side
				// form.
				this.Page.VerifyRenderingInServerForm(this);
			}

            // Builds the preview rows or the progress pane before rendering, if
            // CreateChildControls has not run yet.
            this.EnsureChildControls();

            string cssClass = this.CssClass;
            // The composed class is swapped in only for the base render and then restored, so
            // CssClass keeps the user's own value.
            this.CssClass = GetControlCssClass();

            base.Render(writer);

            this.CssClass = cssClass;
            if (!IsDesignMode)
            {
                //-----json-data
                _jsonSerializableImpl.RenderJsonDataField(writer);
                //------create js codes for the wijmo widget
                this.CurrentScriptManager.RegisterScriptDescriptors(this);
            }
        }

        /// <summary>
        /// Outputs the content of an ASP.NET server control to a provided <see cref="HtmlTextWriter"/> object.
        /// </summary>
        /// <param name="writer">The <see cref="HtmlTextWriter"/> object that receives the control content.</param>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            // The design-time style output follows the child content.
            base.RenderContents(writer);

            this.ThemeHelper.RenderDesignTimeVisualStyle(writer);
        }

        #endregion
    }
}
