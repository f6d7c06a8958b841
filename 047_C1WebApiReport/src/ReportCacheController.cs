using System.Collections.Generic;
using System.Web.Http;
using System.Web.Http.Cors;
// the ASP.NET 5 beta names of these controllers, given their Web API 2 types
using Controller = System.Web.Http.ApiController;
using IActionResult = System.Web.Http.IHttpActionResult;
using FromQueryAttribute = C1.Web.Api.FromUriExAttribute;
using FromFormAttribute = System.Web.Http.FromBodyAttribute;
using C1.Web.Api.Report.Models;
using C1.Web.Api.Document.Models;

namespace C1.Web.Api.Report
{
	[EnableCors("*", "*", "*")]
	public class ReportCacheController : Controller
	{
		/// <summary>
		/// Gets the report processing status.
		/// </summary>
		/// <param name="id">
		/// The report cache id.
		/// </param>
		/// <returns>
		/// The report information.
		/// </returns>
		[HttpGet]
		[Route("api/reportcache/{id}")]
		public IActionResult GetStatus(string id)
		{
			var request = new ReportCacheRequest
			{
				Id = id,
				Command = ReportCacheCommand.Status
			};
			return Process(request);
		}

		/// <summary>
		/// Starts the report rendering. It will not return until paginated report is generated.
		/// </summary>
		/// <param name="id">
		/// The report cache id.
		/// </param>
		/// <returns>
		/// The report information.
		/// </returns>
		[HttpGet]
		[Route("api/reportcache/{id}/render")]
		public IActionResult Render(string id)
		{
			var request = new ReportCacheRequest
			{
				Id = id,
				Command = ReportCacheCommand.Render
			};
			return Process(request);
		}

		/// <summary>
		/// Stops the report processing.
		/// </summary>
		/// <param name="id">
		/// The report cache id.
		/// </param>
		/// <returns>
		/// The report information.
		/// </returns>
		[HttpGet]
		[Route("api/reportcache/{id}/stop")]
		public IActionResult Stop(string id)
		{
			var request = new ReportCacheRequest
			{
				Id = id,
				Command = ReportCacheCommand.Stop
			};
			return Process(request);
		}
		
		/// <summary>
		/// Gets the report parameters.
		/// </summary>
		/// <param name="id">
		/// The report cache id.
		/// </param>
		/// <returns>
		/// The report parameters.
		/// </returns>
		[HttpGet]
		[Route("api/reportcache/{id}/parameters")]
		public IActionResult GetParameters(string id)
		{
			var request = new ReportCacheRequest
			{
				Id = id,
				Command = ReportCacheCommand.GetParameters
			};
			return Process(request);
		}

		/// <summary>
		/// Sets the report parameters.
		/// </summary>
		/// <param name="id">
		/// The report cache id.
		/// </param>
		/// <param name="parameters">
		/// The report parameters in form.
		/// </param>
		/// <returns>
		/// The report information.
		/// </returns>
		[HttpPost]
		[Route("api/reportcache/{id}/parameters")]
		public IActionResult SetParameters(string id, [FromForm]IDictionary<string, string[]> parameters)
		{
			var request = new ReportCacheRequest
			{
				Id = id,
				Parameters = parameters,
				Command = ReportCacheCommand.SetParameters
			};
			return Process(request);
		}

		/// <summary>
		/// Gets the specific bookmark identified by the given name.
		/// </summary>
		/// <param name="id">
		/// The report cache id.
		/// </param>
		/// <param name="name">
		/// The name of the bookmark.
		/// </param>
		/// <returns>
		/// First page number on which the <paramref name="name"/> bookmark was found,
		/// or -1 if the bookmark is not found.
		/// </returns>
		[HttpGet]
		[Route("api/reportcache/{id}/bookmark")]
		public IActionResult Bookmark(string id, string name)
		{
			var request = new ReportCacheRequest
			{
				Id = id,
				Bookmark = name,
				Command = ReportCacheCommand.Bookmark
			};
			return Process(request);
		}

		/// <summary>
		/// Gets the search result.
		/// </summary>
		/// <param name="id">
		/// The report cache id.
		/// </param>
		/// <param name="text">
		/// The text to search.
		/// </param>
		/// <param name="matchCase">
		/// The value which controls case sensitive when seaching.
		/// </param>
		/// <param name="wholeWord">
		/// The value which limits seaching to whole word.
		/// </param>
		/// <returns>
		/// The search result.
		/// </returns>
		[HttpGet]
		[Route("api/reportcache/{id}/search")]
		public IActionResult Search(string id, string text, bool matchCase = false, bool wholeWord = false)
		{
			var request = new ReportCacheRequest
			{
				Id = id,
				Command = ReportCacheCommand.Search,
				SearchOptions = new SearchOptions
				{
					Text = text,
					MatchCase = matchCase,
					WholeWord = wholeWord
				}
			};
			return Process(request);
		}

		/// <summary>
		/// Gets the report document outline.
		/// </summary>
		/// <param name="id">
		/// The report cache id.
		/// </param>
		/// <returns>The report document outline.
		/// </returns>
		[HttpGet]
		[Route("api/reportcache/{id}/outlines")]
		public IActionResult Outlines(string id)
		{
			var request = new ReportCacheRequest
			{
				Id = id,
				Command = ReportCacheCommand.Outlines
			};
			return Process(request);
		}

		/// <summary>
		/// Exports the report and returns the report file.
		/// </summary>
		/// <param name="id">
		/// The report cache id.
		/// </param>
		/// <param name="options">
		/// The export options.
		/// </param>
		/// <returns>
		/// The report file.
		/// </returns>
		[HttpGet]
		[Route("api/reportcache/{id}/export")]
		public IActionResult Export(string id, [FromQuery]IDictionary<string, string> options)
		{
			var request = new ReportCacheRequest
			{
				Id = id,
				Command = ReportCacheCommand.Export,
				ExportOptions = options
			};
			return Process(request);
		}

		/// <summary>
		/// Clears the report processing in cache.
		/// </summary>
		/// <param name="id">
		/// The report cache id.
		/// </param>
		/// <returns>
		/// The result.
		/// </returns>
		[HttpDelete]
		[Route("api/reportcache/{id}")]
		public IActionResult Clear(string id)
		{
			var request = new ReportCacheRequest
			{
				Id = id,
				Command = ReportCacheCommand.Clear
			};
			return Process(request);
		}

		/// <summary>
		/// Gets the supported formats of exporting.
		/// </summary>
		/// <param name="id">
		/// The report cache id.
		/// </param>
		/// <returns>
		/// The supported formats.
		/// </returns>
		[HttpGet]
		[Route("api/reportcache/{id}/supportedformats")]
		public IActionResult SupportedFormats(string id)
		{
			var request = new ReportCacheRequest
			{
				Id = id,
				Command = ReportCacheCommand.SupportedFormats
			};
			return Process(request);
		}

		private IActionResult Process(ReportCacheRequest cacheRequest)
		{
			return new ReportCacheProcessor(cacheRequest).GetResult(this);
		}
	}
}
