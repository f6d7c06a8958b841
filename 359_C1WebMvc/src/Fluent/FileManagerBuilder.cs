using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for the file manager control; each setter only stores the value on the control.
    /// </summary>
    public class FileManagerBuilder : ControlBuilder<FileManager, FileManagerBuilder>
    {
        /// <summary>
        /// Creates one <see cref="FileManagerBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public FileManagerBuilder(FileManager component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="FileManager.HostUrl"/> property value.
        /// </summary>

        public FileManagerBuilder HostUrl(string value)
        {
            Object.HostUrl = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="FileManager.InitPath"/> property value.
        /// </summary>
        [Obsolete("please use RootFolder and ContainerName (of Azure, OneDrive) instead.")]
        public FileManagerBuilder InitPath(string value)
        {
            // Kept so existing views still compile; the attribute points callers to RootFolder and
            // ContainerName instead.
            Object.InitPath = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="FileManager.FileExtentionImageFormater"/> property value.
        /// </summary>

        public FileManagerBuilder FileExtentionImageFormater(string value)
        {
            Object.FileExtentionImageFormater = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="FileManager.CloudType"/> property value.
        /// </summary>

        public FileManagerBuilder CloudType(CloudTypes value)
        {
            // Set CloudType together with RootFolder and ContainerName, which the obsolete
            // InitPath message names as its replacement.
            Object.CloudType = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="FileManager.RootFolder"/> property value.
        /// </summary>

        public FileManagerBuilder RootFolder(string value)
        {
            Object.RootFolder = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="FileManager.ContainerName"/> property value.
        /// </summary>

        public FileManagerBuilder ContainerName(string value)
        {
            Object.ContainerName = value;
            return this;
        }
        /// <summary>
        /// Sets the <see cref="FileManager.IsReadOnly"/> property value.
        /// </summary>

        public FileManagerBuilder IsReadOnly(bool value)
        {
            Object.IsReadOnly = value;
            return this;
        }
    }
}
