using System.Web;
using System.Security;
using System.Web.UI;

using Caching.Data;
using Caching.Data.EntityModel;
using Caching.Data.SchemaObjects;
using Caching.Data.ChangesHelpers;
using Caching.Data.DataConnection;
using C1.Util;
using Caching.Data.InternalImpl;

namespace C1.Web.Data
{
	/// <summary>
	/// A class implementing this interface can store data on the 
	/// MemoryResident tables in the external rowforward cache.
	/// </summary>
	public interface IC1CacheableObject
	{
		/// <summary>
		/// Gets the reference to the C1DataSet object.
		/// </summary>
		C1WebDataSet	GetDataSet();
	}
}
