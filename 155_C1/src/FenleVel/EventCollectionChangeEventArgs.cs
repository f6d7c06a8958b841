// The arguments of 015's EventCollectionChangeEventHandler (Delegates.cs): what changed in an event collection (the
// kind of change of 015's EventCollectionChangeTypeEnum, the old and new item, the position), as the classic
// engine's C1.FenleVelClient.EventCollection raises them.
using System;

namespace C1.FenleVel
{
    public class EventCollectionChangeEventArgs : EventArgs
    {
        private readonly EventCollectionChangeTypeEnum _changeType;
        private readonly object _oldItem;
        private readonly object _newItem;
        private readonly int _index;

        public EventCollectionChangeEventArgs(EventCollectionChangeTypeEnum changeType, object oldItem, object newItem, int index)
        {
            _changeType = changeType;
            _oldItem = oldItem;
            _newItem = newItem;
            _index = index;
        }

        /// <summary>A reset: no items, no position.</summary>
        public EventCollectionChangeEventArgs() : this(EventCollectionChangeTypeEnum.Reset, null, null, -1)
        {
        }

        public EventCollectionChangeTypeEnum ChangeType { get { return _changeType; } }
        public object OldItem { get { return _oldItem; } }
        public object NewItem { get { return _newItem; } }
        public int Index { get { return _index; } }
    }
}
