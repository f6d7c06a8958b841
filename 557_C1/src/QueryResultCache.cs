/*
 * Keeps recent query results as row snapshots, each paired with the query that produced it, and
 * enumerates the distinct rows across all kept results. It registers itself with its scope on
 * construction and unregisters on Release.
 */
using System.Collections.Generic;
using C1.Data;
using C1.Data.ClientDb;
using System;
using System.Linq;

internal class QueryResultCache : IEnumerable<Object>
{
    public readonly Int32 MaxCount;
    List<Tuple<ClientQuery, Object[]>> _results;
    IEnumerable<Object> _allRows;
    ClientScope scope;
    public QueryResultCache(ClientScope s, Int32 maxItemsShown)
    {
        MaxCount = maxItemsShown;
        scope = s;
        _results = new List<Tuple<ClientQuery, Object[]>>();
        // Built once but evaluated lazily, so every enumeration reflects the current list.
        _allRows = _results.SelectMany(r => r.Item2).Distinct();
        s.AddRef(this);
    }

    public void Release()
    {
        scope.Release(this);
    }

    public virtual void Add(ClientTable table, ClientQuery clientQuery, IEnumerable<Object> items)
    {
        // A new query drops any kept result it includes, so a broader result replaces narrower
        // ones.
        for (Int32 i = _results.Count - 1; i >= 0; i--)
        {
            if (clientQuery.Includes(_results[i].Item1))
                _results.RemoveAt(i);
        }

        if (MaxCount > 0)
        {
            // A MaxCount of zero or less means no limit; otherwise the oldest entries go first, so
            // with MaxCount 3 and 3 kept, 2 remain before the new one is appended.
            while (_results.Count >= MaxCount)
                _results.RemoveAt(0);
        }

        _results.Add(Tuple.Create(clientQuery, items.ToArray()));
    }


    public void Add<T>(ClientTable table, ClientQueryResult<T> result)
    {
        Add(table, result.Query, result.Items.Cast<Object>());
    }

    public int RemoveQuery(ClientQuery q)
    {
        int result = 0;
        for (Int32 i = _results.Count - 1; i >= 0; i--)
        {
            // Matches by reference only and returns how many entries were removed.
            if ((Object)_results[i].Item1 == (Object)q)
            {
                _results.RemoveAt(i);
                result++;
            }
        }

        return result;
    }

    public void ClearAll()
    {
        _results.Clear();
    }



    public IEnumerator<object> GetEnumerator()
    {
        return _allRows.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
