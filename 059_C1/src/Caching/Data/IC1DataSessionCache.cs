using System.ComponentModel;
using Caching.Data.InternalImpl;
using C1.Web.Data;
using Logger = C1.Util.Logging.Logger;

namespace Caching.Data
{
	/// <summary>
	/// Defines the placeholder of arbitrary object.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IC1DataSessionCache
	{
		/// <summary>
		/// Puts data to a session cache.
		/// </summary>
		/// <param name="dataSet">The C1WebDataSet instance to put to the cache.</param>
		/// <param name="cacheStorage">The storage location for the cached object.</param>
		void Put(C1WebDataSet dataSet, CacheStorageEnum cacheStorage);
		
		/// <summary>
		/// Loads C1WebDataSet instance with data from the cache.
		/// </summary>
		/// <param name="dataSet">The C1WebDataSet instance to load cached data.</param>
		bool Get(C1WebDataSet dataSet);

		/// <summary>
		/// Checks whether the data was cached.
		/// </summary>
		/// <param name="dataSet">The C1WebDataSet instance to check.</param>
		bool Exists(C1WebDataSet dataSet);

		/// <summary>
		/// Checks whether the C1WebDataSet instance exists in a session cache, and determines the storage location for the cached object.
		/// </summary>
		/// <param name="dataSet">The C1WebDataSet instance to check.</param>
		/// <param name="cacheStorage">The storage location for the cached object.</param>
		/// <returns>True on success.</returns>
		bool Exists(C1WebDataSet dataSet, out CacheStorageEnum cacheStorage);

		/// <summary>
		/// Removes object from cache.
		/// </summary>
		/// <param name="dataSet">The C1WebDataSet instance to remove.</param>
		void RemoveFromCache(C1WebDataSet dataSet);
	}
}
