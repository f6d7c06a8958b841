// The namespace that 062's sheet, style and table files import and that holds nothing in either host (as 299's
// src/HostNames.cs answers it for the ASP.NET Core build).
namespace C1.JsonNet.Serialization { }
