using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// Represents a collection of <see cref="Action"/>s.
    /// </summary>
    [Editor(typeof(ActionCollectionEditor),
        typeof(UITypeEditor))]
    public class ActionCollection : System.Collections.ReadOnlyCollectionBase
    {
        /// <summary>
        /// Actions are added only through the internal Add, so the collection stays read-only to
        /// callers outside the assembly.
        /// </summary>
        internal ActionCollection()
        {
        }

        /// <summary>
        /// Looks for the <see cref="Action"/> with the given name in the collection.
        /// </summary>
        public Action this[string name]
        {
            get
            {
                // Names are compared with Equals, which is case-sensitive; when two actions share
                // a name, the first one added wins.
                foreach (Action action in InnerList)
                {
                    if (action.Name.Equals(name))
                    {
                        return action;
                    }
                }

                // An unknown name gives null rather than an exception, so callers must check the
                // result.
                return null;
            }
        }


        /// <summary>
        /// Looks for the <see cref="Action"/> by index in the collection.
        /// </summary>
        public Action this[int i]
        {
            get
            {
                return (Action)InnerList[i];
            }
        }


        internal void Add(Action action)
        {
            InnerList.Add(action);
        }

        /// <summary>
        /// Actions are tried in the order they were added, and the first one that does not return
        /// None claims the event.
        /// </summary>
        internal ActionType HandleEvent(EventArgs e)
        {
            foreach (Action action in InnerList)
            {
                ActionType type = action.Process(e);

                // Later actions never see an event an earlier action has claimed, so the order of
                // Add decides which action takes priority.
                if (type != ActionType.None)
                    return type;
            }

            // None means no action matched the event, and this is also the result for an empty
            // collection.
            return ActionType.None;
        }

        /// <summary>
        /// Returns true if the collection contains the given action, false otherwise.
        /// </summary>
        public bool Contains(Action a)
        {
            return InnerList.Contains(a);
        }

        /// <summary>
        /// Copy elements of the collection to the given array.
        /// </summary>
        public void CopyTo(Action[] array,
                            int index)
        {
            InnerList.CopyTo(array, index);
        }

        /// <summary>
        /// Returns index of the action, -1 otherwise.
        /// </summary>
        public int IndexOf(Action a)
        {
            return InnerList.IndexOf(a);
        }
    }
}
