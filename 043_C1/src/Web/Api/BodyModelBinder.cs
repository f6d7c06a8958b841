/*
 * Binds a JSON payload to T with Json.NET. It reads the payload from the "data" form field when
 * the model type is T and that field is present, and otherwise from the raw request body. A null
 * deserialization result reports failed binding under "exportSource".
 */
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Microsoft.AspNet.Mvc.ModelBinding;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json; 

namespace C1.Web.Api
{
    public class BodyModelBinder<T> : IModelBinder
    {

        private const string dataField = "data";

        public async Task<ModelBindingResult> BindModelAsync(ModelBindingContext bindingContext)
        {
            var request = bindingContext.OperationBindingContext.HttpContext.Request;

            var form = await request.ReadFormAsync(CancellationToken.None);
            var content = string.Empty;
          

            if (bindingContext.ModelType == typeof(T) && form != null && form[dataField] != StringValues.Empty)
            {
                content = form[dataField].FirstOrDefault();
            }
            else
            {
                var stream = request.Body;
                // Setting Position needs a seekable body, and the buffer is sized from
                // stream.Length and filled by a single ReadAsync call.
                var bytes = new byte[stream.Length];
                stream.Position = 0;
                await stream.ReadAsync(bytes, 0, bytes.Length);
                content = Encoding.UTF8.GetString(bytes);
            }

            var obj = JsonConvert.DeserializeObject<T>(content);
            return await (obj != null ? ModelBindingResult.SuccessAsync("exportSource", obj) : ModelBindingResult.FailedAsync("exportSource"));
        }
    }
}
