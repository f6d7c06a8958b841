/*
 * Defines three report actions (open a location, toggle an item, sort by an item in a direction)
 * as small value objects. Each one pairs a private PropsTable, which registers a short key with a
 * writer lambda and a reader lambda for every field, with a single static table instance that
 * GetPropsTable hands out. The internal parameterless constructors leave fields at their defaults,
 * and the reader lambdas assign fields directly on the target object. Equals and GetHashCode
 * compare field values, so two separately built actions with the same data are interchangeable as
 * keys.
 */
using System;
using C1.Win.BeldaTor.Serialization;
using C1.Win.ImportServices.ReportExecution4;

namespace C1.Win.BeldaTor
{
  public class SSRSOpenReportAction : BeldaTorAction
  {
    //------------------------------------------------------------------------
    private class PropsTable : BeldaTorAction.PropsTable<SSRSOpenReportAction>
    {
      private const string c_Location = "L";

      public PropsTable()
      {
        // The writer skips a null location, so only non-null locations are written under this key.
        RegisterProp(c_Location,
          (w, o) =>
          {
            if(o._location != null)
              w.WriteObject(c_Location, o._location, false, true);
          },
          (r, o) => { o._location = (SSRSReportLocationBase)r.ReadObject(null, null); });
      }
    }

    //------------------------------------------------------------------------
    internal SSRSOpenReportAction()
    {
    }

    //------------------------------------------------------------------------
    public SSRSOpenReportAction(SSRSReportLocationBase location)
    {
      _location = location;
    }

    //------------------------------------------------------------------------
    internal override IC1PropsTable GetPropsTable()
    {
      // Every instance returns the same static table, so registration runs once per action type
      // and not once per object.
      return s_PropsTable;
    }

    //------------------------------------------------------------------------
    public override bool Equals(object obj)
    {
      SSRSOpenReportAction o = obj as SSRSOpenReportAction;
      if(o == null)
        return false;
      // object.Equals gives true when both locations are null and false when exactly one is null.
      // Otherwise it defers to the location's own Equals.
      return object.Equals(_location, o._location);
    }

    //------------------------------------------------------------------------
    public override int GetHashCode()
    {
      // A null location hashes to 0, matching Equals, which treats two null locations as equal.
      if(_location != null)
        return _location.GetHashCode();
      return 0;
    }

    //------------------------------------------------------------------------
    public SSRSReportLocationBase Location
    {
      get { return _location; }
    }

    //------------------------------------------------------------------------
    private static readonly PropsTable s_PropsTable = new PropsTable();

    private SSRSReportLocationBase _location;
  }

  public class SSRSToggleItemAction : BeldaTorAction
  {
    //------------------------------------------------------------------------
    private class PropsTable : BeldaTorAction.PropsTable<SSRSToggleItemAction>
    {
      private const string c_ToggleID = "TID";

      public PropsTable()
      {
        // The string is read back with ReadString and assigned to the toggle ID field.
        RegisterProp(c_ToggleID,
          (w, o) => { w.WriteIfNotNullOrEmpty(c_ToggleID, o._toggleID); },
          (r, o) => { o._toggleID = r.ReadString(); });
      }
    }

    //------------------------------------------------------------------------
    internal SSRSToggleItemAction()
    {
    }

    //------------------------------------------------------------------------
    public SSRSToggleItemAction(string toggleID)
    {
      _toggleID = toggleID;
    }

    //------------------------------------------------------------------------
    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    //------------------------------------------------------------------------
    public override bool Equals(object obj)
    {
      SSRSToggleItemAction o = obj as SSRSToggleItemAction;
      if(o == null)
        return false;
      // String == is an ordinal, case-sensitive comparison. Two null IDs are equal.
      return _toggleID == o._toggleID;
    }

    //------------------------------------------------------------------------
    public override int GetHashCode()
    {
      if(_toggleID != null)
        return _toggleID.GetHashCode();
      return 0;
    }

    //------------------------------------------------------------------------
    public string ToggleID
    {
      get { return _toggleID; }
    }

    //------------------------------------------------------------------------
    private static readonly PropsTable s_PropsTable = new PropsTable();

    private string _toggleID;
  }

  public class SSRSSortAction : BeldaTorAction
  {
    //------------------------------------------------------------------------
    private class PropsTable : BeldaTorAction.PropsTable<SSRSSortAction>
    {
      private const string c_SortItemID = "SID";
      private const string c_Direction = "D";

      public PropsTable()
      {
        // The sort item ID uses the same conditional string write as the toggle ID.
        RegisterProp(c_SortItemID,
          (w, o) => { w.WriteIfNotNullOrEmpty(c_SortItemID, o._sortItemID); },
          (r, o) => { o._sortItemID = r.ReadString(); });

        // The direction is written unconditionally, unlike the ID, so a default direction is still
        // stored.
        RegisterProp(c_Direction,
          (w, o) => { w.WriteEnum(c_Direction, o._direction); },
          (r, o) => { o._direction = r.ReadEnum<SortDirectionEnum>(); });
      }
    }

    //------------------------------------------------------------------------
    internal SSRSSortAction()
    {
    }

    //------------------------------------------------------------------------
    public SSRSSortAction(string sortItemID, SortDirectionEnum direction)
    {
      _sortItemID = sortItemID;
      _direction = direction;
    }

    //------------------------------------------------------------------------
    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    //------------------------------------------------------------------------
    public override bool Equals(object obj)
    {
      SSRSSortAction o = obj as SSRSSortAction;
      if(o == null)
        return false;
      // Both the item ID (ordinal, case-sensitive) and the direction must match.
      return _sortItemID == o._sortItemID && _direction == o._direction;
    }

    //------------------------------------------------------------------------
    public override int GetHashCode()
    {
      // XORs the ID's hash with the enum's integer value. For example, a null ID with a direction
      // whose value is 1 gives 0 ^ 1 = 1. Equal actions therefore always produce equal hashes.
      return (_sortItemID == null ? 0 : _sortItemID.GetHashCode()) ^ (int)_direction;
    }

    //------------------------------------------------------------------------
    public string SortItemID
    {
      get { return _sortItemID; }
    }

    //------------------------------------------------------------------------
    public SortDirectionEnum Direction
    {
      get { return _direction; }
    }

    //------------------------------------------------------------------------
    private static readonly PropsTable s_PropsTable = new PropsTable();

    private string _sortItemID;
    private SortDirectionEnum _direction;
  }
}
