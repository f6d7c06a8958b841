/*
 * Represents a grid row tied to one data object. The object is either read lazily from a
 * collection view at DataIndex, or given directly, in which case DataIndex is -1 and no collection
 * is kept. If the object implements INotifyPropertyChanged, the row listens while it is attached
 * to a row collection and stops when detached. On each change it refreshes the cells whose column
 * binding equals the changed property name, then passes the notice to its parent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UIKit;
using C1.CollectionView;
using C1.iOS.Core;

namespace C1.iOS.Grid
{
   public class GridBoundRow : GridRow
   {
      public GridBoundRow(C1.CollectionView.ICollectionView<object> collection, int dataIndex)
      {
         CollectionView = collection;
         DataIndex = dataIndex;
      }

      public GridBoundRow(object dataItem)
      {
         _dataItem = dataItem;
         // -1 marks a row with no collection position; CollectionView stays null, so the DataItem
         // getter returns this object without indexing.
         DataIndex = -1;
      }

      public C1.CollectionView.ICollectionView<object> CollectionView { get; private set; }

      private object _dataItem;
      public int DataIndex { get; internal set; }
           
      public override object DataItem
      {
         get
         {
            // The item is fetched by index on first access and subscribed for change notices at
            // that point if the row is attached; otherwise it is subscribed once the row is attached.
            if (_dataItem == null && CollectionView != null)
            {
               _dataItem = ((IReadOnlyList<object>)CollectionView)[DataIndex];
               var incp = _dataItem as INotifyPropertyChanged;
               if (Rows != null && incp != null)
                  incp.PropertyChanged += OnDataItemPropertyChanged;
            }
            return _dataItem;
         }
      }

      protected override void OnAttached()
      {
         var incp = _dataItem as INotifyPropertyChanged;
         if (incp != null)
         {
            // Unsubscribing first leaves exactly one subscription even when the DataItem getter
            // already subscribed while the row was attached.
            incp.PropertyChanged -= OnDataItemPropertyChanged;
            incp.PropertyChanged += OnDataItemPropertyChanged;
         }
      }

      protected override void OnDetached()
      {
         var incp = _dataItem as INotifyPropertyChanged;
         if (incp != null)
            incp.PropertyChanged -= OnDataItemPropertyChanged;
      }

      private void OnDataItemPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         foreach (var col in Grid.Columns)
         {
            if (col.Binding == e.PropertyName)
            {
               Grid.Refresh(GridCellType.Cell, new GridCellRange(Index, col.Index));
            }
         }
         Parent?.OnDataItemPropertyChanged(sender, e);
      }
   }
}
