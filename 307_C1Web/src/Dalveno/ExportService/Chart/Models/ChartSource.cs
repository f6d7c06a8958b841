/*
 * Chart export request model, adding no members to WebBrowserSource.
 */
using System.Web;
using C1.Web.Dalveno.ExportService.WebBrowserExport.Models;

namespace C1.Web.Dalveno.ExportService.Chart.Models
{
    public class ChartSource : WebBrowserSource
    {
    }
}
