using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// TagHelper for the <see cref="FileManager"/> control.
    /// </summary>
    [HtmlTargetElement("c1-file-manager")]
    public class FileManagerTagHelper : ControlTagHelper<FileManager>
    {
        /// <summary>
        /// Gets or sets the url address. The default is &quot;FileManager/&quot;.
        /// If your local ASP.net MVC application is something like http://localhost/test/Account/Index, you can set
        /// the <see cref="HostUrl"/> property to &quot;/test/FileManager&quot; to make
        /// the POST request sent to the /test/FileManager/Init/ ... url
        /// </summary>
        public string HostUrl
        {
            // The base route for the control's POST requests. Under a virtual directory it must
            // include the app prefix, for example "/test/FileManager".
            get { return TObject.HostUrl; }
            set { TObject.HostUrl = value; }
        }

        /// <summary>
        /// Gets or sets the initial path. The initial path could be like &quot;path/.../folder/&quot; (relative path) or
        /// &quot;http://.../.../path/.../folder/&quot;(full path) or &quot;&quot; (empty string, root folder).
        /// </summary>
        [System.ObsoleteAttribute("please use RootFolder and ContainerName (of Azure, OneDrive) instead.")]
        public string InitPath
        {
            // Obsolete in favor of RootFolder and ContainerName. Setting both may give conflicting
            // paths.
            get { return TObject.InitPath; }
            set { TObject.InitPath = value; }
        }

        /// <summary>
        /// Gets or sets the ext image formater.        
        /// The callback function to format image. The image name like &quot;fileName.ext&quot; will be passed to the callback 
        /// function as its first parameter. The default callback function will construct image tag.
        /// 
        /// If you need to customize the image tag, you need to re-implement the 
        /// callback function and re-assogn the 'FileExtentionImageFormater' property of the 'FileManager' control to the new 
        /// implementation. The &quot;C1.Web.Mvc.FileManager.FileExtentionImageFormater&quot;
        /// is the static property. So you need call the &quot;C1.Web.Mvc.FileManager.FileExtentionForamter = function(file, caption) {return &quot;&quot;;}&quot; first, and then
        /// call the &quot;FileManager._init()&quot; to make the change to take effect.
        /// </summary>
        public string FileExtentionImageFormater
        {
            // Names a client callback that takes "fileName.ext" and returns image markup.
            get { return TObject.FileExtentionImageFormater; }
            set { TObject.FileExtentionImageFormater = value; }
        }

        /// <summary>
        /// Gets or sets the type of the cloud system. It could be &quot;Local&quot;, &quot;Azure&quot; or &quot;OneDrive&quot; 
        /// Default is &quot;Local&quot;.
        /// </summary>
        public CloudTypes CloudType
        {
            // Selects the storage backend, which determines how RootFolder and ContainerName are
            // interpreted.
            get { return TObject.CloudType; }
            set { TObject.CloudType = value; }
        }

        /// <summary>
        /// Gets or sets root folder name (including sub folder path) that you want to access. Default name for Local and OneDrive is &quot;Home&quot;.
        /// </summary>
        /// <remarks>Relative path only. Delimiter is '/'. For example: 'Pictures/Summers' to access 'Pictures' folder under 'Home' folder.
        /// If not exist, 'Home' folder will be generated for Root Folder</remarks>
        /// <example>Change to Relative Path of Azure.</example>
        /// <remarks>The string then depends on a server-side implementation</remarks>
        public string RootFolder
        {
            // A relative path that uses "/" as the delimiter, for example "Pictures/Summers" under
            // Home.
            get { return TObject.RootFolder; }
            set { TObject.RootFolder = value; }
        }

        /// <summary>
        /// Gets or sets the container name that you want to access in Azure. Default name is 'file-manager'. 
        /// </summary>
        public string ContainerName
        {
            // Meaningful only for the Azure cloud type.
            get { return TObject.ContainerName; }
            set { TObject.ContainerName = value; }
        }

        /// <summary>
        /// Gets or sets wheter allow read only commands like refresh, list, view
        /// </summary>
        /// <remarks>It only restricts client script directly access, not restrict calling FileManager API
        /// In other word, IsReadOlny does not restrict the application works fine. It only restricts client commands</remarks>
        public bool IsReadOnly
        {
            // Blocks only client-issued commands. Server-side FileManager API calls are not
            // restricted.
            get { return TObject.IsReadOnly; }
            set { TObject.IsReadOnly = value; }
        }
    }
}
