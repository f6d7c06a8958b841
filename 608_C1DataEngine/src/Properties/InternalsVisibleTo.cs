// The Excel add-in (030_C1DataEngine, C1.DataEngine.ExcelAddIn) was built with the engine's sources and calls the
// engine's internal Connector.GetTable; built apart, it is let in here.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.DataEngine.ExcelAddIn")]
// The tests reach the pivot table's sorted view (C1FlexPivotDataView), which the pivot grid binds to.
[assembly: InternalsVisibleTo("NetFx.Tests")]
