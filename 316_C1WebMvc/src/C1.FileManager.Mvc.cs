using System;
using System.ComponentModel;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a file manager control that allows you to browse a folder tree on the server, 
	/// upload or download files, and delete files or directories. 
	/// </summary>
	public class FileManager : Control
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FileManager"/> class.
		/// </summary>
		public FileManager()
		{
			// Sets the cloud provider and read-only defaults to match the DefaultValue attributes
			// on CloudType and IsReadOnly.
			Initialize();
		}
		private void Initialize()
		{
			// DropBox is the default provider, so RootFolder applies unless CloudType is changed;
			// ContainerName is described for Azure.
			this.CloudType = CloudTypes.DropBox;
			// Explicitly false, the same value a bool already has, kept for consistency with
			// DefaultValue(false).
			this.IsReadOnly = false;
		}
		/// <summary>
		/// Gets or sets the URL of the host, for Router in ASP.NET Web API with Simple Server (WebFiles Services),this should to be like <code>@edit, WebFilesServices.DefaultEndpoint + "../api"</code>
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		public string HostUrl { get; set; }

		/// <summary>
		/// Gets or sets the path of the local file system for initialization.
		/// </summary>
		[Obsolete("please use RootFolder and ContainerName (of Azure, OneDrive) instead.")]
		[C1.Web.Mvc.Serialization.C1Ignore]
		public string InitPath { get; set; }

		///<summary>
		/// To be compatible with old version of FileManager, set the format to "/(image/**/*.{file/extention})$/".
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		public string FileExtentionImageFormater { get; set; }

		/// <summary>
		/// Gets or sets cloud storage provider type.
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		[DefaultValue(CloudTypes.DropBox)]
		public CloudTypes CloudType
		{
			// The DefaultValue attribute above must match the value assigned in Initialize.
			get;
			set;
		}

		/// <summary>
		/// The root folder for DropBox, for example: /images
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		public string RootFolder { get; set; }

		/// <summary>
		/// The azure container name;
		/// </summary>
		[C1.Web.Mvc.Serialization.C1Ignore]
		public string ContainerName { get; set; }

		/// <summary>
		/// Gets or sets a value that indicates that the FileManager is read only. 
		/// The default value is false.
		/// </summary>
		[DefaultValue(false)]
		[C1.Web.Mvc.Serialization.C1Ignore]
		public bool IsReadOnly { get; set; }
	}
}
