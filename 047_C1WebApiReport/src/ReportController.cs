using Microsoft.AspNet.Mvc;
using C1.Web.Api.Report.Models;
using Microsoft.AspNet.Cors;

namespace C1.Web.Api.Report
{
	[EnableCors("AllowAll")]
	public class ReportController : Controller
	{
		[HttpGet]
		[Route("api/report/{*idAndCmd}")]
		public IActionResult Get(string idAndCmd, [FromQuery] ReportRequest re)
		{
			re = re ?? new ReportRequest();
			re.SetIdAndCommand(idAndCmd);
			return new ReportProcessor(re).GetResult(this);
		}
	}
}
