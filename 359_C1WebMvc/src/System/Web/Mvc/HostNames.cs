// The MVC 5 namespace that 061's FlexRadarBuilder (linked here as it is) imports; it holds nothing on ASP.NET Core,
// as 061's Mvc5/AspNetCoreNames.cs declares the ASP.NET Core namespaces that 359's files import.
namespace System.Web.Mvc { }
