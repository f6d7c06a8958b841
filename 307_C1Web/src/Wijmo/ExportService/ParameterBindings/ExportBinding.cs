// Written from its callers (GridController's binding attributes): the Web API 2 parameter binding that reads an
// export request's body, the JSON a client posts (an ExportSource, read through its ExportSourceJsonConverter, or a
// chunk of rows), into the action's parameter.
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Controllers;
using System.Web.Http.Metadata;
using Newtonsoft.Json;

namespace C1.Web.Wijmo.ExportService.ParameterBindings
{
  internal class ExportBinding<T> : HttpParameterBinding
  {
    public ExportBinding(HttpParameterDescriptor descriptor) : base(descriptor)
    {
    }

    public override async Task ExecuteBindingAsync(ModelMetadataProvider metadataProvider, HttpActionContext actionContext, CancellationToken cancellationToken)
    {
      var json = await actionContext.Request.Content.ReadAsStringAsync();
      SetValue(actionContext, JsonConvert.DeserializeObject<T>(json));
    }
  }
}
