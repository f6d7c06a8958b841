/*
 * Contains LINQ helpers and a shared registry of client caches. ExecuteIn passes query results
 * through while registering each item with a scope. SplitNames and HasSameNames compare separated
 * name lists as sets. GlobalContexts keeps one cache per context type, guarded by a lock per T.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.LiveLinq;
using C1.LiveLinq.Utils;

namespace C1.Data
{
	public static class DataExtensions
	{
		/// <summary>
		/// This is an iterator, so the argument checks and AddRef calls run only when the result is
		/// enumerated.
		/// </summary>
		public static IEnumerable<T> ExecuteIn<T>(this IEnumerable<T> query, ClientScope scope)
		{
			Argument.NotNull(query, "query");
			Argument.NotNull(scope, "scope");
			foreach (var item in query)
			{
				scope.AddRef(item);
				yield return item;
			}
		}

		internal static IEnumerable<string> SplitNames(string value)
		{
			if (value == null) return Enumerable.Empty<string>();
			// Splits on commas and semicolons, drops empty entries and duplicates, and does not
			// trim. For example, "a;;b,a" yields "a" and "b".
			return value.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Distinct();
		}

		internal static bool HasSameNames(string path1, string path2)
		{
			HashSet<string> paths1 = new HashSet<string>(SplitNames(path1));
			// Order and repeats are ignored, so "a;b" matches "b,a,a".
			return paths1.SetEquals(SplitNames(path2));
		}
	}

	internal abstract class GlobalContexts<T>
	{
		private Dictionary<Type, ClientCacheBase> _ctxts = new Dictionary<Type, ClientCacheBase>();
		
		internal ClientCacheBase GetGlobalContext(Type ctxtType)
		{
			// Each closed generic type has its own Type object, so the lock is shared only by
			// registries with the same T.
			lock (typeof(GlobalContexts<T>))
			{
				ClientCacheBase ctxt;
				if (!_ctxts.TryGetValue(ctxtType, out ctxt))
				{
					// The context type needs a public parameterless constructor. The created cache
					// is reused for every later request for that type.
					T ctxtObj = (T)Activator.CreateInstance(ctxtType);

					ctxt = CreateClientCache(ctxtObj);
					_ctxts[ctxtType] = ctxt;
				}
				return ctxt;
			}
		}

		protected abstract ClientCacheBase CreateClientCache(T ctxt);

		internal IDisposable RegisterGlobalContext(T ctxt, Type ctxtType)
		{
			ClientCacheBase cache;
			lock (typeof(GlobalContexts<T>))
			{
				if (_ctxts.ContainsKey(ctxtType) )
					throw new InvalidOperationException(EMData.ClientCache_ContextTypeAlreadyRegistered.InvariantFormat(ctxtType));
				cache = CreateClientCache(ctxt);
				_ctxts.Add(ctxtType, cache);
            }
			return Disposable.Create(() =>
			{
				lock (typeof(GlobalContexts<T>))
				{
					ClientCacheBase cache2;
					// Removes the entry only if it is still this registration's cache, so
					// disposing twice or after a replacement leaves other entries intact.
					if (_ctxts.TryGetValue(ctxtType, out cache2) && cache2 == cache)
						_ctxts.Remove(ctxtType);
				}
			});
		}
	}
}
