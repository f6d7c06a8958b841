/*
 * Keeps, for each render fragment, an offset inside it and an absolute position worked out by
 * walking its parent chain. The list fills in the absolute positions along one axis and then finds
 * a position by binary search. The search assumes the list is sorted ascending by
 * AbsolutePosition.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;
using C1.FenleVel;
using static C1.FenleVel.Utils;

internal class FragmentPosition
{
    private RenderFragment _Graphic;
    private double _dOffset;
    private double _dAbsPos;
    private _HitBoxes _Subs;

    private FragmentPosition() { }

    public FragmentPosition(RenderFragment graphic, double dOffset, double dAbsPos)
        : this()
    {
        _Graphic = graphic;
        _dOffset = dOffset;
        _dAbsPos = dAbsPos;
        _Subs = new _HitBoxes();
    }

    public FragmentPosition Clone()
    {
        FragmentPosition result = new FragmentPosition();
        result.CopyFrom(this);
        return result;
    }

    /// <summary>
    /// A shallow copy: the fragment and the _HitBoxes context are shared, not duplicated.
    /// </summary>
    public void CopyFrom(FragmentPosition source)
    {
        _Graphic = source._Graphic;
        _dOffset = source._dOffset;
        _dAbsPos = source._dAbsPos;
        _Subs = source._Subs;
    }

    public RenderFragment Fragment
    {
        get { return _Graphic; }
        set { _Graphic = value; }
    }

    public double Offset
    {
        get { return _dOffset; }
        set { _dOffset = value; }
    }

    public double AbsolutePosition
    {
        get { return _dAbsPos; }
        set { _dAbsPos = value; }
    }

    public _HitBoxes Context
    {
        get { return _Subs; }
        set { _Subs = value; }
    }
}

internal class FragmentPositionList : List<FragmentPosition>
{
    public FragmentPositionList()
        : base()
    {
    }

    public void ComputeVerticalPositions()
    {
        // First Calc the absolute positions
        foreach (FragmentPosition entry in this)
        {
            RenderFragment current = entry.Fragment;
            // Adds Bounds.Top for each fragment that has a parent and OffsetY for every level, but
            // never the root's Bounds.Top. With offset 5, OffsetY 2, Top 10 and a parent with
            // OffsetY 3 and no parent of its own, the result is 5+2+10+3 = 20.
            entry.AbsolutePosition = entry.Offset + current.OffsetY;
            while (current.Parent != null)
            {
                entry.AbsolutePosition += current.Bounds.Top;
                current = current.Parent;
                entry.AbsolutePosition += current.OffsetY;
            }
        }
    }

    public void ComputeHorizontalPositions()
    {
        // First Calc the absolute positions
        foreach (FragmentPosition entry in this)
        {
            RenderFragment current = entry.Fragment;
            entry.AbsolutePosition = entry.Offset + current.OffsetX;
            while (current.Parent != null)
            {
                entry.AbsolutePosition += current.Bounds.Left;
                current = current.Parent;
                entry.AbsolutePosition += current.OffsetX;
            }
        }
    }

    public bool FindPosition(FC nLogic, double absPos, out int index)
    {
        if (Count == 0)
        {
            index = 0;
            return false;
        }
        int iMin = 0;
        int iMax = Count - 1;
        do
        {
            // Returns true with the matching index when nLogic.EQ succeeds. Otherwise index
            // becomes the insertion point: for positions 0, 10, 20 and absPos 15, index goes 1,
            // then 2, and the search ends with index 2 and false.
            index = (iMax - iMin) / 2 + iMin;
            if (nLogic.EQ(this[index].AbsolutePosition, absPos))
                return true;
            if (Math.Sign(this[index].AbsolutePosition - absPos) < 0)
                iMin = index + 1;
            else
                iMax = index - 1;
        } while (iMin <= iMax);
        index = iMin;
        return false;
    }

    public FragmentPositionList Clone()
    {
        // Each entry is cloned, but the clones still share fragments and contexts with the source
        // list.
        FragmentPositionList newRenderCollection = new FragmentPositionList();
        foreach (FragmentPosition render in this)
            newRenderCollection.Add(render.Clone());
        return newRenderCollection;
    }
}
