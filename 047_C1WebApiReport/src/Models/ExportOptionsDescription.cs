/*
 * Describes one export option for clients: its name, value type, default value and optional list
 * of allowed values.
 */
using System;
using System.Collections.Generic;

namespace C1.Web.Api.Report.Models
{
	internal class ExportOptionsDescription
	{
		public string Name { get; set; }
		public string Type { get; set; }
		public string DefaultValue { get; set; }
		public List<string> AllowedValues { get; set; }

		/// <summary>
		/// The shorter constructors fill the gaps with type "string", an empty default value and a
		/// null AllowedValues; all of them chain to the four-argument constructor.
		/// </summary>
		public ExportOptionsDescription(string name) : this(name, "string", string.Empty) { }
		public ExportOptionsDescription(string name, string type) : this(name, type, string.Empty) { }
		public ExportOptionsDescription(string name, string type, string defaultValue)
			: this(name, type, defaultValue, null) { }
		public ExportOptionsDescription(string name, string type, string defaultValue, List<string> allowedValues)
		{
			Name = name;
			Type = type;
			DefaultValue = defaultValue;
			AllowedValues = allowedValues;
		}
	}
}
