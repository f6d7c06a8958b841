/*
 * Holds the data for one file entry in the explorer listing. GetItems fills Name, Size, Extension
 * and a virtual Path, and leaves Icon unset.
 */
using System.ComponentModel;

namespace C1.Web.Wijmo.Controls.C1FileExplorer
{
	internal class FileItem : C1.Web.Wijmo.Controls.Settings, IItem
	{
		[WidgetOption]
		[DefaultValue("")]
		public string Name { get; set; }

		[WidgetOption]
		[DefaultValue("")]
		public string Path { get; set; }

		[WidgetOption]
		[DefaultValue("")]
		public string Extension { get; set; }

		[WidgetOption]
		[DefaultValue(0)]
		public long? Size { get; set; }

		[WidgetOption]
		[DefaultValue("")]
		public string Icon { get; set; }
	}
}
