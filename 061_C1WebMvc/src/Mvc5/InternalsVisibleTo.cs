// The MVC 5 add-on assemblies override this assembly's internal members (licence detector, client module, resource
// definitions), as the ASP.NET Core ones do with 359's (its InternalsVisibleTo.cs): written from those callers.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Web.Mvc.Viewer")]
[assembly: InternalsVisibleTo("C1.Web.Mvc.MultiRow")]
[assembly: InternalsVisibleTo("C1.Web.Mvc.Finance")]
[assembly: InternalsVisibleTo("C1.Web.Mvc.Sheet")]
// the MVC scaffolder (316): its HTML-helper attribute helper and converters read members through the serializer's
// internal Utility and override BaseConverter.CanConvert as protected internal
[assembly: InternalsVisibleTo("C1.Web.Mvc.Scaffolder")]
// the Web API 2 data engine service (045): its licence detector and check run on this assembly's licensing
[assembly: InternalsVisibleTo("C1.Web.Api.DataEngine")]
// the Web API 2 bar code service (044): its licence detector and check run on this assembly's licensing
[assembly: InternalsVisibleTo("C1.Web.Api.BarCode")]
