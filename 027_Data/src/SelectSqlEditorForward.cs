// Written for 027_Data (C1.Data.Design.2): the Express table's SelectCommandText names its SQL editor in this assembly
// ("C1.Data.Design.SelectSqlEditor, C1.Data.Design.2", 474's C1ExpressTable.cs), while the data library's own schema
// objects name the same editor by typeof (028's DbTable and SqlDialectInfo), so the schema designer program
// (C1.Data.Designer.2, 028_App, which this assembly is built on) builds it. A design host resolving the Express
// table's name loads this assembly and is sent on to that class.
using System.Runtime.CompilerServices;

[assembly: TypeForwardedTo(typeof(C1.Data.Design.SelectSqlEditor))]
