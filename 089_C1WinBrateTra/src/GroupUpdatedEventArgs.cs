/*
 * Event data holding a fixed array copy of a group-description list, so later changes to the
 * caller's list don't show here.
 */
namespace C1.Win.BrateTra
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class GroupUpdatedEventArgs : EventArgs
    {
        private GroupDescription[] _groupDescriptions;
        public GroupUpdatedEventArgs(IList<GroupDescription> groupDescriptions)
        {
            // A null list leaves GroupDescriptions null rather than an empty array.
            if (groupDescriptions != null)
            {
                _groupDescriptions = groupDescriptions.ToArray<GroupDescription>();
            }
        }
        public GroupDescription[] GroupDescriptions { get { return _groupDescriptions; } }
    }
}
