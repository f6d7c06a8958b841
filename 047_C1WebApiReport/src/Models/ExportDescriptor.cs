/*
 * Describes one export format by name and format, with an options list that is created empty on
 * first read and so is never null.
 */
using System.Collections.Generic;

namespace C1.Web.Api.Report.Models
{
	internal class ExportDescriptor
	{
		private List<ExportOptionsDescription> _optionsDescription;

		public string Name { get; set; }
		public string Format { get; set; }
		public List<ExportOptionsDescription> OptionsDescription
		{
			get
			{
				return _optionsDescription ?? (_optionsDescription = new List<ExportOptionsDescription>());
			}
		}
	}
}
