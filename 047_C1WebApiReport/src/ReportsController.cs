using Microsoft.AspNet.Mvc;
using Microsoft.AspNet.Cors;

namespace C1.Web.Api.Report
{
	[EnableCors("AllowAll")]
	public class ReportsController : Controller
	{
		[HttpGet]
		[Route("api/reports/{*path}")]
		public IActionResult Get(string path)
		{
			return Json(Report.Models.Report.GetReportList(path));
		}
	}
}
