/*
 * Exposes a POST endpoint at api/export/image. It binds the request body to an ImageExportSource
 * through a custom binder attribute and returns an ExporterResult built from it.
 */
using C1.Web.Api.Image.Storage;
using Microsoft.AspNetCore.Mvc;
using System;

namespace C1.Web.Api.Image
{
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public class ImageExportModelBinderAttribute : ModelBinderAttribute
    {
        public ImageExportModelBinderAttribute()
        {
            // Routes binding of the marked parameter through BodyModelBinder for
            // ImageExportSource.
            BinderType = typeof(BodyModelBinder<ImageExportSource>);
        }
    }
    public class ImageController : Controller
    {
        [HttpPost]
        [Route("api/export/image")]
        public IActionResult Export([ImageExportModelBinder] ImageExportSource exportSource)
        {
            return new ExporterResult(exportSource);
        }
    }
}
