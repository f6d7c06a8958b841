using System;
using System.Collections.Generic;
using System.IO;

namespace C1.Web.Wijmo.Controls.C1FileExplorer
{
	/// <summary>
	/// Class to list data files
	/// </summary>
	internal class FolderItem : Settings, IItem
	{
		private List<IItem> _items;
		/// <summary>
		/// The list of files
		/// </summary>
		[WidgetOption]
		[CollectionItemType(typeof(IItem))]
		public List<IItem> Items
		{
			get
			{
				// The list is created on first read, so callers never see null from the getter
				// unless null was assigned through the setter.
				if (_items == null)
				{
					_items = new List<IItem>();
				}
				return _items;
			}
			set
			{
				// Assigning null is allowed; the next read then replaces it with a fresh empty
				// list.
				_items = value;
			}
		}

		/// <summary>
		/// Gets or sets the path of the file.
		/// </summary>
		[WidgetOption]
		[System.ComponentModel.DefaultValue("")]
		public string Path
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the file name.
		/// </summary>
		[WidgetOption]
		[System.ComponentModel.DefaultValue("")]
		public string Name
		{
			get;
			set;
		}
		/// <summary>
		/// Gets the size of the file in bytes.
		/// </summary>
		public Nullable<long> Size
		{
			get;
			set;
		}
		/// <summary>
		/// Gets the icon of the file.
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		[WidgetOption]
		public string Icon
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets whether the directory conatins any files.
		/// </summary>
		[System.ComponentModel.DefaultValue(false)]
		[WidgetOption]
		public bool ContainFiles
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets whether the directory conatins any folders.
		/// </summary>
		[WidgetOption]
		[System.ComponentModel.DefaultValue(false)]
		public bool ContainFolders
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Operation result class.
	/// </summary>
	internal class ActionResult
	{
		/// <summary>
		/// Gets or sets the error message
		/// </summary>
		[JsonAttribute(true)]
		public string ErrorMsg
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the value that indicates if the operation was succeed.
		/// </summary>
		[JsonAttribute(true)]
		public bool Success
		{
			get;
			set;
		}
	}

}
