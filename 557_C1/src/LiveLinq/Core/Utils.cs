// Written from their callers (557's client database, cache, views and data source, 140/562's handlers, 592's
// data-binding lists): LiveLinq's and the data library's small helpers. The library stands in no part; only what
// the callers use is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace C1.LiveLinq.Utils
{
	/// <summary>An event without arguments that hands out a subscription to dispose.</summary>
	internal class Event
	{
		Action _handlers;

		public IDisposable Subscribe(Action handler)
		{
			_handlers += handler;
			return Disposable.Create(() => _handlers -= handler);
		}

		public void Trigger()
		{
			var handlers = _handlers;
			if (handlers != null)
				handlers();
		}
	}

	/// <summary>
	/// A collection of weak references to its items: the items it holds do not stay alive for it. Collect drops the
	/// references whose items are gone.
	/// </summary>
	internal class WeakCollection<T> : IEnumerable<T> where T : class
	{
		readonly IList<WeakReference> _references;

		public WeakCollection(bool trackResurrection, IList<WeakReference> references)
		{
			_trackResurrection = trackResurrection;
			_references = references ?? new List<WeakReference>();
		}

		readonly bool _trackResurrection;

		public void Add(T item)
		{
			_references.Add(new WeakReference(item, _trackResurrection));
		}

		public bool Remove(T item)
		{
			for (int i = 0; i < _references.Count; i++)
				if (ReferenceEquals(_references[i].Target, item))
				{
					_references.RemoveAt(i);
					return true;
				}
			return false;
		}

		public void Collect()
		{
			for (int i = _references.Count - 1; i >= 0; i--)
				if (!_references[i].IsAlive)
					_references.RemoveAt(i);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _references.Select(r => r.Target as T).Where(t => t != null).ToList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}

namespace C1.LiveLinq.DataStructures
{
	/// <summary>A dictionary keyed by a pair of keys.</summary>
	internal class Dictionary<TKey1, TKey2, TValue>
	{
		readonly System.Collections.Generic.Dictionary<Tuple<TKey1, TKey2>, TValue> _items = new System.Collections.Generic.Dictionary<Tuple<TKey1, TKey2>, TValue>();

		public bool TryGetValue(TKey1 key1, TKey2 key2, out TValue value)
		{
			return _items.TryGetValue(Tuple.Create(key1, key2), out value);
		}

		public TValue this[TKey1 key1, TKey2 key2]
		{
			get { return _items[Tuple.Create(key1, key2)]; }
			set { _items[Tuple.Create(key1, key2)] = value; }
		}
	}
}

namespace C1.LiveLinq.DataStructures
{
	/// <summary>A dictionary that also takes null as a key.</summary>
	internal class DictionaryWithNullKeySupport<TKey, TValue> : IDictionary<TKey, TValue>
	{
		readonly System.Collections.Generic.Dictionary<TKey, TValue> _items = new System.Collections.Generic.Dictionary<TKey, TValue>();
		bool _hasNull;
		TValue _nullValue;

		public TValue this[TKey key]
		{
			get
			{
				TValue value;
				if (!TryGetValue(key, out value))
					throw new KeyNotFoundException();
				return value;
			}
			set
			{
				if (key == null)
				{
					_nullValue = value;
					_hasNull = true;
				}
				else
					_items[key] = value;
			}
		}

		public void Add(TKey key, TValue value)
		{
			if (key == null)
			{
				if (_hasNull)
					throw new ArgumentException("An item with the same key has already been added.");
				this[key] = value;
			}
			else
				_items.Add(key, value);
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			if (key != null)
				return _items.TryGetValue(key, out value);
			value = _hasNull ? _nullValue : default(TValue);
			return _hasNull;
		}

		public bool ContainsKey(TKey key)
		{
			return key == null ? _hasNull : _items.ContainsKey(key);
		}

		public bool Remove(TKey key)
		{
			if (key != null)
				return _items.Remove(key);
			bool had = _hasNull;
			_hasNull = false;
			_nullValue = default(TValue);
			return had;
		}

		public void Clear()
		{
			_items.Clear();
			_hasNull = false;
			_nullValue = default(TValue);
		}

		IEnumerable<KeyValuePair<TKey, TValue>> Pairs
		{
			get { return _hasNull ? _items.Concat(new[] { new KeyValuePair<TKey, TValue>(default(TKey), _nullValue) }) : _items; }
		}

		public ICollection<TKey> Keys { get { return Pairs.Select(p => p.Key).ToList(); } }
		public ICollection<TValue> Values { get { return Pairs.Select(p => p.Value).ToList(); } }
		public int Count { get { return _items.Count + (_hasNull ? 1 : 0); } }
		public bool IsReadOnly { get { return false; } }
		public void Add(KeyValuePair<TKey, TValue> item) { Add(item.Key, item.Value); }
		public bool Contains(KeyValuePair<TKey, TValue> item) { return Pairs.Contains(item); }
		public bool Remove(KeyValuePair<TKey, TValue> item) { return Contains(item) && Remove(item.Key); }
		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) { Pairs.ToList().CopyTo(array, arrayIndex); }
		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return Pairs.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}

namespace C1.LiveLinq.Comparers
{
	internal static class ComparerExtensions
	{
		/// <summary>Compares by each comparer in turn, the first that tells the items apart deciding.</summary>
		internal class CompositeComparer<T> : IComparer<T>
		{
			readonly IComparer<T>[] _comparers;

			public CompositeComparer(IComparer<T>[] comparers)
			{
				_comparers = comparers;
			}

			public int Compare(T x, T y)
			{
				foreach (var comparer in _comparers)
				{
					int c = comparer.Compare(x, y);
					if (c != 0)
						return c;
				}
				return 0;
			}
		}

		/// <summary>Compares items by a key: strings by the culture's rules, other keys by their own order.</summary>
		public static IComparer<T> CreateItemComparer<T, TKey>(Func<T, TKey> keySelector, CultureInfo culture)
		{
			var strings = StringComparer.Create(culture ?? CultureInfo.CurrentCulture, false);
			return CreateItemComparer(keySelector, Comparer<TKey>.Create((a, b) => a is string && b is string
				? strings.Compare(a, b) : Comparer.Default.Compare(a, b)));
		}

		/// <summary>Compares items by a key, with the key comparer (the default one where none is given).</summary>
		public static IComparer<T> CreateItemComparer<T, TKey>(Func<T, TKey> keySelector, IComparer<TKey> keyComparer)
		{
			keyComparer = keyComparer ?? Comparer<TKey>.Default;
			return Comparer<T>.Create((x, y) => keyComparer.Compare(keySelector(x), keySelector(y)));
		}
	}
}

namespace C1.Data.Util
{
	internal static class Misc
	{
		public static int CalcPageCount(int totalItemCount, int pageSize)
		{
			if (totalItemCount <= 0 || pageSize <= 0)
				return 0;
			return (totalItemCount + pageSize - 1) / pageSize;
		}

		/// <summary>Tries the lookup; where it fails, runs the next of the getters (each widens what the lookup
		/// sees) and tries again; with none left, returns what get gives (which throws where nothing is found).</summary>
		public static T TryMany<T>(Func<Tuple<bool, T>> tryGet, Func<T> get, IEnumerable<Action> getters)
		{
			foreach (var getter in getters)
			{
				var result = tryGet();
				if (result.Item1)
					return result.Item2;
				getter();
			}
			var last = tryGet();
			return last.Item1 ? last.Item2 : get();
		}

		/// <summary>Copies the values of the type's public read-write properties from one object to another, but
		/// for the named ones; a value the other object has already is not set again.</summary>
		public static void CopyProperties(object from, object to, Type type, params string[] except)
		{
			foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0 || except.Contains(property.Name))
					continue;
				var value = property.GetValue(from, null);
				if (!Equals(value, property.GetValue(to, null)))
					property.SetValue(to, value, null);
			}
		}
	}

	internal static class DesignTime
	{
		static bool? _designMode;

		/// <summary>True inside a designer: as a sited component's site says (set by the component), else as the
		/// licence manager's usage mode says.</summary>
		public static bool IsInDesignMode
		{
			get { return _designMode ?? LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
			set { _designMode = value; }
		}

		/// <summary>Shows the about box of the product the type belongs to, through its assembly's licence class
		/// (C1.Util.Licensing's LicenseDisplay or ProviderInfo, whose ShowAboutBox takes the type).</summary>
		public static void AboutBox(Type type)
		{
			foreach (var name in new[] { "C1.Util.Licensing.LicenseDisplay", "C1.Util.Licensing.ProviderInfo" })
			{
				var licensing = type.Assembly.GetType(name);
				var show = licensing == null ? null : licensing.GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
					.FirstOrDefault(m => m.Name == "ShowAboutBox" && m.GetParameters().Length == 3 && m.GetParameters()[0].ParameterType == typeof(Type));
				if (show != null)
				{
					show.Invoke(null, new object[] { type, null, true });
					return;
				}
			}
		}
	}
}

namespace C1
{
	using C1.LiveLinq.Utils;

	internal static class Algorithms
	{
		/// <summary>The index of the item whose key is the given one in a list sorted by key, or the bitwise
		/// complement of where it would stand.</summary>
		public static int BinarySearch<T, TKey>(IList<T> items, TKey key, Func<T, TKey> keyOf)
		{
			var comparer = Comparer<TKey>.Default;
			int lo = 0, hi = items.Count - 1;
			while (lo <= hi)
			{
				int mid = lo + (hi - lo) / 2;
				int c = comparer.Compare(keyOf(items[mid]), key);
				if (c == 0)
					return mid;
				if (c < 0)
					lo = mid + 1;
				else
					hi = mid - 1;
			}
			return ~lo;
		}

		/// <summary>Where the item goes in a sorted list: after the items that compare equal to it.</summary>
		public static int BinarySearchForInsert<T>(this IList<T> items, IComparer<T> comparer, T item)
		{
			int lo = 0, hi = items.Count;
			while (lo < hi)
			{
				int mid = lo + (hi - lo) / 2;
				if (comparer.Compare(items[mid], item) <= 0)
					lo = mid + 1;
				else
					hi = mid;
			}
			return lo;
		}
	}

	internal static class StringExtensions
	{
		public static string InvariantFormat(this string format, params object[] args)
		{
			return string.Format(CultureInfo.InvariantCulture, format, args);
		}
	}

	internal static class CollectionExtensions
	{
		/// <summary>A read-only collection that keeps the source's items that pass the predicate, in the source's
		/// order, as the source changes.</summary>
		public static INotifyCollectionChanged LiveWhere<T>(INotifyCollectionChanged source, Func<T, bool> predicate)
		{
			return LiveProjection<T>(source, items => items.Where(predicate));
		}

		/// <summary>A read-only collection that keeps one page of the source's items as the source changes.</summary>
		public static INotifyCollectionChanged LivePage<T>(INotifyCollectionChanged source, int pageSize, int pageIndex)
		{
			return LiveProjection<T>(source, items => items.Skip(pageSize * pageIndex).Take(pageSize));
		}

		static INotifyCollectionChanged LiveProjection<T>(INotifyCollectionChanged source, Func<IEnumerable<T>, IEnumerable<T>> project)
		{
			var target = new ObservableCollection<T>();
			Action update = () => SyncList(target, project(((IEnumerable)source).Cast<T>()).ToList());
			update();
			source.CollectionChanged += (s, e) => update();
			return new ReadOnlyObservableCollection<T>(target);
		}

		/// <summary>Makes the target hold the wanted items in their order, with the fewest removes and inserts.</summary>
		static void SyncList<T>(IList<T> target, IList<T> wanted)
		{
			var comparer = EqualityComparer<T>.Default;
			for (int i = target.Count - 1; i >= 0; i--)
				if (!wanted.Contains(target[i]))
					target.RemoveAt(i);
			for (int i = 0; i < wanted.Count; i++)
			{
				if (i < target.Count && comparer.Equals(target[i], wanted[i]))
					continue;
				int at = -1;
				for (int j = i + 1; j < target.Count; j++)
					if (comparer.Equals(target[j], wanted[i]))
					{
						at = j;
						break;
					}
				if (at >= 0)
					target.RemoveAt(at);
				target.Insert(i, wanted[i]);
			}
			while (target.Count > wanted.Count)
				target.RemoveAt(target.Count - 1);
		}

		/// <summary>Keeps the target a copy of the source (with the converter applied to each item, if given) until
		/// disposed; with clear, the target is first cleared.</summary>
		public static IDisposable SyncOneWay<T>(this INotifyCollectionChanged source, IList<T> target, Func<object, T> convert, bool clear)
		{
			convert = convert ?? (x => (T)x);
			Action update = () => SyncList(target, ((IEnumerable)source).Cast<object>().Select(convert).ToList());
			if (clear)
				target.Clear();
			update();
			NotifyCollectionChangedEventHandler onChanged = (s, e) => update();
			source.CollectionChanged += onChanged;
			return Disposable.Create(() => source.CollectionChanged -= onChanged);
		}

		/// <summary>The disposable that disposes both, a first.</summary>
		public static IDisposable Concat(this IDisposable a, IDisposable b)
		{
			return Disposable.Concat(a, b);
		}

		/// <summary>Makes the collection hold exactly the given items, in their order.</summary>
		public static void SyncOnce<T>(this ObservableCollection<T> target, IEnumerable<T> items)
		{
			SyncList(target, items.ToList());
		}
	}
}
