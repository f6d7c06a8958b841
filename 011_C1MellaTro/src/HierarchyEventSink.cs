/*
 * Subscribes to a project hierarchy's events and, when an item is deleted, drops that file's
 * spell-check tasks and schedules a refresh. The subscription is made in the constructor and must
 * be ended with Unadvise. Every other event is acknowledged with 0 and ignored.
 */
namespace C1.MellaTro
{
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Interop;
    using System;

    internal class HierarchyEventSink : IVsHierarchyEvents
    {
        private uint cookie;
        private IVsHierarchy hierarchy;

        public HierarchyEventSink(IVsHierarchy hierarchy)
        {
            this.hierarchy = hierarchy;
            // Unadvise passes the cookie returned here back to end the subscription.
            this.hierarchy.AdviseHierarchyEvents(this, out this.cookie);
        }

        int IVsHierarchyEvents.OnInvalidateIcon(IntPtr hIcon)
        {
            return 0;
        }

        int IVsHierarchyEvents.OnInvalidateItems(uint itemidParent)
        {
            return 0;
        }

        int IVsHierarchyEvents.OnItemAdded(uint itemidParent, uint itemidSiblingPrev, uint itemidAdded)
        {
            return 0;
        }

        int IVsHierarchyEvents.OnItemDeleted(uint itemid)
        {
            if (this.hierarchy != null)
            {
                // Only files already known to FileTasks lead to removal and a refresh.
                string filePath = DocumentTableHelper.a(this.hierarchy, itemid);
                if (PackageServices.GetSpellCheckManager().FileTasks().a(filePath) != null)
                {
                    PackageServices.GetSpellCheckManager().FileTasks().b(filePath);
                    PackageServices.GetSpellCheckManager().ScheduleRefresh();
                }
            }
            return 0;
        }

        int IVsHierarchyEvents.OnItemsAppended(uint itemidParent)
        {
            return 0;
        }

        int IVsHierarchyEvents.OnPropertyChanged(uint itemid, int propid, uint flags)
        {
            return 0;
        }

        public void Unadvise()
        {
            try
            {
                if (this.hierarchy != null && this.cookie != 0)
                {
                    this.hierarchy.UnadviseHierarchyEvents(this.cookie);
                }
            }
            finally
            {
                // The cookie and hierarchy are cleared even if unsubscribing throws, so later
                // calls to Unadvise and OnItemDeleted do nothing.
                this.cookie = 0;
                this.hierarchy = null;
            }
        }
    }
}
