/*
 * The kinds of data source; NotSet is first and so is the default value.
 */
using SmartAssembly.Attributes;

namespace C1.Web.Api.DataEngine.Models
{
    internal enum DataSourceKind
    {
        NotSet,
        DataEngine,
        DataSet,
        Cube
    }
}
