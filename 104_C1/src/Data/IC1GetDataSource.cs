using System.ComponentModel;

using C1.Data;
using C1.Util;
using C1.Util.Licensing;

using SR = C1.Data.Strings;
using System.Runtime.CompilerServices;
using SmartAssembly.Attributes;

namespace C1.Data
{
	// The data source interface specific to complex binding (on top of ordinary IC1DataSource).
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1GetDataSource
	{
		IC1DataSource GetDataSource();
		/// <summary>
		/// The view carries the row filter and sort set through IC1DataView.
		/// </summary>
		IC1DataView GetDataView();
	}
}
