/*
 * Keeps layout entries for render fragments. Each FragmentLayoutInfo pairs a fragment with an
 * offset, a computed absolute position and a LayoutRequest. FragmentLayoutList recomputes
 * positions by walking each fragment's parent chain, binary-searches the list by position and
 * copies itself entry by entry.
 */
using System;
using System.Collections.Generic;

using C1.FenleVel;

class FragmentLayoutInfo
{
	RenderFragment m_fragment = null;
	double m_offset = 0;
	double m_position = 0;
	LayoutRequest m_data = null;

	private FragmentLayoutInfo()
	{}
	public FragmentLayoutInfo(RenderFragment fragment, double offset, double position) : this()
	{
		m_fragment = fragment;
		m_offset = offset;
		m_position = position;
		m_data = new LayoutRequest();
	}
	//---------------------------------------------------------------------
	public FragmentLayoutInfo Clone()
	{
		FragmentLayoutInfo clone = new FragmentLayoutInfo();
		clone.CopyFrom(this);
		return clone;
	}
	//---------------------------------------------------------------------
	public void CopyFrom(FragmentLayoutInfo source)
	{
		// A shallow copy: the fragment and the LayoutRequest object are shared with the source.
		m_fragment = source.m_fragment;
		m_offset = source.m_offset;
		m_position = source.m_position;
		m_data = source.m_data;
	}
	//---------------------------------------------------------------------
	public RenderFragment Fragment
	{
		get { return m_fragment; }
		set { m_fragment = value; }
	}
	public double Offset
	{
		get { return m_offset; }
		set { m_offset = value; }
	}
	public double Position
	{
		get { return m_position; }
		set { m_position = value; }
	}
	public LayoutRequest Data
	{
		get { return m_data; }
		set { m_data = value; }
	}
}

class FragmentLayoutList : List<FragmentLayoutInfo>
{
	public void UpdateVerticalPositions()
	{
		foreach (FragmentLayoutInfo info in this)
		{
			RenderFragment frag = info.Fragment;
			// Position is the offset plus every OffsetY up the chain plus the Bounds.Top of each
			// fragment that has a parent. Example: offset 5, a fragment with OffsetY 2 and Top 10,
			// and a root parent with OffsetY 3 give 20.
			info.Position = info.Offset + frag.OffsetY;
			while (frag.Parent != null)
			{
				info.Position += frag.Bounds.Top;
				frag = frag.Parent;
				info.Position += frag.OffsetY;
			}
		}
	}

	public void UpdateHorizontalPositions()
	{
		foreach (FragmentLayoutInfo info in this)
		{
			RenderFragment frag = info.Fragment;
			// The same walk as the vertical case, using OffsetX and Bounds.Left.
			info.Position = info.Offset + frag.OffsetX;
			while (frag.Parent != null)
			{
				info.Position += frag.Bounds.Left;
				frag = frag.Parent;
				info.Position += frag.OffsetX;
			}
		}
	}
	//---------------------------------------------------------------------
	public bool FindIndex(Utils.FC cmpF, double pos, out int index)
	{
		// Binary search that assumes the entries are sorted by ascending Position; an empty list
		// returns false with index 0.
		if (Count == 0)
		{
			index = 0;
			return false;
		}
		int l = 0;
		int r = Count - 1;
		do 
		{
			index = (r - l) / 2 + l;
			// Equality is decided by cmpF.EQ, but the search direction uses the exact difference.
			if (cmpF.EQ(this[index].Position, pos))
			{
				return true;
			}
			if (Math.Sign(this[index].Position - pos) < 0)
			{
				l = index + 1;
			}
			else
			{
				r = index - 1;
			}
		} while (l <= r);
		// With no match, l is where pos would be inserted. Example: positions 10, 20 and 30 with
		// pos 25 end with index 2.
		index = l;
		return false;
	}

	public FragmentLayoutList CloneList()
	{
		FragmentLayoutList resultList = new FragmentLayoutList();
		foreach (FragmentLayoutInfo info in this)
		{
			// Each entry is cloned, but the LayoutRequest objects stay shared.
			resultList.Add(info.Clone());
		}
		return resultList;
	}
}
