/*
 * Turns a list of groups into one flat sequence of grid rows by mapping each group, with its
 * index, to its own SingleGroupRowsCollection through the base SelectMany delegate. The group row
 * position, summaries position and details factory are kept in fields. Changing any of them is
 * also pushed to the per-group collections already built. Disposal and details-factory changes
 * walk down through the nested collections of each group.
 */
using C1.DataCollection;
using System;
using System.Collections.Generic;

namespace C1.WPF.Grid
{
  internal class GroupedRowsInnerDataCollection : C1SelectManyDataCollection<object, GridRow>, IDetailsProviderCollection, IGroupsProviderCollection
  {
    private GridGroupRowPosition _groupRowPosition;
    private GridGroupSummariesPosition _groupSummariesPosition;
    private Func<GridRow, GridRow> _createDetails;

    public GroupedRowsInnerDataCollection(GridRowCollection rows, int level, GridGroupRow parentRow, GridGroupRowPosition groupRowPosition, GridGroupSummariesPosition groupSummariesPosition, IDataCollection<object> groups, Func<GridRow, GridRow> createDetails)
      : base(groups)
    {
      _groupRowPosition = groupRowPosition;
      _groupSummariesPosition = groupSummariesPosition;
      _createDetails = createDetails;

      // The lambda reads the fields each time it runs, not when it is built, so groups mapped
      // after a setter or SetCreateDetails call get the new values.
      SelectMany = (index, item) => CreateGroupCollection(rows, level, parentRow, _groupRowPosition, _groupSummariesPosition, index, item, _createDetails);
    }


    private static IReadOnlyList<GridRow> CreateGroupCollection(GridRowCollection rows, int level, GridGroupRow parentRow, GridGroupRowPosition groupRowPosition, GridGroupSummariesPosition groupSummariesPosition, int index, object item, Func<GridRow, GridRow> createDetails)
    {
      // The as cast gives null for an item that is not an IDataCollectionGroup<object, object>,
      // and that null is handed to the constructor as is.
      var group = item as IDataCollectionGroup<object, object>;

      return new SingleGroupRowsCollection(rows, level, group, index, parentRow, createDetails, groupRowPosition, groupSummariesPosition);
    }    

    #region GroupRowPosition
    public GridGroupRowPosition GroupRowPosition
    {
      get => _groupRowPosition;

      set
      {
        // Assigning the current value again does nothing, so the per-group collections are not
        // walked.
        if (_groupRowPosition != value)
        {
          _groupRowPosition = value;

          // Groups already mapped keep the value they were built with, so the new position has to
          // be set on each of them here.
          foreach (SingleGroupRowsCollection collection in this.InternalCollections)
          {
            collection.GroupRowPosition = _groupRowPosition;
          }
        }
      }
    }
    #endregion GroupRowPosition

    #region GroupSummariesPosition

    public GridGroupSummariesPosition GroupSummariesPosition
    {
      get => _groupSummariesPosition;

      set
      {
        if (_groupSummariesPosition != value)
        {
          _groupSummariesPosition = value;

          foreach (SingleGroupRowsCollection collection in this.InternalCollections)
          {
            collection.GroupSummariesPosition = _groupSummariesPosition;
          }
        }
      }
    }


    #endregion GroupSummariesPosition

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Only nested grouped or bound row collections are disposed here; other nested collection
        // types are left alone.
        foreach (var item in InternalCollections)
        {
          foreach (var nestedCollection in ((SingleGroupRowsCollection)item).Collections)
          {
            if (nestedCollection is GroupedRowsInnerDataCollection)
            {
              (nestedCollection as GroupedRowsInnerDataCollection).Dispose();
            }
            if (nestedCollection is BoundRowsDataCollection)
            {
              (nestedCollection as BoundRowsDataCollection).Dispose();
            }
          }
        }

      }
      // The base class is disposed after the nested collections have been released.
      base.Dispose(disposing);
    }

    #region IDetailsProviderCollection

    void IDetailsProviderCollection.SetCreateDetails(Func<GridRow, GridRow> createDetails)
    {
      _createDetails = createDetails;
      // The stored factory covers groups mapped later, while this loop forwards it to nested
      // collections that already exist.
      foreach (var item in InternalCollections)
      {
        foreach (var nestedCollection in ((SingleGroupRowsCollection)item).Collections)
        {
          if (nestedCollection is IDetailsProviderCollection)
          {
            ((IDetailsProviderCollection)nestedCollection).SetCreateDetails(createDetails);
          }
        }
      }
    }

    #endregion IDetailsProviderCollection

  }
}
