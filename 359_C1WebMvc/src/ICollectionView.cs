/*
 * Declares an enumerable view contract over a settable source collection. It exposes the view's
 * Items, lists of sort, group and calculated-field descriptions, a filter predicate, and
 * text-search settings (all columns, case sensitivity, a regex pattern, column info). It also
 * exposes Skip and an optional Top for paging, plus a Refresh method.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Web.Mvc
{
    internal interface ICollectionView<T> : IEnumerable<T>
    {
        IEnumerable<T> Items { get; }

        IEnumerable<T> SourceCollection { get; set; }

        IList<SortDescription> SortDescriptions { get; }

        IList<GroupDescription> GroupDescriptions { get; }

        IList<CalculatedField> CalculatedFields { get; }

        Predicate<T> Filter { get; set; }

        void Refresh();

        bool SearchAllColumns { get; set; }

        bool CaseSensitive { get; set; }

        string RegexPattern { get; set; }

        List<ColumnInfo> ColumnInfo { get; set; }

        int Skip { get; set; }

        int? Top { get; set; }
    }
}
