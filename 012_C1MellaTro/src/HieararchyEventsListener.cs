using System;
using Microsoft.VisualStudio.Shell.Interop;

namespace C1.MellaTro
{
	/// <summary>
	/// Listens to hierarchy events and removes tasks of deleted items.
	/// </summary>
	class HieararchyEventsListener : IVsHierarchyEvents
	{
		uint _cookie = 0;
		IVsHierarchy _hier = null;
		/// <summary>
		/// Creates an instance of the class.
		/// </summary>
		/// <param name="hier">Hierarchy to listen.</param>
		public HieararchyEventsListener( IVsHierarchy hier )
		{
			// Sets posted parameter.
			_hier = hier;
			// Advises for events.
			_hier.AdviseHierarchyEvents( this, out _cookie );
		}
		/// <summary>
		/// Clean-up for the class.
		/// </summary>
		public void Unadvise()
		{
			try
			{
				// The cookie is nonzero only after a successful advise, so unadvise is skipped
				// otherwise.
				if ( _hier != null && _cookie != 0 )
				{
					_hier.UnadviseHierarchyEvents( _cookie );
				}
			}
			finally
			{
				// Minimize leaks.
				_cookie = 0;
				// Both fields are cleared even if unadvising throws, so the hierarchy is released
				// and a second call is harmless.
				_hier = null;
			}
		}
		#region ** IVsHierarchyEvents
		int IVsHierarchyEvents.OnInvalidateIcon( IntPtr hicon )
		{
			return 0;
		}
		/// <summary>
		/// Invalidates items.
		/// </summary>
		/// <param name="itemidParent">Invalidated items parent node.</param>
		/// <returns>0.</returns>
		int IVsHierarchyEvents.OnInvalidateItems( uint itemidParent )
		{
			return 0;
		}
		/// <summary>
		/// Run when item is added to project.
		/// </summary>
		/// <param name="itemidParent">Parent item id.</param>
		/// <param name="itemidSiblingPrev">Previous sibling item id.</param>
		/// <param name="itemidAdded">Added item id.</param>
		/// <returns>0.</returns>
		int IVsHierarchyEvents.OnItemAdded( uint itemidParent, uint itemidSiblingPrev, uint itemidAdded )
		{
			return 0;
		}
		/// <summary>
		/// Run when item is removed from project.
		/// </summary>
		/// <param name="itemid">Item id</param>
		/// <returns>0.</returns>
		int IVsHierarchyEvents.OnItemDeleted( uint itemid )
		{
			// Check if posted hierarchy is not null.
			if ( _hier != null )
			{
				// Get item canonical name.
				string unique = DocHelper.GetFullPath( _hier, itemid );
				// Check if task with such name is attached to the task list.
				if ( Helper.TaskProvider.Tasks[unique] != null  )
				{
					// Removing a deleted file's tasks keeps stale entries from pointing at an item
					// that no longer exists.
					Helper.TaskProvider.Tasks.Remove( unique );
					// The refresh is deferred, so a burst of deletions leads to a single redraw.
					Helper.TaskProvider.RefreshTimeout();
				}
			}
			return 0;
		}
		int IVsHierarchyEvents.OnItemsAppended( uint itemidParent )
		{
			return 0;
		}
		int IVsHierarchyEvents.OnPropertyChanged( uint itemid, int propid, uint flags )
		{
			return 0;
		}
		#endregion
	}
}
