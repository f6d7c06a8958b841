/*
 * Describes an immutable client query as a set of item filters, included navigation paths and an
 * optional page. The query can be applied either to a remote query or to an in-memory sequence.
 * Builder methods return new instances instead of changing this one. PageDescriptor holds the
 * ordering keys with a page index and size, and it does the sorting and slicing for the in-memory
 * path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections;
using System.Linq.Expressions;
using C1.LiveLinq;

namespace C1.Data.ClientDb
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ClientQuery
	{
		public abstract bool Includes(ClientQuery other);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ClientQuery<T> : ClientQuery
	{
		public ReadOnlyCollection<IItemFilter<T>> Filters { get; private set; }
		public ReadOnlyCollection<string> IncludedProperties { get; private set; }
		public PageDescriptor<T> Page { get; private set; }

		public ClientQuery(IEnumerable<IItemFilter<T>> filters, IEnumerable<string> includedProperties, PageDescriptor<T> page)
		{
			// The inputs are copied into read-only lists, so later changes to the caller's
			// sequences do not alter the query.
			Filters = filters.ToList().AsReadOnly();
			IncludedProperties = includedProperties.ToList().AsReadOnly();
			this.Page = page;
		}

		/// <summary>
		/// Includes are added first, then all filters as one combined Where, then ordering and
		/// paging, but only when a page is set and applyPaging is true.
		/// </summary>
		public IRemoteQuery<T> Apply(IRemoteQuery<T> query, bool applyPaging = true)
		{
			foreach (var p in IncludedProperties)
				query = query.Include(p);

			if (Filters.Any())
				query = query.Where(ItemFilters.BuildCombinedFilter(Filters));

			if (Page != null & applyPaging)
				query = Page.Apply(query);

			return query;
		}

		/// <summary>
		/// In-memory counterpart: include paths are not applied here, and an item is kept only if
		/// it passes every filter.
		/// </summary>
		public IEnumerable<T> Apply(IEnumerable<T> query, bool applyPaging = true)
		{
			if (Filters.Any())
				query = query.Where(PassesFilter);
			if (Page != null & applyPaging)
				query = Page.ApplyOrderingAndPaging(query);

			return query;
		}

		public override bool Includes(ClientQuery other)
		{
			var otherQuery = other as ClientQuery<T>;
			return otherQuery != null && Includes(otherQuery);
		}

		/// <summary>
		/// True when both pages are equal (two null pages count as equal), other asks for no
		/// include path that this query lacks, and AllFiltersCovered accepts the two filter lists.
		/// </summary>
		public bool Includes(ClientQuery<T> other)
		{
			return Object.Equals(Page, other.Page)
				&& !other.IncludedProperties.Except(IncludedProperties).Any()
				&& FilterExpressions.AllFiltersCovered(Filters, other.Filters);
		}

		public bool FiltersEqualTo(IEnumerable<IItemFilter<T>> filters)
		{
			return FilterExpressions.HaveSameExpressions(Filters, filters);
		}

		internal bool PassesFilter(T item)
		{
			if (!Filters.Any())
				return true;

			return Filters.All(f => f.PassesFilter(item));
		}

		public ClientQuery<T> Where(IItemFilter<T> filter)
		{
			// Union drops a filter equal to one already in the list, so adding the same filter
			// twice leaves the query unchanged.
			return new ClientQuery<T>(Filters.Union(new[] { filter }), IncludedProperties, Page);
		}

		public ClientQuery<T> Include(string path)
		{
			return new ClientQuery<T>(Filters, IncludedProperties.Union(new[] { path }), Page);
		}

		public ClientQuery<T> WithPaging(PageDescriptor<T> page)
		{
			return new ClientQuery<T>(Filters, IncludedProperties, page);
		}

		/// <summary>
		/// Needs a non-null Page. It keeps the order, the size and the total-count flag and changes
		/// only the index.
		/// </summary>
		public ClientQuery<T> WithPaging(int pageIndex)
		{
			return WithPaging(Page.With(pageIndex));
		}

		/// <summary>
		/// Shared instance with no filters, no includes and no page, one for each closed type T.
		/// </summary>
		public static readonly ClientQuery<T> Empty = new ClientQuery<T>(Enumerable.Empty<IItemFilter<T>>(), Enumerable.Empty<string>(), null);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageDescriptor<T> : IEquatable<PageDescriptor<T>>
	{
		public ReadOnlyCollection<IRemoteQueryOrderKey<T>> Order { get; private set; }
		public int PageIndex { get; private set; }
		public int PageSize { get; private set; }
		public bool UpdateTotalCount { get; private set; }

		public int LastItemIndex
		{
			// Zero-based index of the page's last item. For example, page 2 of size 10 gives 3 *
			// 10 - 1 = 29.
			get { return (PageIndex + 1) * PageSize - 1; }
		}

		public override int GetHashCode()
		{
			return PageIndex ^ PageSize ^ Sequence.GetSequenceHashCode(Order);
		}

		/// <summary>
		/// UpdateTotalCount takes no part in equality or in the hash, so pages that differ only in
		/// that flag compare equal.
		/// </summary>
		public bool Equals(PageDescriptor<T> other)
		{
			if (this == other) return true;
			if (other == null) return false;
			return PageIndex == other.PageIndex
					&& PageSize == other.PageSize
					&& Order.SequenceEqual(other.Order);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as PageDescriptor<T>);
		}

		public IRemoteQuery<T> Apply(IRemoteQuery<T> query)
		{
			query = RemoteQueryExtensions.ApplyPage(query, Order, PageIndex, PageSize);

			query.IncludeTotalCount = UpdateTotalCount;
			return query;
		}

		PageDescriptor(ReadOnlyCollection<IRemoteQueryOrderKey<T>> order, int pageIndex, int pageSize, bool updateTotalCount)
		{
			Order = order;
			PageIndex = pageIndex;
			PageSize = pageSize;
			UpdateTotalCount = updateTotalCount;
		}

		public PageDescriptor(IEnumerable<IRemoteQueryOrderKey<T>> order, int pageIndex, int pageSize, bool updateTotalCount = false)
				: this(Argument.ArgNotNull(order, "order").ToList().AsReadOnly(), pageIndex, pageSize, updateTotalCount)
		{
		}

		public static PageDescriptor<T> Stub(IEnumerable<IRemoteQueryOrderKey<T>> order)
		{
			return new PageDescriptor<T>(order, 0, 1, false);
		}

		public static PageDescriptor<T> PrepareBaseDescriptor(IEnumerable<IRemoteQueryOrderKey<T>> order)
		{
			return PageDescriptor<T>.Stub(RemoteQueryExtensions.EnsureAllComparable(order));
		}


		public PageDescriptor<T> With(int? pageIndex = null, int? pageSize = null, bool? updateTotalCount = null)
		{
			return new PageDescriptor<T>(
				order: Order,
				pageIndex: pageIndex ?? PageIndex,
				pageSize: pageSize ?? PageSize,
				updateTotalCount: updateTotalCount ?? UpdateTotalCount);
		}

		/// <summary>
		/// Order must hold at least one key, since the first key starts the sort and First throws
		/// on an empty list. For page 2 of size 10 this skips 20 items and takes the next 10.
		/// </summary>
		internal IEnumerable<T> ApplyOrderingAndPaging(IEnumerable<T> items)
		{
			items = ((IKeyComponent<T>)Order.First()).OrderBy(items);
			foreach (var ho in Order.Skip(1))
			{
				items = ((IKeyComponent<T>)ho).ThenBy((IOrderedEnumerable<T>)items);
			}
			var skipCount = PageIndex * PageSize;
			if (skipCount > 0)
				items = items.Skip(skipCount);
			items = items.Take(PageSize);
			return items;
		}

		internal PageDescriptor<T> NextPage()
		{
			return With(pageIndex: PageIndex + 1);
		}
	}
}
