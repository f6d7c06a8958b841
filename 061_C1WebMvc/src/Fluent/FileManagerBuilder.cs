using System;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Contains methods for configuating the <see cref="T:C1.Web.Mvc.FileManager" /> extender.
    /// </summary>
    public class FileManagerBuilder : C1.Web.Mvc.Fluent.ControlBuilder<FileManager, FileManagerBuilder>
    {
        /// <summary>
        /// Lets you create <see cref="T:C1.Web.Mvc.Fluent.FileManagerBuilder" /> instance.
        /// </summary>
        /// <param name="component">The <see cref="FileManager"/> to configurate.</param>
        public FileManagerBuilder(FileManager component) : base (component) { }
        
        /// <summary>
        /// Sets the <see cref="FileManager.HostUrl"/> property.
        /// </summary>
        /// <param name="value">The URL of the File Manager RESTful services interface.</param>
        /// <returns>Current builder.</returns>
        public FileManagerBuilder HostUrl(string value)
        {
            // The URL is stored without validation. Null or empty strings pass straight through to
            // the control.
            this.Object.HostUrl = value;
            // Returning the same builder lets every setter in a chain write to one FileManager.
            // Calling a setter twice overwrites the earlier value, so the last call wins.
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FileManager.InitPath"/> property.
        /// </summary>
        /// <param name="value">The path of the filesystem.</param>
        /// <returns>Current builder.</returns>
        [Obsolete("please use RootFolder and ContainerName (of Azure, OneDrive) instead.")]
        public FileManagerBuilder InitPath(string value)
        {
            // The Obsolete attribute only raises a compile-time warning for callers. The value is
            // still stored on the control exactly as given.
            this.Object.InitPath = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FileManager.FileExtentionImageFormater"/> property.
        /// </summary>
        /// <param name="value">The default extensions file icon formater.</param>
        /// <returns>Current builder.</returns>
        public FileManagerBuilder FileExtentionImageFormater(string value)
        {
            // The formatter name is kept as a plain string. Its contents are not checked here.
            this.Object.FileExtentionImageFormater = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FileManager.CloudType"/> property.
        /// </summary>
        /// <param name="value">Specifies the cloud type that the FileManager control will open.</param>
        /// <returns>Current builder.</returns>
        public FileManagerBuilder CloudType(CloudTypes value)
        {
            // This setter does not check RootFolder or ContainerName. Cloud settings can therefore
            // be chained in any order, and the last values set are the ones kept.
            this.Object.CloudType = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FileManager.RootFolder"/> property.
        /// </summary>
        /// <param name="value">If you want to use the Azure or OneDrive cloud file system, set this property to set the root folder.</param>
        /// <returns>Current builder.</returns>
        public FileManagerBuilder RootFolder(string value)
        {
            this.Object.RootFolder = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FileManager.ContainerName"/> property.
        /// </summary>
        /// <param name="value">If you want to use the Azure cloud file system, set this property to indicate the container name.</param>
        /// <returns>Current builder.</returns>
        public FileManagerBuilder ContainerName(string value)
        {
            // This is stored even when CloudType is not Azure. Nothing here ties the container
            // name to the chosen cloud type.
            this.Object.ContainerName = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FileManager.IsReadOnly"/> property.
        /// </summary>
        /// <param name="value">The value indicating whether to make the FileManager read-only.</param>
        /// <returns>Current builder.</returns>
        public FileManagerBuilder IsReadOnly(bool value)
        {
            this.Object.IsReadOnly = value;
            return this;
        }
    }
}
