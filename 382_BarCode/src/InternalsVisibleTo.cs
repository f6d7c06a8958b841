// Written for 382_BarCode: every class of the part is internal, so the shared example program and
// the tests reach them through this.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetFx.Tests")]
[assembly: InternalsVisibleTo("Examples")]
[assembly: InternalsVisibleTo("C1.Win.BeldaTor")]
[assembly: InternalsVisibleTo("C1.TalleRen.4")]
[assembly: InternalsVisibleTo("C1.Web.Api.BarCode")]
