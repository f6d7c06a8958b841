using System;
using C1.JsonNet;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The FileManager displays a user-friendly interface for a file store.
    /// Users can view and download files stored by the file store.
    /// </summary>
    [Scripts(typeof(Nav))]
    public class FileManager : Control
    {
       
        /// <summary>
        /// Client module prefix; the nav module hosts this control's client script.
        /// </summary>
        internal override string ClientSubModule
        {
            get { return "nav."; }
        }
    
        /// <summary>
        /// Create FileManager with specified <see cref="IHtmlHelper"/> and jQuery selector.
        /// </summary>
        /// <param name="helper">
        /// <see cref="IHtmlHelper"/> object used by current <see cref="Control"/>.
        /// </param>
        /// <param name="selector">
        /// jQuery selector used to attach the target element. 
        /// </param>
        public FileManager(IHtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        /// <summary>
        /// Sets the same values the DefaultValue attributes declare, so a fresh instance matches
        /// its declared defaults.
        /// </summary>
        private void Initialize()
        {
            // DropBox is also the default RootFolder meaning when no cloud type is set.
            CloudType = CloudTypes.DropBox;
            IsReadOnly = false;
        }

        /// <summary>
        /// The Url of C1 File Manager Service.
        /// </summary>
        public string HostUrl { get; set; }

        /// <summary>
        /// Gets or sets the initial folder.
        /// </summary>
        [Obsolete("please use RootFolder and ContainerName (of Azure, OneDrive) instead.")]
        public string InitPath { get; set; }

        /// <summary>
        /// Gets or sets the function used to format the file extension image.
        /// The function takes the file path as a parameter and returns the image URL.
        /// Example：
        /// <code>
        /// FileExtentionImageFormater:function(path){
        ///  return "web_modules/nav/img/JPG_small.ico"
        /// }
        /// </code>
        /// </summary>
        [JsonConverter( typeof( C1.JsonNet.Converters.FunctionConverter ) )]
        public string FileExtentionImageFormater { get; set; }

        #region Cloud Storage

        /// <summary>
        /// Gets or sets the Cloud Storage type.
        /// The default value is <see cref="F:C1.Web.Mvc.CloudTypes.DropBox"/>.
        /// </summary>
        [DefaultValue( CloudTypes.DropBox )]
        public CloudTypes CloudType { get; set; }

        /// <summary>
        /// Gets or sets the root folder key to list, default is DropBox. 
        /// If it is Azure Box,please set it with container name.
        /// If it is OneDrive, we have 3 types,please set it with account type firstly,business,businessMe,Me.
        /// </summary>
        public string RootFolder { get; set; }

        /// <summary>
        /// Gets or set the container name for Azure.
        /// </summary>
        public string ContainerName { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether the FileManager is read only.
        /// When this property is set to true, the FileManager can only download file.
        /// </summary>
        [DefaultValue(false)]
        public bool IsReadOnly { get; set; }
    }
}
