// Written from their callers (592's data-binding list, 557's paged view and collection view wrapper): LiveLinq's
// helpers between collection views and Windows Forms binding, the string filter of a binding list view, and a
// listener that tolerates items listened to twice or never. The library stands in no part; only what the callers
// use is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using C1.LiveLinq.LiveViews;

namespace C1.LiveLinq.Utils
{
	internal static class BindingHelper
	{
		/// <summary>Tells a binding list's listeners of a collection change, as the list change it is.</summary>
		public static void RaiseListChanged(ListChangedEventHandler handler, object sender, NotifyCollectionChangedEventArgs e)
		{
			if (handler == null)
				return;
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					for (int i = 0; i < e.NewItems.Count; i++)
						handler(sender, new ListChangedEventArgs(ListChangedType.ItemAdded, e.NewStartingIndex + i));
					break;
				case NotifyCollectionChangedAction.Remove:
					for (int i = e.OldItems.Count - 1; i >= 0; i--)
						handler(sender, new ListChangedEventArgs(ListChangedType.ItemDeleted, e.OldStartingIndex + i));
					break;
				case NotifyCollectionChangedAction.Replace:
					handler(sender, new ListChangedEventArgs(ListChangedType.ItemChanged, e.NewStartingIndex));
					break;
				case NotifyCollectionChangedAction.Move:
					handler(sender, new ListChangedEventArgs(ListChangedType.ItemMoved, e.NewStartingIndex, e.OldStartingIndex));
					break;
				default:
					handler(sender, new ListChangedEventArgs(ListChangedType.Reset, -1));
					break;
			}
		}

		/// <summary>Keeps the view's current item current across what is done until disposed.</summary>
		public static IDisposable PreserveCurrentItem(this ICollectionView view)
		{
			var current = view.CurrentItem;
			return Disposable.Create(() =>
			{
				if (current != null && !Equals(view.CurrentItem, current) && view.Contains(current))
					view.MoveCurrentTo(current);
			});
		}

		public static IDisposable PreserveCurrentItem<T>(ViewRowCollection<T> rows)
		{
			return rows.View.PreserveCurrentItem();
		}

		public static ReadOnlyCollection<ItemPropertyInfo> ToItemPropertyInfos(PropertyDescriptorCollection properties)
		{
			return properties.Cast<PropertyDescriptor>().Select(p => new ItemPropertyInfo(p.Name, p.PropertyType, p)).ToList().AsReadOnly();
		}
	}
}

namespace C1.LiveLinq.Utils.DataBinding
{
	/// <summary>
	/// A binding list view's filter string: comparisons "Property op value" (op one of = &lt;&gt; &lt; &lt;= &gt;
	/// &gt;= LIKE, the value a number or a quoted string, LIKE's with % and * wildcards) joined by AND or OR (AND
	/// first).
	/// </summary>
	internal class StringFilter
	{
		static readonly Regex Comparison = new Regex(@"^\s*\[?(?<p>[\w.]+)\]?\s*(?<op><>|<=|>=|=|<|>|\bLIKE\b)\s*(?<v>'(?:[^']|'')*'|[^\s]+)\s*$", RegexOptions.IgnoreCase);
		static readonly Regex Or = new Regex(@"\s+OR\s+(?=(?:[^']*'[^']*')*[^']*$)", RegexOptions.IgnoreCase);
		static readonly Regex And = new Regex(@"\s+AND\s+(?=(?:[^']*'[^']*')*[^']*$)", RegexOptions.IgnoreCase);

		readonly Func<object, string, object> _getPropertyValue;
		string _filter;
		Func<object, bool> _predicate;

		public StringFilter(Func<object, string, object> getPropertyValue)
		{
			_getPropertyValue = getPropertyValue ?? ((item, name) =>
			{
				var property = TypeDescriptor.GetProperties(item).Find(name, true);
				if (property == null)
					throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "The filter names {0}, which is no property of the items.", name));
				return property.GetValue(item);
			});
		}

		public string Filter
		{
			get { return _filter; }
			set
			{
				var predicate = string.IsNullOrEmpty(value) ? null : Parse(value);
				_previous = Tuple.Create(_filter, _predicate);
				_predicate = predicate;
				_filter = value;
			}
		}

		Tuple<string, Func<object, bool>> _previous;

		/// <summary>Goes back to the filter set before this one: the view refused this one.</summary>
		public void Revert()
		{
			if (_previous == null)
				return;
			_filter = _previous.Item1;
			_predicate = _previous.Item2;
			_previous = null;
		}

		public bool PassesFilter(object item)
		{
			return _predicate == null || _predicate(item);
		}

		Func<object, bool> Parse(string filter)
		{
			var any = Or.Split(filter).Select(part => And.Split(part).Select(ParseComparison).ToArray()).ToArray();
			return item => any.Any(all => all.All(c => c(item)));
		}

		Func<object, bool> ParseComparison(string text)
		{
			var m = Comparison.Match(text);
			if (!m.Success)
				throw new ArgumentException(text, "Filter");
			string property = m.Groups["p"].Value, op = m.Groups["op"].Value.ToUpperInvariant(), raw = m.Groups["v"].Value;
			bool quoted = raw.StartsWith("'");
			string value = quoted ? raw.Substring(1, raw.Length - 2).Replace("''", "'") : raw;
			if (op == "LIKE")
			{
				var like = new Regex("^" + Regex.Escape(value).Replace("%", ".*").Replace(@"\*", ".*") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				return item => like.IsMatch(Convert.ToString(_getPropertyValue(item, property), CultureInfo.InvariantCulture) ?? "");
			}
			return item =>
			{
				var actual = _getPropertyValue(item, property);
				int c = Compare(actual, value, quoted);
				switch (op)
				{
					case "=": return c == 0;
					case "<>": return c != 0;
					case "<": return c < 0;
					case "<=": return c <= 0;
					case ">": return c > 0;
					default: return c >= 0;
				}
			};
		}

		static int Compare(object actual, string value, bool quoted)
		{
			if (actual == null)
				return -1;
			if (!quoted || !(actual is string))
			{
				try
				{
					var converted = Convert.ChangeType(value, Nullable.GetUnderlyingType(actual.GetType()) ?? actual.GetType(), CultureInfo.InvariantCulture);
					return Comparer<object>.Default.Compare(actual, converted);
				}
				catch (FormatException)
				{
				}
				catch (InvalidCastException)
				{
				}
			}
			return string.Compare(Convert.ToString(actual, CultureInfo.InvariantCulture), value, StringComparison.OrdinalIgnoreCase);
		}
	}
}

namespace C1.LiveLinq.Listeners
{
	/// <summary>
	/// A listener over another that counts how often each item is listened to: the inner listener starts once per
	/// item and stops when the count falls to nothing; stopping an item never listened to, or null, does nothing.
	/// </summary>
	internal class SafePropertyChangeListener<T> : PropertyChangeListener<T>
	{
		readonly PropertyChangeListener<T> _inner;
		readonly Dictionary<object, int> _counts = new Dictionary<object, int>();

		public SafePropertyChangeListener(PropertyChangeListener<T> inner)
		{
			_inner = inner;
			_inner.PropertyChanged += (s, e) => OnPropertyChanged(s, e);
		}

		public override void StartListening(T item)
		{
			if (item == null)
				return;
			int count;
			_counts.TryGetValue(item, out count);
			_counts[item] = count + 1;
			if (count == 0)
				_inner.StartListening(item);
		}

		public override void StopListening(T item)
		{
			int count;
			if (item == null || !_counts.TryGetValue(item, out count))
				return;
			if (count > 1)
				_counts[item] = count - 1;
			else
			{
				_counts.Remove(item);
				_inner.StopListening(item);
			}
		}

		public override void Clear()
		{
			_counts.Clear();
			_inner.Clear();
		}

		public override IEnumerable<string> GetListeningProperties()
		{
			return _inner.GetListeningProperties();
		}
	}
}

namespace C1.LiveLinq.Utils.DataBinding
{
	/// <summary>
	/// The source collection of a view whose inner view may be replaced: it enumerates the current inner view's
	/// source, and tells of a reset whenever the owner tells of a change.
	/// </summary>
	internal class SourceCollectionDecorator : IEnumerable, INotifyCollectionChanged
	{
		readonly Func<IEnumerable> _getSource;

		public SourceCollectionDecorator(Func<IEnumerable> getSource, object owner)
		{
			_getSource = getSource;
			var notifying = owner as INotifyCollectionChanged;
			if (notifying != null)
				notifying.CollectionChanged += (s, e) =>
				{
					var handler = CollectionChanged;
					if (handler != null)
						handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				};
		}

		public IEnumerable SourceCollection
		{
			get { return this; }
		}

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public IEnumerator GetEnumerator()
		{
			return (_getSource() ?? new object[0]).GetEnumerator();
		}
	}

	internal abstract class ViewBase
	{
	}
}

namespace C1.LiveLinq.Listeners.Weak
{
	/// <summary>Keeps the weak event listeners it starts for as long as it lives itself.</summary>
	internal class EventWeakListenerManager
	{
		readonly List<object> _listeners = new List<object>();

		public void StartListening<TSource, THandler, TArgs>(TSource source, Action<TSource, THandler> subscribe,
			Action<TSource, THandler> unsubscribe, EventHandler<TArgs> handler, Func<EventHandler<TArgs>, THandler> convert)
			where TArgs : EventArgs
		{
			var listener = EventWeakListener.Create(subscribe, unsubscribe, handler, convert);
			listener.StartListening(source);
			_listeners.Add(listener);
		}
	}
}
