/*
 * Read-only collection of chart groups that fills itself lazily: when it is empty,
 * EnsureDefaultGroup or the indexer adds one group named "Group1". Assigning Parent passes the
 * parent to every group, and each group then rebuilds its links through EnsureComponents.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;

namespace C1.Win.VeldeRix
{
	[Editor(typeof(Chart3DGroupsCollectionEditor), typeof(UITypeEditor))]
	public class Chart3DGroupsCollection : ReadOnlyCollectionBase
	{
		private Chart3DGroups groups;
		
		internal Chart3DGroupsCollection()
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
				foreach(object obj in this)
					((Chart3DGroup)obj).Parent = groups; 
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
		
		
		public Chart3DGroup this[int index]
		{
			get
			{
				if(Count == 0) EnsureDefaultGroup();
				return (Chart3DGroup)InnerList[index];
			}
			
			set
			{ 
				// Stores the group as given without setting its Parent, unlike Add.
				InnerList[index] = value; 
			}
		}
		
		[Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Add(Chart3DGroup group)
		{
			// Assigning Parent runs the group's EnsureComponents, which reads the parent's chart,
			// so Parent must be set before Add is called.
			int n = InnerList.Add(group);
			InnerList.TrimToSize();
			group.Parent = Parent;
			return n;
		}
		


		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void ClearGroups()
		{
			InnerList.Clear();
		}
		
		public bool Contains(Chart3DGroup grp)
		{ 
			return InnerList.Contains(grp);
		}
		
		public void CopyTo(Chart3DGroup[] array, int index)
		{ 
			InnerList.CopyTo(array, index);
		}
		
		public int IndexOf(Chart3DGroup grp)
		{ 
			return InnerList.IndexOf(grp);
		}
	}
}
