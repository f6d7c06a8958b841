/*
 * Single GET endpoint for report paths: the route text after api/report/ holds the report path,
 * the report name and the command, and query values bind to the request.
 */
using System.Web.Http;
using System.Web.Http.Cors;
// the ASP.NET 5 beta names of these controllers, given their Web API 2 types
using Controller = System.Web.Http.ApiController;
using IActionResult = System.Web.Http.IHttpActionResult;
using FromQueryAttribute = System.Web.Http.FromUriAttribute;
using C1.Web.Api.Report.Models;

namespace C1.Web.Api.Report
{
	[EnableCors("*", "*", "*")]
	public class ReportController : Controller
	{
		[HttpGet]
		[Route("api/report/{*idAndCmd}")]
		public IActionResult Get(string idAndCmd, [FromQuery] ReportRequest re)
		{
			// A null bound request is replaced, so the id and command can still be set on it.
			re = re ?? new ReportRequest();
			re.SetIdAndCommand(idAndCmd);
			return new ReportProcessor(re).GetResult(this);
		}
	}
}
