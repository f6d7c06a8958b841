/*
 * Writable collection of chart groups used to serialize them. It has the same lazy "Group1"
 * default as Chart3DGroupsCollection, and AddGroup links each added group to the parent. Unlike
 * that class, setting Parent here does not pass it on to groups already in the list.
 */
using System.Collections;
using System.ComponentModel.Design;

namespace C1.Win.VeldeRix
{
    /// <summary>
    /// A helper class used to serialize Groups.
    /// </summary>
	public class Chart3DGroupsCollectionSerializer : CollectionBase
	{
		private Chart3DGroups groups;
		
		internal Chart3DGroupsCollectionSerializer()
		{
		}
		
		internal Chart3DGroups Parent
		{
			get
			{ 
				return groups; 
			}
			
			set
			{ 
				groups = value;
			}
		}
		
		internal void EnsureDefaultGroup()
		{
			if (Count == 0)
			{
				InnerList.AddRange(new Chart3DGroup[]{ new Chart3DGroup(groups, "Group1" )});
				InnerList.TrimToSize();
			}

		}
		
		
		internal Chart3DGroup this[int index]
		{
			get
			{
				if(Count == 0) EnsureDefaultGroup();
				return (Chart3DGroup)InnerList[index];
			}
			
			set
			{ 
				InnerList[index] = value; 
			}
		}
		
		
		internal int AddGroup(Chart3DGroup group)
		{
			int n = InnerList.Add(group);
			InnerList.TrimToSize();
			// The group's Parent setter runs EnsureComponents, which reads the parent's chart.
			group.Parent = Parent;
			return n;
		}
		
		internal void ClearGroups()
		{
			InnerList.Clear();
		}
	}
}
