using System.ComponentModel;
using System.Web.Mvc;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides ASP.NET MVC interface for <see cref="FileManager"/>.
    /// </summary>
    [Scripts(typeof(Definitions.Nav))]
    public class FileManager : Control
    {
        internal override string ClientSubModule
        {
            get
            {
                return "nav.";
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileManager"/> class.
        /// </summary>
        /// <param name="helper">An HtmlHelper object that is used to create a new instance.</param>
        /// <param name="selector">A CSS selector string to attach. If not set (null) <see cref="Control.Id"/> will be automatically generated and used as the selector string.</param>
        public FileManager(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            this.Initialize();
        }

        private void Initialize()
        {
            // DropBox is the default cloud, matching the DefaultValue attribute. Changing one
            // without the other makes the serialized default disagree with the real default.
            this.CloudType = CloudTypes.DropBox;
            // Editing is allowed by default.
            this.IsReadOnly = false;
        }

        /// <summary>
        /// Gets or sets Url property to execute server-side interface.
        /// </summary>
        public string HostUrl { get; set; }
        /// <summary>
        /// Gets or sets initial path when loading file manager.
        /// </summary>
        [System.Obsolete("please use RootFolder and ContainerName (of Azure, OneDrive) instead.")]
        public string InitPath { get; set; }
        /// <summary>
        /// Gets or sets the property to change the picture when showing the file.
        /// </summary>
        [JsonConverter(typeof(FunctionConverter))]
        public string FileExtentionImageFormater { get; set; }
        /// <summary>
        /// Gets or sets the CloudType property of the FileManager.
        /// </summary>
        [DefaultValue(CloudTypes.DropBox)]
        public CloudTypes CloudType { get; set; }
        /// <summary>
        /// Gets or sets the root folder of the FileManager.
        /// </summary>
        public string RootFolder { get; set; }
        /// <summary>
        /// Gets or sets the container name of the FileManager.
        /// </summary>
        public string ContainerName { get; set; }
        /// <summary>
        /// Gets or sets a value indicates if FileManager is read only.
        /// </summary>
        [DefaultValue(false)]
        public bool IsReadOnly { get; set; }
    }
}
