/*
 * Parses the catch-all segment of a report URL into folder path, report name and command,
 * splitting at the last slash each time.
 */
using System;
using C1.Web.Api.Report.Localization;

namespace C1.Web.Api.Report
{
	public class ReportRequest : BaseReportRequest
	{
		private const Char PATH_SEPARATOR = '/';
		private string _path;
		private string _name;

		internal string Path
		{
			get { return _path == null ? String.Empty : _path; }
			set { _path = value; }
		}
		internal string Name
		{
			get { return _name == null ? String.Empty : _name; }
			set { _name = value; }
		}
		
		internal string Id
		{
			// The id always contains the slash: path "docs" and name "Sales" give "docs/Sales",
			// while an empty path gives "/Sales".
			get { return String.Format("{0}{1}{2}", Path, PATH_SEPARATOR, Name); }
			set 
			{
				string path, name;
				SeparatePathByLast(value, out path, out name);
				Path = path; Name = name;
			}
		}

		internal ReportCommand Command { get; set; }

		internal override bool IsExportCommand
		{
			get { return Command == ReportCommand.Export; }
		}

		/// <summary>
		/// Example: "docs/q1/Sales/load" splits into id "docs/q1/Sales" and command "load", and the
		/// id then splits into path "docs/q1" and name "Sales".
		/// </summary>
		internal void SetIdAndCommand(string idAndCmd)
		{
			string id, cmd;
			SeparatePathByLast(idAndCmd, out id, out cmd);
			Id = id;

			ReportCommand command;
			if (Enum.TryParse(cmd, true, out command))
			{
				Command = command;
			}
			else
			{
				// Command names match case-insensitively, so "LOAD" works; a name that is not a
				// command, including an empty one left by a trailing slash, is rejected.
				throw new NotSupportedException(string.Format(Resources.CommandNotSupported, cmd));
			}
		}

		private static void SeparatePathByLast(string value, out string former, out string last)
		{
			value = value ?? String.Empty;
			var index = value.LastIndexOf(PATH_SEPARATOR);
			former = index == -1 ? value : value.Substring(0, index);
			// With no slash, the whole value goes to former and last is empty; a trailing slash
			// also leaves last empty.
			last = index == -1 || index == value.Length - 1 ? String.Empty : value.Substring(index + 1);
		}
	}
}
