using System.Web.Http;
using System.Web.Http.Cors;
// the ASP.NET 5 beta names of these controllers, given their Web API 2 types
using Controller = System.Web.Http.ApiController;
using IActionResult = System.Web.Http.IHttpActionResult;

namespace C1.Web.Api.Report
{
	[EnableCors("*", "*", "*")]
	public class ReportsController : Controller
	{
		[HttpGet]
		[Route("api/reports/{*path}")]
		public IActionResult Get(string path)
		{
			try
			{
				return Json(Report.Models.Report.GetReportList(path));
			}
			catch (NotFoundException)
			{
				return NotFound();
			}
		}
	}
}
