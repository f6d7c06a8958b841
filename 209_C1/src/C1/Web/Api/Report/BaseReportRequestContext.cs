/*
 * Carries the state of one report request: a path fixed at construction, settable parameter values
 * and page settings, plus parameter lookups that go to the loaded Document.
 */
using C1.Web.Api.Document;

using System.Collections.Generic;
using BeldaTor;
using C1.Win.FlexReport;
using C1.Web.Api.Document.Models;
using System.IO;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Api.Report
{
    internal abstract class BaseReportRequestContext : DocumentRequestContext<Models.Report>
	{
		public BaseReportRequestContext(string path)
		{
			Path = path;
		}

		public string Path { get; private set; }

		public IDictionary<string, string[]> Parameters { get; set; }

		public PageSettings PageSettings { get; set; }

		public IEnumerable<Models.Parameter> GetParameters()
		{
			return this.Document.GetParameters();
		}

		public Models.Parameter GetParameterByName(string name)
		{
			var parameter = this.Document.GetParameterByName(name);
			// A name with no match raises NotFoundException instead of returning null, so callers
			// need no null check.
			if (parameter == null)
			{
				throw new NotFoundException();
			}

			return parameter;
		}
	}
}
