/*
 * Parses the request body as multipart form data. On success it binds an ImportSource built from
 * the uploaded file's name and bytes under "importSource"; otherwise it reports failed binding for
 * that key.
 */
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNet.Mvc.ModelBinding;

namespace C1.Web.Api
{
    public class ImportSourceModelBinder : IModelBinder
    {
        public async Task<ModelBindingResult> BindModelAsync(ModelBindingContext bindingContext)
        {
            var parser = new MultipartFormDataParser(bindingContext.OperationBindingContext.HttpContext.Request.Body);

            if (parser.Success)
            {
                // The parsed bytes are wrapped in a new MemoryStream that starts at position 0.
                var result = new ImportSource(parser.Filename, new MemoryStream(parser.FileContents));
                return await ModelBindingResult.SuccessAsync("importSource", result);
            }
            else
            {
                return await ModelBindingResult.FailedAsync("importSource");
            }
        }
    }
}
