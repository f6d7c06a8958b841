/*
 * Orders Task objects by several property keys, each with its own sort direction. Keys are
 * compared in the order they were added, and a tie moves on to the next key. PropertyComparerInfo
 * pairs one property with a direction, and TaskComparer holds a list of those pairs.
 */
namespace C1.Win.RenvaLin {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;

  public class TaskComparer : IComparer<Task> {
    private List<PropertyComparerInfo> _props;

    public TaskComparer() {
      _props = new List<PropertyComparerInfo>();
    }

    public TaskComparer(PropertyDescriptor prop, ListSortDirection direction) : this() {
      AddPropertyComparerInfo(prop, direction);
    }

    public void AddPropertyComparerInfo(PropertyDescriptor prop, ListSortDirection direction) {
      _props.Add(new PropertyComparerInfo(prop, direction));
    }

    /// <summary>
    /// Returns the live list, so changes to it affect later comparisons.
    /// </summary>
    public List<PropertyComparerInfo> Properties {
      get { return _props; }
    }

    public int Compare(Task x, Task y) {
      foreach(PropertyComparerInfo pci in _props) {
        PropertyDescriptor pd = pci.PropertyDescriptor;
        if(pd == null)
          continue;
        IComparable cx = pd.GetValue(x) as IComparable;
        IComparable cy = pd.GetValue(y) as IComparable;
        if(cx == null && cy == null)
          continue;
        else {
          // A missing or non-IComparable value sorts after a present one, and this happens before
          // the direction is applied, so it holds for descending keys too.
          if(cx == null)
            return 1;
          if(cy == null)
            return -1;
        }
        int result = cx.CompareTo(cy);
        if(result != 0) {
            // With Descending, cx=3 and cy=5 give a negative result, which is flipped to positive,
            // so x sorts after y.
            if (pci.Direction == ListSortDirection.Descending)
                result = -result;
            return result;
        }
      }
      return 0;
    }
  }

  public class PropertyComparerInfo {
    private PropertyDescriptor _prop;
    private ListSortDirection _direction;

    public PropertyDescriptor PropertyDescriptor {
      get { return _prop; }
      set { _prop = value; }
    }

    public ListSortDirection Direction {
      get { return _direction; }
      set { _direction = value; }
    }

    public PropertyComparerInfo(PropertyDescriptor prop, ListSortDirection direction) {
      _prop = prop;
      _direction = direction;
    }
  }
}
